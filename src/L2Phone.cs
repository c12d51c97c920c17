/*
 * Drives a phone-screen pop-up puzzle. Button handlers switch between the desktop, settings and
 * draw screens, play click sounds, and move the level's step counter forward as the player
 * uninstalls the 360 app and then uses the draw app. A long press is split across calls:
 * LongPressAPP or LongPress360 records when it started, and Update opens the matching uninstall
 * prompt once the press outlasts longPressTime. Several handlers call m_LevelNow.Failed or Success
 * with a delay, so their DOTween sequences (fault pop-ups, overheating, card flip) can play first.
 * The fault pop-up images are recycled through a queue.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//功 能：手机功能

public class L2Phone : PopBase
{
    /// <summary>
    /// isStart is true only while a long press is being timed; Update clears it once the press has
    /// lasted longer than longPressTime seconds.
    /// </summary>
    bool isStart;
    /// <summary>
    /// Flipped on every LongPressAPP call, so a press and its release return it to false.
    /// LongPress360 never touches it, which is how Update tells an app press from a 360 press.
    /// </summary>
    bool isPressApp;
    /// <summary>
    /// Holds the Time.time when the current press began, or 0 when no press is running; Update
    /// treats 0 as no press.
    /// </summary>
    float lastTime;
    /// <summary>
    /// Gives the seconds a press must be held before Update acts; Update ignores long presses when
    /// this is 0 or less.
    /// </summary>
    float longPressTime = 1;
    /// <summary>
    /// Keeps the fault pop-up images in rotation: OnButtonManagerClick takes one from the front and
    /// puts it straight back at the end.
    /// </summary>
    Queue<Image> faultBouncedQueue = new Queue<Image>();

    //卸载提示框
    public Transform img_UninstallBG;
    //360未卸载通知
    public Transform img_Notice1;
    //碎卡效果
    public Transform card;

    //切割动画图片集
    public Image[] cutAnimation;

    //手机发烫
    public Image img_PhoneHot;
    //黑手机
    public Image img_BlackPhone;
    //坏手机
    public Image img_BrokenPhone;
    //手机桌面
    public Image img_PhoneDesk;
    //设置界面
    public Image img_Setting;
    //抽卡界面
    public Image img_DrawBG;
    //稀有卡
    public Image img_SSR;
    //普通卡
    public Image img_R;
    //卡片烧火效果
    public Image img_CardFire;
    //灰烬
    public Image img_Ashes;
    //碎卡效果
    public Image img_BrokenEffect;
    //碎的卡
    public Image img_BrokenCard;
    //故障弹框
    public Image[] faultBounced;

    //360app
    public Button btn_360;
    //设置
    public Button btn_Setting;
    //app
    public Button btn_App;
    //卸载App
    public Button btn_Uninstall;
    //卸载360
    public Button btn_360Uninstall;
    //关闭通知
    public Button btn_CloseUninstallTrigger;
    //关闭360
    public Button btn_Close360Uninstall;
    //返回
    public Button btn_Back;
    //Home键
    public Button btn_Home;
    //最近打开
    public Button btn_Manager;
    //超频
    public Button btn_OverClock;
    //抽卡
    public Button btn_Draw;

    /// <summary>
    /// Init assigns this to the most recently initialized instance, so the pop-up can be reached
    /// through the type.
    /// </summary>
    public static L2Phone instance;

    public override void Init()
    {
        base.Init();

        instance = this;

        btn_360.onClick.AddListener(Click360);
        btn_Setting.onClick.AddListener(OnButtonSettingClick);
        btn_App.onClick.AddListener(OnButtonAppClick);
        btn_Uninstall.onClick.AddListener(ClickAppUninstall);
        btn_360Uninstall.onClick.AddListener(Click360Uninstall);
        btn_Close360Uninstall.onClick.AddListener(ClickClose360Uninstall);
        btn_Back.onClick.AddListener(OnBUttonBackClick);
        btn_Home.onClick.AddListener(OnButtonHomeClick);
        btn_Manager.onClick.AddListener(OnButtonManagerClick);
        btn_OverClock.onClick.AddListener(OnButtonOverClick);
        btn_CloseUninstallTrigger.onClick.AddListener(OnButtonCloseAITriggerClick);
        btn_Draw.onClick.AddListener(OnButtonDrawClick);

        // Requires faultBounced to hold at least 20 images, or the indexing throws; any entries
        // past 20 are not queued.
        for (int i = 0; i < 20; i++)
        {
            faultBouncedQueue.Enqueue(faultBounced[i]);
        }
    }

    /// <summary>
    //点击360标签
    /// </summary>
    public void Click360()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_mouseClick);

        // ActiveNotice does nothing while the notice is already visible, so repeated clicks don't
        // stack animations.
        ActiveNotice(img_Notice1);
    }

    /// <summary>
    //点击设置标签
    /// </summary>
    public void OnButtonSettingClick()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_mouseClick);

        img_Setting.gameObject.SetActive(true);
        img_PhoneDesk.gameObject.SetActive(false);
    }

    /// <summary>
    //点击App标签
    /// </summary>
    public void OnButtonAppClick()
    {
        // The step is set before the 360 check, so it reaches 3 even when the click is refused and
        // only the notice shows.
        m_LevelNow.m_StepNow = 3;

        SoundManager.Instance.PlayEffect(SoundName.effect_mouseClick);

        //360未卸载提示
        if (btn_360.gameObject.activeSelf)
        {
            // While the 360 button is still active, the draw screen stays closed and only the
            // notice flashes.
            ActiveNotice(img_Notice1);
            return;
        }
        img_DrawBG.gameObject.SetActive(true);
        img_PhoneDesk.gameObject.SetActive(false);
    }

    /// <summary>
    //点击返回按键
    /// </summary>
    public void OnBUttonBackClick()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_mouseClick);

        img_PhoneDesk.gameObject.SetActive(true);
        img_Setting.gameObject.SetActive(false);

    }

    /// <summary>
    //点击Home键
    /// </summary>
    public void OnButtonHomeClick()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_mouseClick);

        img_PhoneDesk.gameObject.SetActive(true);
        img_Setting.gameObject.SetActive(false);
        img_DrawBG.gameObject.SetActive(false);
    }

    /// <summary>
    //点击最近打开按键
    /// </summary>
    public void OnButtonManagerClick()
    {
        // Provides three slots reused by index % 3; each callback stores its image there and uses
        // it only within the same callback.
        var img_Temp = new Image[3];
        //清晰效果
        m_LevelNow.Failed(delayTime: 3);
        // On this timeline the first pop-up appears at 0 s and grows to scale 0.8 over 0.5 s. The
        // loop adds 19 more at 1.5 + i * 0.1 s, so i = 1 fires at 1.6 s and i = 19 at 3.4 s.
        var seq = DOTween.Sequence();
        seq.AppendCallback(delegate
        {
            img_Temp[0] = faultBouncedQueue.Dequeue();
            img_Temp[0].gameObject.SetActive(true);
            SoundManager.Instance.PlayEffect(SoundName.effect_faultBounced);
            img_Temp[0].transform.
            DOScale(new Vector3(0.8f, 0.8f, 0.8f), 0.5f);
            // Re-enqueuing at once keeps 20 images in the queue, so Dequeue has one ready for each
            // of the 20 pop-ups a click produces.
            faultBouncedQueue.Enqueue(img_Temp[0]);
        });
        for (int i = 1; i < 20; i++)
        {
            // Offsets are drawn at click time with the int overload of Random.Range, so x falls in
            // -150..149 and y in -300..299.
            var localPos = new Vector3(UnityEngine.Random.Range(-150, 150), UnityEngine.Random.Range(-300, 300));
            // A copy of i is needed because a for loop shares one variable across iterations;
            // without it every callback would see the final value.
            var index = i;
            seq.InsertCallback(1.5f + i * 0.1f, delegate
            {
                img_Temp[index % 3] = faultBouncedQueue.Dequeue();
                img_Temp[index % 3].transform.localPosition = localPos;
                img_Temp[index % 3].gameObject.SetActive(true);
                img_Temp[index % 3].transform.DOScale(new Vector3(0.8f, 0.8f, 0.8f), 1);
                faultBouncedQueue.Enqueue(img_Temp[index % 3]);
            });
        }
    }

    /// <summary>
    //点击超频按键
    /// </summary>
    public void OnButtonOverClick()
    {
        //清晰效果
        m_LevelNow.Failed(delayTime: 3.5f);

        // Shows the hot-phone image with an alarm at once, then calls the black-screen routine 1 s
        // later, within the 3.5 s delay passed to Failed.
        var seq = DOTween.Sequence();
        seq.AppendCallback(delegate
       {
           img_PhoneHot.gameObject.SetActive(true);

           SoundManager.Instance.PlayEffect(SoundName.effect_alarm);
       })
        .AppendInterval(1)
        .AppendCallback(delegate
        {
            Level2.instance.ActiveBlackScreen();
        });

    }

    /// <summary>
    //点击是否卸载提示框
    /// </summary>
    public void OnButtonCloseAITriggerClick()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_mouseClick);

        img_UninstallBG.gameObject.SetActive(false);
        // Resetting scale and Y to 0 after hiding leaves the box collapsed, so Update's next open
        // tweens it up to Y 150 and scale 1 again.
        img_UninstallBG.DOScale(0, 0.1f);
        img_UninstallBG.DOLocalMoveY(0, 0.1f);
    }

    /// <summary>
    //关闭提示框
    /// </summary>
    public void ClickClose360Uninstall()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_mouseClick);

        btn_Close360Uninstall.gameObject.SetActive(false);
        btn_360Uninstall.gameObject.SetActive(false);
        // Applies the same collapse reset as the app uninstall box, matching the rise Update plays
        // for this button.
        btn_360Uninstall.transform.DOScale(0, 0.1f);
        btn_360Uninstall.transform.DOLocalMoveY(0, 0.1f);
    }

    /// <summary>
    //卸载动画
    /// </summary>
    public void Uninstall(Button btn)
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_mouseClick);

        // Both tweens start together and run for 1 s, the rotation adding two full turns. The 1 s
        // interval makes deactivation wait until the button has shrunk to 0.
        var seq = DOTween.Sequence();
        seq.AppendCallback(delegate
        {
            btn.transform.DOScale(0, 1);
            btn.transform.DORotate(new Vector3(0, 0, 720), 1, RotateMode.WorldAxisAdd);
        })
        .AppendInterval(1)
        .AppendCallback(delegate
        {
            btn.gameObject.SetActive(false);
        });
    }

    /// <summary>
    //点击卸载按钮
    /// </summary>
    public void ClickAppUninstall()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_mouseClick);

        // Uninstalling the draw app earns achievement 2, and Failed is called here without a delay
        // argument.
        m_LevelNow.GetAchieve(2);

        //清晰效果
        m_LevelNow.Failed();

        img_UninstallBG.gameObject.SetActive(false);
        Uninstall(btn_App);
    }

    /// <summary>
    //点击卸载360按钮
    /// </summary>
    public void Click360Uninstall()
    {
        // Step 2 marks the 360 app as removed. OnButtonAppClick only opens the draw screen after
        // Uninstall deactivates btn_360 one second later.
        m_LevelNow.m_StepNow = 2;

        SoundManager.Instance.PlayEffect(SoundName.effect_mouseClick);

        btn_360Uninstall.gameObject.SetActive(false);
        Uninstall(btn_360);
    }

    /// <summary>
    //点击验证按钮
    /// </summary>
    public void OnButtonDrawClick()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_clickDraw);

        //关闭点击事件
        btn_Home.GetComponent<Image>().raycastTarget = false;
        // With raycasts off on the Home and Draw buttons, neither can be clicked while the draw
        // plays out.
        btn_Draw.GetComponent<Image>().raycastTarget = false;

        // The card shakes for 2 s (strength 20, vibrato 300), then flips by scaling X to 0 from 2
        // to 2.5 s and back to 1 from 2.5 to 3 s. Each branch swaps the card face at 2.5 s, while
        // the card is edge-on.
        var seq = DOTween.Sequence();
        seq.AppendCallback(delegate
          {
              card.DOShakePosition(2, 20, 300, 90, false, true);

              SoundManager.Instance.PlayEffect(SoundName.effect_cardShake);
          })
        .Insert(2.5f, card.DOScaleX(1, 0.5f));
        // The outcome is fixed at click time. With the broken effect showing, the card becomes the
        // R card and Success runs with a 4 s delay; otherwise the SSR card appears and Failed runs
        // with a 2 s delay.
        if (img_BrokenEffect.gameObject.activeSelf)
        {
            m_LevelNow.m_StepNow = 6;
            seq.InsertCallback(2, delegate
            {
                card.DOScaleX(0, 0.5f);

                SoundManager.Instance.PlayEffect(SoundName.effect_books);
            });
            seq.InsertCallback(2.5f, delegate
            {
                img_BrokenEffect.gameObject.SetActive(false);
                img_R.gameObject.SetActive(true);
            });
            //获得ACh
            m_LevelNow.GetAchieve(0);

            m_LevelNow.Success(delayTime: 4);
        }
        //碎卡
        else
        {
            seq.InsertCallback(2, delegate
            {
                card.DOScaleX(0, 0.5f);

                SoundManager.Instance.PlayEffect(SoundName.effect_drawCard);

            });
            seq.InsertCallback(2.5f, delegate
            {
                img_SSR.gameObject.SetActive(true);
            });
            m_LevelNow.Failed(delayTime: 2);
        }
    }

    /// <summary>
    //启动提示框
    /// </summary>
    public void ActiveNotice(Transform notice)
    {
        // The notice is shown and scaled to 1 over 0.1 s at 0 s, held, scaled to 0 between 1.0 and
        // 1.1 s, then hidden.
        if (!notice.gameObject.activeSelf)
        {
            var seq = DOTween.Sequence();
            seq.AppendCallback(delegate
            {
                notice.gameObject.SetActive(true);
                notice.DOScale(1, 0.1f);
            })
            .AppendInterval(1)
            .Append(notice.DOScale(0, 0.1f))
            .AppendCallback(delegate
            {
                notice.gameObject.SetActive(false);
            });
        }
    }

    /// <summary>
    //长按个功能界面
    /// </summary>
    /// <param name="beStart"></param>
    public void LongPressAPP(bool beStart)
    {
        // Starting or ending an app press hides any open 360 uninstall button, so only one prompt
        // is up at a time.
        if (btn_360Uninstall.gameObject.activeSelf)
        {
            btn_360Uninstall.gameObject.SetActive(false);
        }
        isPressApp = !isPressApp;
        isStart = beStart;
        if (isStart)
        {
            lastTime = Time.time;
        }
        else
        {
            // Resetting lastTime to 0 on release stops Update from firing for a press that ended
            // before longPressTime.
            lastTime = 0;
        }
    }

    /// <summary>
    //长按360界面
    /// </summary>
    /// <param name="beStart"></param>
    public void LongPress360(bool beStart)
    {
        // Pressing the 360 icon hides the app uninstall box first, mirroring LongPressAPP.
        if (img_UninstallBG.gameObject.activeSelf)
        {
            img_UninstallBG.gameObject.SetActive(false);
        }
        isStart = beStart;
        if (isStart)
        {
            lastTime = Time.time;
        }
        else
        {
            lastTime = 0;
        }
    }

    void Update()
    {
        if (isStart && longPressTime > 0)
        {
            // For example, a press at t = 5.0 with longPressTime = 1 fires on the first frame
            // after t = 6.0.
            if (lastTime > 0 && Time.time - lastTime > longPressTime)
            {
                if (isPressApp)
                {
                    // Opening the box only when it is hidden avoids replaying the sound and the
                    // rise tween over a box already shown.
                    if (img_UninstallBG.gameObject.activeSelf == false)
                    {
                        SoundManager.Instance.PlayEffect(SoundName.effect_mouseClick);

                        img_UninstallBG.gameObject.SetActive(true);
                        var seq = DOTween.Sequence();
                        seq.Append(img_UninstallBG.DOLocalMoveY(150, 0.1f)).Insert(0, img_UninstallBG.DOScale(1, 0.1f));
                    }
                }
                else
                {
                    // Step 1 marks that the 360 uninstall button has been revealed.
                    m_LevelNow.m_StepNow = 1;

                    SoundManager.Instance.PlayEffect(SoundName.effect_mouseClick);

                    btn_360Uninstall.gameObject.SetActive(true);
                    btn_360Uninstall.transform.DOLocalMoveY(150, 0.1f);
                    btn_360Uninstall.transform.DOScale(1, 0.1f);
                    btn_Close360Uninstall.gameObject.SetActive(true);
                }

                // Clearing both values ends the press, so each hold opens its prompt only once,
                // however long it lasts.
                isStart = false;
                lastTime = 0;
            }

        }
    }
}
