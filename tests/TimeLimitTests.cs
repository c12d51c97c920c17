/*
 * Tests the level time limit by opening levels through the shared GameTest helpers, advancing time
 * with Wait and checking the fail, win or achievement that follows. AssertFail takes the level,
 * the expected achievement (null for none) and how long to wait.
 */
using DG.Tweening;
using Xunit;

public class TimeLimitTests : GameTest
{
    [Fact]
    public void TheLevelFailsWhenItsTimeRunsOut()
    {
        OpenLevel<Level3>(3);
        // Two seconds past the limit give the fail screen time to appear.
        AssertFail(3, null, AppConst.LevelTime + 2);
    }

    [Fact]
    public void ALevelsOwnTimeFinishRunsFirst()
    {
        var level = OpenLevel<Level5>(5);
        // At LevelTime + 1.1 the level's own time-out has already stopped the role and swapped in
        // its helpless version. The fail comes 0.9 s later, at LevelTime + 2 in total.
        Wait(AppConst.LevelTime + 1.1f);
        Assert.Equal(0, level.role.speed);
        Assert.True(level.roleHelpless.activeSelf);
        Assert.False(level.role.gameObject.activeSelf);
        AssertFail(5, null, 0.9f);
    }

    [Fact]
    public void Level4GivesAchievement2WhenTimeRunsOut()
    {
        OpenLevel<Level4>(4);
        AssertFail(4, 2, AppConst.LevelTime + 2);
    }

    [Fact]
    public void Level8GivesAchievement2ForThirtyUpgradesWhenTimeRunsOut()
    {
        var level = OpenLevel<Level8>(8);
        level.OpenIntensifyWnd();
        level.SetWeapon();
        // Thirty upgrades earn achievement 2. The next test does a single upgrade and expects no
        // achievement.
        for (int i = 0; i < 30; i++)
        {
            level.StartIntensify();
        }
        AssertFail(8, 2, AppConst.LevelTime + 2);
    }

    [Fact]
    public void Level8GivesNoAchievementForFewerUpgrades()
    {
        var level = OpenLevel<Level8>(8);
        level.OpenIntensifyWnd();
        level.SetWeapon();
        level.StartIntensify();
        AssertFail(8, null, AppConst.LevelTime + 2);
    }

    [Fact]
    public void ALevelWonJustBeforeItsTimeRunsOutShowsItsWinAndNoTimeOut()
    {
        var level = OpenLevel<Level4>(4);
        // Winning with one second left: the torch, three drinks, then CheckDown.
        Wait(AppConst.LevelTime - 1);
        Bag.GetItem("L4TorchLight", false);
        for (int i = 0; i < 3; i++) level.HasDrinkNumber();
        level.CheckDown();
        AssertWin(4, 2.5f);
        // These two seconds carry past the limit. Shown() staying at 1 and no achievement 2 show
        // that the time-out added nothing after the win.
        Wait(2);
        Assert.Equal(1, Shown());
        Assert.False(Achieved(4, 2));
    }

    [Fact]
    public void AnEndedLevelLeavesNoTimeLimitBehind()
    {
        OpenLevel<Level25>(25).ClickBG();
        // ClickBG ends level 25, so waiting past the limit must not add a fail.
        Wait(AppConst.LevelTime + 3);
        Assert.Equal(1, Shown());
    }

    [Fact]
    public void APausedPointerHoldsTheTimeLimit()
    {
        OpenLevel<Level3>(3);
        Wait(10);
        // The countdown follows the pointer tween, so pausing it holds the limit and a full
        // LevelTime of waiting shows nothing. After DOPlay, the LevelTime - 10 seconds still
        // remaining plus two seconds of slack bring the fail.
        Game.m_PointerTrans.DOPause();
        Wait(AppConst.LevelTime);
        Assert.Null(Shown());
        Game.m_PointerTrans.DOPlay();
        AssertFail(3, null, AppConst.LevelTime - 10 + 2);
    }
}
