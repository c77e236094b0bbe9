/*
 * Tests for the thumbnail-generation scene, driven through the shared World harness: one test
 * selects a part, generates its thumb and checks the written PNG, the part button's image and the
 * avatar's zoom and pan, while the other checks that zoom and pan ignore input while user
 * interaction is off.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ThumbGeneratorTests : World
{
    const string Parts = "Canvas/PartsScroll/Viewport/Mask/Content/";

    [Fact]
    public void ThumbOfTheClickedPartIsWrittenAndShown()
    {
        // The scene writes PNGs under its dataPath, so it runs on a private copy of the game's
        // Resources.
        string data = CopyOfSrc();
        Start("thumbGenerator", data);
        Do("click Canvas/Categories/Hairs", "click " + Parts + "Hair1");
        Assert.True(Find("Avatar/Hairs/Hair1").activeSelf && Find("Avatar/WhiteHead").activeSelf);
        Assert.False(Find("Avatar/Eyes/Eyes1").activeSelf);
        Assert.Null(Get<Image>(Parts + "Hair1/Panel/Thumb").sprite);
        // Generating a thumb for the selected part takes frames; afterwards only Hair1 has a
        // 256-pixel-wide sprite, and the part is hidden again.
        Do("click Canvas/GenerateBtn", "frame 10");
        Texture2D png = Png(data + "/Resources/Thumbs/Hairs/Hair1.png");
        Assert.Equal(256, png.width);
        Assert.Equal(png.width, Get<Image>(Parts + "Hair1/Panel/Thumb").sprite.texture.width);
        Assert.Null(Get<Image>(Parts + "Hair2/Panel/Thumb").sprite);
        Assert.False(Find("Avatar/Hairs/Hair1").activeSelf);
        // One wheel step of -1 scales the avatar to 1.1, and a middle-button drag from (100,100)
        // to (130,90) moves it by exactly (30,-10).
        Do("wheel -1", "mouse 2 100 100", "mouse 2 130 90");
        Assert.Equal(1.1f, Find("Avatar").transform.localScale.x, 3);
        Assert.Equal(new Vector2(30, -10), ((RectTransform)Find("Avatar").transform).anchoredPosition);
    }

    [Fact]
    public void NoWheelOrMouseWhileUserInteractionIsOff()
    {
        Start("thumbGenerator");
        Input.TurnOffUserInteraction();
        try { Do("wheel -1", "mouse 2 100 100", "mouse 2 130 90"); }
        finally { Input.TurnOnUserInteraction(); }
        Assert.Equal(1f, Find("Avatar").transform.localScale.x);
        Assert.Equal(Vector2.zero, ((RectTransform)Find("Avatar").transform).anchoredPosition);
    }
}
