/*
 * Plays levels 9 to 17, with each test class opening its level in the constructor and keeping it
 * in a read-only field. xUnit builds a new instance for every test, so each test starts from a
 * freshly opened level with the constructor's changes, such as hidden images, already applied.
 * Level10 and Level11 fire through a shared helper. The other tests call level handlers in order
 * and use Bag.HasItem to check which items a step gives or takes.
 */
using UnityEngine;
using Xunit;

public class Level9Tests : GameTest
{
    readonly Level9 level;

    public Level9Tests() => level = OpenLevel<Level9>(9);

    [Fact]
    public void BreakingTheMachineUnderTheFlashThenIntensifyingWins()
    {
        // The flash bomb is got, then used on the intensifier 1 s later, and that use takes it out
        // of the bag.
        Bag.GetItem("L9FlashBomb");
        Wait(1);
        level.ClickEquipmentIntensifierWithFlashBomb();
        Assert.False(Bag.HasItem("L9FlashBomb"));
        level.DestroyMachine();
        level.StartIntensify();
        AssertWin(9, 2);
        // Two more seconds pass without achievement 2, the achievement that leaving the machine
        // under the flash gives after 4 s.
        Wait(2);
        Assert.False(Achieved(9, 2));
    }

    [Fact]
    public void BreakingTheMachineInSightFailsWithAchievement1()
    {
        level.DestroyMachine();
        AssertFail(9, 1, 1);
    }

    [Fact]
    public void LeavingTheMachineWhileTheFlashLastsFailsWithAchievement2()
    {
        level.ClickEquipmentIntensifierWithFlashBomb();
        AssertFail(9, 2, 4);
    }
}

public class Level10Tests : GameTest
{
    readonly Level10 level;

    public Level10Tests() => level = OpenLevel<Level10>(10);

    /// <summary>
    /// Every shot in this class is CanFire, then a 0.9 s wait, then ClickFire.
    /// </summary>
    void Fire()
    {
        level.CanFire();
        Wait(0.9f);
        level.ClickFire();
    }

    [Fact]
    public void TakingTheBulletAfterAShotAndFiringItWetWins()
    {
        Fire();
        Wait(0.1f);
        // The bullet is taken 0.1 s after the first shot and reaches the bag 1 s later. Once set
        // in place, it makes the second shot win.
        level.GetWetBullet();
        Wait(1);
        Assert.True(Bag.HasItem("L10WetBullet"));
        level.SetWetBullet();
        Fire();
        AssertWin(10, 3);
    }

    [Fact]
    public void TakingTheBulletWhileTheJudgeWatchesFailsWithAchievement1()
    {
        level.GetWetBullet();
        // Taken before any shot, the bullet fails the level at once with achievement 1 and never
        // reaches the bag.
        AssertFail(10, 1, 0);
        Assert.False(Bag.HasItem("L10WetBullet"));
    }

    [Fact]
    public void ANormalShotShowsTheFiringPoseFor2Seconds()
    {
        // The current sprite is kept so that Assert.Same can check the very same sprite object is
        // back after the 2 s firing pose.
        var pose = level.img_Role.sprite;
        Fire();
        Assert.Equal("RoleFire1", level.img_Role.sprite.name);
        Wait(2.1f);
        Assert.Same(pose, level.img_Role.sprite);
    }

    [Fact]
    public void ThreeNormalShotsFailWithAchievement2()
    {
        // Three plain shots in a row end the level with achievement 2.
        Fire();
        Fire();
        Fire();
        AssertFail(10, 2, 2);
    }
}

public class Level11Tests : GameTest
{
    readonly Level11 level;

    public Level11Tests() => level = OpenLevel<Level11>(11);

    void Fire()
    {
        level.CanFire();
        Wait(0.9f);
        level.ClickFire();
    }

    [Fact]
    public void ShootingThePlateWithTheNormalGunWins()
    {
        // The plate with the normal gun wins. The saucer fails with achievement 1 whichever gun
        // fires, and the plate with the fortified gun fails with achievement 2.
        level.SetPlate();
        Fire();
        AssertWin(11, 1.5f);
    }

    [Fact]
    public void ShootingTheSaucerFailsWithAchievement1()
    {
        Fire();
        AssertFail(11, 1, 1);
    }

    [Fact]
    public void ShootingTheSaucerWithTheFortifiedGunFailsWithAchievement1()
    {
        level.IsFortified();
        Fire();
        AssertFail(11, 1, 1);
    }

    [Fact]
    public void ShootingThePlateWithTheFortifiedGunFailsWithAchievement2()
    {
        level.IsFortified();
        level.SetPlate();
        Fire();
        AssertFail(11, 2, 1);
    }
}

public class Level12Tests : GameTest
{
    readonly Level12 level;

    public Level12Tests()
    {
        level = OpenLevel<Level12>(12);
        // Every Level12 test starts with the white goalkeeper hidden, the same start HostTests
        // sets by command.
        level.img_WhiteGoalKeeper.gameObject.SetActive(false);
    }

    [Fact]
    public void ChangingTheGoalkeeperTwiceThenShootingWins()
    {
        level.ChangeWindVane();
        // ChangeWindVane followed by ChanegeGoalKeeper makes the two changes. One change alone
        // fails with achievement 2, and no change fails with achievement 1.
        level.ChanegeGoalKeeper();
        level.Play();
        AssertWin(12, 3);
    }

    [Fact]
    public void ShootingWithoutTheWhiteKeeperFailsWithAchievement1()
    {
        level.Play();
        AssertFail(12, 1, 1.5f);
    }

