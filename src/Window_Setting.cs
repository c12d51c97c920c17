/*
 * Runs the settings panel, which pauses the game by setting Time.timeScale to 0 while it is open
 * and back to 1 on close. Entries 0, 1 and 2 of m_Close mark the shake, music and effect settings,
 * and an enabled image means that setting is off. The shake flag is stored in GameGlobalFile as a
 * bool string that defaults to true. Both volumes are read as floats that default to "1", and each
 * toggle reads the stored value to choose which way to flip.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

public class Window_Setting:WindowBase
{
    public GameObject m_GameShowGo;
    public Image[] m_Close;

    Window_Game m_WindowGame;

    public override void Init()
    {
        base.Init();
        m_WindowGame = WindowManager.Instance.GetWindow<Window_Game>(WindowName.Window_Game);
    }
    public override void OnOpen()
    {
        base.OnOpen();

        m_Close[0].enabled = !GameDataManager.GetSerializeData(AppConst.GameGlobalFile, AppConst.KeyShake, true.ToString()).ToBool();
        m_Close[1].enabled = GameDataManager.GetSerializeData(AppConst.GameGlobalFile, AppConst.KeySoundBGM, "1").ToFloat() == 0;
        m_Close[2].enabled = GameDataManager.GetSerializeData(AppConst.GameGlobalFile, AppConst.KeySoundEffect, "1").ToFloat() == 0;
        // Pauses scaled time; OnClose restores it to 1.
        Time.timeScale = 0;

        // The in-game controls are shown only while a level is loaded.
        if(m_WindowGame.m_LevelNow == null)
        {
            m_GameShowGo.SetActive(false);
        }
        else
        {
            m_GameShowGo.SetActive(true);
        }
    }
    public override void OnClose()
    {
        base.OnClose();
        Time.timeScale = 1;
    }

    #region 点击事件
    public void Btn_Home()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_uiclick);
        m_WindowGame.BackMain();
        this.OnClose();
    }
    public void Btn_Restart()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_uiclick);
        m_WindowGame.OpenLevel(m_WindowGame.m_LevelIndex);
        this.OnClose();
    }
    public void Btn_Shake()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_uiclick);
        if (GameDataManager.GetSerializeData(AppConst.GameGlobalFile, AppConst.KeyShake, true.ToString()).ToBool())
        {
            GameDataManager.SetSerializeData(AppConst.GameGlobalFile, AppConst.KeyShake, false.ToString());
            m_Close[0].enabled = true;
        }
        else
        {
            GameDataManager.SetSerializeData(AppConst.GameGlobalFile, AppConst.KeyShake, true.ToString());
            m_Close[0].enabled = false;
        }

        MyUtility.Shake(1);
    }
    public void Btn_SoundBGM()
    {
        // Only an exact stored 1 turns music off; any other value, such as 0.5, sets it back to 1.
        if (GameDataManager.GetSerializeData(AppConst.GameGlobalFile, AppConst.KeySoundBGM, "1").ToFloat() == 1)
        {
            SoundManager.Instance.SetVolumeBGM(0);
            m_Close[1].enabled = true;
        }
        else
        {
            SoundManager.Instance.SetVolumeBGM(1);
            m_Close[1].enabled = false;
        }
        SoundManager.Instance.PlayEffect(SoundName.effect_uiclick);
    }
    public void Btn_SoundEffect()
    {
        // Same rule as music: only a stored 1 switches effects off.
        if (GameDataManager.GetSerializeData(AppConst.GameGlobalFile, AppConst.KeySoundEffect, "1").ToFloat() == 1)
        {
            SoundManager.Instance.SetVolumeEffect(0);
            m_Close[2].enabled = true;
        }
        else
        {
            SoundManager.Instance.SetVolumeEffect(1);
            m_Close[2].enabled = false;
        }
        SoundManager.Instance.PlayEffect(SoundName.effect_uiclick);
    }
    public void Btn_Share()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_uiclick);
        // The panel is hidden during CaptureShare and reactivated in its callback before
        // MyUtility.Share runs.
        this.gameObject.SetActive(false);
        UIRoot.Instance.CaptureShare(()=> { this.gameObject.SetActive(true); MyUtility.Share(); });
    }
    #endregion
}
