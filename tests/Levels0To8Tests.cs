/*
 * Plays levels 0 to 8 through the same handlers their buttons and drags call, with one test class
 * per level. OpenLevel and OpenPop give the level and its pop-up, Bag.GetItem puts items in the
 * bag, and Wait advances game time so timed sequences can finish. AssertWin takes the level and
 * the seconds to wait for the result. AssertFail also takes the expected achievement, or null for
 * none. Static helpers build a shared starting state, and each test then calls handlers in a fixed
 * order, so changing that order changes which outcome the level reaches.
 */
using UnityEngine;
using Xunit;

public class Level0Tests : GameTest
{
    /// <summary>
    /// Visits settings, turns overclocking on only when asked, goes back and opens the app, which
    /// leaves the phone where the draw buttons are clicked.
    /// </summary>
    static L0Phone OpenPhone(bool overclock)
    {
        OpenLevel<Level0>(0);
        var phone = OpenPop<L0Phone>();
        phone.OnButtonSetingClick();
        if (overclock) phone.OnButtonOverClockingClick();
        phone.OnButtonBackClick();
        phone.OnButtonAppClick();
        return phone;
    }

    [Fact]
    public void OneDrawWithOverclockingOnWins()
    {
        // A single draw reaches its win a second later than the ten-draw does: 9.5 s against 8.5
        // s.
        OpenPhone(true).OnButtonOneClick();
        AssertWin(0, 9.5f);
    }

    [Fact]
    public void TenDrawWithOverclockingOnWins()
    {
        OpenPhone(true).OnButtonTenClick();
        AssertWin(0, 8.5f);
    }

    [Fact]
    public void OneDrawAfterOverclockingIsTurnedBackOffFailsWithAchievement1()
    {
        var phone = OpenPhone(true);
        // A second overclocking click switches it off again, and the single draw then fails just
        // as it does in HostTests, where overclocking is never turned on.
        phone.OnButtonOverClockingClick();
        phone.OnButtonOneClick();
        AssertFail(0, 1, 3);
    }

    [Fact]
    public void TenDrawWithoutOverclockingFailsWithAchievement2()
    {
        OpenPhone(false).OnButtonTenClick();
        AssertFail(0, 2, 3);
    }
}

public class Level1Tests : GameTest
{
    [Fact]
    public void DrawAfterClosingSSRInManagerModeWins()
    {
        // The winning order is manager mode on in settings, back, app, probability, close SSR,
        // back, then draw.
        OpenLevel<Level1>(1);
        var phone = OpenPop<L1Phone>();
        phone.OnButtonSetingClick();
        phone.OnButtonManagerClick();
        phone.OnButtonBack1Click();
        phone.OnButtonAppClick();
        phone.OnButtonProbabilityClick();
        phone.OnButtonCloseSSRClick();
        phone.OnButtonBack2Click();
        phone.OnButtonDrawClick();
        AssertWin(1, 4.5f);
    }

    [Fact]
    public void OverclockingFailsWithAchievement1()
    {
        OpenLevel<Level1>(1);
        OpenPop<L1Phone>().OnButtonOverClockClick();
        AssertFail(1, 1, 3.5f);
    }

    [Fact]
    public void DrawAfterClosingSSRWithManagerModeTurnedBackOffFailsWithAchievement2()
    {
        OpenLevel<Level1>(1);
        var phone = OpenPop<L1Phone>();
        phone.OnButtonManagerClick();
        // Manager mode goes on and, 1.2 s later, off again, so closing SSR and drawing happen
        // outside it and fail with achievement 2.
        Wait(1.2f);
        phone.OnButtonManagerClick();
        phone.OnButtonCloseSSRClick();
        phone.OnButtonDrawClick();
        AssertFail(1, 2, 3.5f);
    }
}

public class Level2Tests : GameTest
{
    static L2Phone OpenPhone()
    {
        OpenLevel<Level2>(2);
        var phone = OpenPop<L2Phone>();
        // Every Level2 test starts with the broken effect hidden.
        phone.img_BrokenEffect.gameObject.SetActive(false);
        return phone;
    }

    [Fact]
    public void DrawAfterCuttingTheCardOnceWins()
    {
        var phone = OpenPhone();
        Bag.GetItem("L2Knife");
        // One cut, a one-second wait and then the draw wins. A second cut after the same wait
        // fails with achievement 2 instead.
        Level2.instance.OnDragKnife();
        Wait(1);
        phone.OnButtonDrawClick();
        AssertWin(2, 4);
    }

