/*
 * Runs a timing-based level. ExtinguishLighter checks how far the background has scrolled and
 * picks one of three outcomes. Only the in-window outcome shows img_Double, and that visibility
 * gates HitFriend and TouchMoney. HitFriend ends in failure. TouchMoney plays a long scripted
 * sequence ending in success. TimeFinish handles the timeout.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Level7 : LevelBase
{
    public Image img_GroundBG;
    public Image img_Double;
    public Image img_DoubleHit;
    public Image img_BeHitted;
    public Image img_DoubleShadow;
    public Image img_DoubleA;
    public Image img_DoubleAStab;
    public Image img_Money;
    public Image img_Frog;
    public Image img_FrogJump;

    public Animator role;
    public Image img_SurpriseEffect;
    public Animator friend;
    public GameObject roleHelpless;
    public GameObject doubleA;
    public GameObject doubleB;

    public override void Init()
    {
        base.Init();
        // Starts the scroll whose current y ExtinguishLighter later uses as its timer.
        img_GroundBG.transform.DOLocalMoveY(-300f, 30f, true).SetEase(Ease.Linear);
    }

    public override void TimeFinish()
    {
        role.speed = 0;
        friend.speed = 0;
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

    public void ExtinguishLighter()
    {
        // DOPause is used rather than DOKill, so the pointer and background can resume with DOPlay
        // in the success branch.
        m_WindowGame.m_PointerTrans.DOPause();
        img_GroundBG.transform.DOPause();
        role.speed = 0;
        friend.speed = 0;

        doubleA.SetActive(true);
        Sequence mSequence = DOTween.Sequence();
        // Shared animation for all branches. The shadow squashes in the first 0.3 s. The double
        // fills in and rises to y 160 between 0.3 s and 1.3 s, holds, then sinks to -90 and
        // unfills from 1.8 s to 2.8 s. The shadow vanishes by 3.1 s.
        mSequence.Insert(.0f, img_DoubleShadow.transform.DOScale(new Vector3(1, .8f, 1), .3f));
        mSequence.Insert(.3f, img_DoubleA.DOFillAmount(1, 1));
        mSequence.Insert(.3f, img_DoubleA.transform.DOLocalMoveY(160f, 1));
        mSequence.Insert(1.8f, img_DoubleA.transform.DOLocalMoveY(-90f, 1));
        mSequence.Insert(1.8f, img_DoubleA.DOFillAmount(0, 1));
        mSequence.Insert(2.8f, img_DoubleShadow.transform.DOScale(Vector3.zero, .3f));
        // The paused background's y picks the outcome. For example, y 300 falls inside the window,
        // y 200 hits the kill branch and y 600 the surprise branch.
        if (img_GroundBG.transform.localPosition.y <= 505 && img_GroundBG.transform.localPosition.y >= 250f)
        {
            // Moves doubleA under the level root at a fixed spot, so it stays put if the
            // background resumes scrolling.
            doubleA.transform.SetParent(this.transform);
            doubleA.transform.localPosition = new Vector3(-208, -485, 0);
            mSequence.InsertCallback(1.3f, () =>
            {
                img_DoubleAStab.gameObject.SetActive(true);
            }).
            InsertCallback(1.8f, () =>
            {
                img_DoubleAStab.gameObject.SetActive(false);

                // Showing img_Double is what enables HitFriend and TouchMoney.
                img_Double.gameObject.SetActive(true);
                SoundManager.Instance.PlayEffect(SoundName.effect_flashing);
            }).
            InsertCallback(3.1f, () =>
            {
                // At 3.1 s, once the shadow is gone, play resumes: animators and paused tweens
                // restart, role children 2 and 4 are toggled, and friend and money become
                // tappable.
                role.speed = 1;
                friend.speed = 1;
                img_GroundBG.transform.DOPlay();
                m_WindowGame.m_PointerTrans.DOPlay();

                role.transform.GetChild(2).gameObject.SetActive(true);
                role.transform.GetChild(4).gameObject.SetActive(false);
                doubleA.SetActive(false);
                friend.GetComponent<Image>().raycastTarget = true;
                img_Money.raycastTarget = true;
            });
        }
        else if (img_GroundBG.transform.localPosition.y < 250)
        {
            // The sequence is killed so none of the shared animation plays before the 0.5 s
            // failure.
            mSequence.Kill();
            Failed(score: 0, star: 0, delayTime: .5f);
        }
        else
        {
            // The surprise effect fills in at 1.3 s and clears at 1.8 s, matching the hold at the
            // top of the rise.
            mSequence.Insert(1.3f, img_SurpriseEffect.DOFillAmount(1, .1f));
            mSequence.Insert(1.8f, img_SurpriseEffect.DOFillAmount(0, .1f));

            GetAchieve(2);
            Failed(score: 0, star: 0, delayTime: 2f);
        }


    }

    public void HitFriend()
    {
        // Does nothing unless ExtinguishLighter's in-window branch has shown img_Double.
        if (img_Double.gameObject.activeSelf)
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_hit);
            SoundManager.Instance.PlayEffect(SoundName.effect_bellow1);
            role.speed = 0;
            friend.speed = 0;
            img_GroundBG.transform.DOPause();

            img_Double.gameObject.SetActive(false);
            img_DoubleHit.gameObject.SetActive(true);
            friend.gameObject.SetActive(false);
            img_BeHitted.gameObject.SetActive(true);
            // InQuint keeps the hit figure nearly still at first, then flings it toward (500, 200)
            // at the end of the second.
            img_BeHitted.transform.DOLocalMove(new Vector3(500, 200, 0), 1).SetEase(Ease.InQuint);

            GetAchieve(1);
            Failed(score: 0, star: 0, delayTime: 1.5f);
        }
    }
    public void TouchMoney()
    {
        if (img_Double.gameObject.activeSelf)
        {
            role.speed = 0;
            friend.speed = 0;
            // DOKill, not DOPause, so the background scroll cannot be resumed after this success.
            img_GroundBG.transform.DOKill();
            // Turning off money raycasts stops a second tap from restarting the sequence.
            img_Money.raycastTarget = false;
            // The 7.5 s delay leaves room for the scripted sequence, which ends at 5.5 s when the
            // frog's 1 s jump starting at 4.5 s finishes.
            Success(score: 1, star: 1, delayTime: 7.5f);

            DOTween.Sequence().InsertCallback(0f, () =>
            {
                // Deactivating and reactivating img_Double in the same callback makes it go
                // through a disable and enable.
                img_Double.gameObject.SetActive(false);
                img_Double.gameObject.SetActive(true);
                SoundManager.Instance.PlayEffect(SoundName.effect_shortFlashing);
            }).InsertCallback(1f, () =>
            {
                img_Double.gameObject.SetActive(false);

                // doubleB is parented under the background for the 1 s to 3.5 s span, then moved
                // back under the level root at (-72, -400).
                doubleB.transform.SetParent(img_GroundBG.transform);
                doubleB.transform.localPosition = new Vector3(-155, -50, 0);
            }).InsertCallback(1.2f, () =>
            {

            }).InsertCallback(2.2f, () =>
            {
                // The hit sprite shows for 0.3 s, from 2.2 s to 2.5 s, before the double
                // reappears.
                img_DoubleHit.gameObject.SetActive(true);
            }).InsertCallback(2.5f, () =>
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_shortFlashing);
                img_Double.gameObject.SetActive(true);
                img_DoubleHit.gameObject.SetActive(false);
            }).InsertCallback(3.5f, () =>
            {

                img_Double.gameObject.SetActive(false);
                doubleB.transform.SetParent(this.transform);
                doubleB.transform.localPosition = new Vector3(-72, -400, 0);
            }).InsertCallback(3.7f, () =>
            {
                img_Double.gameObject.SetActive(true);
                // Over 0.5 s the frog fades in while the money fades out, so the money appears to
                // turn into the frog.
                img_Frog.DOFade(1, .5f);
                img_Money.DOFade(0, .5f);
            }).
            InsertCallback(4.2f, () =>
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_frog);
            })
            .InsertCallback(4.5f, () =>
            {
                GetAchieve(0);

                img_Frog.gameObject.SetActive(false);
                img_FrogJump.gameObject.SetActive(true);
                // The static frog is swapped for the jumping sprite, which moves to (-420, 35)
                // over 1 s.
                img_FrogJump.transform.DOLocalMove(new Vector3(-420, 35, 0), 1);
            });



        }
    }
}
