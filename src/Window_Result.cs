/*
 * Shows the end-of-level result screen: it plays a fail or success sound, turns on the matching
 * panel and animation object, and restarts one of three prebuilt per-character text animations.
 * Init must run first, because it fetches the shared Window_Game and builds every text Sequence
 * from the m_SampleText template before destroying it. ShowResult picks array entries by its three
 * index arguments. OnClose hides those objects and rewinds the sequences so the next ShowResult
 * starts clean. The button handlers reopen, advance or leave levels through Window_Game and then
 * close this window.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Window_Result:WindowBase
{
    public Image m_Special;
    public Text m_SampleText;
    public RectTransform m_TextRoot;

    public GameObject[] m_AnimGos;
    public GameObject[] m_FailSuccessGos;
    /// <summary>
    /// Indexed by panelType: 0 plays the failed sound and 1 the success sound, the same value
    /// ShowResult treats as a victory.
    /// </summary>
    SoundName[] m_MusicName = new SoundName[] { SoundName.effect_failed, SoundName.effect_success };

    public GameObject m_NextGo;
    Sequence[] m_TextTweeners;
    Window_Game m_WindowGame;

    public override void Init()
    {
        base.Init();

        m_WindowGame = WindowManager.Instance.GetWindow<Window_Game>(WindowName.Window_Game);

        // textType in ShowResult indexes this order, so m_TextTweeners[0] animates GameFailed1.
        LanguageID[] textIds = new LanguageID[] { LanguageID.GameFailed1, LanguageID.GameSuccess2, LanguageID.GameSuccess1 };
        
        m_TextTweeners = new Sequence[textIds.Length];
        for (int i=0;i < textIds.Length;i++)
        {
            m_TextTweeners[i] = CreateTxtSequence(LanguageManager.Instance.GetLanguage(textIds[i]));
        }

        // The template is gone after Init, so CreateTxtSequence cannot be called again later.
        Destroy(m_SampleText.gameObject);
    }
    public override void OnOpen()
    {
        base.OnOpen();
        // Chained assignment turns off both the special image and the loading background's raycast
        // target.
        m_Special.enabled = UIRoot.Instance.m_LoadingBG.raycastTarget = false;
        AdManager.Instance.ShowBanner();
    }
    public override void OnClose()
    {
        base.OnClose();
        AdManager.Instance.HideBanner();

        for (int i = 0;i < m_FailSuccessGos.Length;i++)
        {
            m_FailSuccessGos[i].SetActive(false);
        }
        for (int i = 0;i < m_AnimGos.Length;i++)
        {
            m_AnimGos[i].SetActive(false);
        }

        for (int i = 0;i < m_TextTweeners.Length;i++)
        {
            // The sequences are built with auto-kill off, so they survive and Rewind returns each
            // to its paused start state.
            m_TextTweeners[i].Rewind();
        }
    }
    public void ShowResult(int panelType,int animType,int textType)//文字/动画/界面
    {
        m_WindowGame.CloseLevelNow();

        SoundManager.Instance.StopEffect();
        SoundManager.Instance.PlayEffect(m_MusicName[panelType]);
        m_FailSuccessGos[panelType].SetActive(true);
        m_AnimGos[animType].SetActive(true);
        m_TextTweeners[textType].Restart();

        // On the last level the Next button is hidden, so Btn_Next never opens an index past
        // m_LevelMax.
        if(m_WindowGame.m_LevelIndex >= m_WindowGame.m_LevelMax)
        {
            m_NextGo.SetActive(false);
        }
        else
        {
            m_NextGo.SetActive(true);
        }

        //胜利
        if (panelType == 1)
        {
            // Counts every victory, including replays of a level already passed.
            int index = GameDataManager.GetSerializeData(AppConst.GameGlobalFile, "PassLevelCount", "").ToInt();
            GameDataManager.SetSerializeData(AppConst.GameGlobalFile, "PassLevelCount", (index + 1).ToString());

            AdManager.Instance.ShowInter();
        }
    }
    public void ShowSpecial()
    {
        m_Special.enabled = true;
        AdManager.Instance.HideBanner();
    }
    
    #region 点击事件
    public void Btn_Share()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_uiclick);
        MyUtility.Share();
    }
    public void Btn_Next()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_uiclick);
        m_WindowGame.OpenLevel(m_WindowGame.m_LevelIndex + 1);
        this.OnClose();
    }
    public void Btn_GetHint()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_uiclick);
        AdManager.Instance.HideBanner();
        WindowManager.Instance.OpenWindow<Window_Hint>(WindowName.Window_Hint);
    }
    public void Btn_Other()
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
    public void Btn_Special()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_uiclick);
        Application.OpenURL(AppConst.SpecialUrl);
    }
    #endregion

    Sequence CreateTxtSequence(string txt)
    {
        // SetUpdate(true) runs the tween on unscaled time, SetAutoKill(false) keeps it for Restart
        // and Rewind, and Pause stops it from starting when created.
        Sequence sequence = DOTween.Sequence().SetUpdate(true).SetAutoKill(false).Pause();
        Sequence sequence2 = DOTween.Sequence().SetUpdate(true).SetAutoKill(false).Pause();

        // Each string gets its own clone of the root, so all three text roots stay under this
        // window at once.
        RectTransform root = Instantiate(m_TextRoot).GetComponent<RectTransform>();
        root.SetParent(this.transform, false);

        m_SampleText.text = txt;
        LayoutRebuilder.ForceRebuildLayoutImmediate(m_SampleText.rectTransform);
        root.sizeDelta = new Vector2(m_SampleText.preferredWidth, m_SampleText.preferredHeight);

        float addX = 0;

        // The per-character durations shrink as the text grows; with a ResultTweenerTime of 2 and
        // 5 characters, oneTime is 1.0 and waitTime 0.5, so characters start 0.5 apart and the
        // last lands at 3.0.
        float oneTime = AppConst.ResultTweenerTime / txt.Length * 2.5f;
        float waitTime = oneTime * 0.5f;

        for (int i = 0; i < txt.Length; i++)
        {
            Text text = Instantiate(m_SampleText).GetComponent<Text>();
            text.text = txt[i].ToString();

            text.rectTransform.SetParent(root, false);
            text.rectTransform.sizeDelta = new Vector2(text.preferredWidth, text.preferredHeight);

            text.rectTransform.anchoredPosition = new Vector2(addX, 0);
            // Characters are laid left to right from x = 0, each one shifted by the preferred
            // widths before it.
            addX += text.preferredWidth;

            // From() makes each character drop from y = 500 to its place with an overshoot.
            sequence.Insert(i * waitTime, text.rectTransform.DOAnchorPosY(500, oneTime).SetEase(Ease.OutBack).From());
            // The yoyo rises 30 and returns within oneTime, then the next insert dips 30 and
            // returns, giving a wave across the characters.
            sequence2.Insert(i * waitTime, text.rectTransform.DOAnchorPosY(30, waitTime).SetEase(Ease.Linear).SetLoops(2, LoopType.Yoyo));
            sequence2.Insert(i * waitTime + oneTime, text.rectTransform.DOAnchorPosY(-30, waitTime).SetEase(Ease.Linear).SetLoops(2, LoopType.Yoyo));
        }

        sequence2.AppendInterval(1f);
        // The bobbing part loops int.MaxValue times, and only after the drop-in part has finished.
        sequence.Append(sequence2.SetLoops(int.MaxValue, LoopType.Restart));
        return sequence;
    }
}
