/*
 * Scores a drink-check level by how many bottles the player opened. HasDrinkNumber counts cap
 * clicks. CheckDown runs the watch-and-bubble reveal only while L4TorchLight is in the bag, and
 * wins when more than two were counted. ScrewCap fails at once and forwards to L4PopDrink's
 * instance, and TimeFinish grants achievement 2 before the base time-out handling.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
/// <summary>
/// 有荧光棒用火柴棍检测，还需要交出饮料
/// </summary>
public class Level4 : LevelBase
{
    #region 参数与预设体
    /// <summary>
    /// 是否有荧光棒
    /// </summary>
    private bool hasTorchLighting = false;
    /// <summary>
    /// 饮料个数
    /// </summary>
    private int hasDrinkNumber = 0;
    /// <summary>
    /// 是否成功
    /// </summary>
    private bool isWinning = true;

    public Image img_ThankYou;

    public Image img_ComeAgain;

    public Image img_GetDrink;

    public Image img_Role;

    public Image img_RoleLaugh;

    public Image img_Watch;

    public Image img_Bubble;
    #endregion

    #region 参数设置
    /// <summary>
    /// 通过点击瓶盖获取瓶子
    /// </summary>
    public void HasDrinkNumber()
    {
        hasDrinkNumber++;
    }
    /// <summary>
    /// 获取荧光棒
    /// </summary>
    public void HasTorchLighting()
    {
        hasTorchLighting = true;
    }
    /// <summary>
    /// 检测瓶子，结算输赢
    /// </summary>
    public void CheckDown()
    {
        // Without the torch light item in the bag, CheckDown does nothing at all.
        if (m_WindowBag.HasItem("L4TorchLight"))
        {
            img_Watch.gameObject.SetActive(true);
            img_Role.gameObject.SetActive(false);
            m_WindowBag.DeleteItem("L4Drink");
            // Reveal timeline: the bubble grows to 2x over 1 s and shrinks from 1.5 s. At 2 s the
            // watch gives way to the drink and either the plain or the laughing role.
            DOTween.Sequence().
                AppendCallback(() =>
                {
                    img_Bubble.transform.DOScale(2, 1);
                }).AppendInterval(1.5f).AppendCallback(() =>
                {
                    img_Bubble.transform.DOScale(0, 0.5f);
                }).AppendInterval(0.5f).AppendCallback(() =>
                {
                    img_GetDrink.gameObject.SetActive(true);
                    img_Watch.gameObject.SetActive(false);
                    if (hasDrinkNumber <= 2)
                    {
                        img_Role.gameObject.SetActive(true);
                    }
                    else
                    {
                        SoundManager.Instance.PlayEffect(SoundName.effect_laugh);
                        img_RoleLaugh.gameObject.SetActive(true);
                    }
                    img_Bubble.transform.GetChild(1).gameObject.SetActive(false);
                });
            // Which bubble child shows is decided now, before the reveal plays. With 3 or more
            // drinks, e.g. three cap clicks, child 0 shows and Success is called with 2.5. With 0
            // to 2, child 1 shows until the 2 s step hides it, and CheckDown does not end the
            // level.
            if (hasDrinkNumber <= 2)
            {
                img_Bubble.transform.GetChild(1).gameObject.SetActive(true);
            }
            else
            {
                img_Bubble.transform.GetChild(0).gameObject.SetActive(true);
                GetAchieve(0);
                Success(1, 1, 2.5f, null);
            }
        }
    }
    /// <summary>
    /// 拧瓶盖
    /// </summary>
    public void ScrewCap()
    {
        GetAchieve(1);
        Failed(0, 0, 1.5f, null);
        // The L4PopDrink instance's ScrewCap runs after the achievement and the failure are
        // registered.
        L4PopDrink.instance.ScrewCap();
    }
    /// <summary>
    /// 时间到了检测议案
    /// </summary>
    public override void TimeFinish()
    {
        GetAchieve(2);
        base.TimeFinish();
    }
    #endregion
}
