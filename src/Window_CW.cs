/*
 * Runs a modal prompt that pauses the game by setting Time.timeScale to 0 while it is open. Each
 * Show method resets the buttons and callbacks, sets the localized text, and installs what the Yes
 * button should do. Both buttons close the window first, which restores the time scale, and then
 * run their callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class Window_CW : WindowBase
{
    public Text m_CWContent;
    public GameObject m_BtnNoGo;

    private Action m_YesCallback;

    internal Action m_NoCallback;

    public override void OnOpen()
    {
        base.OnOpen();
        Time.timeScale = 0;
    }

    public override void OnClose()
    {
        // The time scale is restored before base.OnClose, so callbacks run by the buttons start
        // with the game unpaused.
        Time.timeScale = 1;
        base.OnClose();
    }

    public void Btn_CWYes()
    {
        OnClose();
        if (m_YesCallback != null)
        {
            m_YesCallback();
        }
        SoundManager.Instance.PlayEffect(SoundName.effect_uiclick);
    }

    public void Btn_CWNo()
    {
        OnClose();
        if (m_NoCallback != null)
        {
            m_NoCallback();
        }
        SoundManager.Instance.PlayEffect(SoundName.effect_uiclick);
    }

    private void OpenCWOk()
    {
        m_BtnNoGo.SetActive(false);
        // Both open modes clear the old callbacks, so a previous prompt's actions never carry
        // over.
        m_YesCallback = m_NoCallback = null;
    }

    private void OpenCWYesNo()
    {
        m_BtnNoGo.SetActive(true);
        m_YesCallback = m_NoCallback = null;
    }

    public void ShowLackNet(Action callback)
    {
        OpenCWOk();
        m_CWContent.text = LanguageManager.Instance.GetLanguage(LanguageID.TxtLackNet);
        // Sets the same callback on both buttons; in this OK-only layout the No button is hidden.
        m_YesCallback = m_NoCallback = callback;
    }

    public void ShowLackAD()
    {
        OpenCWOk();
        m_CWContent.text = LanguageManager.Instance.GetLanguage(LanguageID.TxtLackAD);
    }

    public void ShowWatchAD(string keyName, Action yesCallback)
    {
        OpenCWYesNo();
        m_CWContent.text = LanguageManager.Instance.GetLanguage(LanguageID.TxtWatchAD);
        m_YesCallback = () =>
         {
             // The tip flag is stored only if the player accepts, and the reward ad then receives
             // the caller's callback.
             GameDataManager.SetSerializeData(AppConst.GameGlobalFile, AppConst.KeyTipAD, true.ToString());
             AdManager.Instance.ShowRewardAd(yesCallback);
         };
    }

    public void ShowAppraise(string keyName, Action yesCallback)
    {
        // The appraise flag is stored as soon as the prompt is shown, whichever button is then
        // pressed.
        GameDataManager.SetSerializeData(AppConst.GameGlobalFile, AppConst.KeyAppraise, true.ToString());
        OpenCWYesNo();
        m_CWContent.text = LanguageManager.Instance.GetLanguage(LanguageID.TxtAppraise);
        m_YesCallback = () =>
        {
            // The game is paused again after the close, while the link opens, and yesCallback runs
            // through a one-second real-time delay.
            Time.timeScale = 0;
            GameDataManager.SetSerializeData(AppConst.GameGlobalFile, AppConst.KeyAppraise, true.ToString());
            Application.OpenURL(AppConst.LikeUrl);
            CoroutineManager.Instance.DelayRealTime(1, yesCallback);
        };
    }

}