    [Fact]
    public void AppOpensTheDrawScreenOnlyAfterALongPressUninstalls360()
    {
        var phone = OpenPhone();
        // Both objects are forced off first, so any later activation has to come from the steps
        // that follow.
        phone.img_DrawBG.gameObject.SetActive(false);
        phone.btn_360Uninstall.gameObject.SetActive(false);
        phone.OnButtonAppClick();
        phone.LongPress360(true);
        Wait(1.2f);
        // After the long press and 1.2 s the uninstall button shows, but the earlier app click has
        // not opened the draw screen.
        Assert.False(phone.img_DrawBG.gameObject.activeSelf);
        Assert.True(phone.btn_360Uninstall.gameObject.activeSelf);
        phone.Click360Uninstall();
        Wait(1.2f);
        phone.OnButtonAppClick();
        Assert.True(phone.img_DrawBG.gameObject.activeSelf);
    }

    [Fact]
    public void DrawOfAnUncutCardFailsWithNoAchievement()
    {
        OpenPhone().OnButtonDrawClick();
        AssertFail(2, null, 2);
    }

    [Fact]
    public void SecondKnifeCutFailsWithAchievement2()
    {
        OpenPhone();
        Bag.GetItem("L2Knife");
        Level2.instance.OnDragKnife();
        Wait(1);
        Level2.instance.OnDragKnife();
        AssertFail(2, 2, 1);
    }

    [Fact]
    public void BurningTheCardFailsWithAchievement1()
    {
        OpenPhone();
        Bag.GetItem("L2Torches");
        Level2.instance.OnDragTorches();
        AssertFail(2, 1, 1.5f);
    }

    [Fact]
    public void UninstallingTheAppFailsAtOnceWithAchievement2()
    {
        OpenPhone().ClickAppUninstall();
        AssertFail(2, 2, 0);
    }

    [Fact]
    public void RecentAppsManagerFailsWithNoAchievement()
    {
        OpenPhone().OnButtonManagerClick();
        AssertFail(2, null, 3);
    }

    [Fact]
    public void OverclockingFailsWithNoAchievement()
    {
        OpenPhone().OnButtonOverClick();
        AssertFail(2, null, 3.5f);
    }
}

public class Level3Tests : GameTest
{
    [Fact]
    public void GivingTheBlackCokeWins()
    {
        var level = OpenLevel<Level3>(3);
        Bag.GetItem("L3BlackCoke");
        level.GiveBlackCoke();
        AssertWin(3, 2);
    }

    [Fact]
    public void ReturningTheStolenCokeFailsWithAchievement1()
    {
        var level = OpenLevel<Level3>(3);
        Bag.GetItem("L3Coke");
        // Taking the discount and then returning the item gives achievement 1. Adding SetDiscount
        // between those two calls moves the result to achievement 2.
        level.GetDiscount();
        level.GiveCoke();
        AssertFail(3, 1, 1);
    }

    [Fact]
    public void ReturningTheCokeAfterUndoingTheTheftFailsWithAchievement2()
    {
        var level = OpenLevel<Level3>(3);
        Bag.GetItem("L3Coke");
        level.GetDiscount();
        level.SetDiscount();
        level.GiveCoke();
        AssertFail(3, 2, 1);
    }
}

public class Level4Tests : GameTest
{
    /// <summary>
    /// Opens the torch pop-up, lights the torch, puts the torch light and a drink in the bag, then
    /// counts drinks one call at a time.
    /// </summary>
    static Level4 TorchLitWithDrinks(int drinks)
    {
        var level = OpenLevel<Level4>(4);
        OpenPop<L4PopTorch>();
        level.HasTorchLighting();
        Bag.GetItem("L4TorchLight");
        Bag.GetItem("L4Drink");
        // With three calls CheckDown wins after 2.5 s. With two calls there is still no result
        // after 5 s.
        for (int i = 0; i < drinks; i++) level.HasDrinkNumber();
        return level;
    }

    [Fact]
    public void CheckWithTorchLightAndThreeDrinksWins()
    {
        TorchLitWithDrinks(3).CheckDown();
        AssertWin(4, 2.5f);
    }

    [Fact]
    public void CheckWithOnlyTwoDrinksGivesNoResult()
    {
        TorchLitWithDrinks(2).CheckDown();
        Wait(5);
        Assert.Null(Shown());
        // Shown() being null means no result panel is up, and achievement 0 of level 4 stays
        // unrecorded.
        Assert.False(Achieved(4, 0));
    }

    [Fact]
    public void ScrewingTheCapFailsWithAchievement1()
    {
        var level = OpenLevel<Level4>(4);
        OpenPop<L4PopDrink>();
        level.ScrewCap();
        AssertFail(4, 1, 1.5f);
    }
}

public class Level5Tests : GameTest
{
    [Fact]
    public void BlowingTheMoneyAwayAfterTheFriendTakesThePrincessWins()
    {
        var level = OpenLevel<Level5>(5);
        level.ChangeFriend();
        level.TakeFriendAway();
        Wait(3.1f);
        level.BlowMoneyAway();
        AssertWin(5, 3);
    }

    [Fact]
    public void ChangingTheRoleFailsWithAchievement1()
    {
        OpenLevel<Level5>(5).ChangeRole();
        AssertFail(5, 1, 2);
    }

