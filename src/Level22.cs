/*
 * Plays a prize-machine scene whose ending depends on isBlack, which only UseInk sets.
 * ClickJackpot locks input and runs a timed DOTween sequence that switches role and girl between
 * their child images by index, so the child order under each is part of the contract. With isBlack
 * it ends in Success at 3.5 seconds, otherwise in Failed at 5.5 seconds. UseCuttlefish and
 * ClickCuttlefish each call Failed at once, and UseFishingRodWithScallops swaps the scallop rod
 * item for the cuttlefish item.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Level22 : LevelBase
{
    private bool isBlack;
    public Image img_Jackpot, img_Prize, cuttleBeCatched;
    public Transform girl, role;
    public GameObject[] blackArm;
    public GameObject ClampHand, mask;

    public void ClickJackpot()
    {
        // Input is locked before the sequence starts: the mask is shown, tweens on the pointer are
        // killed and the jackpot stops taking raycasts, so a second click cannot start a second
        // sequence.
        mask.SetActive(true);
        m_WindowGame.m_PointerTrans.DOKill();
        img_Jackpot.raycastTarget = false;
        DOTween.Sequence()
            .AppendCallback(() =>
            {
                role.GetChild(0).gameObject.SetActive(false);
                role.GetChild(1).gameObject.SetActive(true);
            })
            .AppendInterval(1)
            .AppendCallback(() =>
            {
                role.GetChild(1).gameObject.SetActive(false);
                role.GetChild(2).gameObject.SetActive(true);
                girl.GetChild(0).gameObject.SetActive(false);
                // With ink, role child 2's own child 1 is hidden and girl child 1 is shown.
                // Without ink, that child spins a full turn over 2 seconds and girl child 2 is
                // shown instead.
                if (isBlack)
                {
                    role.GetChild(2).GetChild(1).gameObject.SetActive(false);
                    girl.GetChild(1).gameObject.SetActive(true);
                }
                else
                {
                    role.GetChild(2).GetChild(1).DOLocalRotate(new Vector3(0, 0, 360), 2, RotateMode.WorldAxisAdd);
                    girl.GetChild(2).gameObject.SetActive(true);
                }
            })
            .AppendInterval(1.5f)
            .AppendCallback(() =>
            {
                girl.GetChild(0).gameObject.SetActive(true);
                girl.GetChild(1).gameObject.SetActive(false);
                girl.GetChild(2).gameObject.SetActive(false);
                role.GetChild(2).gameObject.SetActive(false);
                role.GetChild(3).gameObject.SetActive(true);
            })
            .AppendInterval(1)
            .AppendCallback(() =>
            {
                role.GetChild(3).gameObject.SetActive(false);
                if (isBlack)
                {
                    GetAchieve(0);
                    Success(1, 1, 1);
                }
                else
                {
                    // Without ink, the first role image reappears at a fixed local position. The
                    // next two steps then swap it for child 3 and end in Failed.
                    role.GetChild(0).localPosition = new Vector3(260, 285, 0);
                    role.GetChild(0).gameObject.SetActive(true);
                }

            })
            .AppendInterval(1)
            .AppendCallback(() =>
            {
                if (!isBlack)
                {
                    role.GetChild(3).gameObject.SetActive(true);
                    role.GetChild(0).gameObject.SetActive(false);
                }
            })
            .AppendInterval(1)
            .AppendCallback(() =>
            {
                if (!isBlack)
                {
                    role.GetChild(3).gameObject.SetActive(false);
                    img_Prize.gameObject.SetActive(false);
                    Failed(0, 0, 0.5f);
                }
            });
    }

    public void UseCuttlefish()
    {
        // Role child 0 stops taking raycasts so the swapped-out image cannot be clicked again
        // while child 4 rotates 90 degrees over half a second.
        SoundManager.Instance.PlayEffect(SoundName.effect_roleDeath, 2);
        role.GetChild(0).GetComponent<Image>().raycastTarget = false;
        m_WindowBag.DeleteItem("L22Cuttlefish");
        role.GetChild(0).gameObject.SetActive(false);
        role.GetChild(4).gameObject.SetActive(true);
        role.GetChild(4).DORotate(new Vector3(0, 0, 90), 0.5f, RotateMode.WorldAxisAdd);
        GetAchieve(2);
        Failed(0, 0, 1);
    }

    public void UseInk()
    {
        // ClickJackpot reads this flag inside its callbacks, not at the moment of the click, to
        // choose the success or failure path.
        isBlack = true;
        m_WindowBag.DeleteItem("L22Ink");
        for (int i = 0; i < blackArm.Length; i++)
        {
            blackArm[i].SetActive(true);
        }
    }

    public void ClickCuttlefish()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_ao);
        role.gameObject.SetActive(false);
        ClampHand.SetActive(true);
        GetAchieve(1);
        Failed(0, 0, 1);
    }

    public void UseFishingRodWithScallops()
    {
        DOTween.Sequence()
            .AppendCallback(() =>
            {
                m_WindowBag.DeleteItem("L22FishingRodWithScallops");
                cuttleBeCatched.gameObject.SetActive(true);
                // The caught image rises and fades together, but it is hidden after 1 second,
                // before the 1.5-second fade ends, and the cuttlefish item is given at that
                // moment.
                cuttleBeCatched.transform.DOLocalMoveY(75, 1);
                cuttleBeCatched.DOFade(0, 1.5f);
            })
            .AppendInterval(1)
            .AppendCallback(() =>
            {
                cuttleBeCatched.gameObject.SetActive(false);
                m_WindowBag.GetItem("L22Cuttlefish", true);
            });
    }
}
