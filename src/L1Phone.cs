/*
 * Drives a phone popup in which a single card draw succeeds only when the displayed R probability
 * text reads "100%". That text is set only by the close-SSR button, and only while manager mode,
 * toggled by btn_Manager, is open. The intended order of calls is therefore manager toggle, then
 * close SSR, then draw. The overclock button fails the level at once and, one second later, asks
 * Level1 to show its black screen.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class L1Phone : PopBase
{
    /// <summary>
    /// Set to true by both the manager toggle and the probability change.
    /// </summary>
    public bool isManagerUsed = false;
    /// <summary>
    /// Gates OnButtonCloseSSRClick; flipped by each manager click.
    /// </summary>
    public bool isManagerModeOpen = false;

    public Transform img_Notice1;
    public Transform img_Notice2;
    public Transform card;

    public Image img_PhoneHot;
    public Image img_PhoneDsek;
    public Image img_Setting;
    public Image img_DrawBG;
    public Image img_ProbabilityBG;
    public Image img_OverClockOpen;
    public Image img_ManagerOpen;
    public Image img_CloseSSR;
    public Image img_RProbability;
    public Image img_R;
    public Image img_SSR;

    /// <summary>
    /// Its text also serves as the draw's state: OnButtonDrawClick compares it as a string to
    /// "100%".
    /// </summary>
    public Text txt_RProbability;

    public Button btn_Home;
    public Button btn_Setting;
    public Button btn_App;
    public Button btn_OverClock;
    public Button btn_Manager;
    public Button btn_Back1;
    public Button btn_Back2;
    public Button btn_Draw;
    public Button btn_Probability;
    public Button btn_CloseSSR;

    public override void Init()
    {
        base.Init();
        btn_Home.onClick.AddListener(OnButtonHomeClick);
        btn_Setting.onClick.AddListener(OnButtonSetingClick);
        btn_App.onClick.AddListener(OnButtonAppClick);
        btn_Back1.onClick.AddListener(OnButtonBack1Click);
        btn_Back2.onClick.AddListener(OnButtonBack2Click);
        btn_Manager.onClick.AddListener(OnButtonManagerClick);
        btn_Probability.onClick.AddListener(OnButtonProbabilityClick);
        btn_CloseSSR.onClick.AddListener(OnButtonCloseSSRClick);
        btn_Draw.onClick.AddListener(OnButtonDrawClick);
        btn_OverClock.onClick.AddListener(OnButtonOverClockClick);
    }

    public void OnButtonSetingClick()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_mouseClick);
        img_Setting.gameObject.SetActive(true);
        img_PhoneDsek.gameObject.SetActive(false);
        m_LevelNow.m_StepNow = 1;
    }
    public void OnButtonAppClick()
    {
        m_LevelNow.m_StepNow = 4;
        SoundManager.Instance.PlayEffect(SoundName.effect_mouseClick);
        img_DrawBG.gameObject.SetActive(true);
        img_PhoneDsek.gameObject.SetActive(false);
    }

    public void OnButtonOverClockClick()
    {
        // The failure is reported before the alarm sequence plays. The hot-phone image and the
        // alarm come at 0 s, and the black screen follows after a 1 s interval.
        m_LevelNow.GetAchieve(1);
        m_LevelNow.Failed(0, 0, 3.5f);

        DOTween.Sequence().AppendCallback(() =>
        {
            img_PhoneHot.gameObject.SetActive(true);
            SoundManager.Instance.PlayEffect(SoundName.effect_alarm);
        }).AppendInterval(1).AppendCallback(() =>
        {
            Level1.instance.ActiveBlackScreen();
        });
    }

    public void OnButtonManagerClick()
    {
        m_LevelNow.m_StepNow = 2;
        SoundManager.Instance.PlayEffect(SoundName.effect_mouseClick);
        isManagerUsed = true;
        Sequence s = DOTween.Sequence();
        // Opening shows notice 1 and closing shows notice 2. The manager button ignores clicks for
        // the 1 s that either notice is visible, so the mode can't be toggled again mid-notice.
        if (!isManagerModeOpen)
        {
            isManagerModeOpen = true;
            img_ManagerOpen.gameObject.SetActive(true);
            s.InsertCallback(0, () =>
            {
                img_Notice1.DOScale(1, 0.1f);
                btn_Manager.GetComponent<Image>().raycastTarget = false;
            }).InsertCallback(1f, () =>
            {
                img_Notice1.DOScale(0, 0.1f);
                btn_Manager.GetComponent<Image>().raycastTarget = true;
            });
        }
        else
        {
            isManagerModeOpen = false;
            img_ManagerOpen.gameObject.SetActive(false);
            s.InsertCallback(0, () =>
            {
                img_Notice2.DOScale(1, 0.1f);
                btn_Manager.GetComponent<Image>().raycastTarget = false;
            }).InsertCallback(1f, () =>
            {
                img_Notice2.DOScale(0, 0.1f);
                btn_Manager.GetComponent<Image>().raycastTarget = true;
            });
        }
    }

    public void OnButtonBack1Click()
    {
        m_LevelNow.m_StepNow = 3;
        SoundManager.Instance.PlayEffect(SoundName.effect_mouseClick);
        img_PhoneDsek.gameObject.SetActive(true);
        img_Setting.gameObject.SetActive(false);
    }

    public void OnButtonDrawClick()
    {
        m_LevelNow.m_StepNow = 8;
        // Locks probability, home and draw so the result can't change or be repeated during the
        // draw.
        btn_Probability.GetComponent<Image>().raycastTarget = false;
        btn_Home.GetComponent<Image>().raycastTarget = false;
        btn_Draw.GetComponent<Image>().raycastTarget = false;
        Sequence s = DOTween.Sequence();

        // The shake is started from a callback, so its 2 s runs alongside the sequence until the
        // flip at 2 s.
        s.AppendCallback(() =>
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_cardShake);
            card.DOShakePosition(2, 20, 300, 90);
        }).Insert(2.5f, card.DOScaleX(0.8f, 0.5f));
        // Exact string match, so only the value written by OnButtonCloseSSRClick selects the
        // success branch.
        if (txt_RProbability.text == "100%")
        {
            s.InsertCallback(2, () =>
            {
                card.DOScaleX(0, 0.5f);
                SoundManager.Instance.PlayEffect(SoundName.effect_books);
            }).InsertCallback(2.5f, () =>
            {
                // The result is reported from this 2.5 s callback, after the card has collapsed,
                // not at the time of the click.
                img_R.gameObject.SetActive(true);
                m_LevelNow.GetAchieve(0);
                m_LevelNow.Success(1, 1, 2);
            });
        }
        else
        {
            s.InsertCallback(2, () =>
            {
                card.DOScaleX(0, 0.5f);
                SoundManager.Instance.PlayEffect(SoundName.effect_drawCard);
            }).InsertCallback(2.5f, () =>
            {
                img_SSR.gameObject.SetActive(true);
                m_LevelNow.GetAchieve(2);
                m_LevelNow.Failed(0, 0, 1);
            });
        }
    }

    public void OnButtonProbabilityClick()
    {
        m_LevelNow.m_StepNow = 5;
        SoundManager.Instance.PlayEffect(SoundName.effect_mouseClick);
        img_ProbabilityBG.gameObject.SetActive(true);
        // Drawing is blocked while the probability panel is open; OnButtonBack2Click unblocks it.
        btn_Draw.GetComponent<Image>().raycastTarget = false;
    }

    public void OnButtonBack2Click()
    {
        m_LevelNow.m_StepNow = 7;
        SoundManager.Instance.PlayEffect(SoundName.effect_mouseClick);
        img_ProbabilityBG.gameObject.SetActive(false);
        btn_Draw.GetComponent<Image>().raycastTarget = true;
    }

    public void OnButtonCloseSSRClick()
    {
        m_LevelNow.m_StepNow = 6;
        // The step number is written on every click, but the probability changes only once and
        // only in manager mode; later clicks find "100%" and do nothing more.
        if (isManagerModeOpen && txt_RProbability.text != "100%")
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_cancel);
            isManagerUsed = true;
            img_CloseSSR.gameObject.SetActive(true);
            txt_RProbability.text = "100%";
            // A fill of 1 is a full bar, matching the new "100%" text.
            img_RProbability.fillAmount = 1;
        }
    }

    public void OnButtonHomeClick()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_mouseClick);
        img_PhoneDsek.gameObject.SetActive(true);
        img_Setting.gameObject.SetActive(false);
        img_DrawBG.gameObject.SetActive(false);
        img_ProbabilityBG.gameObject.SetActive(false);
    }
}
