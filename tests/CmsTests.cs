using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

#pragma warning disable 612
public class CmsTests : World
{
    [Fact]
    public void CmsCallsReachTheAndroidSide()
    {
        Start();
        ZenvirixCMS.Instance.GetValueFromServerWithValues(1, 2);
        Do("send ScriptsHolder StartCmsAction Share", "send ScriptsHolder LoadVideo", "send ScriptsHolder LoadVideoInoke");
        // Split gives one more piece than there are matches, so 3 means two reward checks so far;
        // 600 more frames add a third.
        Assert.Equal(3, Output.Split("Android: isActionLoaded(Reward)").Length);
        Do("frame 600");
        Assert.Equal(4, Output.Split("Android: isActionLoaded(Reward)").Length);
        Do("send ZenvirixCMS ShowBanner Top", "send ZenvirixCMS HideBanner", "send ZenvirixCMS GetCurrentTimeFromServer",
            "send ZenvirixCMS SetOptionID 10", "send ZenvirixCMS SetFieldID 83", "send ZenvirixCMS GetValueFromServer",
            "send ZenvirixCMS IsVideoReady 3", "send ZenvirixCMS IsInterstitialReady 4", "send ZenvirixCMS ShowZenvirixCMSInterstial 5");
        ZenvirixCMS.Instance.GetValueFromServer("a", "b");
        // A numeric banner position produces a showBanner call with no arguments.
        ZenvirixCMS.Instance.ShowBanner(2);
        foreach (string call in new[] { "startAction(Share)", "showBanner(Top)", "hideBanner()", "getCurrentTimeFromServer()", "getValueFromServer(10, 83)",
            "isVideoReady(3)", "IsInterstitialReady(4)", "ShowZenvirixCMSInterstitial(5)", "getValue(a, b)", "getValueFromServer(1, 2)", "showBanner()" })
            Assert.Contains("Android: " + call + "\n", Output);
    }

    [Fact]
    public void AndroidMessagesUnlockAndBlockInput()
    {
        Start();
        Do("click Canvas/MainMenu/UnlockAllBtn", "send ZenvirixCMS onCMSReady true", "send ZenvirixCMS BannerAlert Ready",
            "send ZenvirixCMS InAppPurchased unlockAll", "send ZenvirixCMS InAppPurchased RemoveAds", "send ZenvirixCMS RewardFinished 5");
        Assert.True(ZenvirixCMS.cmsReady && ZenvirixCMS.bannerReady);
        // The purchase messages are stored as the string "true" under their pref keys.
        Assert.Equal(("true", "true"), (PlayerPrefs.GetString("UnlockAll"), PlayerPrefs.GetString("RemoveAds")));
        Assert.Equal("Thumbs/Hairs/Hair3", Get<LazyLoadManager>("Canvas/AvatarMenu/PartsScroll/Viewport/Mask/Content/Hair3").pathForImage);
        Assert.Contains("Reward finnished Nagrade : 5", Output);
        Do("click Canvas/MainMenu/PlayBtn");
        Assert.Equal("AvatarMenu", SC.menuManager.currentMenu.name);
        Do("send ZenvirixCMS TurnOffUserInteraction");
        try
        {
            Do("key Escape");
            Assert.Equal("AvatarMenu", SC.menuManager.currentMenu.name);
        }
        finally { Do("send ZenvirixCMS TurnOnUserInteraction"); }
        Do("key Escape");
        Assert.Equal("MainMenu", SC.menuManager.currentMenu.name);
    }

    [Fact]
    public void CmsMessagesAreParsed()
    {
        Start();
        // Fields in these messages are split on '#': option#field#value, status#action and
        // product#price; the time reads as day.month.year, so 05.03.2024 is 5 March.
        Do("send ZenvirixCMS ValueFromServer 10#dailyReward#500", "send ZenvirixCMS isActionLoadedResult Ready#Reward",
            "send ZenvirixCMS isActionLoadedResult NotReady#Reward", "send ZenvirixCMS CurrentTime 05.03.2024 14:07:09",
            "send ZenvirixCMS PriceInApp unlockAll#1.99");
        Assert.Contains("option:10 i field:dailyReward sa servera je: 500", Output);
        Assert.Contains("Action sa imenom: Reward je dostupan", Output);
        Assert.Contains("Action sa imenom: Reward nije dostupan", Output);
        // The expected text is built from a DateTime, so it uses the same current-culture
        // formatting as the logged line.
        Assert.Contains("Trenutno vreme na serveru je: " + new DateTime(2024, 3, 5, 14, 7, 9), Output);
        Assert.Equal("1.99", Get<Text>("Canvas/MainMenu/UnlockAllBtn/Panel/Price/Text").text);
    }
}
