/*
 * Runs level 8's puzzle: a slot machine that drops a black diamond into the bag, a store, and an
 * equipment intensifier window whose result depends on what was placed in it. Bag items and icon
 * alpha drive the state. SetWeapon removes L8Weapon, which StartIntensify needs gone before it
 * does anything, and SetPotion sets the potion icon's alpha, which picks the path. With the potion
 * placed, one press shows a failure and calls Success; without it, each press adds one to
 * IntensifeTimes, and 30 or more by TimeFinish earns an achievement. DestroyMachine is the losing
 * path, and CloseWindow undoes what the open methods lock and show.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


public class Level8 : LevelBase
{

    /// <summary>
    /// Counts successful presses; kept across window opens and read by TimeFinish.
    /// </summary>
    int IntensifeTimes;             //强化次数
    public Image img_Raw;            //滑动条
    public Image img_Weapon;         //武器图标
    public Image img_Potion;         //药水图标
    public Image img_PotionClick;    //药水图标点击
    public Image img_Start;          //开始按钮
    public Image img_Success;        //关卡图标
    public Text txt_IntensifeTimes1;   //强化次数ui1
    public Text txt_IntensifeTimes2;   //强化次数ui2
    public Image img_SuccessLight;   //成功%ui
    public Image img_Failed;         //失败%ui
    public Image img_RoleEffect;     //角色身上buff发光特效
    public GameObject slotMachine;      //老虎机
    public Image blackDiamond;       //黑钻
    public Button CloseTrigger;     //关闭触发器
    public Transform[] Window;        //ui窗口
    public Image img_Business;       //商场商店
    public Image img_EquipmentIntensifier;      //装备强化器
    public Image img_Machine;        //机器本体
    public Transform brokenMachine;     //损坏机器
    public Image img_Role;           //角色
    public Image img_Hit;            //狙击枪损坏机器
    public Image img_BeHitted;       //爆炸特效图片变化
    public Animator anim;        //老虎机动画

    /// <summary>
    /// Set by SetPotion and never cleared, so every later OpenIntensifyWnd shows the potion icon
    /// again.
    /// </summary>
    bool isSetPotion;

    public override void Init()
    {
        base.Init();
        // L8Weapon is the key that SetWeapon deletes and that OpenIntensifyWnd and StartIntensify
        // test.
        m_WindowBag.GetItem("L8Weapon", false);

        // CloseTrigger is made visible by the open methods, and clicking it runs CloseWindow.
        CloseTrigger.onClick.AddListener(CloseWindow);
    }

    public void LuckDraw()              //按钮拉下方法
    {
        anim.SetBool("isStart", true);
        SoundManager.Instance.PlayEffect(SoundName.effect_slotMachine, 1f);     //播放开老虎机音效

        // The shake and both callbacks share one sequence: the shake lasts 2 s, and at 2 s the
        // diamond drops to y -215 over 0.5 s while L8BlackDiamond is added.
        DOTween.Sequence().Insert(0, slotMachine.transform.DOShakePosition(2f, 10f, 110, 90f))          //老虎机抖动开启
        .InsertCallback(2f, () =>
         {
             blackDiamond.transform.DOLocalMoveY(-215f, 0.5f);         //2秒之后黑钻掉落
         })
        .InsertCallback(2f, () =>
         {
             m_WindowBag.GetItem("L8BlackDiamond", true);        //给背包加入黑钻
         });

    }
    public void AddEffect()             //角色身上增加buff方法
    {
        img_RoleEffect.gameObject.SetActive(true);
    }

    public void GetDestroyPotion()      //损坏药水方法
    {
        // The potion can be taken only after AddEffect has shown the role effect; otherwise the
        // click does nothing.
        if (img_RoleEffect.gameObject.activeSelf)          //如果角色身上的buff开启
        {
            m_WindowBag.GetItem("L8DsetroyPotion", true);  //背包给与记录破损药水的key
            CloseWindow();                                      //关闭窗口
            // After this the store image no longer takes clicks.
            img_Business.raycastTarget = false;               //商店锁定
        }
    }

    public void OpenIntensifyWnd()               //打开装备强化器方法
    {
        // The machine is locked while the window is open; CloseWindow unlocks it.
        img_Machine.raycastTarget = false;              //机器锁定
        CloseTrigger.gameObject.SetActive(true);        //关闭触发器开启
        txt_IntensifeTimes2.gameObject.SetActive(true);     //强化次数ui2开启
        img_Start.gameObject.SetActive(true);               //开始按钮开启
        // The weapon icon is shown only once L8Weapon is out of the bag, that is, after SetWeapon
        // has run.
        if (!m_WindowBag.HasItem("L8Weapon"))            //检查背包如果没有武器
        {
            img_Weapon.color = new Color(255, 255, 255, 255);        //武器图标透明度归零
        }
        if (isSetPotion)                                     //如果玩家装备药水
        {
            img_Potion.color = new Color(255, 255, 255, 255);      //药水图标透明度归零
        }
        // Index 1 is the intensifier and index 0 the store (see OpenStore); CloseWindow hides
        // every entry.
        Window[1].gameObject.SetActive(true);                          //开启装备强化器Window
    }

    public void OpenStore()                             //打开商店方法
    {
        CloseTrigger.gameObject.SetActive(true);        //关闭触发器开启
        Window[0].gameObject.SetActive(true);           //开启商店Window
    }

    public void CloseWindow()                           //关闭窗口
    {
        img_Machine.raycastTarget = true;               //机器解锁
        CloseTrigger.gameObject.SetActive(false);       //关闭触发器关闭
        txt_IntensifeTimes2.gameObject.SetActive(false);    //强化次数ui2关闭
        if (img_Success.gameObject.activeSelf)              //关闭关卡图标
        {
            img_Success.gameObject.SetActive(false);
        }
        // 255 is the alpha the open and set methods write, so only icons shown by them are hidden
        // again.
        if (img_Weapon.color.a == 255)                      //还原武器图标透明度
        {
            img_Weapon.color = new Color(255, 255, 255, 0);
        }
        if (img_Potion.color.a == 255)                   //还原药水图标透明度
        {
            // Hiding the potion also writes the weapon icon, so both end up hidden.
            img_Potion.color = img_Weapon.color = new Color(255, 255, 255, 0);
        }
        if (img_Start.gameObject.activeSelf)               //开始按钮关闭
        {
            img_Start.gameObject.SetActive(false);
        }
        foreach (Transform go in Window)                    //关闭窗口
        {
            if (go.gameObject.activeSelf)
                go.gameObject.SetActive(false);
        }
    }

    public void DestroyMachine()            //打坏机器方法
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_bomb, 1f);     //播放按下强化按钮炸弹音效
        brokenMachine.gameObject.SetActive(true);       //开启损坏机器物体
        img_Machine.gameObject.SetActive(false);        //关闭机器
        // The sequence runs on its own; GetAchieve and Failed below are called at once, not after
        // the animation.
        DOTween.Sequence()
    .AppendCallback(() =>
     {
         // Needs brokenMachine to have at least three children; each part fades in, grows to 1.5
         // and rises 90 units over 2 s.
         for (int i = 0; i < 3; i++)                //for遍历器，播放3个子物体动画
         {
             brokenMachine.GetChild(i).GetComponent<Image>().DOFade(1, 1);      //零件透明度变为1
             brokenMachine.GetChild(i).DOScale(1.5f, 2f);                      //零件变大1.5倍
             brokenMachine.GetChild(i).DOLocalMoveY(brokenMachine.GetChild(i).localPosition.y + 90, 2f);     //零件往上飘
         }
     })
    .AppendInterval(1f)
    .AppendCallback(() =>                       //播放延迟1秒动画
    {
        // Runs 1 s after the parts start, so they fade out while still rising and growing.
        for (int i = 0; i < 3; i++)                //for遍历器，播放3个子物体动画
        {
            brokenMachine.GetChild(i).GetComponent<Image>().DOFade(0, 1);               //零件透明度变成0
        }
        img_EquipmentIntensifier.gameObject.SetActive(false);       //关闭装备强化器
        img_Role.gameObject.SetActive(false);                       //关闭射击的角色

        img_Hit.gameObject.SetActive(true);                            //刚才关闭的角色的子物体，附有动画射击效果
        SoundManager.Instance.PlayEffect(SoundName.effect_attack, 2f);     //播放射击音效
        img_BeHitted.gameObject.SetActive(true);                       //开启子弹撞击效果
        SoundManager.Instance.PlayEffect(SoundName.effect_hit, 1f);     //播放子弹撞击音效
        img_BeHitted.transform.DOLocalMove(new Vector3(530, 345, 0), 1f).SetEase(Ease.InQuint);      //子弹fake移动，朝屏幕向下画面越发变大（移动快）
    });

        GetAchieve(1);          //获得成就
        Failed(0, 0, 1f);           //游戏失败（不一定是这个关卡失败）
    }

    public void SetPotion()             //装备药水
    {
        // Works only while the intensifier is open, that is, while its start button is visible.
        if (img_Start.gameObject.activeSelf)       //如果装备强化器被开启
        {
            isSetPotion = true;            //开启装备药水状态判断
            m_WindowBag.DeleteItem("L8Potion");     //在背包中删除破损药水
            img_Potion.color = new Color(255, 255, 255, 255);      //药水图标透明度归一
            img_PotionClick.raycastTarget = false;        //claick射线关闭
        }
    }
    public void SetWeapon()
    {
        if (img_Start.gameObject.activeSelf)
        {
            // Removing L8Weapon is what lets StartIntensify run and makes OpenIntensifyWnd show
            // the weapon icon.
            m_WindowBag.DeleteItem("L8Weapon");     //在背包中删除武器
            img_Weapon.color = new Color(255, 255, 255, 255);      //武器图标透明度归一
            img_Weapon.raycastTarget = false;       //claick射线关闭
        }
    }

    public void StartIntensify()                    //强化开始方法
    {
        // Does nothing until SetWeapon has taken L8Weapon out of the bag.
        if (!m_WindowBag.HasItem("L8Weapon"))
        {
            // Both inputs are blocked for the animation; the no-potion path unblocks them at 0.4
            // s, while the potion path leaves them blocked.
            CloseTrigger.GetComponent<Image>().raycastTarget = false;      //关闭触发器接受射线关闭
            img_Start.raycastTarget = false;                        //点击按钮射线关闭
            // Potion placed (alpha 255 from SetPotion or OpenIntensifyWnd): the bar fills over 1
            // s, the failure image appears at 1 s, and achievement 0 and Success are called at
            // once.
            if (img_Potion.color.a == 255)                      //如果玩家没有损坏药水
            {
                m_WindowGame.m_PointerTrans.DOKill();                      //指针移动动画关闭
                img_Raw.DOFillAmount(1, 1);                          //强化成功棒状图片缩放变为1，用时1秒
                DOTween.Sequence().InsertCallback(1, () =>                     //播放一段动画延迟1秒后方法调用
                {
                    SoundManager.Instance.PlayEffect(SoundName.effect_breakDown, 1f);     //播放破碎音效
                    img_Failed.gameObject.SetActive(true);                        //失败图片开启
                });
                GetAchieve(0);                                                //获得成就
                Success(1, 1, 3f);                                            //前进下一关
                return;
            }
            else
            {
                img_Raw.DOFillAmount(1, 0.2f);                       //强化成功棒状图片缩放变为1，用时0.2秒
                // Timeline per press: the bar fills in 0.2 s; at 0.2 s the count rises and the
                // ring shows; at 0.4 s inputs reopen and the ring fades, so presses come at most
                // every 0.4 s.
                DOTween.Sequence().InsertCallback(0.2f, () =>                 //播放一段动画延迟0.2秒后方法调用
                {
                    IntensifeTimes++;                                               //增加强化次数
                    txt_IntensifeTimes1.text = "+" + IntensifeTimes;                 //ui更新次数
                    if (!img_Success.gameObject.activeSelf)                        //如果关卡图标ui没有开启，启动关卡图标
                    {
                        img_Success.gameObject.SetActive(true);
                    }
                    SoundManager.Instance.PlayEffect(SoundName.effect_intensifySuccess, 1f);     //播放强化成功音效
                    // Each success adds 90 degrees to the ring's z rotation: 0, 90, 180, 270, then
                    // around again.
                    img_SuccessLight.transform.localRotation = Quaternion.Euler(0, 0, img_SuccessLight.transform.rotation.eulerAngles.z + 90);       //转动成功光圈角度
                    img_SuccessLight.color = new Color(255, 255, 255, 0.7f);         //显示成功光圈透明度变为0.7f
                    img_Raw.fillAmount = 0;                                       //棒状图片缩放值归0
                })
                .InsertCallback(0.4f, () =>                                    //播放一段动画延迟0.4秒后方法调用
                {
                    CloseTrigger.GetComponent<Image>().raycastTarget = true;      //打开触发器接受射线
                    img_Start.raycastTarget = true;                        //点击按钮射线打开
                    img_SuccessLight.DOFade(0, 0.2f);                              //成功光圈透明度变为0
                    img_Success.gameObject.SetActive(false);                       //关闭关卡图标
                    txt_IntensifeTimes2.text = "+" + IntensifeTimes;         //ui更新次数
                    // The sprite changes only on the first success; later presses keep it.
                    if (IntensifeTimes == 1)                                     //根据强化，武器统治更换图片
                    {
                        img_Weapon.sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, "Success");
                    }
                });
            }
        }
    }

    public override void TimeFinish()               //限时成就
    {
        // Checked when the level timer ends: 30 presses earn achievement 2, 29 do not.
        if (IntensifeTimes >= 30)                        //如果玩家强化次数大于30
        {
            GetAchieve(2);                               //成就1获得成就
        }
        base.TimeFinish();
    }
}
