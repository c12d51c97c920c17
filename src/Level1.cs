/*
 * Holds the images for a level's ending, in which the phone on the desk goes dark, explodes and
 * leaves the role remorseful. Init stores the instance statically.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

//功 能：卡片关卡

public class Level1: LevelBase
{
    //桌子上手机
    public Image img_PhoneOnDesk;
    //关闭手机屏幕
    public Image img_BlackScreen;
    //爆炸效果
    public Image img_Explosion;
    //坏手机
    public Image img_BrokenPhone;
    //角色
    public Image img_Role;
    //忏悔
    public Image img_Remorse;

    public static Level1 instance;
    public override void Init()
    {
        base.Init();
        instance = this;
    }

    /// <summary>
    //关闭手机和爆炸动画
    /// </summary>
    public void ActiveBlackScreen()
    {
        // The sequence turns the screen black and removes "L1Phone" from the bag at 0 s. At 1 s
        // the screen moves toward (280, 230), scales to 0.05 and starts a 1.5 s fade; it is hidden
        // at 2 s, before the fade ends. The explosion and its sound start at 2.5 s, the broken
        // phone replaces the desk phone at 3 s, and the remorse image replaces the role at 3.5 s.
        var seq = DOTween.Sequence();
        seq.AppendCallback(delegate
        {
            img_BlackScreen.gameObject.SetActive(true);

            m_WindowBag.DeleteItem("L1Phone");
        })
        .AppendInterval(1)
        .AppendCallback(delegate
        {
            img_BlackScreen.transform.DOLocalMove(new Vector3(280, 230, 0), 1);
            img_BlackScreen.transform.DOScale(new Vector3(0.05f, 0.05f, 0.05f), 1);
            img_BlackScreen.DOFade(0, 1.5f);
        })
        .AppendInterval(1)
        .AppendCallback(delegate
        {
            img_PhoneOnDesk.color = new Color(255, 255, 255, 255);
            img_BlackScreen.gameObject.SetActive(false);
        })
        .AppendInterval(0.5f)
        .AppendCallback(delegate
        {
            img_Explosion.gameObject.SetActive(true);
            SoundManager.Instance.PlayEffect(SoundName.effect_phoneExplosion);
        })
        .AppendInterval(0.5f)
        .AppendCallback(delegate
        {
            img_PhoneOnDesk.gameObject.SetActive(false);
            img_BrokenPhone.gameObject.SetActive(true);
        })
        .AppendInterval(0.5f)
        .AppendCallback(delegate
        {
            img_Role.gameObject.SetActive(false);
            img_Remorse.gameObject.SetActive(true);
        });
    }
}
