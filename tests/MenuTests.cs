/*
 * Checks that menus open over or replace each other with a history that Escape walks back, that
 * leaving the main menu is reported to Android, and that alerts open, close after a fixed time and
 * queue until started again.
 */
using UnityEngine;
using Xunit;

public class MenuTests : World
{
    static bool Open(string menu) => Get<Menu>("Canvas/" + menu).IsOpen;
    /// <summary>
    /// The main menu's Waifu animator has Show set while the main menu is in front.
    /// </summary>
    static bool Waifu => Get<Animator>("Canvas/MainMenu/Image/Waifu").GetBool("Show");

    [Fact]
    public void MenusKeepAHistoryThatEscapeWalksBack()
    {
        Start();
        Do("click Canvas/MainMenu/PlayBtn");
        Assert.True(Open("AvatarMenu") && !Open("MainMenu") && !Waifu);
        Do("key Escape");
        Assert.True(Open("MainMenu") && !Open("AvatarMenu") && Waifu);
        Assert.Contains("Android: startAction(Back)", Output);
        Do("click Canvas/MainMenu/UnlockAllBtn");
        // UnlockAll opens on top of the main menu, which stays open.
        Assert.True(Open("UnlockAll") && Open("MainMenu") && Waifu);
        SC.menuManager.ShowMenu(SC.menuManager.mainMenu);
        Assert.True(Open("MainMenu") && !Open("UnlockAll"));
        Assert.DoesNotContain("startAction(Exit)", Output);
        Do("key Escape");
        // Escape at the main menu after ShowMenu has no history to go back to, so it reports Exit
        // to Android instead.
        Assert.Contains("Android: startAction(Exit)", Output);
        Do("click Canvas/MainMenu/PlayBtn");
        SC.menuManager.CloseCurrentMenu();
        Assert.False(Open("AvatarMenu"));
        Do("key Escape");
        // After the current menu was closed, Escape still brings the main menu back.
        Assert.True(Open("MainMenu"));
        SC.menuManager.OpenAnimator(SC.menuManager.alertAnim);
        Assert.True(SC.menuManager.alertAnim.GetBool("Open"));
        Get<Menu>("Canvas/MainMenu").LockGUI();
        Assert.True(GlobalVariables.lockMenu);
        Get<Menu>("Canvas/MainMenu").UnlockGUI();
        Assert.False(GlobalVariables.lockMenu);
    }

    [Fact]
    public void AlertClosesAfterTwoSecondsAndTheNextWaitsForStartAlert()
    {
        Start();
        Animator alert = SC.menuManager.alertAnim;
        SC.menuManager.ShowAlertWithMessage(3);
        Do("frame");
        Assert.True(alert.GetBool("Open"));
        Do("frame 119");
        // The alert stays open through 120 frames, which is two seconds at 60 frames a second, and
        // is closed after 122.
        Assert.True(alert.GetBool("Open"));
        Do("frame 2");
        Assert.False(alert.GetBool("Open"));
        SC.menuManager.ShowAlertWithMessageAndComment(4, "again");
        Do("frame");
        // A second alert does not open by itself; it waits until StartAlert is called.
        Assert.False(alert.GetBool("Open"));
        SC.menuManager.StartAlert();
        Do("frame");
        Assert.True(alert.GetBool("Open"));
    }
}
