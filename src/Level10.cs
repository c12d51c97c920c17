/*
 * Runs a shooting level in which the player fires at a saucer moving along a DOTween path while
 * coaches judge. A normal shot pauses the path, flashes a flame and the saucer's hit animation,
 * and resumes everything after 2 s; the third normal shot ends in failure. GetWetBullet gives the
 * bullet as a bag item only while no coach is watching. Once SetWetBullet sets the flag, the next
 * permitted shot misfires and the level succeeds. CanFire and RestartDoPath switch firing on and
 * off around the saucer path.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

//功 能：枪战关卡

public class Level10 : LevelBase
{
    //开枪引导
    bool isWetBullet;
    /// <summary>
    /// Starts as true; ClickFire clears it only during the 2 s after a normal shot, the one window
    /// in which GetWetBullet gives the item.
    /// </summary>
    bool isCoachWatch = true;
    //开枪检测
    bool canFire;
    //菜碟
    public Transform Saucer;
    //评委
    public GameObject[] coach;
    //评委疑问文字
    public Text txt_Doubt;

    //角色图片
    public Image img_Role;
    //上拉火焰
    public Image img_Fire1;
    //下拉火焰
    public Image img_Fire2;
    //武器故障
    public Image img_MisFiring;
    //潮湿的子弹
    public Image WetBullet;
    //杯中子弹
    public Image img_BulletInTheCup;

    //开火检测
    int shotTimes;

    public override void Init()
    {
        base.Init();
    }

    /// <summary>
    //获取束缚子弹
    /// </summary>
    public void GetWetBullet()
    {
        //朝湿的子弹在杯子里
        if (isCoachWatch)
        {
            // Caught taking the bullet: it shows in the cup, coach 2 replaces coach 0, achievement
            // 1 is granted and the level fails.
            img_BulletInTheCup.gameObject.SetActive(true);
            coach[2].SetActive(true);
            coach[0].SetActive(false);
            GetAchieve(1);

            Failed();
        }
        else
        {
            m_WindowBag.GetItem("L10WetBullet", true);
        }
    }

    /// <summary>
    //朝湿的子弹
    /// </summary>
    public void SetWetBullet()
    {
        isWetBullet = true;
        WetBullet.gameObject.SetActive(true);
        WetBullet.DOFade(0, 1);
        WetBullet.transform.DOScale(0, 1);
        WetBullet.transform.DOLocalMoveY(210, 1);
    }

    /// <summary>
    /// 开枪
    /// </summary>
    public void ClickFire()
    {
        // canFire becomes true only 0.8 s after CanFire is called, and each normal shot clears it
        // again, allowing one shot per CanFire call.
        if (canFire)
        {
            if (isWetBullet)
            {
                // A wet bullet misfires: step 4, coach 1 and the doubt text appear, achievement 0
                // is granted, and Success runs with a 3 s delay.
                m_StepNow = 4;
                //枪支故障声音
                SoundManager.Instance.PlayEffect(SoundName.effect_misfiring);

                //武器故障
                img_MisFiring.gameObject.SetActive(true);
                //嫌评委
                coach[1].SetActive(true);
                //疑问文字
                txt_Doubt.gameObject.SetActive(true);

                GetAchieve(0);

                Success(delayTime: 3);
            }
            else
            {
                m_StepNow = 1;
                //开枪声音
                SoundManager.Instance.PlayEffect(SoundName.effect_gun);

                //评委动画
                var seq = DOTween.Sequence();
                seq.AppendCallback(delegate
                {
                    isCoachWatch = false;
                    coach[1].SetActive(true);
                })
                .AppendInterval(2)
                .AppendCallback(delegate
                {
                    isCoachWatch = true;
                    coach[1].SetActive(false);
                });
                //禁止开枪
                canFire = false;
                //开枪次数自增
                shotTimes++;
                // The current sprite is saved so the 2 s callback can restore it after the
                // RoleFire1 swap below.
                var roleSprite = img_Role.sprite;
                //开枪火焰
                if (Saucer.localPosition.x >= 100)
                {
                    // With the saucer at x >= 100, the upward flame shows on the unchanged sprite;
                    // otherwise the role switches to RoleFire1 and the downward flame shows.
                    img_Fire1.gameObject.SetActive(true);
                }
                else
                {
                    img_Role.sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, "RoleFire1");
                    img_Fire2.gameObject.SetActive(true);
                }
                //菜碟动画停止
                Saucer.GetComponent<DOTweenPath>().DOPause();
                //菜碟被炸动画
                Saucer.GetComponent<Animator>().SetBool("isFire",true);
                // At 0.1 s this hides whichever flame is active. At 2 s it restores the sprite,
                // the animator flag and the saucer colour, then restarts the path.
                DOTween.Sequence().InsertCallback(0.1f, delegate
                  {
                      if (img_Fire1.gameObject.activeSelf)
                      {
                          img_Fire1.gameObject.SetActive(false);
                      }
                      else
                      {
                          img_Fire2.gameObject.SetActive(false);
                      }
                  })
                .InsertCallback(2, delegate
                 {
                     img_Role.sprite = roleSprite;
                     Saucer.GetComponent<Animator>().SetBool("isFire", false);
                     Saucer.GetComponent<Image>().color = new Color(255, 255, 255, 255);
                     Saucer.GetComponent<DOTweenPath>().DORestart();
                 });
                //开枪三次
                if (shotTimes == 3)
                {
                    // On the third normal shot, coach 3 replaces coach 1 at 2 s, the saucer path
                    // is killed and the saucer hidden, achievement 2 is granted, and Failed runs
                    // with a 2 s delay.
                    var seq2 = DOTween.Sequence();
                    seq2.InsertCallback(2, delegate
                     {
                         coach[1].SetActive(false);
                         coach[3].SetActive(true);
                     });

                    Saucer.GetComponent<DOTweenPath>().DOKill();
                    Saucer.gameObject.SetActive(false);

                    //获得Ach
                    GetAchieve(2);

                    Failed(delayTime: 2);
                }
            }
        }
    }

    /// <summary>
    //重启菜碟路径
    /// </summary>
    public void RestartDoPath()
    {
        // Firing is blocked while the path restarts, until CanFire opens it again.
        canFire = false;
        Saucer.GetComponent<DOTweenPath>().DORestart();
    }

    /// <summary>
    //可以开火
    /// </summary>
    public void CanFire()
    {
        DOTween.Sequence().InsertCallback(0.8f, delegate
        {
            //可以开火
            canFire = true;
        });
    }

    /// <summary>
    //时间结束
    /// </summary>
    public override void TimeFinish()
    {
        // The saucer path is killed before the base time-out handling runs, so the saucer stops
        // moving.
        Saucer.GetComponent<DOTweenPath>().DOKill();
        base.TimeFinish();
    }
}
