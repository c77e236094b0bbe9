/*
 * Tests for the main scene's widgets and helper code, each run in a fresh World through scene
 * commands, component lookups and captured console output. They cover sound muting kept across
 * starts, the privacy panel, part thumbs loading and fading in, saved-design images hidden out of
 * view, GUI press and drag tracking, the drag threshold, material alpha, ad sizing, animation
 * events and Android calls. They also cover Arabic text shaping and the Parser utilities: data
 * paths, XML loading, colour and quaternion conversion, the NaN check, time formatting and angles.
 */
using System.IO;
using System.Linq;
using Anima2D;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Xunit;

public class WidgetTests : World
{
    const string Parts = "Canvas/AvatarMenu/PartsScroll/Viewport/Mask/Content/", Load = "Canvas/LoadMenu/LoadScroll";

    [Fact]
    public void ButtonsClickAndMuteIsKeptForTheNextStart()
    {
        Start();
        SoundManager sound = SoundManager.Instance;
        Assert.False(sound.click.isPlaying);
        Do("click Canvas/MainMenu/PlayBtn");
        Assert.True(sound.click.isPlaying);
        Assert.Same(sound.unmuteSnapshot, sound.mainMixer.snapshot);
        Do("click Canvas/MainMenu/UnmuteBtn");
        Assert.Same(sound.muteSnapshot, sound.mainMixer.snapshot);
        // A second Start builds a new world with the same persistentDataPath, so the mute choice
        // saved before must come back: the mixer is on the mute snapshot and only MuteBtn shows.
        Start();
        sound = SoundManager.Instance;
        Assert.Same(sound.muteSnapshot, sound.mainMixer.snapshot);
        Assert.True(Find("Canvas/MainMenu/MuteBtn").activeSelf);
        Assert.False(Find("Canvas/MainMenu/UnmuteBtn").activeSelf);
        Do("click Canvas/MainMenu/MuteBtn");
        Assert.Same(sound.unmuteSnapshot, sound.mainMixer.snapshot);
        Assert.True(Find("Canvas/MainMenu/UnmuteBtn").activeSelf);
        // Unmuting stores the flag as the string "False" in PlayerPrefs.
        Assert.Equal("False", PlayerPrefs.GetString("mute"));
        // After the scene reloads through SceneManager, the manager captured from the second start
        // still switches the mixer when UnmuteBtn is clicked.
        UnityEngine.SceneManagement.SceneManager.LoadScene("main");
        Do("click Canvas/MainMenu/UnmuteBtn");
        Assert.Same(sound.muteSnapshot, sound.mainMixer.snapshot);
    }

    [Fact]
    public void PrivacyPanelShowsThePolicyAndOpensItsLinks()
    {
        Start();
        // The panel is shown and hidden only through its CanvasGroup, so Content stays active
        // while the alpha goes from 0 to 1 and back.
        var panel = Get<CanvasGroup>("Canvas/PrivacyPanel");
        Assert.Equal(0f, panel.alpha);
        Do("click Canvas/MainMenu/PrivacyBtn");
        Assert.True(panel.alpha == 1f && panel.blocksRaycasts && panel.interactable);
        Assert.StartsWith("Example Studio keeps", Get<Text>("Canvas/PrivacyPanel/Content/Body").text);
        Do("click Canvas/PrivacyPanel/SiteBtn", "click Canvas/PrivacyPanel/EmailBtn", "click Canvas/PrivacyPanel/CloseBtn");
        // Both link buttons reach OpenURL, which the host prints to the console.
        Assert.Contains("OpenURL: https://example.com/privacy\nOpenURL: mailto:privacy@example.com\n", Output);
        Assert.True(panel.alpha == 0f && !panel.blocksRaycasts && !panel.interactable);
        Assert.True(Find("Canvas/PrivacyPanel/Content").activeSelf);
    }

