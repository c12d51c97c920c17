/*
 * Runs a scrolling-ground level whose role and friend animators run while img_GroundBG slides down
 * over 30 s. ChangeFriend arms TakeFriendAway, which pauses the scroll and pointer tweens, lets
 * the friend fly off with the princess, then resumes them. ChangeRole, EatBanana and BlowMoneyAway
 * instead kill the scroll and end the level with achievements 1, 2 and 0. TimeFinish freezes both
 * animators and shows the role helpless after the money shrinks away.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Level5 : LevelBase
{
    #region 参数与预设体

    /// <summary>
    /// 是否已经把朋友换了
    /// </summary>
    private bool isFriendChange;

    /// <summary>
    /// 公主
    /// </summary>
    public Transform princess;
    /// <summary>
    /// 大树
    /// </summary>
    public Transform tree;
    /// <summary>
    /// 角色拜托状态
    /// </summary>
    public GameObject roleHelpless;
    /// <summary>
    /// 角色
    /// </summary>
    public Animator role;
    /// <summary>
    /// 朋友
    /// </summary>
    public Animator friend;

    /// <summary>
    /// The scrolling ground: the methods below pause, resume or kill its tweens, and the fan is
    /// parented to it once the friend leaves.
    /// </summary>
    public Image img_GroundBG;

    public Image img_TheFan;

    public Image img_Money;

    public Image img_Wind;
    #endregion

    #region 参数设置
    public override void Init()
    {
        base.Init();
        // Moves to local y -300 over 30 s at constant speed, snapping to whole units.
        img_GroundBG.transform.DOLocalMoveY(-300, 30, true).SetEase(Ease.Linear);
    }

    public override void TimeFinish()
    {
        role.speed = 0;
        friend.speed = 0;
        DOTween.Sequence()
            .AppendCallback(() =>
            {
                img_Money.transform.DOScale(0, 1);
                img_Money.transform.DOLocalMove(new Vector3(-105, -10, 0), 1);
            })
            .AppendInterval(1)
            .AppendCallback(() =>
            {
                roleHelpless.SetActive(true);
                role.gameObject.SetActive(false);
            });
        // The base handling runs right away, while the money and role swap play out over the next
        // second.
        base.TimeFinish();
    }

    public void RemoveCom()
    {
        // Turns off the friend's OperationGetSet component; nothing in this class turns it back
        // on.
        friend.GetComponent<OperationGetSet>().enabled = false;
    }
    /// <summary>
    /// 换朋友
    /// </summary>
    public void ChangeFriend()
    {
        friend.transform.GetChild(4).gameObject.SetActive(true);
        friend.transform.GetChild(3).gameObject.SetActive(false);
        // Only this flag lets TakeFriendAway do anything.
        isFriendChange = true;
    }
    /// <summary>
    /// 带走公主
    /// </summary>
    public void TakeFriendAway()
    {
        if (isFriendChange)
        {
            // Princess clicks are turned off so the carry can only start once.
            princess.GetComponent<Image>().raycastTarget = false;
            role.speed = 0;
            friend.speed = 0;
            img_GroundBG.transform.DOPause();
            m_WindowGame.m_PointerTrans.DOPause();
            Sequence sequence = DOTween.Sequence();
            // The princess is reparented under the friend, so the local move targets (-130, -25)
            // in the friend's space and the 2 s rise to y 900 carries her along.
            princess.SetParent(friend.transform);
            sequence.
                Append(princess.DOLocalMove(new Vector3(-130, -25, 0), 1)).
                AppendCallback(() =>
                {
                    princess.GetChild(0).gameObject.SetActive(false);
                    princess.GetChild(1).gameObject.SetActive(true);
                }).
                Append(friend.transform.DOLocalMoveY(900, 2)).
                AppendCallback(() =>
                {
                    // At 3 s the friend is hidden, the role animates again, and the scroll and
                    // pointer resume from where they paused. The friend's animator stays at speed
                    // 0.
                    friend.gameObject.SetActive(false);
                    role.speed = 1;
                    img_GroundBG.transform.DOPlay();
                    m_WindowGame.m_PointerTrans.DOPlay();
                }).
                InsertCallback(1.2f, () =>
                 {
                     // At 1.2 s, after the princess reaches the friend, the fan joins the ground
                     // so it scrolls in with it.
                     img_TheFan.transform.SetParent(img_GroundBG.transform);
                     img_TheFan.gameObject.SetActive(true);
                 });
        }
    }
    /// <summary>
    /// 金钱被吹走
    /// </summary>
    public void BlowMoneyAway()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_wind);
        role.speed = 0;
        // The scroll is killed, not paused, so it cannot resume. Success gets 3, the same length
        // as the money's shake and slide to x 500.
        img_GroundBG.transform.DOKill();
        GetAchieve(0);
        Success(1, 1, 3, null);
        img_Wind.gameObject.SetActive(true);
        img_Money.transform.DOShakePosition(3, 100, 4);
        img_Money.transform.DOLocalMoveX(500, 3);
    }
    /// <summary>
    /// 换角色
    /// </summary>
    public void ChangeRole()
    {
        role.speed = 0;
        friend.speed = 0;
        // Mirrors TakeFriendAway with the role as carrier, but the scroll is killed and the level
        // fails. tree moves under this level object, keeping its world position, before the role
        // rises.
        img_GroundBG.transform.DOKill();
        role.transform.GetChild(3).gameObject.SetActive(true);
        role.transform.GetChild(2).gameObject.SetActive(false);
        Sequence sequence = DOTween.Sequence();
        princess.SetParent(role.transform);
        tree.SetParent(transform);
        sequence.
               Append(princess.DOLocalMove(new Vector3(-130, -25, 0), 1)).
               AppendCallback(() =>
               {
                   princess.GetChild(0).gameObject.SetActive(false);
                   princess.GetChild(1).gameObject.SetActive(true);
               }).
               Append(role.transform.DOLocalMoveY(900, 2));
        GetAchieve(1);
        Failed(0, 0, 2, null);
    }
    /// <summary>
    /// 吃香蕉
    /// </summary>
    public void EatBanana()
    {
        img_GroundBG.transform.DOKill();
        friend.GetComponent<Image>().color = new Color(255, 255, 255, 1);
        // Hides every active child of the friend, leaving only its own Image visible.
        for (int i = 0; i < friend.transform.childCount; i++)
        {
            if (friend.transform.GetChild(i).gameObject.activeSelf)
            {
                friend.transform.GetChild(i).gameObject.SetActive(false);
            }
        }
        role.speed = 0;
        friend.speed = 0;
        GetAchieve(2);
        Failed(0, 0, 1, null);
    }
    #endregion
}
