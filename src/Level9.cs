/*
 * Runs level 9, where the intensifier must be broken while a flash bomb blinds the view.
 * ClickEquipmentIntensifierWithFlashBomb opens a 4 s span with canBroken set. DestroyMachine
 * inside that span sets isBroken, while outside it the level fails with the shooting animation,
 * and the level also fails if the span ends with the machine unbroken. StartIntensify needs the
 * weapon icon at alpha 1: on a broken machine it ends in Success, otherwise each press counts up
 * as a plain intensify. OpenWnd and CloseWnd toggle the window and the machine's raycasts as a
 * pair.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


public class Level9 : LevelBase
{
    int IntensifeTimes;             //强化次数
    /// <summary>
    /// Set only by DestroyMachine during the flash span and never reset; it selects
    /// StartIntensify's winning path.
    /// </summary>
    bool isBroken;                  //机器损坏判定
    /// <summary>
    /// Set by the flash bomb, and cleared 4 s later only if the machine was broken by then.
    /// </summary>
    bool canBroken;                 //机器可以损坏判定
    public Button btn_CloseWnd;     //关闭窗口
    public Image img_EquipmentIntensifier;      //装备强化器
    public Image img_OverEyes;      //蒙眼效果图
    public Image img_Wnd;           //装备强化器窗口
    public Image img_SetWeapon;     //装备武器图标
    public Image img_FillArrow;      //滑动条
    public Image img_Start;          //开始按钮
    public Image img_Success;        //关卡图标
    public Text txt_IntensifeTimes1;   //强化次数ui1
    public Text txt_IntensifeTimes2;   //强化次数ui2
    public Image img_SuccessLight;   //成功%ui
    public Image img_Fail;         //失败%ui
    public Image img_Role;           //角色
    public Image img_Hit;            //狙击枪损坏机器
    public Image img_BeHitted;       //爆炸特效图片变化
    public Image img_Flash;          //闪光弹图片
    public Transform img_Machine;    //机器本体

    public override void Init()
    {
        base.Init();
        // Adds the same L8Weapon key as level 8; nothing in this class reads it.
        m_WindowBag.GetItem("L8Weapon", false);
        btn_CloseWnd.onClick.AddListener(CloseWnd);
    }
    public void ClickStone()                //点击宝石方法
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_stone, 1f);
    }

    public void DestroyMachine()            //点击强化按钮破坏机器方法
    {
        // Breaking outside the flash span is a loss: achievement 1, Failed, all machine parts
        // shown and the shot animation played.
        if (!canBroken)
        {
            GetAchieve(1);      //获得成就
            Failed(0, 0, 1f);     //游戏失败
            // Every child of img_Machine is shown, in both branches.
            for (int i = 0; i < img_Machine.childCount; i++)
            {
                img_Machine.GetChild(i).gameObject.SetActive(true);
            }
            img_EquipmentIntensifier.gameObject.SetActive(false);       //关闭装备强化器
            img_Role.gameObject.SetActive(false);                       //关闭射击的角色

            img_Hit.gameObject.SetActive(true);                            //刚才关闭的角色的子物体，附有动画射击效果
            SoundManager.Instance.PlayEffect(SoundName.effect_attack, 2f);     //播放射击音效
            img_BeHitted.gameObject.SetActive(true);                       //开启子弹撞击效果
            SoundManager.Instance.PlayEffect(SoundName.effect_hit, 1f);     //播放子弹撞击音效
            img_BeHitted.transform.DOLocalMove(new Vector3(530, 345, 0), 1f).SetEase(Ease.InQuint);      //子弹fake椭圆移动，朝屏幕向下画面越发变大（移动快）
        }
        else
        {
            // Inside the span it only marks the machine broken; the 4 s callback then restores the
            // view.
            isBroken = true;
            for (int i = 0; i < img_Machine.childCount; i++)
            {
                img_Machine.GetChild(i).gameObject.SetActive(true);
            }
        }
    }

    public void OpenWnd()                   //打开装备强化器窗口方法
    {
        // Paired with CloseWnd, which turns the raycasts back on.
        img_Machine.GetComponent<Image>().raycastTarget = false;     //机器射线锁定
        img_Wnd.gameObject.SetActive(true);                          //开启装备机器窗口
        btn_CloseWnd.gameObject.SetActive(true);                         //关闭触发器开启
    }

    public void CloseWnd()                  //关闭窗口方法
    {
        img_Machine.GetComponent<Image>().raycastTarget = true;      //机器射线开启
        img_Wnd.gameObject.SetActive(false);                         //关闭装备机器窗口
        btn_CloseWnd.gameObject.SetActive(false);                         //关闭触发器关闭
    }

    public void StartIntensify()            //强化开始方法
    {
        // Needs an alpha of exactly 1 on the weapon icon before anything happens.
        if (img_SetWeapon.color.a == 1)       //如果玩家装备武器
        {
            btn_CloseWnd.GetComponent<Image>().raycastTarget = false;      //关闭触发器接受射线关闭
            img_Start.raycastTarget = false;                        //点击按钮射线关闭
            Sequence sequence = DOTween.Sequence();
            // Broken machine: the bar fills in 1 s, then at 1 s the failure image shows,
            // achievement 0 is given and Success is called; inputs stay blocked.
            if (isBroken)                                        //如果机器被打坏
            {
                m_WindowGame.m_PointerTrans.DOKill();                                   //指针移动动画关闭
                img_FillArrow.DOFillAmount(1, 1);                                        //强化成功棒状图片缩放变为1，用时1秒
                sequence.InsertCallback(1, () =>                    //播放一段动画延迟1秒后方法调用
                {
                    SoundManager.Instance.PlayEffect(SoundName.effect_breakDown, 1);     //播放破碎音效
                    img_Fail.gameObject.SetActive(true);                        //失败图片开启
                    GetAchieve(0);      //获得成就
                    Success(1, 1, 1f);     //游戏成功
                });
            }
            else                                                //如果机器没有被打坏
            {
                img_FillArrow.DOFillAmount(1, 0.2f);                                 //强化成功棒状图片缩放变为1，用时0.2秒
                // Same 0.2 s / 0.4 s timeline as level 8: count and ring at 0.2 s, inputs back and
                // ring fading at 0.4 s.
                DOTween.Sequence()
              .InsertCallback(0.2f, () =>                        //播放一段动画延迟0.2秒后方法调用
              {
                  IntensifeTimes++;                                               //增加强化次数
                  txt_IntensifeTimes1.text = "+" + IntensifeTimes;                 //ui更新次数
                  if (!img_Success.gameObject.activeSelf)                        //如果关卡图标ui没有开启，启动关卡图标
                  {
                      img_Success.gameObject.SetActive(true);
                  }
                  SoundManager.Instance.PlayEffect(SoundName.effect_intensifySuccess, 1f);     //播放强化成功音效
                  // The ring turns 90 degrees per success.
                  img_SuccessLight.transform.localRotation = Quaternion.Euler(0, 0, img_SuccessLight.transform.rotation.eulerAngles.z + 90);       //转动成功光圈角度
                  img_SuccessLight.color = new Color(255, 255, 255, 0.7f);         //显示成功光圈透明度变为0.7f
                  img_FillArrow.fillAmount = 0;                                   //棒状图片缩放值归0
              })
              .InsertCallback(0.4f, () =>                                    //播放一段动画延迟0.4秒后方法调用
              {
                  btn_CloseWnd.GetComponent<Image>().raycastTarget = true;      //打开触发器接受射线
                  img_Start.raycastTarget = true;                        //点击按钮射线打开
                  img_SuccessLight.DOFade(0, 0.2f);                              //成功光圈透明度变为0
                  img_Success.gameObject.SetActive(false);                       //关闭关卡图标
                  txt_IntensifeTimes2.text = "+" + IntensifeTimes;         //ui更新次数
                  if (IntensifeTimes == 1)                                     //根据强化，武器统治更换图片
                  {
                      img_SetWeapon.sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, "Success");
                  }
              });
            }
        }
    }

    public void ClickEquipmentIntensifierWithFlashBomb()            //放入闪光弹改变玩家视角方法
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_flashBomb, 1f);           //开启闪光弹音效
        m_WindowBag.DeleteItem("L9FlashBomb");                      //删除闪光弹
        img_EquipmentIntensifier.gameObject.SetActive(false);               //关闭实验器械
        img_OverEyes.gameObject.SetActive(true);                    //开启蒙眼图片
        img_Flash.gameObject.SetActive(true);                       //开启白屏图片
        // The white flash fades over the same 4 s as the callback below.
        img_Flash.DOFade(0, 4);                                     //白屏图片透明度变为0


        // Opens the span in which DestroyMachine counts as breaking the machine instead of losing.
        canBroken = true;                                          //开启可破坏机器判定

        Sequence sequence = DOTween.Sequence();
        sequence.InsertCallback(4, () =>                           //播放动画延迟4秒后调用方法
        {
            // At 4 s an unbroken machine ends the level with achievement 2 and Failed; a broken
            // one brings back the intensifier and clears the blindfold, the flash and canBroken.
            if (!isBroken)                                              //如果机器没有被打坏
            {
                GetAchieve(2);                                                  //获得成就
                Failed(0, 0, 0f);                                            //游戏失败
            }
            else                                                        //如果机器被打坏
            {
                img_EquipmentIntensifier.gameObject.SetActive(true);        //打开实验器械
                img_OverEyes.gameObject.SetActive(false);                   //关闭蒙眼图片
                canBroken = false;                                          //关闭可破坏机器判定
                img_Flash.gameObject.SetActive(false);                      //关闭白屏图片
            }
        });
    }

    public override void TimeFinish()               //限时成就
    {
        // No press-count achievement here, unlike level 8.
        base.TimeFinish();
    }
}
