/*
 * Plays levels 18 to 25, where most outcomes depend on timing. Tests get items with Bag.GetItem
 * and wait 0.6 s before using a newly got item. They then check with Slot that the use emptied
 * that bag slot or filled a new one. Several failures record their achievement only some seconds
 * after the result, so those tests assert the fail with null, wait, and then check Achieved. In
 * Level25, the awake start runs the asleep start first and builds on it.
 */
using Xunit;

public class Level18Tests : GameTest
{
    [Fact]
    public void PolishedDiceUsedDuringTheRollWinsAtTheStop()
    {
        var level = OpenLevel<Level18>(18);
        level.GetRoleDice();
        level.Throw();
        level.UsePolishedDice();
        // Used right away, the dice win at the 4 s stop plus 4 s to the result, for 8 s in all.
        AssertWin(18, 8);
    }

    [Fact]
    public void PolishedDiceUsedLateInTheRollWinsOnceAtTheStop()
    {
        var level = OpenLevel<Level18>(18);
        level.GetRoleDice();
        level.Throw();
        Wait(2.5f);
        level.UsePolishedDice();
        // the stop at 4 s wins, with 4 s to the result; its own check at 4.5 s adds no second win
        AssertWin(18, 5.5f);
    }

    [Fact]
    public void PolishedDiceUsedAfterTheRollWinsAtItsOwnCheck()
    {
        var level = OpenLevel<Level18>(18);
        level.GetRoleDice();
        level.Throw();
        // the roll stops at 4 s
        Wait(4.5f);
        level.UsePolishedDice();
        // Here the win is expected 4 s after the use, the same delay to the result as after the
        // stop.
        AssertWin(18, 4);
    }

    [Fact]
    public void ThrowingWithoutGettingTheRoleDiceLosesTheEquipmentWithAchievement2()
    {
        OpenLevel<Level18>(18).Throw();
        AssertFail(18, 2, 5.5f);
    }

    [Fact]
    public void ClickingTheTeammateDiceFailsWithAchievement1Only()
    {
        var level = OpenLevel<Level18>(18);
        level.Throw();
        Wait(1);
        level.ClickTeammateDice();
        AssertFail(18, 1, 1);
        // Three more seconds pass without achievement 2, so the teammate click leaves only
        // achievement 1.
        Wait(3);
        Assert.False(Achieved(18, 2));
    }
}

public class Level19Tests : GameTest
{
    [Fact]
    public void ClickingTheRoleAfterTheFirstPrizeBallHidesThePrizeWins()
    {
        var level = OpenLevel<Level19>(19);
        Bag.GetItem("L19FirstPrizeBall");
        Wait(0.6f);
        // Slot returns null once the ball is used, so the use takes the ball out of the bag.
        level.UseFirstPrizeBall();
        Assert.Null(Slot("L19FirstPrizeBall"));
        // the ball's sequence hides the prize at 4.5 s
        Wait(5);
        level.ClickRole();
        AssertWin(19, 4);
    }

    [Fact]
    public void ClickingTheRoleWhileThePrizeShowsFailsThenGivesAchievement1()
    {
        OpenLevel<Level19>(19).ClickRole();
        // The failure shows with no achievement, and achievement 1 is recorded only 3 s later.
        AssertFail(19, null, 3);
        Wait(3);
        Assert.True(Achieved(19, 1));
    }

    [Fact]
    public void ClickingTheRoleWithTheBallFailsThenGivesAchievement2()
    {
        OpenLevel<Level19>(19).ClickRoleWithBall();
        // The same delayed pattern applies here, recording achievement 2 instead.
        AssertFail(19, null, 3);
        Wait(3);
        Assert.True(Achieved(19, 2));
    }
}

public class Level20Tests : GameTest
{
    [Fact]
    public void TheSecondThimbleWins()
    {
        var level = OpenLevel<Level20>(20);
        Bag.GetItem("L20Thimble2");
        Wait(0.6f);
        level.UseThimble2();
        Assert.Null(Slot("L20Thimble2"));
        AssertWin(20, 3);
    }

