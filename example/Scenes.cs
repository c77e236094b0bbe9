/*
 * Builds the objects of a scene in code and sets their references as the Inspector would. Every
 * root is created inactive, so no component wakes while the scene is incomplete. Load resets the
 * host, sets the data paths and builds the main or thumbGenerator scene. It then activates the
 * roots one by one, in the order the builder returns them, calls SceneManager.LoadScene and runs
 * one frame. Buttons get persistent listeners that Shell's click command fires.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Anima2D;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Object = UnityEngine.Object;

// The host's part: builds in code the objects and components that a scene would hold, with the
// references set as the Inspector would, activates them, loads the scene by name and runs its first frame.
public static class Scenes
{
    /// <summary>
    /// The order matters in two places. Avatar takes the first five entries as mustHave, leaving
    /// out Emotions, and the category buttons are created in this order.
    /// </summary>
    static readonly string[] categories = { "Hairs", "Eyes", "Mouth", "Outfits", "Eyebrows", "Emotions" };

    public static void Load(string scene, string dataPath, string persistentDataPath)
    {
        // Must come before any object is made, since each GameObject constructor registers itself
        // in Host.objects.
        Host.Reset();
        Application.dataPath = Path.GetFullPath(dataPath);
        Application.persistentDataPath = Path.GetFullPath(persistentDataPath);
        // Creates the folder that AvatarManager.SaveDesign writes under. The call does nothing
        // harmful if the folder exists.
        Directory.CreateDirectory(Application.persistentDataPath);
        // Any scene name other than "thumbGenerator" builds the main scene.
        foreach (GameObject root in scene == "thumbGenerator" ? ThumbGeneratorScene() : MainScene()) root.SetActive(true);
        SceneManager.LoadScene(scene);
        Host.Frame();
    }

    // A root is made inactive, so that no Awake runs before the whole scene is there.
    static GameObject Obj(string name, GameObject parent, params Type[] components)
    {
        var o = new GameObject(name);
        // Only roots start inactive. Children stay active themselves and follow their root through
        // activeInHierarchy.
        if (parent == null) o.SetActive(false);
        else o.transform.SetParent(parent.transform);
        foreach (Type t in components) o.AddComponent(t);
        return o;
    }

    /// <summary>
    /// T is put first in the list, so T is surely added and GetComponent&lt;T&gt; finds it.
    /// RequireComponent may still add more.
    /// </summary>
    static T Add<T>(string name, GameObject parent, params Type[] more) where T : Component =>
        Obj(name, parent, more.Prepend(typeof(T)).ToArray()).GetComponent<T>();

    static Button Btn(string name, GameObject parent, Object target, string method, object argument = null)
    {
        var b = Add<Button>(name, parent);
        // The click calls target's method with argument, like an Inspector-set onClick entry.
        b.onClick.AddPersistentListener(target, method, argument);
        return b;
    }

    static RectTransform Size(GameObject o, float width, float height)
    {
        // This cast holds because every GameObject in Core.cs gets a RectTransform as its first
        // component.
        var rt = (RectTransform)o.transform;
        rt.sizeDelta = new Vector2(width, height);
        return rt;
    }

    static Sprite Solid(int width, int height, Color color, int border)
    {
        var t = new Texture2D(width, height);
        t.SetPixels(Enumerable.Repeat(color, width * height).ToArray());
        t.Apply();
        // The sprite has a bottom-left pivot, 100 pixels per unit and the same slice border on all
        // four sides. For example, 48x48 with a border of 16 leaves a 16x16 middle.
        return Sprite.Create(t, new Rect(0, 0, width, height), Vector2.zero, 100, 0, SpriteMeshType.FullRect, new Vector4(border, border, border, border));
    }

    /// <summary>
    /// Every menu gets an Animator and a CanvasGroup beside the Menu script.
    /// </summary>
    static Menu MenuObj(string name, GameObject canvas) => Add<Menu>(name, canvas, typeof(Animator), typeof(CanvasGroup));

    static GameObject Off(GameObject o) { o.SetActive(false); return o; }

    // The avatar: the three heads and one object a category, each with an Animator and its parts.
    static GameObject Avatar(AvatarManager am)
    {
        GameObject avatar = Obj("Avatar", null);
        am.rootOfAvatar = avatar;
        am.whiteHead = Obj("WhiteHead", avatar, typeof(Image));
        // Only the white head starts visible. The black and pink heads start inactive.
        am.blackHead = Off(Obj("BlackHead", avatar, typeof(Image)));
        am.pinkHead = Off(Obj("PinkHead", avatar, typeof(Image)));
        var parts = new Dictionary<string, string[]>
        {
            ["Hairs"] = new[] { "Hair1", "Hair2", "Hair3" },
            ["Eyes"] = new[] { "Eyes1", "Eyes2" },
            ["Mouth"] = new[] { "Mouth1", "Mouth2" },
            ["Outfits"] = new[] { "Dressw", "Suitb", "Gownp" },
            ["Eyebrows"] = new[] { "Brows1", "Brows2" },
            ["Emotions"] = new[] { "Blush", "Tears" },
        };
        // Each category object holds its parts, all inactive. Eyes parts get a pupil child, and
        // Mouth parts get an inactive shadow child.
        foreach (string cat in categories)
        {
            GameObject c = Obj(cat, avatar, typeof(Animator));
            foreach (string part in parts[cat])
            {
                GameObject p = Off(Obj(part, c, typeof(Image)));
                if (cat == "Eyes") Obj("pupil", p, typeof(Image));
                if (cat == "Mouth") Off(Obj("shadow", p, typeof(Image)));
            }
        }
        // Only Hair2 gets this child. The path depends on the Hairs parts created above.
        Obj("Clip_noColor", avatar.transform.Find("Hairs/Hair2").gameObject, typeof(Image));
        am.allCategories = categories.ToList();
        // Takes the first five categories: Hairs, Eyes, Mouth, Outfits and Eyebrows.
        am.mustHave = categories.Take(5).ToList();
        am.currentCategory = "Hairs";
        // The camera is a child of the inactive avatar root, so it wakes with the avatar.
        am.avatarCamera = Add<Camera>("AvatarCamera", avatar);
        return avatar;
    }

    // A scroll as the scripts walk it: scroll/Viewport/Mask/Content, with Btn_ref and RemoveCat in the content.
    static void Scroll(string name, GameObject parent, Type lazy, float width, float height, out GameObject content)
    {
        var scroll = Add<ScrollRect>(name, parent, lazy);
        Size(scroll.gameObject, width, height);
        // Creates the path scroll/Viewport/Mask/Content. Parts scrolls (LazyLoadManager) lay out
        // horizontally, and the load list lays out vertically.
        content = Obj("Content", Obj("Mask", Obj("Viewport", scroll.gameObject)), lazy == typeof(LazyLoadManager) ? typeof(HorizontalLayoutGroup) : typeof(VerticalLayoutGroup));
        // Content is twice the scroll's size. For example, 600x120 gives 1200x240.
        scroll.content = Size(content, width * 2, height * 2);
        content.GetComponent<HorizontalOrVerticalLayoutGroup>().spacing = 10;
        // RectOffset takes left, right, top, bottom, so this gives 20 on each side and none at top
        // or bottom.
        content.GetComponent<HorizontalOrVerticalLayoutGroup>().padding = new RectOffset(20, 20, 0, 0);
    }

    static GameObject PartButton(GameObject content)
    {
        // An inactive template button. Its thumb is both the lazy loader's image and the only
        // entry in its disable list.
        GameObject btn = Off(Obj("Btn_ref", content, typeof(ScrollItem), typeof(LazyLoadManager)));
        Size(btn, 100, 100);
        OnClick(btn, btn.GetComponent<ScrollItem>(), "OnElementClick");
        GameObject panel = Obj("Panel", btn);
        var thumb = Add<Image>("Thumb", panel, typeof(Animator));
        Obj("Lock", panel);
        var lazy = btn.GetComponent<LazyLoadManager>();
        lazy.imageObj = thumb.gameObject;
        lazy.listOfImagesForDisable = new List<Image> { thumb };
        // RemoveCat is an active sibling of the template inside the same content.
        GameObject remove = Obj("RemoveCat", content, typeof(ScrollItem), typeof(LazyLoadManager));
        Size(remove, 100, 100);
        OnClick(remove, remove.GetComponent<ScrollItem>(), "RemoveCategory");
        return btn;
    }

    // A Button whose onClick calls target's method, as set in the Inspector.
    static void OnClick(GameObject o, Object target, string method) => o.AddComponent<Button>().onClick.AddPersistentListener(target, method);

    static GameObject[] MainScene()
    {
        // One holder carries all the managers, so they share a single GameObject.
        GameObject holder = Obj("ScriptsHolder", null, typeof(MenuManager), typeof(ScreenShotManager), typeof(ScrollManager),
            typeof(AvatarManager), typeof(LayoutManager), typeof(FacebookNativeManager), typeof(FacebookManager));
        var mm = holder.GetComponent<MenuManager>();
        var ssm = holder.GetComponent<ScreenShotManager>();
        var sm = holder.GetComponent<ScrollManager>();
        var am = holder.GetComponent<AvatarManager>();
        var fb = holder.GetComponent<FacebookManager>();
        GameObject cms = Obj("CMS", null, typeof(ZenvirixCMS));
        var sound = Add<SoundManager>("SoundManager", null, typeof(AudioSource));
        GameObject canvas = Obj("Canvas", null, typeof(Canvas));

        mm.mainMenu = MenuObj("MainMenu", canvas);
        GameObject main = mm.mainMenu.gameObject;
        GameObject waifu = Obj("Waifu", Obj("Image", main), typeof(Animator), typeof(SpriteRenderer));
        Obj("Body", waifu, typeof(SpriteMeshInstance));
        mm.waifuAnimator = waifu.GetComponent<Animator>();
        mm.avatarMenu = MenuObj("AvatarMenu", canvas);
        mm.unlockAllMenu = MenuObj("UnlockAll", canvas);
        mm.screenshotMenu = MenuObj("ScreenshotMenu", canvas);
        mm.textSareMenu = MenuObj("TextShareMenu", canvas);
        Menu load = MenuObj("LoadMenu", canvas);
        mm.firstMenuToShow = mm.mainMenu;
        Btn("PlayBtn", main, mm, "ShowMenu", mm.avatarMenu);
        // Two listeners, in order of adding: RefreshLoad on ScrollManager, then ShowMenu with the
        // load menu.
        Btn("LoadBtn", main, sm, "RefreshLoad").onClick.AddPersistentListener(mm, "ShowMenu", load);
        Btn("RateBtn", main, mm, "RateApp");
        mm.unlockAllBtn = Btn("UnlockAllBtn", main, mm, "ShowMenuOnTop", mm.unlockAllMenu).gameObject;
        Add<Text>("Text", Obj("Price", Obj("Panel", mm.unlockAllBtn)));
        mm.restoreBtn = Obj("RestoreBtn", main, typeof(Button));
        mm.removeAds = Obj("RemoveAdsBtn", main, typeof(Button));
        mm.testBtns = new List<GameObject> { Obj("TestBtn", main) };
        sound.muteButtons = new List<GameObject> { Obj("MuteBtn", main, typeof(Button)) };
        sound.unmuteButtons = new List<GameObject> { Obj("UnmuteBtn", main, typeof(Button)) };
        sound.click = sound.GetComponent<AudioSource>();
        // Both snapshots point at the same mixer.
        sound.mainMixer = new AudioMixer();
        sound.muteSnapshot = new AudioMixerSnapshot { name = "Mute", audioMixer = sound.mainMixer };
        sound.unmuteSnapshot = new AudioMixerSnapshot { name = "Unmute", audioMixer = sound.mainMixer };

        GameObject avatarMenu = mm.avatarMenu.gameObject;
        sm.rootOfCategoryScroll = Obj("Categories", avatarMenu);
        // Each category button passes its category name to RefreshCategry.
        foreach (string cat in categories) Btn(cat, sm.rootOfCategoryScroll, sm, "RefreshCategry", cat);
        Scroll("PartsScroll", avatarMenu, typeof(LazyLoadManager), 600, 120, out sm.rootOfCatElements);
        // In the main scene only, the template thumb starts fully transparent (alpha 0).
        PartButton(sm.rootOfCatElements).transform.Find("Panel/Thumb").GetComponent<Image>().color = new Color(1, 1, 1, 0);
        sm.fbNative = Off(Obj("FBNative_Scroll", sm.rootOfCatElements));
        // The colors list has no ScrollRect. It is just ColorsScroll/Content, with
        // ClickedOnGuiElement on the outer object.
        sm.rootOfColorsScroll = Obj("Content", Obj("ColorsScroll", avatarMenu, typeof(ClickedOnGuiElement)));
        GameObject color = Off(Obj("Btn_ref", sm.rootOfColorsScroll, typeof(ScrollItem)));
        OnClick(color, color.GetComponent<ScrollItem>(), "OnColorClick");
        Obj("Swatch", Obj("Panel", color), typeof(Image));
        Btn("UndoBtn", avatarMenu, am, "Undo");
        // Two listeners in order: CreateImagesForShare first, then showing the screenshot menu.
        Btn("PictureBtn", avatarMenu, ssm, "CreateImagesForShare").onClick.AddPersistentListener(mm, "ShowMenu", mm.screenshotMenu);

        Scroll("LoadScroll", load.gameObject, typeof(LazyLoadManagerVertical), 400, 600, out sm.rootOfLoadScroll);
        // An inactive template for one saved design.
        GameObject saved = Off(Obj("Btn_ref", sm.rootOfLoadScroll, typeof(ScrollItem), typeof(Image), typeof(LazyLoadManagerVertical)));
        Size(saved, 200, 200);
        // Add uses the list that is already there. Core's AddComponent gives any null public list
        // field of a script an empty list.
        saved.GetComponent<LazyLoadManagerVertical>().listOfImagesForDisable.Add(saved.GetComponent<Image>());
        OnClick(saved, saved.GetComponent<ScrollItem>(), "OnLoadClick");
        Off(Obj("Selected", saved));
        sm.fbNativeLoadScroll = Off(Obj("FBNative_LoadScroll", sm.rootOfLoadScroll));
        Btn("OpenBtn", load.gameObject, sm, "LoadCurrentSelectedDesign");

        GameObject shot = mm.screenshotMenu.gameObject;
        ssm.imageForShare = Add<Image>("ShareImage", shot);
        // A 1024x1024 render texture with a 24-bit depth buffer.
        ssm.avatar = new RenderTexture(1024, 1024, 24);
        ssm.canvasForDisable = canvas.GetComponent<Canvas>();
        ssm.paspartuSprite = Solid(48, 48, new Color(0.9f, 0.8f, 0.6f), 16);
        ssm.logoSprite = Solid(64, 32, Color.red, 0);
        ssm.logoPosition = ScreenShotManager.PositionOfLogo.BottomRight;
        // Both share buttons call ShareTo, and only their string argument differs.
        Btn("InstagramBtn", shot, fb, "ShareTo", "ShareToInstagram");
        Btn("TwitterBtn", shot, fb, "ShareTo", "ShareToTwitter");
        Btn("SaveToPhoneBtn", shot, ssm, "SaveImageToPhone");
        GameObject field = Obj("InputField", mm.textSareMenu.gameObject, typeof(InputField));
        mm.shareTextInputField = Obj("Text", field, typeof(Text));
        Btn("SendBtn", mm.textSareMenu.gameObject, fb, "SharePost");

        mm.alertAnim = Add<Animator>("Alert", canvas);
        mm.textOfAlert = Add<Text>("Text", mm.alertAnim.gameObject);

        var privacy = Add<PrivacyPolicyLoader>("PrivacyPanel", canvas, typeof(CanvasGroup));
        privacy.privacyPanel = privacy.GetComponent<CanvasGroup>();
        privacy.privacyPolicyTitleText = Add<Text>("Title", privacy.gameObject);
        privacy.contentHolder = Obj("Content", privacy.gameObject);
        privacy.privacyPolicyText = Add<Text>("Body", privacy.contentHolder);
        privacy.privacyPolicyLink = Add<Text>("Link", privacy.contentHolder);
        privacy.privacyPolicyEmail = Add<Text>("Email", privacy.contentHolder);
        Btn("PrivacyBtn", main, privacy, "EnablePanel");
        Btn("SiteBtn", privacy.gameObject, privacy, "GoToSitePrivacyPolicy");
        Btn("EmailBtn", privacy.gameObject, privacy, "GoToEmail");
        Btn("CloseBtn", privacy.gameObject, privacy, "DisablePanel");

        Obj("Ad", Size(Obj("AdHolder", canvas), 400, 200).gameObject, typeof(FbScrollAspectRatio), typeof(FbNativeAd), typeof(FbNativeAdTemplate));
        Obj("Effect", canvas, typeof(AnimationEvents));
        Obj("Accordion", canvas, typeof(Accordion));

        GameObject avatar = Avatar(am);
        // ToList makes a separate copy, so later changes to haveColor leave mustHave as it is.
        am.haveColor = am.mustHave.ToList();
        // The camera's DisableAlpha gets a material built from the shader name Hidden/Alpha.
        am.avatarCamera.gameObject.AddComponent<DisableAlpha>().mat = new Material("Hidden/Alpha");
        GameObject events = Obj("EventSystem", null, typeof(EventSystem), typeof(EventTest));
        // Arabic letters followed by Latin digits, a mix of right-to-left and left-to-right text
        // for the three Arabic-text components.
        const string arabic = "السلام عليكم 123";
        var text3d = Add<Fix3dTextCS>("Arabic3D", null, typeof(TextMesh));
        var gui = Add<FixGUITextCS>("ArabicGUI", null, typeof(GUIText));
        var example = Add<SetArabicTextExample>("ArabicExample", null, typeof(GUIText));
        // All three components get the same text.
        text3d.text = gui.text = example.text = arabic;
        // The activation order in Load follows this array.
        return new[] { holder, cms, sound.gameObject, canvas, avatar, events, text3d.gameObject, gui.gameObject, example.gameObject };
    }

    static GameObject[] ThumbGeneratorScene()
    {
        GameObject holder = Obj("ScriptsHolder", null, typeof(ThumbGenerator), typeof(AvatarManager), typeof(ScreenShotManager));
        var tg = holder.GetComponent<ThumbGenerator>();
        var am = holder.GetComponent<AvatarManager>();
        // Only the render texture is set on this ScreenShotManager.
        holder.GetComponent<ScreenShotManager>().avatar = new RenderTexture(1024, 1024, 24);
        GameObject canvas = Obj("Canvas", null, typeof(Canvas));
        GameObject categoryList = Obj("Categories", canvas);
        foreach (string cat in categories) Btn(cat, categoryList, tg, "RefreshCategry", cat);
        // The same parts scroll as the main scene, but owned by ThumbGenerator.
        Scroll("PartsScroll", canvas, typeof(LazyLoadManager), 600, 120, out tg.rootOfCatElements);
        PartButton(tg.rootOfCatElements);
        Btn("GenerateBtn", canvas, tg, "GenrateThumb");
        tg.rootOfAvatar = Avatar(am);
        // The thumb generator's head is the white head, which is the one left active.
        tg.rootOfHead = am.whiteHead;
        // An empty list here, unlike the main scene, which copies mustHave.
        am.haveColor = new List<string>();
        // Only three roots; this scene has no event system or sound.
        return new[] { holder, canvas, tg.rootOfAvatar };
    }
}
