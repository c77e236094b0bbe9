/*
 * Checks the state after Start: colours parsed, unlock-all on, the avatar dressed in its default
 * parts, the main menu open, the privacy text loaded and the native id requested from Android.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests : World
{
    [Fact]
    public void StartParsesColoursDressesTheAvatarAndOpensTheFirstMenu()
    {
        Start();
        Assert.Equal(8, GlobalVariables.listOfColors.Count);
        // The colour content holds one child besides the eight colour buttons.
        Assert.Equal(8, Find("Canvas/AvatarMenu/ColorsScroll/Content").transform.childCount - 1);
        Assert.True(GlobalVariables.unlockAll);
        Assert.False(Find("Canvas/MainMenu/UnlockAllBtn").activeSelf);
        Assert.True(Get<Menu>("Canvas/MainMenu").IsOpen);
        Assert.Equal(new[] { "Hair1", "Eyes1", "Mouth1", "Dressw", "Brows1" }, SC.avatarManager.currentAvatar.listOfParts.ConvertAll(p => p.nameOfPart));
        Assert.Equal(GlobalVariables.listOfColors[0], Get<Image>("Avatar/Hairs/Hair1").color);
        Assert.Equal("Privacy Policy", Get<Text>("Canvas/PrivacyPanel/Title").text);
        Assert.Contains("Android: getNativeId()", Output);
    }
}
