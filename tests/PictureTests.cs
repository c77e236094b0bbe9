/*
 * Covers the avatar picture: taking it writes a numbered 1024-pixel PNG and opens the screenshot
 * menu, share and save buttons pass that file to Android, and quitting deletes the pictures of
 * this run. It also checks the bilinear resize and the frame and logo drawn into the picture.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PictureTests : World
{
    const string Picture = "click Canvas/AvatarMenu/PictureBtn";

    [Fact]
    public void PictureIsWrittenShownAndThisRunsAreDeletedOnQuit()
    {
        Start();
        PlayerPrefs.SetInt("AvatarId", 1);
        File.WriteAllText(persistent + "/Avatar1.png", "earlier run");
        Do("click Canvas/MainMenu/PlayBtn", Picture, "frame 3", Picture, "frame 3");
        // Starting from AvatarId 1, two pictures are written as Avatar2 and Avatar3 and leave the
        // pref at 3.
        Assert.Equal(3, PlayerPrefs.GetInt("AvatarId"));
        Assert.True(Get<Menu>("Canvas/ScreenshotMenu").IsOpen && Find("Canvas").activeSelf);
        Assert.Equal(1024, Png(persistent + "/Avatar3.png").width);
        Assert.Equal(1024, Get<Image>("Canvas/ScreenshotMenu/ShareImage").sprite.texture.height);
        SC.screenShotManager.SaveThumb(persistent + "/thumb.png", 256);
        Do("frame 3");
        Assert.Equal(256, Png(persistent + "/thumb.png").width);
        Do("quit");
        Assert.False(File.Exists(persistent + "/Avatar2.png") || File.Exists(persistent + "/Avatar3.png"));
        // The file written before this run is kept on quit; only this run's pictures are deleted.
        Assert.True(File.Exists(persistent + "/Avatar1.png"));
    }

    [Fact]
    public void ShareSendsThePictureToInstagramAtOnceOrWithTheTypedText()
    {
        Start();
        Do("click Canvas/MainMenu/PlayBtn", Picture, "frame 3", "click Canvas/ScreenshotMenu/InstagramBtn");
        string picture = persistent + "/Avatar1.png";
        // Instagram is called at once with an empty text after the comma.
        Assert.Contains($"Android: ShareToInstagram({picture}, )", Output);
        Do("click Canvas/ScreenshotMenu/TwitterBtn");
        Assert.True(Get<Menu>("Canvas/TextShareMenu").IsOpen);
        Assert.DoesNotContain("ShareToTwitter(", Output);
        // The typed text is set by sending set_text to the input's Text object before Send is
        // clicked.
        Do("send Canvas/TextShareMenu/InputField/Text set_text Hello you", "click Canvas/TextShareMenu/SendBtn");
        Assert.Contains($"Android: ShareToTwitter({picture}, Hello you)", Output);
        Assert.True(Get<Menu>("Canvas/ScreenshotMenu").IsOpen && !Get<Menu>("Canvas/TextShareMenu").IsOpen);
    }

    [Fact]
    public void SaveToPhoneAsksAndroidToStoreTheLastPicture()
    {
        Start();
        Do("click Canvas/MainMenu/PlayBtn", Picture, "frame 3", Picture, "frame 3", "click Canvas/ScreenshotMenu/SaveToPhoneBtn");
        // The save call gets the latest picture, Avatar2, with a folder name and file type.
        Assert.Contains($"Android: SaveToSD({persistent}/Avatar2.png, AvatarMaker, png)", Output);
    }

    [Fact]
    public void BilinearBlendsNeighbours()
    {
        var t = new Texture2D(2, 1);
        t.SetPixels(new[] { new Color(0, 0, 0), Color.white });
        TextureScale.Bilinear(t, 3, 1);
        // Widening 2 pixels to 3 samples the middle at halfway between black and white, giving 0.5
        // grey, and keeps the end pixels.
        Assert.Equal(new[] { new Color(0, 0, 0), new Color(0.5f, 0.5f, 0.5f), Color.white }, t.GetPixels());
        var v = new Texture2D(1, 2);
        v.SetPixels(new[] { Color.clear, Color.red });
        TextureScale.Bilinear(v, 1, 3);
        // Vertical resizing blends alpha too: halfway between clear and red gives (0.5, 0, 0,
        // 0.5).
        Assert.Equal(new Color(0.5f, 0, 0, 0.5f), v.GetPixel(0, 1));
    }

    [Fact]
    public void PictureHasThePaspartuFrameAndTheLogoBottomRight()
    {
        Start();
        Do(Picture, "frame 3");
        Texture2D p = Png(persistent + "/Avatar1.png");
        void Near(Color e, int x, int y)
        {
            Color c = p.GetPixel(x, y);
            // Sums the absolute differences of the four channels and allows up to 0.02 to cover
            // colour rounding.
            Assert.True(System.Math.Abs(c.r - e.r) + System.Math.Abs(c.g - e.g) + System.Math.Abs(c.b - e.b) + System.Math.Abs(c.a - e.a) < 0.02f, $"{x},{y}: {c}");
        }
        // The beige frame is 16 pixels wide at the left (x 15 is frame, x 16 inside) and covers
        // all four corners except the bottom right.
        foreach (var (x, y) in new[] { (0, 0), (0, 1023), (1023, 1023), (15, 500), (500, 1008), (921, 0), (1023, 51) })
            Near(new Color(0.9f, 0.8f, 0.6f), x, y);
        Near(Color.red, 1023, 0);
        // Pixel rows start at the bottom, so the red logo fills x 922 to 1023 and y 0 to 50 over
        // the frame, with frame at x 921 and at y 51.
        Near(Color.red, 922, 50);
        Near(Color.clear, 16, 500);
        // Inside the frame the picture is transparent at the tested points.
        Near(Color.clear, 512, 512);
    }
}
