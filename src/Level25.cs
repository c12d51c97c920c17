/*
 * Runs a timed cutscene level: Init plays the opening dialogue and puts the role to sleep,
 * ClickClock wakes it after repeated clock clicks, ClickRole takes the crown away, and Fire sends
 * the scene into space and picks one of three endings. isSleep and isWithCrown are the shared
 * state. Fire reads both once, when it is called, so the ending is fixed at that moment even
 * though its callbacks run seconds later. Every timing comes from DOTween sequences, where each
 * InsertCallback time counts from the start of its sequence. The crowned ending finishes by making
 * sleepBG clickable and showing btn_Share.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 烧东西+手机铃声
/// </summary>
public class Level25 : LevelBase
{
    #region 参数和预设体
    /// <summary>
    /// 读秒阶段手指点击闹钟的次数
    /// </summary>
    private int clickClockTimes = 0;
    /// <summary>
    /// 是否带着金冠
    /// </summary>
    private bool isWithCrown = true;
    /// <summary>
    /// 角色是否仍在酣睡
    /// </summary>
    private bool isSleep = true;
    /// <summary>
    /// 地面背景
    /// </summary>
    public Transform groundBG;
    /// <summary>
    /// 太空背景
    /// </summary>
    public Transform spaceBG;
    /// <summary>
    /// 睡眠背景
    /// </summary>
    public Transform sleepBG;
    /// <summary>
    /// 显示文字
    /// </summary>
    public Transform radioMessage;
    /// <summary>
    /// 文字遮罩
    /// </summary>
    public Image m_Light;
    /// <summary>
    /// 闹钟
    /// </summary>
    public Image img_Clock;
    /// <summary>
    /// 闹钟声
    /// </summary>
    public Image img_PhoneRing;
    /// <summary>
    /// 光线特效
    /// </summary>
    public Image img_SpeedLine;
    /// <summary>
    /// 角色讲话
    /// </summary>
    public Transform roleWord;
    /// <summary>
    /// 站在地面的角色
    /// </summary>
    public GameObject roleStand;
    /// <summary>
    /// 睡着的角色
    /// </summary>
    public GameObject roleSleep;
    /// <summary>
    /// 坐在台阶上的物体
    /// </summary>
    public Transform roleSit;
    /// <summary>
    /// 打破地板
    /// </summary>
    public GameObject breakFloor;
    /// <summary>
    /// 结束语的背景
    /// </summary>
    public Image image_TextBG;
    /// <summary>
    /// 结束语
    /// </summary>
    public Transform finalText;
    /// <summary>
    /// 分享按钮
    /// </summary>
    public Button btn_Share;
    #endregion

    /// <summary>
    /// Schedules the opening. The radio message pops in at 1 s and out at 3.2 s, and the role's
    /// speech bubble in at 2.7 s and out at 4.7 s, each as a 0.2 s move-and-scale. At 5.5 s the
    /// sleeping role replaces the standing one.
    /// </summary>
    public override void Init()
    {
        base.Init();
        DOTween.Sequence().
            InsertCallback(1f, () =>
            {
                radioMessage.DOLocalMove(new Vector3(-220, 60, 0), 0.2f);
                radioMessage.DOScale(Vector3.one, 0.2f);
            }).InsertCallback(2.7f, () =>
            {
                roleWord.DOLocalMove(new Vector3(170, 0, 0), 0.2f);
                roleWord.DOScale(new Vector3(0.8f, 0.8f, 1), 0.2f);
            }).InsertCallback(3.2f, () =>
             {
                 radioMessage.DOLocalMove(new Vector3(0, 0, 0), 0.2f);
                 radioMessage.DOScale(Vector3.zero, 0.2f);
             }).
            InsertCallback(4.7f, () =>
            {
                roleWord.DOLocalMove(new Vector3(0, 0, 0), 0.2f);
                roleWord.DOScale(Vector3.zero, 0.2f);
            }).InsertCallback(5.5f, () =>
            {
                roleStand.SetActive(false);
                roleSleep.SetActive(true);
                // Adding L25Emitter to the bag and enabling clock clicks on the next line both
                // wait until the dialogue ends at 5.5 s.
                m_WindowBag.GetItem("L25Emitter", true);
                img_Clock.raycastTarget = true;
            });
    }

    #region 参数设置
    /// <summary>
    /// 太空火焰
    /// </summary>
    public void Fire()
    {
        // Stops every running tween on the game window's pointer transform before the launch
        // sequence starts.
        m_WindowGame.m_PointerTrans.DOKill();
        Sequence sequence = DOTween.Sequence();
        // This launch part is the same for every ending. At 0.5 s the emitter leaves the bag and
        // both backgrounds slide 750 units left, so space replaces the ground. At 1 s space child
        // 2 fades in over 2 s, and at 3 s child 0 flashes in over 0.1 s.
        sequence.InsertCallback(0.5f, () =>
         {
             m_WindowBag.DeleteItem("L25Emitter");
             groundBG.DOLocalMove(new Vector3(-750, 0, 0), 0.5f);
             spaceBG.DOLocalMove(new Vector3(0, 0, 0), 0.5f);
         }).
         InsertCallback(1f, () =>
         {
             SoundManager.Instance.PlayEffect(SoundName.effect_holdingFire);
             spaceBG.GetChild(2).GetComponent<Image>().DOFade(1, 2);
         }).
         InsertCallback(3, () =>
          {
              SoundManager.Instance.PlayEffect(SoundName.effect_fireLight);
              spaceBG.GetChild(0).GetComponent<Image>().DOFade(1, 0.1f);
          });
        // The branch is chosen now. Changes to isSleep or isWithCrown after this call do not alter
        // the callbacks already inserted.
        if (isSleep)
        {
            // Still asleep: the level fails, and the special result window opens from Failed's
            // callback.
            Failed(0, 0, 4, () =>
            {
                WindowManager.Instance.GetWindow<Window_Result>(WindowName.Window_Result).ShowSpecial();
            });
            // At 4 s the backgrounds slide back, ground to 0 and space to 750, undoing the 0.5 s
            // move. At 5.5 s the floor breaks and achievement 1 is granted.
            sequence.InsertCallback(4f, () =>
             {
                 groundBG.DOLocalMove(new Vector3(0, 0, 0), 0.5f);
                 spaceBG.DOLocalMove(new Vector3(750, 0, 0), 0.5f);
             }).
            InsertCallback(5.5f, () =>
            {
                breakFloor.SetActive(true);
                SoundManager.Instance.PlayEffect(SoundName.effect_bomb);
                GetAchieve(1);
            });
        }
        else
        {
            // ClickRole clears isWithCrown at once, so firing during the crown's fade takes the
            // ending without it.
            if (isWithCrown)
            {
                // Awake and crowned: achievement 0 is granted as the view returns to the ground at
                // 4 s. This branch calls neither Failed nor Success; in this class Success is only
                // reached through ClickBG.
                sequence.InsertCallback(4f, () =>
                 {
                     GetAchieve(0);
                     groundBG.DOLocalMove(new Vector3(0, 0, 0), 0.5f);
                     spaceBG.DOLocalMove(new Vector3(750, 0, 0), 0.5f);
                 }).
                InsertCallback(5f, () =>
                 {
                     roleSit.GetChild(2).gameObject.SetActive(true);
                     roleSit.GetChild(1).GetComponent<Image>().color = new Color(255, 255, 255, 255);
                     // The current sound loops until StopEffectLoop at 10 s.
                     SoundManager.Instance.PlayEffect(SoundName.effect_current, true);
                 }).
                InsertCallback(7, () =>
                 {
                     // Sets the top UI to y 2000 and the bag's first full-screen rect to y -2000,
                     // keeping their x, while the text background fades in over 3 s.
                     m_WindowGame.m_UITopTrans.anchoredPosition = new Vector2(m_WindowGame.m_UITopTrans.anchoredPosition.x, 2000);
                     m_WindowBag.m_FullScreenSizeTrans[0].anchoredPosition = new Vector2(m_WindowBag.m_FullScreenSizeTrans[0].anchoredPosition.x, -2000);
                     image_TextBG.DOFade(1, 3);
                 }).
                InsertCallback(10, () =>
                 {
                     // Stops the one-shot and the looping effects, including the current loop
                     // started at 5 s.
                     SoundManager.Instance.StopEffect();
                     SoundManager.Instance.StopEffectLoop();
                     sleepBG.gameObject.SetActive(true);
                     finalText.GetChild(0).GetComponent<Text>().DOText(LanguageManager.Instance.GetLanguage("408"), 1);
                 })
                .InsertCallback(12, () =>
                {
                    finalText.GetChild(1).GetComponent<Text>().DOText(LanguageManager.Instance.GetLanguage("409"), 2);
                })
                .InsertCallback(14, () =>
                {
                    finalText.GetChild(2).GetComponent<Text>().DOText(LanguageManager.Instance.GetLanguage("410"), 3);
                })
                .InsertCallback(17, () =>
                {
                    finalText.GetChild(3).GetComponent<Text>().DOText(LanguageManager.Instance.GetLanguage("411"), 0.5f);
                })
                .InsertCallback(19, () =>
                {
                    finalText.GetChild(4).GetComponent<Text>().DOText(LanguageManager.Instance.GetLanguage("412"), 2);
                })
                .InsertCallback(22, () =>
                 {
                     finalText.GetChild(5).gameObject.SetActive(true);
                     finalText.GetChild(6).gameObject.SetActive(true);
                 }).
                InsertCallback(23, () =>
                 {
                     // Fades every child of finalText, so each child, including the two shown at
                     // 22 s, needs a Text component here.
                     for (int i = 0; i < finalText.childCount; i++)
                     {
                         finalText.GetChild(i).GetComponent<Text>().DOFade(0, 2);
                     }
                     image_TextBG.DOFade(0, 2);
                 }).
                InsertCallback(25, () =>
                 {
                     // At 25 s sleepBG shrinks to half size while its child 0 fades in over 2 s.
                     sleepBG.DOScale(0.5f, 2);
                     sleepBG.GetChild(0).GetComponent<Image>().DOFade(1, 2);
                 }).
                InsertCallback(27, () =>
                 {
                     // Shakes the phone's parent around z by up to 20 degrees for 2 s while the
                     // clock music loops.
                     img_PhoneRing.gameObject.SetActive(true);
                     img_PhoneRing.transform.parent.DOShakeRotation(2, new Vector3(0, 0, 20), 100);
                     SoundManager.Instance.PlayEffect(SoundName.effect_clockMusic, true);
                 }).
                InsertCallback(29, () =>
                 {
                     // At 29 s sleepBG child 1 is swapped for child 2 together with the speed
                     // lines. At 31 s child 2 cross-fades into child 3 over 1 s.
                     sleepBG.GetChild(1).gameObject.SetActive(false);
                     sleepBG.GetChild(2).gameObject.SetActive(true);
                     img_SpeedLine.gameObject.SetActive(true);
                 }).
                InsertCallback(31, () =>
                 {
                     sleepBG.GetChild(2).GetComponent<Image>().DOFade(0, 1);
                     sleepBG.GetChild(3).GetComponent<Image>().DOFade(1, 1);
                     img_SpeedLine.gameObject.SetActive(false);
                 }).
                InsertCallback(33, () =>
                 {
                     // sleepBG only takes clicks from 33 s, so the background cannot be clicked in
                     // the middle of the ending.
                     sleepBG.GetComponent<Image>().raycastTarget = true;
                     btn_Share.gameObject.SetActive(true);
                 });
            }
            else
            {
                // Awake but without the crown: fails like the sleeping case, with the same slide
                // back at 4 s.
                Failed(0, 0, 4, () =>
                {
                    WindowManager.Instance.GetWindow<Window_Result>(WindowName.Window_Result).ShowSpecial();
                });
                sequence.InsertCallback(4f, () =>
                 {
                     groundBG.DOLocalMove(new Vector3(0, 0, 0), 0.5f);
                     spaceBG.DOLocalMove(new Vector3(750, 0, 0), 0.5f);
                 }).InsertCallback(5.5f, () =>
                {
                    // At 5.5 s m_Light's fillAmount tweens to 1 over 0.25 s, and the looping
                    // current sound only starts once it is full. The mask also shakes in x for 2
                    // s.
                    DOTween.To(() => m_Light.fillAmount, x => m_Light.fillAmount = x, 1, 0.25f).OnComplete(() =>
                    {
                        SoundManager.Instance.PlayEffect(SoundName.effect_current, true);
                    });
                    m_Light.rectTransform.DOShakeScale(2, new Vector2(0.1f, 0), 100);
                    GetAchieve(2);
                });
            }
        }
    }

    /// <summary>
    /// 角色坐在台阶上点击闹钟
    /// </summary>
    public void ClickClock()
    {
        // Each click shakes the clock for 1 s and blocks clicks for that second, so one shake
        // counts once. The first two clicks re-enable the clock and raise clickClockTimes to 1 and
        // then 2. The third click finds 2 and wakes the role instead, leaving the clock
        // unclickable.
        img_Clock.transform.DOShakePosition(1f, 20f, 1000);
        DOTween.Sequence()
            .InsertCallback(0, () =>
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_clock);
                img_Clock.raycastTarget = false;
            })
            .InsertCallback(1, () =>
            {
                if (clickClockTimes < 2)
                {
                    img_Clock.raycastTarget = true;
                    clickClockTimes++;
                    return;
                }

                roleSleep.SetActive(false);
                roleSit.gameObject.SetActive(true);
                // Clearing isSleep moves Fire off its sleeping branch. m_StepNow is reset to 0 at
                // the same moment.
                isSleep = false;
                m_StepNow = 0;
            });
    }

    /// <summary>
    /// 角色消失
    /// </summary>
    public void ClickRole()
    {
        // Fades roleSit children 0 and 1 over 1 s and clears isWithCrown, so any later Fire takes
        // its crownless failing branch.
        SoundManager.Instance.PlayEffect(SoundName.effect_disappear);
        DOTween.Sequence().
            InsertCallback(0, () =>
            {
                // The crown flag changes at once, as this fade starts.
                roleSit.GetChild(0).GetComponent<Image>().DOFade(0, 1);
                roleSit.GetChild(1).GetComponent<Image>().DOFade(0, 1);
            }).
            InsertCallback(0, () =>
            { isWithCrown = false; });
    }

    /// <summary>
    /// 点击背景结束当前关卡
    /// </summary>
    public void ClickBG()
    {
        // Switches back to the main background music, then ends the level with Success and opens
        // the special result window from its callback.
        SoundManager.Instance.PlayBGM(SoundName.bgm_main);
        Success(1, 1, 0, () =>
        {
            WindowManager.Instance.GetWindow<Window_Result>(WindowName.Window_Result).ShowSpecial();
        });
    }

    /// <summary>
    /// 分享按钮点击
    /// </summary>
    public void OnButtonShareClick()
    {
        // The button is hidden before the capture request. The screenshot is taken at the end of
        // the frame, so the button stays out of the picture.
        btn_Share.gameObject.SetActive(false);
        ScreenCapture.CaptureScreenshot("ScreenShot.jpg");
        // Share is deferred through DelayFrame rather than called right after the request, because
        // the capture only happens after this frame renders.
        CoroutineManager.Instance.DelayFrame(() =>
        {
            MyUtility.Share();
        });
    }
    #endregion
}
