/*
 * Runs one level's scene. The background scrolls slowly until one of the wind actions freezes it
 * and ends the round. GetApple needs three taps to hand over an apple. TakeWater and
 * TaoistPriestHasWater only swap sprites. The Blow* methods share the same freeze-then-result
 * pattern, and Blow itself is the common failing path. TimeFinish plays a timeout animation of the
 * money shrinking and the role slumping.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Level6 : LevelBase
{
    public Image img_GroundBG;
    public Image img_Grass1;
    public Image img_Grass2;
    public Image img_Tree;
    public Image img_TaoistPriest;
    public Image img_TaoistPriestDrink;
    public Image img_TaoistPriesSide;
    public Image img_FriendBody1;
    public Image img_FriendBody2;
    public Image img_Wind1;
    public Image img_Wind2;
    public Image img_Money;
    public GameObject roleHelpless;

    public Animator role;
    public Animator friend;

    /// <summary>
    /// Counts taps on the tree in GetApple. It is never reset, so the apple can be granted only
    /// once.
    /// </summary>
    int clickTreeTimes;

    public override void Init()
    {
        base.Init();
        // Scrolls the background to local y -300 over 30 s at constant speed, snapping to whole
        // units. Later methods kill this tween to freeze the scene.
        img_GroundBG.transform.DOLocalMoveY(-300f, 30f, true).SetEase(Ease.Linear);
    }

    public void GetApple()
    {
        img_Tree.transform.DOShakePosition(0.2f, 10f, 100, 90f, false, true).Play();
        clickTreeTimes++;
        // The test is == rather than >=, and the tree stops taking raycasts once the apple is
        // given, so taps after the third do nothing.
        if (clickTreeTimes == 3)
        {
            WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag).GetItem("L6Apple");
            img_Tree.raycastTarget = false;
            m_StepNow = 2;
        }
    }

    public void TakeWater()
    {
        img_FriendBody1.gameObject.SetActive(true);
        img_FriendBody2.gameObject.SetActive(false);
    }

    public void TaoistPriestHasWater()
    {
        img_TaoistPriestDrink.gameObject.SetActive(true);
        img_TaoistPriest.gameObject.SetActive(false);
        // After 1 s the drinking sprite is replaced by the side-facing one, which BlowTaoistPriest
        // later moves.
        DOTween.Sequence().InsertCallback(1f, () =>
        {
            img_TaoistPriestDrink.gameObject.SetActive(false);
            img_TaoistPriesSide.gameObject.SetActive(true);
        });
    }

    public void BlowFriend()
    {
        Blow();
        friend.transform.DOLocalMove(new Vector3(-600, 100, 0), 1f);
        // WorldAxisAdd adds 720 degrees, so the friend spins twice over 2 s while flying off in 1
        // s.
        friend.transform.DOLocalRotate(new Vector3(0, 0, 720f), 2f, RotateMode.WorldAxisAdd);
        GetAchieve(2);
    }

    public void BlowTaoistPriest()
    {
        // Reparents the wind under the scrolling background, then sets its local position and
        // rotation explicitly so it lines up with the priest.
        img_Wind1.transform.SetParent(img_GroundBG.transform);
        img_Wind1.transform.localPosition = new Vector3(145, -500, 0);
        img_Wind1.transform.localRotation = Quaternion.Euler(0, 0, 0);
        Blow();
        img_TaoistPriesSide.transform.DOLocalMoveX(500f, 1f);
        img_TaoistPriesSide.transform.DOLocalRotate(new Vector3(0, 0, -360f), 1f, RotateMode.WorldAxisAdd);
        GetAchieve(2);
    }

    public void BlowRole()
    {
        // BlowRole only moves the wind. Unlike the other two Blow variants, it records no
        // achievement.
        img_Wind1.transform.localPosition = new Vector3(80, -335, 0);
        Blow();
        role.transform.DOLocalMove(new Vector3(-800, 100, 0), 1f);
        role.transform.DOLocalRotate(new Vector3(0, 0, 720f), 2f, RotateMode.WorldAxisAdd);
    }

    /// <summary>
    /// Shared failing path for every Blow variant. It freezes both animators, stops the background
    /// scroll, flashes the wind for 0.3 s and reports failure with zero score after 1.5 s.
    /// </summary>
    public void Blow()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_wind);
        role.speed = 0;
        friend.speed = 0;
        img_GroundBG.transform.DOKill();
        img_Wind1.gameObject.SetActive(true);
        DOTween.Sequence().InsertCallback(.3f, () =>
        {
            img_Wind1.gameObject.SetActive(false);
        });
        Failed(score: 0, star: 0, delayTime: 1.5f);
    }

    public void BlowMoneyAwayWithSmallWind()
    {
        role.speed = 0;
        friend.speed = 0;
        img_GroundBG.transform.DOKill();
        SoundManager.Instance.PlayEffect(SoundName.effect_smallWind);
        GetAchieve(1);
        Failed(score: 0, star: 0, delayTime: 1.5f);

        // The wind sprite is shown at half scale, which tells this gust apart from the big-wind
        // result.
        img_Wind2.transform.localScale = new Vector3(.5f, .5f, 0f);
        img_Wind2.gameObject.SetActive(true);
        img_Money.transform.DOShakePosition(1f, 10f, 4, 90f, false, true);
        img_Money.transform.DOLocalMoveX(-100f, 1);
        // The small gust disappears after 0.5 s. The big-wind path below leaves its wind visible.
        DOTween.Sequence().InsertCallback(.5f, () =>
        {
            img_Wind2.gameObject.SetActive(false);
        });
    }

    public void BlowMoneyAwayWithBigWind()
    {
        role.speed = 0;
        friend.speed = 0;
        img_GroundBG.transform.DOKill();
        SoundManager.Instance.PlayEffect(SoundName.effect_wind);
        GetAchieve(0);
        // This is the level's only Success call. Its 3 s delay matches the 3 s shake and slide of
        // the money.
        Success(score: 1, star: 1, delayTime: 3f);

        img_Wind2.gameObject.SetActive(true);
        img_Money.transform.DOShakePosition(3f, 100f, 4, 90f, false, true);
        img_Money.transform.DOLocalMoveX(-500f, 3f);
    }

    public override void TimeFinish()
    {
        role.speed = 0;
        friend.speed = 0;
        // The money shrinks to zero while moving to (-105, -10) over 1 s. After a further 1 s
        // interval, the role is swapped for its helpless pose. base.TimeFinish runs right away
        // while this sequence plays on.
        DOTween.Sequence().AppendCallback(() =>
        {
            img_Money.transform.DOScale(0, 1);
            img_Money.transform.DOLocalMove(new Vector3(-105, -10, 0), 1);
        }).AppendInterval(1).AppendCallback(() =>
        {
            roleHelpless.SetActive(true);
            role.gameObject.SetActive(false);
        });       
        base.TimeFinish();
    }
}
