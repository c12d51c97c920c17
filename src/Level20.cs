/*
 * Drives the shop level: the player starts with a coin, trades a folding robot for a thimble, and
 * then may throw thimbles or use scissors. Throws fly along a fixed first leg and then to a spot
 * picked at random from `goodsPosition`. Each handler removes the used item from `m_WindowBag` and
 * calls `GetAchieve` with its own index. It then reports success or failure after a delay,
 * independent of how long its animation runs. `thimbleInHand` is shared: `UseThimble` shows it,
 * and `UseScissors` hides it if it is still active.
 */
using DG.Tweening;
using UnityEngine;

public class Level20 : LevelBase
{
    public Transform thimbleInHand;
    public Transform thimbleInHand2;
    public Transform child;
    public Transform boss;
    public Transform role;
    /// <summary>
    /// Must hold at least 8 entries: `Random.Range(0, 8)` on ints returns 0 to 7, with the upper
    /// bound excluded.
    /// </summary>
    public Vector3[] goodsPosition;

    public Transform SS;

    public override void Init()
    {
        base.Init();
        // The coin is placed in the bag as soon as the level starts.
        m_WindowBag.GetItem("L20Coin", false);
    }

    public void UseThimble()
    {
        m_WindowBag.DeleteItem("L20Thimble");
        // Moves the thimble in the sibling order so the UI draws it above earlier siblings during
        // the throw.
        thimbleInHand.SetSiblingIndex(7);
        var sequence = DOTween.Sequence();
        sequence.AppendCallback(() =>
        {
            thimbleInHand.rotation = Quaternion.Euler(0, 0, 0);
            thimbleInHand.localPosition = new Vector3(350, 85, 0);

            role.GetChild(0).gameObject.SetActive(false);
            role.GetChild(2).gameObject.SetActive(true);
        })
            .AppendInterval(0.1f)
            .Append(thimbleInHand.DOLocalMove(new Vector3(150, 450, 0), 1).SetEase(Ease.Linear));

        // The target is picked when the method is called, before the sequence plays, so each throw
        // lands on one of the eight spots, such as index 3 giving `goodsPosition[3]`.
        int index = Random.Range(0, 8);
        sequence.Append(thimbleInHand.DOLocalMove(goodsPosition[index], 1).SetEase(Ease.Linear));

        GetAchieve(1);
        // Failure is reported 2 s after the call, the same time the two 1 s moves after the 0.1 s
        // pause are nearly done.
        Failed(0, 0, delayTime: 2);
    }
    public void UseThimble2()
    {
        m_WindowBag.DeleteItem("L20Thimble2");
        GetAchieve(0);
        Success(1, 1, delayTime: 3);
        DOTween.Sequence()
            .AppendCallback(() =>
            {
                thimbleInHand2.rotation = Quaternion.Euler(0, 0, 0);
                thimbleInHand2.localPosition = new Vector3(350, 85, 0);

                role.GetChild(0).gameObject.SetActive(false);
                role.GetChild(2).gameObject.SetActive(true);
            })
            .AppendInterval(0.1f)
            .Append(thimbleInHand2.DOLocalMove(new Vector3(150, 450, 0), 1).SetEase(Ease.Linear))
            .Append(thimbleInHand2.DOLocalMove(goodsPosition[Random.Range(0, 8)], 1).SetEase(Ease.Linear))
            .AppendCallback(() =>
            {
                // After landing, the thimble gives a 0.1 s shake, then waits 0.25 s and slides off
                // to the left in 0.5 s.
                thimbleInHand2.DOShakeScale(0.1f, new Vector2(0.75f, 0.75f), 1, 90, true);
                thimbleInHand2.DOLocalMove(new Vector3(-500, 100, 0), 0.5f).SetEase(Ease.Linear).SetDelay(0.25f);
            });
    }
    public void UseSS()
    {
        SS.gameObject.SetActive(true);
        m_WindowBag.DeleteItem("L20SS");
    }

    public void GiveFoldingRobot()
    {
        child.GetChild(0).gameObject.SetActive(false);
        child.GetChild(2).gameObject.SetActive(true);
        // The robot is traded for the thimble in a single step. The child's pose switches at once,
        // with no animation.
        m_WindowBag.GetItem("L20Thimble", true);
        m_WindowBag.DeleteItem("L20FoldingRobot");
    }

    public void UseScissors()
    {
        GetAchieve(2);
        Failed(0, 0, 1);
        DOTween.Sequence()
            .AppendCallback(() =>
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_childCry);
                child.GetChild(0).gameObject.SetActive(false);
                child.GetChild(1).gameObject.SetActive(true);
            })
            .AppendInterval(1)
            .AppendCallback(() =>
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_beHitted);
                // `thimbleInHand` is hidden only if an earlier throw has shown it.
                if (thimbleInHand.gameObject.activeSelf == true)
                {
                    thimbleInHand.gameObject.SetActive(false);
                }
                boss.GetChild(0).gameObject.SetActive(false);
                boss.GetChild(1).gameObject.SetActive(true);

                role.GetChild(0).gameObject.SetActive(false);
                role.GetChild(1).gameObject.SetActive(true);
            })
            .AppendInterval(0.5f)
            .AppendCallback(() =>
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_bellow2);
                // `DOMoveX` moves along world X, not local X, so 435 is a world coordinate,
                // reached over 1 s with a sharp ease-in.
                role.GetChild(1).DOMoveX(435, 1).SetEase(Ease.InQuint);
            });
    }
}
