/*
 * Exercises the avatar editor end to end: each test calls Start, then passes command strings to Do
 * (clicks on hierarchy paths, messages sent to objects, frame advances) or calls the avatar
 * manager directly, and checks the scene and static state afterwards. A part counts as worn when
 * its object under Avatar is active, and its colour is read from its Image. Opening a category
 * fills the content under C with part buttons, so a part button can only be clicked after its
 * category has been opened. Save tests wait a few frames and then read the files written under
 * persistent.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AvatarTests : World
{
    /// <summary>
    /// Path prefix of the parts list content; its children are the part buttons, named after the
    /// parts, plus a RemoveCat button, and trimming the slash gives the content object itself.
    /// </summary>
    const string C = "Canvas/AvatarMenu/PartsScroll/Viewport/Mask/Content/";
    /// <summary>
    /// Clicking the category first is what creates the part button that the second click targets.
    /// </summary>
    static void Wear(string cat, string part) => Do("click Canvas/AvatarMenu/Categories/" + cat, "click " + C + part);
    /// <summary>
    /// Reads the part object's own active flag, so it says whether that part is worn, whatever its
    /// parents' state.
    /// </summary>
    static bool On(string path) => Find("Avatar/" + path).activeSelf;
    static Avatar Current => SC.avatarManager.currentAvatar;
    /// <summary>
    /// Horizontal offset of the parts list, which shows where the list was scrolled after the
    /// category opened.
    /// </summary>
    static float ScrollX => ((RectTransform)Find(C.TrimEnd('/')).transform).anchoredPosition.x;

    [Fact]
    public void CategoryBuildsOneButtonAPartAndScrollsToTheWornOne()
    {
        Start();
        Do("click Canvas/AvatarMenu/Categories/Hairs");
        Assert.Equal("Hairs", SC.avatarManager.currentCategory);
        Assert.Equal("Thumbs/Hairs/Hair2", Get<LazyLoadManager>(C + "Hair2").pathForImage);
        Assert.Equal("Hair3", Get<ScrollItem>(C + "Hair3").currentEl);
        Assert.False(Find(C + "RemoveCat").activeSelf);
        // With the starting hair, Hair1, worn the list sits at 15; after Hair3 is worn and the
        // category reopened it sits at -205, so the scroll follows the worn part.
        Assert.Equal(15, ScrollX);
        Do("click " + C + "Hair3", "click Canvas/AvatarMenu/Categories/Hairs");
        Assert.Equal(-205, ScrollX);
        Do("click Canvas/AvatarMenu/Categories/Emotions");
        // Hairs hides the remove button while Emotions shows it, so only some categories let their
        // part be taken off.
        Assert.True(Find(C + "RemoveCat").activeSelf);
        Assert.Equal(5, Find(C.TrimEnd('/')).transform.childCount);
        Assert.True(Find(C + "Tears").activeSelf);
    }

    [Fact]
    public void PartClickWearsThePartInTheCategorysColour()
    {
        Start();
        Do("click Canvas/MainMenu/PlayBtn", "click Canvas/AvatarMenu/ColorsScroll/Content/Color_4");
        // After Play the colour click lands on the hair, so the colour goes to the current
        // category's worn part.
        Assert.Equal(GlobalVariables.listOfColors[4], Get<Image>("Avatar/Hairs/Hair1").color);
        Do("click Canvas/AvatarMenu/Categories/Hairs", "click " + C + "Hair3");
        Assert.True(On("Hairs/Hair3"));
        Assert.False(On("Hairs/Hair1"));
        Assert.Equal(GlobalVariables.listOfColors[4], Get<Image>("Avatar/Hairs/Hair3").color);
        // A newly worn part keeps the category's colour, and its index is stored with the part so
        // undo and save can restore it.
        Assert.Equal(4, Current.listOfParts.Single(p => p.catName == "Hairs").colorId);
    }

    [Fact]
    public void ColourClickColoursPupilsOnlyAndSkipsNoColorParts()
    {
        Start();
        Do("click Canvas/AvatarMenu/Categories/Eyes", "click Canvas/AvatarMenu/ColorsScroll/Content/Color_5");
        // For eyes the colour goes to the pupil child while the eye image itself stays white.
        Assert.Equal(GlobalVariables.listOfColors[5], Get<Image>("Avatar/Eyes/Eyes1/pupil").color);
        Assert.Equal(Color.white, Get<Image>("Avatar/Eyes/Eyes1").color);
        Wear("Hairs", "Hair2");
        Do("click Canvas/AvatarMenu/ColorsScroll/Content/Color_6");
        Assert.Equal(GlobalVariables.listOfColors[6], Get<Image>("Avatar/Hairs/Hair2").color);
        // A child named Clip_noColor keeps white when its part is coloured.
        Assert.Equal(Color.white, Get<Image>("Avatar/Hairs/Hair2/Clip_noColor").color);
    }

    [Fact]
    public void RemoveTakesOffTheCategorysPart()
    {
        Start();
        Wear("Emotions", "Tears");
        Assert.True(On("Emotions/Tears"));
        Do("click " + C + "RemoveCat");
        Assert.False(On("Emotions/Tears"));
        // Removing both hides the object and drops the category's entry from the avatar's part
        // list.
        Assert.DoesNotContain(Current.listOfParts, p => p.catName == "Emotions");
    }

    [Fact]
    public void UndoWearsTheAvatarAsBeforeTheLastPartChange()
    {
        Start();
        Wear("Hairs", "Hair2");
        Wear("Outfits", "Suitb");
        Do("click Canvas/AvatarMenu/UndoBtn");
        // The first undo restores the state saved before the outfit change: the outfit is Dressw
        // again, the white head comes back with it, and the newer Hair2 stays.
        Assert.True(On("Outfits/Dressw") && On("WhiteHead") && On("Hairs/Hair2"));
        Assert.False(On("Outfits/Suitb") || On("BlackHead"));
        Do("click Canvas/AvatarMenu/UndoBtn");
        // The second undo goes back one more change, to the starting Hair1.
        Assert.True(On("Hairs/Hair1"));
        Assert.False(On("Hairs/Hair2"));
        Wear("Outfits", "Suitb");
        Do("click Canvas/AvatarMenu/Categories/Hairs", "click Canvas/AvatarMenu/ColorsScroll/Content/Color_4", "click Canvas/AvatarMenu/UndoBtn");
        // A colour click is undoable too: undo brings back colour 0, the starting hair colour.
        Assert.Equal(GlobalVariables.listOfColors[0], Get<Image>("Avatar/Hairs/Hair1").color);
    }

    [Fact]
    public void SaveWritesTheDesignTheItemAndTheThumb()
    {
        Start();
        Wear("Hairs", "Hair3");
        // The save runs over several frames, so three frames are advanced before its files are
        // read.
        Do("send ScriptsHolder SaveDesign Mine", "frame 3");
        Assert.Contains("name=\"Hair3\"", File.ReadAllText(persistent + "/Mine/Design.xml"));
        Assert.Contains("name=\"Mine\"", File.ReadAllText(persistent + "/SavedItems.xml"));
        Assert.Equal("Mine", Assert.Single(GlobalVariables.listOfSavedDesigns).name);
        var thumb = new Texture2D(2, 2);
        thumb.LoadImage(File.ReadAllBytes(persistent + "/Mine/thumb.png"));
        // The saved thumbnail is decoded back from PNG and checked to be 512 pixels wide.
        Assert.Equal(512, thumb.width);
    }

    [Fact]
    public void LoadListsTheDesignsAndWearsTheSelectedOne()
    {
        Start();
        Wear("Hairs", "Hair3");
        // Hair2 is worn after saving so that opening the design later has to change the hair back
        // to Hair3.
        Do("send ScriptsHolder SaveDesign Mine", "frame 3", "click " + C + "Hair2", "click Canvas/MainMenu/LoadBtn", "frame 2");
        const string item = "Canvas/LoadMenu/LoadScroll/Viewport/Mask/Content/Btn_ref(Clone)";
        Assert.True(Get<Menu>("Canvas/LoadMenu").IsOpen);
        Assert.Equal("Mine", Get<ScrollItem>(item).currentSavedDesign.name);
        // The list item shows the design's saved 512-pixel thumbnail as its sprite.
        Assert.Equal(512, Get<Image>(item).sprite.texture.width);
        Do("click " + item);
        Assert.True(Find(item + "/Selected").activeSelf);
        Do("click Canvas/LoadMenu/OpenBtn");
        Assert.True(On("Hairs/Hair3") && Get<Menu>("Canvas/AvatarMenu").IsOpen);
        Assert.False(On("Hairs/Hair2"));
        Do("send ScriptsHolder SaveDesign Other", "frame 3");
        // With Mine's Design.xml deleted, the next Start loads only Other, so a design whose file
        // is missing is not listed.
        File.Delete(persistent + "/Mine/Design.xml");
        Start();
        Assert.Equal("Other", Assert.Single(GlobalVariables.listOfSavedAvatars).avatarName);
    }

    [Fact]
    public void KeywordsPickAPartAndTheOutfitsLastLetterPicksTheHead()
    {
        Start();
        Current.SetAvatarPart("Hairs", "Hair3");
        // FIRST wears the first part of the category, here Hair1, replacing Hair3.
        Current.SetAvatarPart("Hairs", "FIRST");
        Assert.True(On("Hairs/Hair1") && !On("Hairs/Hair3"));
        var seen = new HashSet<string>();
        // There are three hairs, so the chance that 60 random draws miss one of them is about 3 ×
        // (2/3)^60, or roughly 1e-10.
        for (int i = 0; i < 60; i++) { Current.SetAvatarPart("Hairs", "RANDOM"); seen.Add(Current.listOfParts.Last().nameOfPart); }
        Assert.Equal(3, seen.Count);
        // Builds a three-character string with the initial of each active head and a dash for each
        // inactive one, so "-B-" means only the black head is shown.
        string Heads() => string.Concat(new[] { "White", "Black", "Pink" }.Select(h => On(h + "Head") ? h[0] : '-'));
        Current.SetAvatarPart("Outfits", "Suitb");
        Assert.Equal("-B-", Heads());
        // A new outfit object is added at run time to test a name whose last letter is not b, p or
        // w.
        new GameObject("Robe").transform.SetParent(Find("Avatar/Outfits").transform);
        Current.SetAvatarPart("Outfits", "Robe");
        Assert.True(On("Outfits/Robe") && !On("Outfits/Suitb"));
        // Robe ends in e, which picks no head, so the black head from Suitb stays shown.
        Assert.Equal("-B-", Heads());
        Current.SetAvatarPart("Outfits", "Gownp");
        Assert.Equal("--P", Heads());
        Current.SetAvatarPart("Outfits", "Dressw");
        Assert.Equal("W--", Heads());
    }

    [Fact]
    public void MouthShowsItsShadowOnTheBlackHeadOnly()
    {
        Start();
        Wear("Outfits", "Suitb");
        // On the black head the mouth image is disabled and its shadow child is shown instead.
        Assert.False(Get<Image>("Avatar/Mouth/Mouth1").enabled);
        Assert.True(On("Mouth/Mouth1/shadow"));
        Wear("Mouth", "Mouth2");
        Assert.False(Get<Image>("Avatar/Mouth/Mouth2").enabled);
        // The swap carries over to a mouth worn later while the black head is still on.
        Assert.True(On("Mouth/Mouth2/shadow"));
        Wear("Outfits", "Gownp");
        Assert.True(Get<Image>("Avatar/Mouth/Mouth2").enabled);
        // Switching to a pink outfit turns the mouth image back on and hides its shadow.
        Assert.False(On("Mouth/Mouth2/shadow"));
    }

    [Fact]
    public void LockedPartOpensUnlockAllInsteadOfBeingWorn()
    {
        Start();
        Do("click Canvas/MainMenu/PlayBtn", "click Canvas/AvatarMenu/Categories/Hairs");
        // Turning on the button's Lock child is what marks Hair2 as locked in this test.
        Find(C + "Hair2/Panel/Lock").SetActive(true);
        Do("click " + C + "Hair2", "click " + C + "Hair3", "click Canvas/AvatarMenu/UndoBtn");
        // The unlock offer opens over the avatar menu, which stays open, and none of the three
        // clicks changes the hair.
        Assert.True(Get<Menu>("Canvas/UnlockAll").IsOpen && Get<Menu>("Canvas/AvatarMenu").IsOpen);
        Assert.True(On("Hairs/Hair1"));
        Assert.False(On("Hairs/Hair2") || On("Hairs/Hair3"));
        Do("click Canvas/AvatarMenu/UndoBtn");
        // The locked click added no undo step, so a further undo still leaves Hair1.
        Assert.True(On("Hairs/Hair1"));
    }

    [Fact]
    public void UndoKeepsTheLastFiftyAndDoesNothingWhenEmpty()
    {
        Start();
        Do("click Canvas/AvatarMenu/UndoBtn");
        Assert.True(On("Hairs/Hair1"));
        // The starting avatar wears five parts, and an undo with nothing recorded leaves it
        // unchanged.
        Assert.Equal(5, Current.listOfParts.Count);
        for (int i = 0; i < 51; i++)
        {
            SC.avatarManager.AddToUndoList();
            Current.SetAvatarPart("Hairs", i % 2 == 0 ? "Hair2" : "Hair3");
        }
        // Only 50 snapshots are kept: the 51st, taken before i = 1 while Hair2 was worn, pushes
        // out the first, taken while Hair1 was worn, so 51 undos end on Hair2 and the last undo
        // finds nothing left.
        for (int i = 0; i < 51; i++) SC.avatarManager.Undo();
        Assert.True(On("Hairs/Hair2"));
        Assert.False(On("Hairs/Hair1") || On("Hairs/Hair3"));
    }

    [Fact]
    public void SavingUnderAnExistingNameReplacesThatDesign()
    {
        Start();
        Do("send ScriptsHolder SaveDesign Mine", "frame 3", "send ScriptsHolder SaveDesign Other", "frame 3");
        Wear("Hairs", "Hair3");
        Do("send ScriptsHolder SaveDesign Mine", "frame 3");
        // Saving Mine again replaces its entry, which moves to the end of the list after Other.
        Assert.Equal(new[] { "Other", "Mine" }, GlobalVariables.listOfSavedDesigns.Select(d => d.name));
        // The replaced design gets id 2, not its first id.
        Assert.Equal(2, GlobalVariables.listOfSavedDesigns[1].id);
        Assert.Contains(GlobalVariables.listOfSavedAvatars[1].listOfParts, p => p.nameOfPart == "Hair3");
    }
}
