/*
 * Runs a scratch-card scene whose outcome depends on whether the white-eyed role image is active.
 * Init records each scratch area's start position. ClickScratchStall shows one of two scratch
 * images, shuffling the areas first in the white-eyed case. Winning or NotWinning then report the
 * result at once and, one second later, hide the scratch image and swap the characters to reaction
 * images.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Level21 : LevelBase
{
    public Image img_Friend, img_FriendSurprise;
    public Image img_Role, img_RoleHelpless, img_RoleLaugh, img_RoleWithWhiteEyes;
    public Image img_Scratch1, img_Scratch2;
    public Transform[] scratchArea;
    private List<Vector3> scratchPos;

    public override void Init()
    {
        base.Init();
        m_WindowBag.GetItem("L20Coin");
        // Start positions of every scratch area. ClickScratchStall draws from a copy of this list.
        scratchPos = new List<Vector3>();
        // Must run before ClickScratchStall, which reads scratchPos. The list gets one entry per
        // scratch area, which matches the loop count there.
        for (int i = 0; i < scratchArea.Length; i++)
        {
            scratchPos.Add(scratchArea[i].localPosition);
        }
    }

    public void ClickScratchStall()
    {
        if (img_RoleWithWhiteEyes.gameObject.activeSelf)
        {
            // Shuffles the scratch areas by drawing each start position once without replacement,
            // from a copy so that a second click shuffles again.
            var pos = new List<Vector3>(scratchPos);
            for (int i = 0; i < scratchArea.Length; i++)
            {
                // Random.Range with ints excludes the upper bound, so rand always indexes a
                // remaining entry. For example, with three areas the first pick is 0 to 2, and the
                // next is 0 to 1 after one entry is removed, so each start position is used
                // exactly once.
                int rand = Random.Range(0, pos.Count);
                scratchArea[i].localPosition = pos[rand];
                pos.RemoveRange(rand, 1);
            }
            img_Scratch2.gameObject.SetActive(true);
        }
        else
        {
            img_Scratch1.gameObject.SetActive(true);
        }
    }

    public void Winning()
    {
        DOTween.Sequence()
            .AppendCallback(() =>
            {
                // The achievement number depends on the role image, but both branches call Failed
                // with the same arguments.
                if (img_RoleWithWhiteEyes.gameObject.activeSelf)
                {
                    GetAchieve(2);
                    Failed(0, 0, 1);
                }
                else
                {
                    GetAchieve(1);
                    Failed(0, 0, 1);
                }
            })
            .AppendInterval(1)
            .AppendCallback(() =>
            {
                // Hides whichever scratch image ClickScratchStall showed. If neither is active,
                // the else branch leaves Scratch2 inactive as it was.
                if (img_Scratch1.gameObject.activeSelf)
                {
                    img_Scratch1.gameObject.SetActive(false);
                }
                else
                {
                    img_Scratch2.gameObject.SetActive(false);
                }
                img_FriendSurprise.gameObject.SetActive(true);
                img_Friend.gameObject.SetActive(false);
                SoundManager.Instance.PlayEffect(SoundName.effect_surprise);

                img_RoleHelpless.gameObject.SetActive(true);
                if (img_RoleWithWhiteEyes.gameObject.activeSelf)
                {
                    img_RoleWithWhiteEyes.gameObject.SetActive(false);
                }
                else
                {
                    img_Role.gameObject.SetActive(false);
                }
            });
    }

    public void NotWinning()
    {
        DOTween.Sequence()
            .AppendCallback(() =>
            {
                GetAchieve(0);
                Success(1, 1, 2.5f);
            })
            .AppendInterval(1)
            .AppendCallback(() =>
            {
                if (img_Scratch1.gameObject.activeSelf)
                {
                    img_Scratch1.gameObject.SetActive(false);
                }
                else
                {
                    img_Scratch2.gameObject.SetActive(false);
                }
                SoundManager.Instance.PlayEffect(SoundName.effect_laugh);
                img_RoleLaugh.gameObject.SetActive(true);
                img_RoleWithWhiteEyes.gameObject.SetActive(false);
            });
    }
}