    [Fact]
    public void TheThimbleFromTheFoldingRobotMissesWithAchievement1()
    {
        var level = OpenLevel<Level20>(20);
        Bag.GetItem("L20FoldingRobot");
        Wait(0.6f);
        // Giving the folding robot takes it from the bag and, 0.6 s later, L20Thimble is there
        // instead; that thimble is the one that misses.
        level.GiveFoldingRobot();
        Wait(0.6f);
        Assert.Null(Slot("L20FoldingRobot"));
        Assert.NotNull(Slot("L20Thimble"));
        level.UseThimble();
        AssertFail(20, 1, 2);
    }

    [Fact]
    public void TheScissorsMakeTheChildCryWithAchievement2()
    {
        OpenLevel<Level20>(20).UseScissors();
        AssertFail(20, 2, 1);
    }

    [Fact]
    public void TappingTheBigAdItemShowsItsPopUpUntilTappedAgain()
    {
        OpenLevel<Level20>(20);
        var ad = OpenPop<L20BigAD>();
        Assert.True(ad.gameObject.activeInHierarchy);
        // Selecting the big-ad slot in the bag hides the pop-up again.
        Bag.SelectItem(Slot("L20BigAD"));
        Assert.False(ad.gameObject.activeSelf);
    }
}

public class Level21Tests : GameTest
{
    [Fact]
    public void SayingNotWinningWins()
    {
        var level = OpenLevel<Level21>(21);
        level.ClickScratchStall();
        level.NotWinning();
        AssertWin(21, 2.5f);
    }

    [Fact]
    public void SayingWinningWithWhiteEyesFailsWithAchievement2()
    {
        var level = OpenLevel<Level21>(21);
        level.ClickScratchStall();
        level.Winning();
        AssertFail(21, 2, 1);
    }

    [Fact]
    public void SayingWinningWithoutWhiteEyesFailsWithAchievement1()
    {
        var level = OpenLevel<Level21>(21);
        // Hiding the white-eyed role image switches the same Winning failure from achievement 2 to
        // achievement 1.
        level.img_RoleWithWhiteEyes.gameObject.SetActive(false);
        level.ClickScratchStall();
        level.Winning();
        AssertFail(21, 1, 1);
    }
}

public class Level22Tests : GameTest
{
    [Fact]
    public void TheClawBlackenedByInkGrabsThePrize()
    {
        var level = OpenLevel<Level22>(22);
        Bag.GetItem("L22Ink");
        Wait(0.6f);
        level.UseInk();
        // With the ink used first, the jackpot click wins after 4.5 s. Without the ink, the same
        // click fails after 6 s.
        level.ClickJackpot();
        AssertWin(22, 4.5f);
    }

    [Fact]
    public void TheClawWithoutInkMissesWithNoAchievement()
    {
        OpenLevel<Level22>(22).ClickJackpot();
        AssertFail(22, null, 6);
    }

    [Fact]
    public void TheCuttlefishCaughtWithTheRodKillsTheRoleWithAchievement2()
    {
        var level = OpenLevel<Level22>(22);
        Bag.GetItem("L22FishingRodWithScallops");
        Wait(0.6f);
        level.UseFishingRodWithScallops();
        // the cuttlefish is handed out at 1 s and lands 0.5 s later
        Wait(1.6f);
        Assert.Null(Slot("L22FishingRodWithScallops"));
        Assert.NotNull(Slot("L22Cuttlefish"));
        level.UseCuttlefish();
        AssertFail(22, 2, 1);
    }

    [Fact]
    public void ClickingTheCuttlefishFailsWithAchievement1()
    {
        OpenLevel<Level22>(22).ClickCuttlefish();
        AssertFail(22, 1, 1);
    }
}

public class Level23Tests : GameTest
{
    /// <summary>
    /// Hides the thimble and big ring images in hand, so each test starts holding neither.
    /// </summary>
    static Level23 OpenEmptyHanded()
    {
        var level = OpenLevel<Level23>(23);
        level.img_ThimbleInHand.gameObject.SetActive(false);
        level.img_BigRingInHand.gameObject.SetActive(false);
        return level;
    }