    [Fact]
    public void EatingTheBananaFailsWithAchievement2()
    {
        OpenLevel<Level5>(5).EatBanana();
        AssertFail(5, 2, 1);
    }
}

public class Level6Tests : GameTest
{
    [Fact]
    public void BlowingTheMoneyAwayWithTheBigWindWins()
    {
        OpenLevel<Level6>(6).BlowMoneyAwayWithBigWind();
        AssertWin(6, 3);
    }

    /// <summary>
    /// Each row names a Level6 method and its expected achievement, with null for a failure that
    /// records none. nameof ties the strings to Level6, so renaming a method stops the build rather
    /// than the test.
    /// </summary>
    [Theory]
    [InlineData(nameof(Level6.BlowMoneyAwayWithSmallWind), 1)]
    [InlineData(nameof(Level6.BlowFriend), 2)]
    [InlineData(nameof(Level6.BlowTaoistPriest), 2)]
    [InlineData(nameof(Level6.BlowRole), null)]
    public void EachWrongBlowFailsWithItsAchievement(string blow, int? achieve)
    {
        var level = OpenLevel<Level6>(6);
        // Invoke passes no arguments, so each named method has to be public and take none, or the
        // call throws.
        typeof(Level6).GetMethod(blow).Invoke(level, null);
        AssertFail(6, achieve, 1.5f);
    }
}

public class Level7Tests : GameTest
{
    /// <summary>
    /// Hides the double, sets the ground background's y, waits, then extinguishes, so start height
    /// and elapsed time together decide the outcome. From y 600, 1 s is too early (achievement 2)
    /// and 5 s is in time. From y 0, even 1 s is too late (no achievement).
    /// </summary>
    static Level7 ExtinguishAtGroundY(float startY, float after)
    {
        var level = OpenLevel<Level7>(7);
        level.img_Double.gameObject.SetActive(false);
        level.img_GroundBG.transform.localPosition = new Vector3(0, startY, 0);
        Wait(after);
        level.ExtinguishLighter();
        return level;
    }

    [Fact]
    public void TouchingTheMoneyWhileTheDoubleShowsWins()
    {
        var level = ExtinguishAtGroundY(600, 5);
        // The extra 3.2 s brings the double up, and only after that do the money and the friend
        // react to taps.
        Wait(3.2f);
        level.TouchMoney();
        AssertWin(7, 7.5f);
    }

    [Fact]
    public void HittingTheFriendWhileTheDoubleShowsFailsWithAchievement1()
    {
        var level = ExtinguishAtGroundY(600, 5);
        Wait(3.2f);
        level.HitFriend();
        AssertFail(7, 1, 1.5f);
    }

    [Fact]
    public void MoneyAndFriendIgnoreTapsBeforeTheDoubleShows()
    {
        var level = OpenLevel<Level7>(7);
        level.img_Double.gameObject.SetActive(false);
        level.TouchMoney();
        level.HitFriend();
        // With the double hidden and no extinguish, both taps and ten seconds of waiting produce
        // no result.
        Wait(10);
        Assert.Null(Shown());
    }

    [Fact]
    public void ExtinguishingTooEarlyFailsWithAchievement2()
    {
        ExtinguishAtGroundY(600, 1);
        AssertFail(7, 2, 2);
    }

    [Fact]
    public void ExtinguishingTooLateFailsWithNoAchievement()
    {
        ExtinguishAtGroundY(0, 1);
        AssertFail(7, null, 0.5f);
    }
}

public class Level8Tests : GameTest
{
    /// <summary>
    /// Hides the start image, opens the upgrade window and sets the weapon. Each test then adds the
    /// potion or leaves it out.
    /// </summary>
    static Level8 OpenUpgraderWithWeaponSet()
    {
        var level = OpenLevel<Level8>(8);
        level.img_Start.gameObject.SetActive(false);
        level.OpenIntensifyWnd();
        level.SetWeapon();
        return level;
    }

    [Fact]
    public void UpgradingWithWeaponAndPotionSetWins()
    {
        var level = OpenUpgraderWithWeaponSet();
        level.SetPotion();
        level.StartIntensify();
        AssertWin(8, 3);
    }

    [Fact]
    public void UpgradingWithoutThePotionOnlyCountsAnUpgrade()
    {
        var level = OpenUpgraderWithWeaponSet();
        level.StartIntensify();
        Wait(5);
        // Without the potion the upgrade only counts: the label reads +1 and no result shows after
        // 5 s.
        Assert.Equal("+1", level.txt_IntensifeTimes2.text);
        Assert.Null(Shown());
    }

    [Fact]
    public void DestroyingTheMachineFailsWithAchievement1()
    {
        OpenLevel<Level8>(8).DestroyMachine();
        AssertFail(8, 1, 1);
    }
}
