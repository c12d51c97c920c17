/*
 * Runs a ring-toss scene in which the hand holds at most one throwable: the thimble or the big
 * ring. UseThimble and UseBigRing each hide the other before showing their own, and GetThimble
 * acts only when the hand is empty. UsePetrochemicalTorch turns a held thimble to stone by setting
 * isStone. ClickCollarStand then throws whatever is held: only a stone thimble leads to Success,
 * while a plain thimble or the big ring lands on a random position and leads to Failed.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Level23 : LevelBase
{
    public Image img_Thimble, img_BigRing, img_ThimbleInHand, img_BigRingInHand;
    public Image img_ThrowThimble, img_ThrowBigRing, collarStand;
    public Vector3[] goodsPosition, bigRingPosition;
    public Transform role;
    private bool isStone;

    public override void Init()
    {
        base.Init();
        m_WindowBag.GetItem("L20Coin");
    }

    public void ClickCollarStand()
    {
        // Clicks with an empty hand do nothing. After a throw the stand stops taking raycasts, so
        // only one throw happens.
        if (img_ThimbleInHand.gameObject.activeSelf || img_BigRingInHand.gameObject.activeSelf)
        {
            role.GetChild(0).gameObject.SetActive(false);
            role.GetChild(1).gameObject.SetActive(true);
            collarStand.raycastTarget = false;
            if (img_ThimbleInHand.gameObject.activeSelf)
            {
                img_ThimbleInHand.gameObject.SetActive(false);
                img_ThrowThimble.gameObject.SetActive(true);
                if (isStone)
                {
                    // The stone thimble flies to the same apex as the other throws, then drops at
                    // 1.2 seconds to a fixed spot in 0.4 seconds and shows the broken sprite when
                    // it lands at 1.6 seconds. Success is called at once, not after the flight.
                    img_ThrowThimble.sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, "StoneRing");
                    img_ThrowThimble.transform.DOLocalMove(new Vector3(150, 450, 0), 1);
                    DOTween.Sequence()
                        .InsertCallback(1.2f, () =>
                        {
                            img_ThrowThimble.transform.DOLocalMove(new Vector3(-70, -255, 0), 0.4f);
                        })
                        .InsertCallback(1.6f, () =>
                        {
                            img_ThrowThimble.sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, "BrokenRing");
                        });
                    GetAchieve(0);
                    Success(1, 1, 3);

                }
                else
                {
                    // Random.Range with ints excludes 8, so rand is 0 to 7 and goodsPosition needs
                    // at least eight entries. The value is drawn once, before the tween starts.
                    int rand = Random.Range(0, 8);
                    DOTween.Sequence()
                        .Append(img_ThrowThimble.transform.DOLocalMove(new Vector3(150, 450, 0), 1).SetEase(Ease.Linear))
                        .Append(img_ThrowThimble.transform.DOLocalMove(goodsPosition[rand], 1).SetEase(Ease.Linear));
                    GetAchieve(1);
                    Failed(0, 0, 1.5f);
                }
            }
            if (img_BigRingInHand.gameObject.activeSelf)
            {
                // rand is 0 to 3, so bigRingPosition needs at least four entries. It is captured
                // by the later callback, where the ring scales to one and moves to that spot at
                // the same time.
                int rand = Random.Range(0, 4);
                DOTween.Sequence()
                    .AppendCallback(() =>
                    {
                        img_BigRingInHand.gameObject.SetActive(false);
                        img_ThrowBigRing.gameObject.SetActive(true);
                    })
                    .Append(img_ThrowBigRing.transform.DOLocalMove(new Vector3(150, 450, 0), 1).SetEase(Ease.Linear))
                    .AppendCallback(() =>
                    {
                        img_ThrowBigRing.transform.DOScale(Vector3.one, 1);
                        img_ThrowBigRing.transform.DOLocalMove(bigRingPosition[rand], 1);
                    });
                GetAchieve(2);
                Failed(0, 0, 1.5f);
            }
        }
    }

    public void GetThimble()
    {
        if (!img_ThimbleInHand.gameObject.activeSelf && !img_BigRingInHand.gameObject.activeSelf)
        {
            // DOMove works in world space, so the thimble flies to the in-hand image's world
            // position before the two images are swapped.
            DOTween.Sequence()
                .Append(img_Thimble.transform.DOMove(img_ThimbleInHand.transform.position, 1))
                .AppendCallback(() =>
                {
                    img_Thimble.gameObject.SetActive(false);
                    img_ThimbleInHand.gameObject.SetActive(true);
                });
        }
    }

    public void UseBigRing()
    {
        if (img_ThimbleInHand.gameObject.activeSelf)
        {
            img_ThimbleInHand.gameObject.SetActive(false);
        }
        img_BigRingInHand.gameObject.SetActive(true);
        m_WindowBag.DeleteItem("L23BigRing");
    }

    public void UseThimble()
    {
        if (!img_ThimbleInHand.gameObject.activeSelf)
        {
            if (img_BigRingInHand.gameObject.activeSelf)
            {
                img_BigRingInHand.gameObject.SetActive(false);
            }
            img_ThimbleInHand.gameObject.SetActive(true);
            m_WindowBag.DeleteItem("L20Thimble");
        }
    }

    public void UsePetrochemicalTorch()
    {
        if (img_ThimbleInHand.gameObject.activeSelf)
        {
            // isStone is set at once, but the in-hand image stays hidden for the first second, so
            // ClickCollarStand's guard ignores the thimble until the StoneRing sprite is in place.
            isStone = true;
            DOTween.Sequence()
                .InsertCallback(0, () =>
                {
                    role.GetChild(0).gameObject.SetActive(false);
                    img_ThimbleInHand.gameObject.SetActive(false);
                    role.GetChild(2).gameObject.SetActive(true);
                })
                .InsertCallback(1, () =>
                {
                    img_ThimbleInHand.sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, "StoneRing");
                    role.GetChild(0).gameObject.SetActive(true);
                    img_ThimbleInHand.gameObject.SetActive(true);
                    role.GetChild(2).gameObject.SetActive(false);
                });
        }
    }
}