    [Fact]
    public void PartThumbsLoadInViewAndFadeIn()
    {
        string data = CopyOfSrc();
        // Only Hair1 gets a saved 4×4 PNG, so Hair2's thumb must stay without a sprite.
        Directory.CreateDirectory(data + "/Resources/Thumbs/Hairs");
        File.WriteAllBytes(data + "/Resources/Thumbs/Hairs/Hair1.png", new Texture2D(4, 4).EncodeToPNG());
        Start("main", data);
        Do("click Canvas/AvatarMenu/Categories/Hairs");
        var thumb = Get<Image>(Parts + "Hair1/Panel/Thumb");
        Assert.Equal(4, thumb.sprite.texture.width);
        Assert.Null(Get<Image>(Parts + "Hair2/Panel/Thumb").sprite);
        // A freshly loaded thumb starts almost transparent, is partly visible after more frames
        // and ends near full alpha.
        Assert.InRange(thumb.color.a, 0f, 0.1f);
        Do("frame 15");
        Assert.InRange(thumb.color.a, 0.3f, 0.6f);
        Do("frame 30");
        Assert.InRange(thumb.color.a, 0.95f, 1f);
    }

    [Fact]
    public void SavedDesignsFarOutOfViewHideTheirImages()
    {
        Start();
        // Five designs are saved, a few frames run, and then the load menu opens with one entry
        // per design.
        Do("send ScriptsHolder SaveDesign a", "send ScriptsHolder SaveDesign b", "send ScriptsHolder SaveDesign c",
            "send ScriptsHolder SaveDesign d", "send ScriptsHolder SaveDesign e", "frame 10", "click Canvas/MainMenu/LoadBtn");
        // Lists, in order, whether the Image is enabled on each active entry of the load list.
        bool[] Shown() => Find(Load + "/Viewport/Mask/Content").transform.Cast<Transform>()
            .Where(t => t.gameObject.activeSelf).Select(t => t.GetComponent<Image>().enabled).ToArray();
        Get<ScrollRect>(Load).verticalNormalizedPosition = 1;
        // Scrolled to the top, the first three entries show their images and the last two do not;
        // scrolled to the bottom, all five do.
        Assert.Equal(new[] { true, true, true, false, false }, Shown());
        Get<ScrollRect>(Load).verticalNormalizedPosition = 0;
        Assert.All(Shown(), Assert.True);
    }

    [Fact]
    public void PressesAndDragsOnGuiKeepClickedOnGui()
    {
        Start();
        foreach (string p in new[] { "Canvas/AvatarMenu/ColorsScroll", "Canvas/AvatarMenu/PartsScroll", Load })
        {
            // A pointer-up that arrives while dragging keeps clickedOnGUI set; only OnEndDrag or a
            // plain pointer-up clears it. The sequence is repeated for each of the three scroll
            // views.
            Do($"send {p} OnPointerDown", $"send {p} OnPointerUp dragging");
            Assert.True(GlobalVariables.clickedOnGUI);
            Do($"send {p} OnEndDrag");
            Assert.False(GlobalVariables.clickedOnGUI);
            Do($"send {p} OnBeginDrag");
            Assert.True(GlobalVariables.clickedOnGUI);
            Do($"send {p} OnPointerUp");
            Assert.False(GlobalVariables.clickedOnGUI);
        }
    }

    [Fact]
    public void DragThresholdIsHalfACentimetre()
    {
        Start();
        // The expected 62 pixels is the value the game sets on the EventSystem for the test host's
        // screen.
        Assert.Equal(62, Get<EventSystem>("EventSystem").pixelDragThreshold);
    }

    [Fact]
    public void AlphaIsSetAfterTheCameraRenders()
    {
        Start();
        var quad = Get<DisableAlpha>("Avatar/AvatarCamera");
        Assert.Equal(1f, quad.mat.GetFloat("_Alpha"));
        quad.alpha = 0.25f;
        // The new alpha reaches the material's _Alpha only after a frame in which the camera
        // renders. With the camera disabled, the earlier 0.25 remains.
        Do("frame");
        Assert.Equal(0.25f, quad.mat.GetFloat("_Alpha"));
        Get<Camera>("Avatar/AvatarCamera").enabled = false;
        quad.alpha = 0.5f;
        Do("frame");
        Assert.Equal(0.25f, quad.mat.GetFloat("_Alpha"));
    }

