/*
 * Checks the confirm window Window_CW in each of its uses: the no-network notice from level 2 on,
 * the no-ad notice, the watch-an-ad offer, the rating prompt, and game time standing still while
 * it is open. DialogOpen treats a missing or inactive window as closed, so a test can ask before
 * the window was ever made.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class DialogTests : GameTest
{
    static Window_CW Dialog => WindowManager.Instance.GetWindow<Window_CW>(WindowName.Window_CW);

    static bool DialogOpen => Dialog != null && Dialog.gameObject.activeSelf;

    static Window_CW Open() => WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW);

    [Fact]
    public void WithoutNetworkFromLevel2OnTheDialogStaysUntilTheNetworkIsBack()
    {
        Game.OpenLevel(2);
        Engine.SetNetwork(false);
        // The short Wait lets the game notice the network change within a frame.
        Wait(0.1f);
        Assert.True(DialogOpen);
        Assert.Equal("No network, please check your connection", Dialog.m_CWContent.text);
        Assert.False(Dialog.m_BtnNoGo.activeSelf);
        Assert.Equal(0, Time.timeScale);
        // Yes leaves the dialog open while offline. Once the network is back, No closes it and
        // restarts game time.
        Dialog.Btn_CWYes();
        Wait(0.1f);
        Assert.True(DialogOpen);
        Engine.SetNetwork(true);
        Dialog.Btn_CWNo();
        Wait(0.1f);
        Assert.False(DialogOpen);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void WithoutNetworkInTheFirstLevelsNothingOpens()
    {
        Game.OpenLevel(1);
        Engine.SetNetwork(false);
        Wait(0.1f);
        Assert.False(DialogOpen);
    }

    [Fact]
    public void ARewardWithNoAdOpensTheNoAdDialog()
    {
        bool rewarded = false;
        AdManager.Instance.ShowRewardAd(() => rewarded = true);
        Assert.True(DialogOpen);
        Assert.Equal("No ad is ready, please try again later", Dialog.m_CWContent.text);
        Dialog.Btn_CWYes();
        Assert.False(rewarded);
    }

    [Fact]
    public void WatchingAnAdForARewardRunsTheRewardAfterTheAd()
    {
        Advertisement.SetReady(AppConst.UnityRewardPlaceId, ShowResult.Finished);
        bool rewarded = false;
        Open().ShowWatchAD("hint", () => rewarded = true);
        Assert.True(Dialog.m_BtnNoGo.activeSelf);
        Assert.Equal("Watch an ad to get a hint?", Dialog.m_CWContent.text);
        // The reward does not run on Yes itself but within 0.1 s after it. KeyTipAD is then saved
        // as "True".
        Dialog.Btn_CWYes();
        Assert.False(rewarded);
        Wait(0.1f);
        Assert.True(rewarded);
        Assert.Equal(true.ToString(), Saved(AppConst.KeyTipAD));
    }

    [Fact]
    public void SayingNoToTheAdGivesNothing()
    {
        Advertisement.SetReady(AppConst.UnityRewardPlaceId, ShowResult.Finished);
        bool rewarded = false;
        Open().ShowWatchAD("hint", () => rewarded = true);
        Dialog.Btn_CWNo();
        Assert.False(rewarded);
        Assert.False(DialogOpen);
        // An empty value means saying no stored nothing under KeyTipAD.
        Assert.Equal("", Saved(AppConst.KeyTipAD));
    }

    [Fact]
    public void AppraisingOpensTheStoreAndGoesOnAfterASecondOfRealTime()
    {
        bool goneOn = false;
        Open().ShowAppraise("like", () => goneOn = true);
        // The key is saved as soon as the prompt opens, before any button is pressed.
        Assert.Equal(true.ToString(), Saved(AppConst.KeyAppraise));
        Dialog.Btn_CWYes();
        Assert.Contains("[OpenURL] " + AppConst.LikeUrl, m_Log.ToString());
        Assert.Equal(0, Time.timeScale);
        // Game time is stopped, so the 1 s delay runs on real time: nothing happens at 0.9 s, and
        // the callback has run by 1.1 s.
        Wait(0.9f);
        Assert.False(goneOn);
        Wait(0.2f);
        Assert.True(goneOn);
    }

    [Fact]
    public void GameTimeStandsStillWhileItIsOpen()
    {
        Game.OpenLevel(3);
        Open().ShowLackAD();
        Wait(AppConst.LevelTime + 3);
        Assert.Null(Shown());
        Dialog.Btn_CWYes();
        // The level timer stood still for the whole LevelTime + 3 s wait. After Yes, AssertFail
        // expects nothing at LevelTime + 1.9 s and the failure panel at LevelTime + 2.1 s, with no
        // achievement.
        AssertFail(3, null, AppConst.LevelTime + 2);
    }
}