    [Fact]
    public void ShootingAfterOneChangeFailsWithAchievement2()
    {
        level.ChangeWindVane();
        level.Play();
        AssertFail(12, 2, 1.5f);
    }
}

public class Level13Tests : GameTest
{
    readonly Level13 level;

    public Level13Tests() => level = OpenLevel<Level13>(13);

    [Fact]
    public void WateringThePitIntoMireThenShootingWins()
    {
        // The pour uses up the bucket when the pit shows. With the pit's alpha at 0 the bucket
        // stays in the bag and the shot fails with achievement 1.
        Bag.GetItem("L13Bucket", false);
        level.PouringWater();
        Assert.False(Bag.HasItem("L13Bucket"));
        level.Play();
        AssertWin(13, 3);
    }

    [Fact]
    public void ShootingOverTheDryPitFailsWithAchievement2()
    {
        level.Play();
        AssertFail(13, 2, 1.5f);
    }

    [Fact]
    public void WaterWithoutAPitDoesNothingAndTheShotFailsWithAchievement1()
    {
        level.img_Pit.color = new Color(1, 1, 1, 0);
        Bag.GetItem("L13Bucket", false);
        level.PouringWater();
        Assert.True(Bag.HasItem("L13Bucket"));
        level.Play();
        AssertFail(13, 1, 1.5f);
    }
}

public class Level14Tests : GameTest
{
    readonly Level14 level;

    public Level14Tests() => level = OpenLevel<Level14>(14);

    [Fact]
    public void SummoningGaaraWithHisGourdThenShootingWins()
    {
        level.SummonGaara();
        level.ActivateGourd();
        // HasGourd comes 1 s after ActivateGourd and before the shot. The summon alone, without
        // the gourd, fails with achievement 1.
        Wait(1);
        level.HasGourd();
        level.Play();
        AssertWin(14, 2.5f);
    }

    [Fact]
    public void GaaraWithoutHisGourdFailsWithAchievement1()
    {
        level.SummonGaara();
        level.Play();
        AssertFail(14, 1, 1);
    }

    [Fact]
    public void ShootingWithoutGaaraFailsWithAchievement2()
    {
        level.Play();
        AssertFail(14, 2, 1.5f);
    }
}

public class Level15Tests : GameTest
{
    readonly Level15 level;

    public Level15Tests()
    {
        level = OpenLevel<Level15>(15);
        // Every Level15 test starts with the over-eyes image hidden.
        level.img_OverEyes.gameObject.SetActive(false);
    }

    [Fact]
    public void ClothThenScreedThenShootingWins()
    {
        // Cloth before screed wins. The reverse order fails with achievement 2, and the cloth
        // alone fails with achievement 1.
        level.UseBlackCloth();
        level.UseScreed();
        level.Shoot();
        AssertWin(15, 3);
    }

    [Fact]
    public void ShootingInTheClothWithoutTheScreedFailsWithAchievement1()
    {
        level.UseBlackCloth();
        level.Shoot();
        AssertFail(15, 1, 1);
    }

    [Fact]
    public void ScreedBeforeTheClothCoversTheEyesAndFailsWithAchievement2()
    {
        level.UseScreed();
        level.UseBlackCloth();
        level.Shoot();
        AssertFail(15, 2, 1);
    }
}

public class Level16Tests : GameTest
{
    readonly Level16 level;

    public Level16Tests() => level = OpenLevel<Level16>(16);

    [Fact]
    public void TheSpinningShotWins()
    {
        level.UseSpinning();
        AssertWin(16, 4);
    }

    [Fact]
    public void ThePlainShotFailsWithAchievement1()
    {
        level.Shoot();
        AssertFail(16, 1, 1.5f);
    }

    [Fact]
    public void GivingTheComicFailsWithAchievement2()
    {
        level.GiveComic();
        AssertFail(16, 2, 1.5f);
    }
}

public class Level17Tests : GameTest
{
    readonly Level17 level;

    public Level17Tests() => level = OpenLevel<Level17>(17);

    [Fact]
    public void DarkSpellAndTheTeammateChangeWinTheThrow()
    {
        Bag.GetItem("L17NormalEquipment", false);
        // A second after GetDarkSpell the normal equipment has left the bag, and UseDarkSpell then
        // takes the spell out too.
        level.GetDarkSpell();
        Wait(1);
        Assert.False(Bag.HasItem("L17NormalEquipment"));
        level.UseDarkSpell();
        Assert.False(Bag.HasItem("L17DarkSpell"));
        level.ChangeTeammatePoint();
        level.Throw();
        AssertWin(17, 4);
    }

    [Fact]
    public void ThrowingAsDealtFailsWithoutAchievement()
    {
        level.Throw();
        AssertFail(17, null, 2);
    }

    [Fact]
    public void TheYellowBalloonStillLosesAgainstFourAndGivesAchievement1()
    {
        level.GetBalloon();
        Wait(1);
        level.UseBalloon();
        // The same teammate change after the balloon still fails, with achievement 1.
        level.ChangeTeammatePoint();
        level.Throw();
        AssertFail(17, 1, 2);
    }

    [Fact]
    public void TheBlackBalloonFailsWithAchievement2()
    {
        Bag.GetItem("L17BlackBalloon", false);
        level.UseBlackBalloon();
        Assert.False(Bag.HasItem("L17BlackBalloon"));
        AssertFail(17, 2, 1);
    }
}