    [Fact]
    public void AdWidthFollowsItsParentsHeight()
    {
        Start();
        var ad = (RectTransform)Find("Canvas/AdHolder/Ad").transform;
        // The ad's width scales with its holder's height; 121 for a height of 100 gives a ratio of
        // 1.21, and 242 fits that ratio at the starting height.
        Assert.Equal(242f, ad.sizeDelta.x, 3);
        ((RectTransform)Find("Canvas/AdHolder").transform).sizeDelta = new Vector2(400, 100);
        Do("frame");
        Assert.Equal(121f, ad.sizeDelta.x, 3);
    }

    [Fact]
    public void AnimationEventsDisableAndDestroyAtTheEndOfTheFrame()
    {
        Start();
        Do("send Canvas/Effect DisableObj");
        Assert.False(Find("Canvas/Effect").activeSelf);
        Get<AnimationEvents>("Canvas/Effect").DestroyObj();
        // DestroyObj removes the object only at the end of the frame, so it can still be found
        // until a frame runs.
        Assert.NotNull(Find("Canvas").transform.Find("Effect"));
        Do("frame");
        Assert.Null(Find("Canvas").transform.Find("Effect"));
    }

    [Fact]
    public void AndroidExtensionCallsTheActivity()
    {
        Start();
        Assert.True(AndroidExtension.CallMethod("share", "hi") && AndroidExtension.CallMethod("vibrate")
            && AndroidExtension.CallMethod("setVolume", 3) && AndroidExtension.CallMethod("toast", "hi", 2, 7));
        // Each call returns true, and the host prints the method name with its arguments, joined
        // by ", ".
        Assert.Contains("Android: share(hi)\nAndroid: vibrate()\nAndroid: setVolume(3)\nAndroid: toast(hi, 2, 7)\n", Output);
    }

    [Fact]
    public void ArabicTextIsShapedOnStart()
    {
        Start();
        const string raw = "\u0627\u0644\u0633\u0644\u0627\u0645 \u0639\u0644\u064A\u0643\u0645 123";
        const string shaped = " \uFEE2\uFEDC\uFEF4\uFEE0\uFECB \uFEE1\uFEFC\uFEB4\uFEDF\uFE8D";
        // The fixer components rewrite their text on Start, so the shaped result is already in
        // place after the scene loads.
        Assert.Equal("\u0661\u0662\u0663" + shaped, Get<TextMesh>("Arabic3D").text);
        Assert.Equal("\u0661\u0662\u0663" + shaped, Get<GUIText>("ArabicGUI").text);
        Assert.Equal("This sentence (wrong display):\n" + raw + "\n\nWill appear correctly as:\n123" + shaped, Get<GUIText>("ArabicExample").text);
    }

    [Fact]
    public void ArabicFixerKeepsOrDropsMarksAndDigits()
    {
        Start();
        var fix = Get<Fix3dTextCS>("Arabic3D");
        fix.text = "\u0645\u064E\u0631\u0652\u062D\u064E\u0628\u064B\u0627 42";
        fix.tashkeel = false;
        // Sending Start again reruns the fixer with the new settings. With hinduNumbers off, the
        // digits 42 stay as typed; with tashkeel on, the marks stay in the output.
        Do("send Arabic3D Start");
        Assert.Equal("\u0664\u0662 \uFE8E\uFE92\uFEA3\uFEAE\uFEE3", Get<TextMesh>("Arabic3D").text);
        fix.tashkeel = true;
        fix.hinduNumbers = false;
        Do("send Arabic3D Start");
        Assert.Equal("42 \uFE8E\uFE92\u064B\uFEA3\u064E\uFEAE\u0652\uFEE3\u064E", Get<TextMesh>("Arabic3D").text);
    }

