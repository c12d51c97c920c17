/*
 * Checks the settings window's switches and buttons. The m_Close images mark a switch as off:
 * index 0 for vibration, 1 for music and 2 for effects. The tests reopen the window, or reboot the
 * host, to see that the state was kept. Music finds the main background music source by its clip
 * name.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SettingsWindowTests : GameTest
{
    static Window_Setting Open() => WindowManager.Instance.OpenWindow<Window_Setting>(WindowName.Window_Setting);

    static AudioSource Music => GameManager.Instance.GetComponents<AudioSource>().First(s => s.clip != null && s.clip.name == "bgm_main");

    [Fact]
    public void VibrationSwitchesOffAndOnAndIsShownAgain()
    {
        var setting = Open();
        Assert.False(setting.m_Close[0].enabled);
        setting.Btn_Shake();
        Assert.True(setting.m_Close[0].enabled);
        Assert.DoesNotContain("[Vibrate]", m_Log.ToString());
        // Closing and reopening the window keeps vibration off, and turning it on again logs a
        // vibration.
        setting.OnClose();
        Assert.True(Open().m_Close[0].enabled);
        setting.Btn_Shake();
        Assert.False(setting.m_Close[0].enabled);
        Assert.Contains("[Vibrate]", m_Log.ToString());
    }

    [Fact]
    public void MusicOffIsSavedAndSetAgainOnTheNextStart()
    {
        var setting = Open();
        setting.Btn_SoundBGM();
        Assert.Equal(0, Music.volume);
        Assert.True(setting.m_Close[1].enabled);
        // Host.Boot starts the game again, and the saved setting comes back as volume 0 with the
        // off mark shown.
        Host.Boot();
        Assert.Equal(0, Music.volume);
        Assert.True(Open().m_Close[1].enabled);
        Open().Btn_SoundBGM();
        Assert.Equal(1, Music.volume);
        Assert.False(Open().m_Close[1].enabled);
    }

    [Fact]
    public void EffectsOffPlaysEffectsSilently()
    {
        var setting = Open();
        setting.Btn_SoundEffect();
        Assert.True(setting.m_Close[2].enabled);
        Assert.Equal("0", Saved(AppConst.KeySoundEffect));
        // The last click-effect source found plays at volume 0.
        var click = GameManager.Instance.GetComponents<AudioSource>().Last(s => s.clip != null && s.clip.name == "effect_uiclick");
        Assert.Equal(0, click.volume);
        Assert.True(Open().m_Close[2].enabled);
    }

    [Fact]
    public void GameTimeStandsStillWhileItIsOpen()
    {
        Game.OpenLevel(3);
        var setting = Open();
        Assert.True(setting.m_GameShowGo.activeSelf);
        // AppConst.LevelTime plus 3 s pass with no result while the window is open, and closing it
        // restores a time scale of 1.
        Wait(AppConst.LevelTime + 3);
        Assert.Null(Shown());
        setting.OnClose();
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void WithoutALevelItsLevelButtonsAreHidden()
    {
        Assert.False(Open().m_GameShowGo.activeSelf);
    }

    [Fact]
    public void HomeAndRestartActOnTheLevel()
    {
        Game.OpenLevel(3);
        Open().Btn_Restart();
        Assert.IsType<Level3>(Game.m_LevelNow);
        Assert.Equal(1, Time.timeScale);
        Open().Btn_Home();
        Assert.Null(Game.m_LevelNow);
        Assert.False(Bag.gameObject.activeSelf);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void ShareHidesTheWindowForTheScreenshotThenShares()
    {
        var setting = Open();
        setting.Btn_Share();
        Assert.False(setting.gameObject.activeSelf);
        Assert.DoesNotContain("[Share]", m_Log.ToString());
        // The window stays hidden for one frame's time. Then it shows again, the screenshot file
        // exists under persistentDataPath, and the share log names that file.
        Wait(Host.FrameTime);
        Assert.True(setting.gameObject.activeSelf);
        var file = Path.Combine(Application.persistentDataPath, "ScreenShot.jpg");
        Assert.True(File.Exists(file));
        Assert.Contains("[Share] " + file, m_Log.ToString());
    }
}
