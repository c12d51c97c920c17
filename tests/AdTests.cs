/*
 * Checks the ad flow by reading the captured log and the saved data. It covers the banner on the
 * result window, interstitials on every third win, rewarded-video results, load retries whose
 * delay doubles and pausing in the background. Loads counts the lines the ad calls print, so each
 * assertion sees how many loads the log holds at that moment. Tests that need an ad call
 * Advertisement.SetReady with a placement and a result first.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class AdTests : GameTest
{
    /// <summary>
    /// The trailing space ends the match at the ad call's name, so "LoadBanner" counts a line such
    /// as "[ByteDance] LoadBanner id" but not one for a longer name that begins with it.
    /// </summary>
    int Loads(string ad) => Regex.Matches(m_Log.ToString(), @"\[ByteDance\] " + ad + " ").Count;

    /// <summary>
    /// Waits the seconds, then asserts how many banner loads have been asked for by then.
    /// </summary>
    void AssertBannerLoadsAfter(float seconds, int loads)
    {
        Wait(seconds);
        Assert.Equal(loads, Loads("LoadBanner"));
    }

    [Fact]
    public void TheResultWindowShowsTheBannerAndHidesItOnClose()
    {
        Win();
        // Each call must be the last log line at its point: ShowBanner once the win has shown the
        // result window, then HideBanner after Restart closes it.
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
        // Saved falls back to "", so after the third win the count is either empty or removed
        // rather than reset to "0".
        Assert.Equal("2", Saved("PassLevelCount"));
        Win();
        Assert.Equal("", Saved("PassLevelCount"));
    }

    [Fact]
    public void WithNoInterstitialThePassesKeepCounting()
    {
        // No placement is set ready here, so four wins leave the count at "4" without a reset.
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
        // The Wait gives the skipped show time to end, so the check sees the callback's final
        // state.
        Wait(0.1f);
        Assert.False(rewarded);
    }

    [Fact]
    public void AFailedLoadIsRetriedWithADelayThatDoubles()
    {
        // One banner load happens at boot. The first retry comes 3 s later, between 2.9 and 3.1 s,
        // and the second 6 s after that, between 8.9 and 9.1 s after boot; the rewarded and
        // interstitial loads reach 3 in the same time.
        Assert.Equal(1, Loads("LoadBanner"));
        AssertBannerLoadsAfter(2.9f, 1);
        AssertBannerLoadsAfter(0.2f, 2);
        AssertBannerLoadsAfter(5.8f, 2);
        AssertBannerLoadsAfter(0.2f, 3);
        Assert.Equal(3, Loads("LoadRewardVideo"));
        Assert.Equal(3, Loads("LoadInterVideo"));
    }

    [Fact]
    public void WithTheNetworkBackTheRetriesStartAgainAt3Seconds()
    {
        // By 3.1 s the first retry is done. The 6 s retry already pending still lands near 9 s
        // (3.1 + 0.1 + 5.9), after the network returns. The next gap is 3 s again (2.9 no, 3.1
        // yes) and the one after is 6 s (5.8 no, 6.0 yes).
        AssertBannerLoadsAfter(3.1f, 2);
        Game.OpenLevel(2);
        Engine.SetNetwork(false);
        Wait(0.1f);
        Engine.SetNetwork(true);
        WindowManager.Instance.GetWindow<Window_CW>(WindowName.Window_CW).Btn_CWYes();
        AssertBannerLoadsAfter(5.9f, 3);
        AssertBannerLoadsAfter(2.9f, 3);
        AssertBannerLoadsAfter(0.2f, 4);
        AssertBannerLoadsAfter(5.8f, 4);
        AssertBannerLoadsAfter(0.2f, 5);
    }

    [Fact]
    public void RetriesGoOnInRealTimeWhileTheGameStandsStill()
    {
        // With game time stopped, the 3 s retry still fires by 3.1 s of waiting.
        Time.timeScale = 0;
        AssertBannerLoadsAfter(3.1f, 2);
    }

    [Fact]
    public void TheGamePausesInTheBackgroundOnceAnAdHasBeenAskedFor()
    {
        Win();
        // No ad has been asked for yet, so a background pause leaves time running.
        Engine.SetApplicationPaused(true);
        Assert.Equal(1, Time.timeScale);
        Advertisement.SetReady(AppConst.UnityRewardPlaceId, ShowResult.Finished);
        AdManager.Instance.ShowRewardAd();
        Engine.SetApplicationPaused(true);
        Assert.Equal(0, Time.timeScale);
        // Every AudioSource on the GameManager is muted, but after resuming only the first one is
        // checked for unmuting.
        Assert.All(GameManager.Instance.GetComponents<AudioSource>(), source => Assert.True(source.mute));
        Engine.SetApplicationPaused(false);
        Assert.Equal(1, Time.timeScale);
        Assert.False(GameManager.Instance.GetComponents<AudioSource>().First().mute);
    }

    [Fact]
    public void NoPauseWhileTheLoadingBackgroundTakesClicks()
    {
        // Unlike the test above, no level is won first, and here the pause after asking for an ad
        // leaves timeScale at 1.
        Advertisement.SetReady(AppConst.UnityRewardPlaceId, ShowResult.Finished);
        AdManager.Instance.ShowRewardAd();
        Engine.SetApplicationPaused(true);
        Assert.Equal(1, Time.timeScale);
    }
}
