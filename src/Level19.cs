/*
 * Runs the staged animations of one puzzle level in which the player reacts to a girl, a passer-by
 * and the player's role. Each public method plays one DOTween sequence that swaps which child pose
 * is visible at fixed intervals. Pointer input is gated step by step through `raycastTarget`:
 * closing the notice unlocks the passer-by, and `ClickPasserBy` or `UseFirstPrizeBall` unlock
 * parts of the role once their animations end. The role click ends in success or failure, chosen
 * by whether the prize image is still showing, and each ending reports a different achievement
 * index.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Level19 : LevelBase
{
    /// <summary>
    /// Each of these transforms is a parent whose children are alternate poses, shown one or two at
    /// a time by toggling them. The code reaches them only by child index, so reordering children
    /// in the hierarchy changes which pose each step shows.
    /// </summary>
    public Transform girl;
    public Transform passerBy;
    public Transform role;
    public Button closeTrigger;
    public Image img_NoticeText;
    public Image img_Prize;
	public Image img_Chat;
	
    public override void Init()
    {
        base.Init();
        // `AddListener` adds another handler on each call, so running `Init` twice would make one
        // click run `CloseNotice` twice.
        closeTrigger.onClick.AddListener(CloseNotice);
    }

    public void CloseNotice()
    {
        closeTrigger.gameObject.SetActive(false);
        img_NoticeText.gameObject.SetActive(false);
        // The passer-by's first child only starts taking pointer hits here, so it cannot be
        // clicked while the notice is still covering the scene.
        passerBy.GetChild(0).GetComponent<Image>().raycastTarget = true;
    }

    public void UseFirstPrizeBall()
    {
        // The ball leaves the bag as soon as it is used, before any of the animation plays.
        m_WindowBag.DeleteItem("L19FirstPrizeBall");
        // Timeline: swap at 0 s, spin ends at 1.5 s, then steps at 2.5 s, 3.5 s and 4.5 s. The
        // role is unlocked only at the end.
        DOTween.Sequence()
            .AppendCallback(() =>
            {
                girl.GetChild(0).gameObject.SetActive(false);
                girl.GetChild(2).gameObject.SetActive(true);

                passerBy.GetChild(1).gameObject.SetActive(true);
                passerBy.GetChild(1).GetChild(0).gameObject.SetActive(true);
                // One full turn in 1.5 s, matching the interval that follows, so the spin is
                // complete when the next step hides this child.
                passerBy.GetChild(1).GetChild(0).DOLocalRotate(new Vector3(0, 0, 360), 1.5f, RotateMode.FastBeyond360);
            })
            .AppendInterval(1.5f)
            .AppendCallback(() =>
            {
                girl.GetChild(0).gameObject.SetActive(true);
                girl.GetChild(2).gameObject.SetActive(false);
                passerBy.GetChild(1).gameObject.SetActive(false);
                passerBy.GetChild(2).gameObject.SetActive(true);
            })
            .AppendInterval(1f)
            .AppendCallback(() =>
            {
                passerBy.GetChild(2).gameObject.SetActive(false);
                // The child is moved before it is activated, so it never appears at its old
                // position. Role child 0 uses the same point in the role endings.
                passerBy.GetChild(3).localPosition = new Vector3(210f, 208f, 0f);
                passerBy.GetChild(3).gameObject.SetActive(true);
            })
            .AppendInterval(1f)
            .AppendCallback(() =>
            {
                passerBy.GetChild(3).gameObject.SetActive(false);
                passerBy.GetChild(2).gameObject.SetActive(true);
            })
            .AppendInterval(1f)
            .AppendCallback(() =>
            {
                passerBy.GetChild(2).gameObject.SetActive(false);
                img_Prize.gameObject.SetActive(false);
                // Role child 0 takes clicks only after this whole sequence has finished, about 4.5
                // s after the call.
                role.GetChild(0).GetComponent<Image>().raycastTarget = true;
            });
    }

    public void ClickPasserBy()
    {
        // Runs about 3.5 s: the passer-by's first pose shows for 1 s, then a 1.5 s exchange with
        // the girl, then 1 s in the third pose. Input opens only at the end.
        DOTween.Sequence()
            .AppendCallback(() =>
            {
                passerBy.GetChild(0).gameObject.SetActive(true);
            })
            .AppendInterval(1f)
            .AppendCallback(() =>
            {
                passerBy.GetChild(0).gameObject.SetActive(false);
                passerBy.GetChild(1).gameObject.SetActive(true);
                girl.GetChild(0).gameObject.SetActive(false);
                girl.GetChild(1).gameObject.SetActive(true);
            })
            .AppendInterval(1.5f)
            .AppendCallback(() =>
            {
                girl.GetChild(0).gameObject.SetActive(true);
                girl.GetChild(1).gameObject.SetActive(false);
                passerBy.GetChild(1).gameObject.SetActive(false);
                passerBy.GetChild(2).gameObject.SetActive(true);
            })
            .AppendInterval(1f)
            .AppendCallback(() =>
            {
                passerBy.GetChild(2).gameObject.SetActive(false);
                // This enables the two children under role child 0, not role child 0 itself.
                // `UseFirstPrizeBall` is what enables role child 0.
                role.GetChild(0).GetChild(0).GetComponent<Image>().raycastTarget = true;
                role.GetChild(0).GetChild(1).GetComponent<Image>().raycastTarget = true;
            });
    }

    public void ClickRole()
    {
        var sequence = DOTween.Sequence();
        // Both endings open with the same pose swap, so it is appended before the branch.
        sequence.AppendCallback(() =>
        {
            role.GetChild(0).gameObject.SetActive(false);
            role.GetChild(1).gameObject.SetActive(true);
        });
        // The ending is fixed once, at call time. If the prize is still active, the failure path
        // runs. If the last step of `UseFirstPrizeBall` has already hidden it, the success path
        // runs. Changes made after this line do not switch branches.
        if (img_Prize.gameObject.activeSelf)
        {
            // `Failed` starts right away with its own 3 s delay, while this path animates for 5.5
            // s (1 + 1.5 + 1 + 1 + 1). The failure result therefore fires partway through the
            // animation.
            Failed(0, 0, 3f);
            sequence.AppendInterval(1f)
            .AppendCallback(() =>
            {
                role.GetChild(1).gameObject.SetActive(false);
                role.GetChild(2).gameObject.SetActive(true);
                role.GetChild(2).GetChild(0).DOLocalRotate(new Vector3(0, 0, 360), 1.5f, RotateMode.FastBeyond360);

                girl.GetChild(0).gameObject.SetActive(false);
                girl.GetChild(2).gameObject.SetActive(true);
            })
            .AppendInterval(1.5f)
            .AppendCallback(() =>
            {
                girl.GetChild(0).gameObject.SetActive(true);
                girl.GetChild(2).gameObject.SetActive(false);

                role.GetChild(2).gameObject.SetActive(false);
                role.GetChild(3).gameObject.SetActive(true);
            })
            .AppendInterval(1f)
            .AppendCallback(() =>
            {
                role.GetChild(3).gameObject.SetActive(false);
                // Same position and steps as the tail of `UseFirstPrizeBall`, played here on the
                // role instead of the passer-by.
                role.GetChild(0).localPosition = new Vector3(210f, 208f, 0f);
                role.GetChild(0).gameObject.SetActive(true);
            })
            .AppendInterval(1f)
            .AppendCallback(() =>
            {
                role.GetChild(0).gameObject.SetActive(false);
                role.GetChild(3).gameObject.SetActive(true);
            }).AppendInterval(1f)
            .AppendCallback(() =>
            {
                role.GetChild(3).gameObject.SetActive(false);
                img_Prize.gameObject.SetActive(false);
                // Each ending reports its own achievement index: 1 here, 0 on success and 2 in
                // `ClickRoleWithBall`.
                GetAchieve(1);
            });
        }
        else
        {
            // The success path lasts 3.5 s (1 + 1.5 + 1), so the 4 s delay lets the animation
            // finish before the result.
            Success(1, 1, 4f);
            sequence.AppendInterval(1f)
                .AppendCallback(() =>
                {
                    role.GetChild(1).gameObject.SetActive(false);
                    role.GetChild(2).gameObject.SetActive(true);
                    role.GetChild(2).GetChild(0).DOLocalRotate(new Vector3(0, 0, 360), 1.5f, RotateMode.FastBeyond360);

                    girl.GetChild(0).gameObject.SetActive(false);
                    girl.GetChild(1).gameObject.SetActive(true);
                    // The chat bubble is shown only on the success path and is hidden again 1.5 s
                    // later.
                    img_Chat.gameObject.SetActive(true);
                })
                .AppendInterval(1.5f)
                .AppendCallback(() =>
                {
                    girl.GetChild(0).gameObject.SetActive(true);
                    girl.GetChild(1).gameObject.SetActive(false);
                    img_Chat.gameObject.SetActive(false);

                    role.GetChild(2).gameObject.SetActive(false);
                    role.GetChild(3).gameObject.SetActive(true);
                })
                .AppendInterval(1f)
                .AppendCallback(() =>
                {
                    role.GetChild(3).gameObject.SetActive(false);
                    GetAchieve(0);
                });
        }
    }

    public void ClickRoleWithBall()
    {
        Failed(0, 0, 3f);
        // Input is cut before the sequence starts, so repeated clicks cannot launch overlapping
        // sequences. Nothing in this method turns it back on.
        role.GetChild(0).GetComponent<Image>().raycastTarget = false;
        DOTween.Sequence()
            .AppendCallback(() =>
            {
                role.GetChild(0).gameObject.SetActive(false);
                role.GetChild(1).gameObject.SetActive(true);
            })
            .AppendInterval(1f)
            .AppendCallback(() =>
            {
                role.GetChild(1).gameObject.SetActive(false);
                role.GetChild(2).gameObject.SetActive(true);
                role.GetChild(2).GetChild(0).DOLocalRotate(new Vector3(0, 0, 360), 1.5f, RotateMode.FastBeyond360);

                girl.GetChild(0).gameObject.SetActive(false);
                girl.GetChild(2).gameObject.SetActive(true);
            })
            .AppendInterval(1.5f)
            .AppendCallback(() =>
            {
                girl.GetChild(0).gameObject.SetActive(true);
                girl.GetChild(2).gameObject.SetActive(false);

                role.GetChild(2).gameObject.SetActive(false);
                role.GetChild(3).gameObject.SetActive(true);
            })
            .AppendInterval(1f)
            .AppendCallback(() =>
            {
                role.GetChild(3).gameObject.SetActive(false);
                role.GetChild(0).localPosition = new Vector3(210f, 208f, 0f);
                role.GetChild(0).gameObject.SetActive(true);
            })
            .AppendInterval(1f)
            .AppendCallback(() =>
            {
                role.GetChild(0).gameObject.SetActive(false);
                role.GetChild(3).gameObject.SetActive(true);
            }).AppendInterval(1f)
            .AppendCallback(() =>
            {
                role.GetChild(3).gameObject.SetActive(false);
                img_Prize.gameObject.SetActive(false);
                GetAchieve(2);
            });
    }
}
