/*
 * Feeds text commands to Host.Command and checks each one by its effect on the level, the bag or
 * the log. call runs a named method with arguments, active switches an object by path, recipe
 * makes two bag items combine into a third, tap clicks a button, and open shows a window.
 */
using UnityEngine.Advertisements;
using Xunit;

/// <summary>
/// The host's commands, fed to its command runner as lines.
/// </summary>
public class HostTests : GameTest
{
    [Fact]
    public void ActiveSetsTheStartingStateThatTheLevelReads()
    {
        Host.Command("call Window_Game OpenLevel 12");
        // This is the same start that Level12Tests sets in its constructor, so the shot fails the
        // same way, with achievement 1.
        Host.Command("active Level12/img_WhiteGoalKeeper off");
        Host.Command("call Level12 Play");
        AssertFail(12, 1, 1.5f);
    }

    [Fact]
    public void ARecipeCombinesItsItemsAndUsesThemUp()
    {
        Host.Command("call Window_Game OpenLevel 3");
        Host.Command("recipe L3Coke L22Ink = L3BlackCoke");
        Bag.GetItem("L3Coke");
        Bag.GetItem("L22Ink");
        Wait(1);
        Assert.True(Bag.HasItem("L3BlackCoke"));
        Assert.False(Bag.HasItem("L3Coke"));
        Assert.False(Bag.HasItem("L22Ink"));
    }

    [Fact]
    public void ATapOnAnObjectThatTakesNoClicksDoesNothing()
    {
        OpenLevel<Level0>(0);
        OpenPop<L0Phone>().OnButtonOneClick();
        Host.Command("tap L0Phone/btn_Ten");
        // A refused tap is only logged, and the single draw already made still fails as it would
        // without the tap.
        Assert.Contains("cannot tap L0Phone/btn_Ten: it takes no clicks", m_Log.ToString());
        AssertFail(0, 1, 3);
    }

    [Fact]
    public void ACallbackThatTheCommandLineCannotGivePrintsWhenCalled()
    {
        Advertisement.SetReady(AppConst.UnityRewardPlaceId, ShowResult.Finished);
        Host.Command("open Window_CW");
        Host.Command("call Window_CW ShowWatchAD hint");
        Host.Command("call Window_CW Btn_CWYes");
        // The callback line appears only after a short wait, not at the moment the button is
        // pressed.
        Assert.DoesNotContain("[callback]", m_Log.ToString());
        Wait(0.1f);
        Assert.Contains("[callback] Window_CW.ShowWatchAD", m_Log.ToString());
    }
}
