/*
 * Checks the result window's panels, buttons and animated text after a level ends. Win() with no
 * argument wins level 3, as the restart and next tests show, while Failed on the open level brings
 * up the fail panel instead. FirstCharacter finds a line of text by what its letters spell and
 * returns the first letter's rect, whose y shows how far the dropping text has come.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ResultWindowTests : GameTest
{
    /// <summary>
    /// The first character of the result text that reads so.
    /// </summary>
    static RectTransform FirstCharacter(string text)
    {
        // Roots are the window's direct children whose first child carries a Text. The match
        // spells the wanted string from the first Text on each child, and First throws if no root
        // spells it.
        var roots = Result.transform.Cast<Transform>().Where(t => t.childCount > 0 && t.GetChild(0).GetComponents<Text>().Length > 0);
        var root = roots.First(t => string.Concat(t.Cast<Transform>().Select(c => c.GetComponents<Text>()[0].text)) == text);
        return root.GetChild(0).GetComponents<Text>()[0].rectTransform;
    }

    [Fact]
    public void AWinShowsTheSuccessPanelWithItsTextDropping()
    {
        Win();
        Assert.Equal(1, Shown());
        Assert.True(Result.m_AnimGos[1].activeSelf);
        Assert.True(Result.m_NextGo.activeSelf);
        // Right after the win, the first letter sits between 1 and 499, on its way down from 500,
        // where the hidden Failed text still rests. Three seconds later it is within 30 of 0.
        Assert.InRange(FirstCharacter("Success").anchoredPosition.y, 1, 499);
        Assert.Equal(500, FirstCharacter("Failed").anchoredPosition.y);
        Wait(3);
        Assert.InRange(FirstCharacter("Success").anchoredPosition.y, -30, 30);
        Assert.Equal("1", Saved("PassLevelCount"));
    }

    [Fact]
    public void AFailureShowsTheFailPanelAndCountsNoPass()
    {
        Game.OpenLevel(3);
        Game.m_LevelNow.Failed();
        Wait(0.1f);
        Assert.Equal(0, Shown());
        Assert.Single(Result.m_FailSuccessGos, go => go.activeSelf);
        Assert.Single(Result.m_AnimGos, go => go.activeSelf);
        Assert.InRange(FirstCharacter("Failed").anchoredPosition.y, 1, 499);
        // No pass count is saved on a failure, whereas a win saves 1.
        Assert.Equal("", Saved("PassLevelCount"));
    }

    [Fact]
    public void TheLastLevelHasNoNext()
    {
        Win(25);
        Assert.False(Result.m_NextGo.activeSelf);
    }

    [Fact]
    public void NextOpensTheNextLevelAndHidesTheResult()
    {
        Win();
        Result.Btn_Next();
        Assert.IsType<Level4>(Game.m_LevelNow);
        Assert.False(Result.gameObject.activeSelf);
        Assert.All(Result.m_FailSuccessGos, go => Assert.False(go.activeSelf));
        // Next hides both panels and puts the Success text back at 500, ready for the next result.
        Assert.Equal(500, FirstCharacter("Success").anchoredPosition.y);
        Assert.Contains("[ByteDance] HideBanner", m_Log.ToString());
    }

    [Fact]
    public void RestartOpensTheSameLevelAgain()
    {
        Win();
        Result.Btn_Restart();
        Assert.IsType<Level3>(Game.m_LevelNow);
        Assert.Equal(3, Game.m_LevelIndex);
    }

    [Fact]
    public void HomeClosesTheLevelAndTheBag()
    {
        Win();
        Result.Btn_Other();
        Assert.Null(Game.m_LevelNow);
        Assert.False(Bag.gameObject.activeSelf);
        Assert.False(Result.gameObject.activeSelf);
    }

    [Fact]
    public void HintOpensTheHintWindow()
    {
        Win();
        Result.Btn_GetHint();
        Assert.True(WindowManager.Instance.GetWindow<Window_Hint>(WindowName.Window_Hint).gameObject.activeSelf);
    }

    [Fact]
    public void ShareAndTheSpecialLinkLeaveThePhone()
    {
        Win();
        Result.Btn_Share();
        Result.Btn_Special();
        Assert.Contains("[Share] ", m_Log.ToString());
        Assert.Contains("[OpenURL] " + AppConst.SpecialUrl, m_Log.ToString());
    }

    [Fact]
    public void TheSpecialEndingShowsItsImageUntilTheNextOpen()
    {
        var level = OpenLevel<Level25>(25);
        level.ClickBG();
        Wait(0.1f);
        Assert.True(Result.m_Special.enabled);
        Result.Btn_Restart();
        // The special image, set by the level 25 ending, stays on through Restart and is cleared
        // only when a plain win opens the window again.
        Win();
        Assert.False(Result.m_Special.enabled);
    }
}
