/*
 * Runs a shop level whose ending depends on which coke reaches the cashier and on isStole.
 * GetDiscount marks the coke as taken, and SetDiscount clears the mark while fading in the two
 * customers. GiveCoke then fails the level, either with an accusation or politely, while
 * GiveBlackCoke is the only path to Success. Each ending grants its own achievement: 0 for the
 * win, 1 for being caught, 2 for returning the coke.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
/// <summary>
/// 营业员说话等待，根据情况展示情况
/// </summary>
public class Level3 : LevelBase
{
    #region 参数与预设体
    /// <summary>
    /// 是否偷走了可乐
    /// </summary>
    private bool isStole = false;
    /// <summary>
    /// 黑人
    /// </summary>
    public GameObject blackMan;
    /// <summary>
    /// 正常人
    /// </summary>
    public GameObject normalMan;

    public Image img_ThankYou;

    public Image img_ComeAgain;

    public Image img_Invoicing;

    public Image img_Cashier;

    public Image img_Accused;

    public Image img_Coke;

    public Image img_Role;

    public Image image_RoleLaugh;

    public Image img_ScaredRole;
    #endregion

    #region 参数设置

    public override void Init()
    {
        base.Init();
    }
    /// <summary>
    /// 拿走可乐
    /// </summary>
    public void GetDiscount()
    {
        isStole = true;
    }
    /// <summary>
    /// Clears the theft mark and fades both men in over 1 s. blackMan only accepts clicks once the
    /// fade completes at 1 s.
    /// </summary>
    public void SetDiscount()
    {
        isStole = false;
        blackMan.SetActive(true);
        normalMan.SetActive(true);
        DOTween.Sequence().
            Insert(0, blackMan.GetComponent<Image>().DOFade(1, 1)).
            Insert(0, normalMan.GetComponent<Image>().DOFade(1, 1)).
            InsertCallback(1, () =>
            {
                blackMan.GetComponent<Image>().raycastTarget = true;
            });
    }
    /// <summary>
    /// 归还可乐
    /// </summary>
    public void GiveCoke()
    {
        // Caught: the cashier and role are swapped for the accusing and scared images at once, and
        // Failed is called without waiting for any animation.
        if (isStole) //偷了
        {
            m_WindowBag.DeleteItem("L3Coke");
            img_ScaredRole.gameObject.SetActive(true);
            img_Accused.gameObject.SetActive(true);
            img_Cashier.gameObject.SetActive(false);
            img_Role.gameObject.SetActive(false);
            GetAchieve(1);
            Failed(0, 0, 1, null);
        }
        else    //没有偷
        {
            img_Coke.gameObject.SetActive(true);
            m_WindowBag.DeleteItem("L3Coke");
            // Not stolen: the come-again bubble scales up over 1 s, and only then are achievement
            // 2 and the failure applied.
            DOTween.Sequence()
                .Insert(0, img_ComeAgain.transform.DOScale(1, 1))
                .InsertCallback(1, () => { GetAchieve(2); Failed(0, 0, 0, null); });
        }
    }
    /// <summary>
    /// 归还黑可乐
    /// </summary>
    public void GiveBlackCoke()
    {
        // The thank-you bubble scales up over 1 s. At 1 s the role turns into its laughing image,
        // achievement 0 is granted and Success is called.
        img_Coke.gameObject.SetActive(true);
        m_WindowBag.DeleteItem("L3BlackCoke");
        DOTween.Sequence()
             .Insert(0, img_ThankYou.transform.DOScale(1, 1))
             .InsertCallback(1, () =>
             {
                 SoundManager.Instance.PlayEffect(SoundName.effect_laugh);
                 image_RoleLaugh.gameObject.SetActive(true);
                 img_Role.gameObject.SetActive(false);
                 GetAchieve(0);
                 Success(1, 1, 1, null);
             });
    }
    #endregion
}