    [Fact]
    public void TheThimbleTurnedToStoneBreaksTheStandAndWins()
    {
        var level = OpenEmptyHanded();
        level.GetThimble();
        Wait(1.1f);
        // The torch, used 1.1 s after getting the thimble, is the only step that separates this
        // win from the plain-thimble failure.
        level.UsePetrochemicalTorch();
        Wait(1.1f);
        level.ClickCollarStand();
        AssertWin(23, 3);
    }

    [Fact]
    public void ThePlainThimbleMissesWithAchievement1()
    {
        var level = OpenEmptyHanded();
        level.GetThimble();
        Wait(1.1f);
        level.ClickCollarStand();
        AssertFail(23, 1, 1.5f);
    }

    [Fact]
    public void TheBigRingMissesWithAchievement2()
    {
        var level = OpenEmptyHanded();
        Bag.GetItem("L23BigRing");
        Wait(0.6f);
        level.UseBigRing();
        Assert.Null(Slot("L23BigRing"));
        level.ClickCollarStand();
        AssertFail(23, 2, 1.5f);
    }
}

public class Level24Tests : GameTest
{
    [Fact]
    public void ScratchingAfterClickingTheRoleWins()
    {
        var level = OpenLevel<Level24>(24);
        level.ClickRole();
        level.ClickScratch();
        AssertWin(24, 1);
    }

    [Fact]
    public void ScratchingWithoutClickingTheRoleFailsWithNoAchievement()
    {
        OpenLevel<Level24>(24).ClickScratch();
        AssertFail(24, null, 1);
    }

    [Fact]
    public void TakingTheShovelPastTheDogGetsBittenWithAchievement1()
    {
        OpenLevel<Level24>(24).ClickShovel();
        AssertFail(24, 1, 1);
    }

    [Fact]
    public void EnteringTheHoleAfterTheDogRunsOffFailsThenGivesAchievement2()
    {
        var level = OpenLevel<Level24>(24);
        Bag.GetItem("L24BaoZi");
        Wait(0.6f);
        // Calling UseBaoZi before ClickHole gives a failure with no achievement, and achievement 2
        // is recorded 1.5 s later.
        level.UseBaoZi();
        level.ClickHole();
        AssertFail(24, null, 1.5f);
        Wait(1.5f);
        Assert.True(Achieved(24, 2));
    }
}

public class Level25Tests : GameTest
{
    /// <summary>
    /// Waits 5.6 s after opening, by which point the test expects L25Emitter to be in the bag, and
    /// asserts that it is there.
    /// </summary>
    static Level25 OpenAsleep()
    {
        var level = OpenLevel<Level25>(25);
        Wait(5.6f);
        Assert.NotNull(Slot("L25Emitter"));
        return level;
    }

    static Level25 OpenAwake()
    {
        var level = OpenAsleep();
        // Three clock clicks, 1.1 s apart, take the level from the asleep start to the awake one.
        for (int i = 0; i < 3; i++)
        {
            level.ClickClock();
            Wait(1.1f);
        }
        return level;
    }

    [Fact]
    public void FiringAwakeWithTheCrownPlaysTheEndingThenTheBackgroundWins()
    {
        var level = OpenAwake();
        level.Fire();
        // the ending makes the background tappable at 33 s
        Wait(33.1f);
        level.ClickBG();
        // A wait of 0 s means the background click shows the win at once, with the special image
        // enabled.
        AssertWin(25, 0);
        Assert.True(Result.m_Special.enabled);
    }

    [Fact]
    public void FiringAsleepFailsThenGivesAchievement1()
    {
        OpenAsleep().Fire();
        AssertFail(25, null, 4);
        // The special image also shows on this failure, not only on the ending's win.
        Assert.True(Result.m_Special.enabled);
        Wait(1.5f);
        Assert.True(Achieved(25, 1));
    }

    [Fact]
    public void FiringAwakeWithoutTheCrownFailsThenGivesAchievement2()
    {
        var level = OpenAwake();
        // A role click 1.1 s before firing is the only difference from the awake win, and it turns
        // the outcome into a failure that records achievement 2.
        level.ClickRole();
        Wait(1.1f);
        level.Fire();
        AssertFail(25, null, 4);
        Wait(1.5f);
        Assert.True(Achieved(25, 2));
    }
}
