using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class AdTests : GameTest
{
    int Loads(string ad) => Regex.Matches(m_Log.ToString(), @"\[ByteDance\] " + ad + " ").Count;

    [Fact]
    public void TheResultWindowShowsTheBannerAndHidesItOnClose()
    {
        Win();
        Assert.EndsWith("[ByteDance] ShowBanner " + AppConst.ByteDanceMedID, m_Log.ToString().Trim());
        Result.Btn_Restart();
        Assert.EndsWith("[ByteDance] HideBanner " + AppConst.ByteDanceMedID, m_Log.ToString().Trim());
    }

    [Fact]
    public void AnInterstitialShowsAfterThreePassesAndStartsTheCountAgain()
    {
        Advertisement.SetReady(AppConst.UnityInterPlaceId, ShowResult.Finished);
        Win();
        Win();
        Assert.Equal("2", Saved("PassLevelCount"));
        Win();
        Assert.Equal("", Saved("PassLevelCount"));
    }

    [Fact]
    public void WithNoInterstitialThePassesKeepCounting()
    {
        for (int i = 0; i < 4; i++)
        {
            Win();
        }
        Assert.Equal("4", Saved("PassLevelCount"));
    }

    [Fact]
    public void ASkippedRewardedVideoGivesNoReward()
    {
        Advertisement.SetReady(AppConst.UnityRewardPlaceId, ShowResult.Skipped);
        bool rewarded = false;
        AdManager.Instance.ShowRewardAd(() => rewarded = true);
        Wait(0.1f);
        Assert.False(rewarded);
    }

    [Fact]
    public void AFailedLoadIsRetriedWithADelayThatDoubles()
    {
        Assert.Equal(1, Loads("LoadBanner"));
        Wait(2.9f);
        Assert.Equal(1, Loads("LoadBanner"));
        Wait(0.2f);
        Assert.Equal(2, Loads("LoadBanner"));
        Wait(5.8f);
        Assert.Equal(2, Loads("LoadBanner"));
        Wait(0.2f);
        Assert.Equal(3, Loads("LoadBanner"));
        Assert.Equal(3, Loads("LoadRewardVideo"));
        Assert.Equal(3, Loads("LoadInterVideo"));
    }

    [Fact]
    public void RetriesGoOnInRealTimeWhileTheGameStandsStill()
    {
        Time.timeScale = 0;
        Wait(3.1f);
        Assert.Equal(2, Loads("LoadBanner"));
    }

    [Fact]
    public void TheGamePausesInTheBackgroundOnceAnAdHasBeenAskedFor()
    {
        Win();
        Engine.SetApplicationPaused(true);
        Assert.Equal(1, Time.timeScale);
        Advertisement.SetReady(AppConst.UnityRewardPlaceId, ShowResult.Finished);
        AdManager.Instance.ShowRewardAd();
        Engine.SetApplicationPaused(true);
        Assert.Equal(0, Time.timeScale);
        Assert.All(GameManager.Instance.GetComponents<AudioSource>(), source => Assert.True(source.mute));
        Engine.SetApplicationPaused(false);
        Assert.Equal(1, Time.timeScale);
        Assert.False(GameManager.Instance.GetComponents<AudioSource>().First().mute);
    }

    [Fact]
    public void NoPauseWhileTheLoadingBackgroundTakesClicks()
    {
        Advertisement.SetReady(AppConst.UnityRewardPlaceId, ShowResult.Finished);
        AdManager.Instance.ShowRewardAd();
        Engine.SetApplicationPaused(true);
        Assert.Equal(1, Time.timeScale);
    }
}