    [Fact]
    public void ParserHelpersReadFilesAndWalkTheScene()
    {
        Start();
        Parser.SetSortingLayer();
        Assert.Equal("girl", Get<SpriteRenderer>("Canvas/MainMenu/Image/Waifu").sortingLayerName);
        Assert.Equal("girl", Get<SpriteMeshInstance>("Canvas/MainMenu/Image/Waifu/Body").sortingLayerName);
        // GetDataPath(true) points into the game's Resources, while false gives the test's own
        // persistentDataPath.
        Assert.Equal(Path.Combine(Src, "Resources"), Parser.GetDataPath(true));
        Assert.Equal(persistent, Parser.GetDataPath(false));
        Assert.Equal(8, Parser.GetRootXElementFromFile("XML/Colors", true, false).Elements("color").Count());
        Assert.Equal("resources", Parser.GetRootXElementFromFile("Resources/privacy_policy.xml", true, true).Name);
        // Reading a persistent file that does not exist yet gives null. Once a design is saved,
        // the file holds an item carrying that design's name.
        Assert.Null(Parser.GetRootXElementFromFile("/SavedItems.xml", false, false));
        Do("send ScriptsHolder SaveDesign mine");
        Assert.Equal("mine", (string)Parser.GetRootXElementFromFile("/SavedItems.xml", false, false).Element("item").Attribute("name"));
        var c = new Color(0.1f, 0.2f, 0.3f, 0.4f);
        Assert.Equal(c, Parser.Vec4ToColor(Parser.ColorToVec4(c)));
        Assert.Equal(0.7f, Parser.QuaternionToVector4(new Quaternion(0.1f, 0.2f, 0.3f, 0.7f)).w);
        Assert.Null(Parser.CheckInfinityError(Find("Avatar")));
        // A NaN in one SkinnedMeshRenderer's bounds makes CheckInfinityError return that part
        // instead of null.
        Find("Avatar/Hairs/Hair2").AddComponent<SkinnedMeshRenderer>().bounds = new Bounds(new Vector3(float.NaN, 0, 0), Vector3.one);
        Assert.Equal("Hair2", Parser.CheckInfinityError(Find("Avatar")).name);
    }

    [Fact]
    public void ParseTimeWritesHoursMinutesAndSeconds()
    {
        Assert.Equal("45s", Parser.ParseTime(45));
        // Fractions of a second are dropped (2.5 gives 2s). Hours and minutes appear only when
        // needed, but once hours show, a zero minute is still written, as in 7207 giving 2h 0m 7s.
        Assert.Equal("2s", Parser.ParseTime(2.5f));
        Assert.Equal("2m 5s", Parser.ParseTime(125));
        Assert.Equal("1h 2m 5s", Parser.ParseTime(3725));
        Assert.Equal("2h 0m 7s", Parser.ParseTime(7207));
    }

    [Fact]
    public void Angle360TurnsAroundTheNormal()
    {
        Vector3 right = new Vector3(1, 0, 0), up = new Vector3(0, 1, 0), n = new Vector3(0, 0, 1);
        // The angle is measured around the normal and does not depend on vector length, so up*3
        // gives 90, down gives 270 and (1,1,0) gives 45.
        Assert.Equal(90f, Parser.Angle360(right, up * 3, n), 3);
        Assert.Equal(270f, Parser.Angle360(right, up * -1, n), 3);
        Assert.Equal(180f, Parser.Angle360(right, right * -2, n), 3);
        Assert.Equal(45f, Parser.Angle360(right, new Vector3(1, 1, 0), n), 3);
    }

    [Fact]
    public void AccordionKeepsItsTransition()
    {
        Start();
        var accordion = Get<Accordion>("Canvas/Accordion");
        // The accordion starts as Instant with a 0.3 duration, and both properties read back
        // whatever is assigned.
        Assert.Equal((Accordion.Transition.Instant, 0.3f), (accordion.transition, accordion.transitionDuration));
        accordion.transition = Accordion.Transition.Tween;
        accordion.transitionDuration = 1f;
        Assert.Equal((Accordion.Transition.Tween, 1f), (accordion.transition, accordion.transitionDuration));
    }
}
