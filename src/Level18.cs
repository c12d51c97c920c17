/*
 * A dice round won by switching in a polished dice rather than by the roll itself. Throw spins
 * both dice for 4s and makes them clickable only during that window. It then shows fixed faces and
 * checks whether the polished dice has finished. At 4.5s it fails unless isGetRoleDice was set.
 * ClickTeammateDice is a separate losing path, and UsePolishedDice can also win on its own when no
 * roll is running. The fields isFinish, isGetRoleDice and isSuccess carry state between these
 * timed callbacks.
 */
using UnityEngine;

using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Runtime.CompilerServices;


public class Level18 : LevelBase
{
    /// <summary>
    /// Set 1s into UsePolishedDice, when the polished dice shows its face. Throw's 4s check needs
    /// it.
    /// </summary>
    bool isFinish;
    /// <summary>
    /// Set by ClickTeammateDice or GetRoleDice, and it stops Throw's 4.5s failure from firing.
    /// </summary>
    bool isGetRoleDice;
    /// <summary>
    /// Set only by Throw's 4s win, so that UsePolishedDice's 2s check does not award the win a
    /// second time.
    /// </summary>
    bool isSuccess;
    public Image img_Equipment;
    public Image img_RoleDice;
    public Image img_RolePolishedDice;
    public Image img_TeammateDice;
    public Image img_Role;
    public Image img_Teammate;
    public Image img_RoleFlying;
    public Image img_TeammateHit;
    public void Throw()
    {
        img_RoleDice.gameObject.SetActive(true);
        img_TeammateDice.gameObject.SetActive(true);

        DOTween.Sequence().
            InsertCallback(0f, () =>
            {
                img_RoleDice.GetComponent<Animator>().SetBool("isStart", true);
                img_TeammateDice.GetComponent<Animator>().SetBool("isStart", true);
                // The teammate dice's raycastTarget also serves as the "roll running" signal that
                // UsePolishedDice reads.
                img_RoleDice.raycastTarget = true;
                img_TeammateDice.raycastTarget = true;
            }).
            InsertCallback(4f, () =>
            {
                img_RoleDice.GetComponent<Animator>().SetBool("isStart", false);
                img_TeammateDice.GetComponent<Animator>().SetBool("isStart", false);
                img_TeammateDice.GetComponent<Animator>().enabled = false;
                img_RoleDice.GetComponent<Animator>().enabled = false;
                img_RoleDice.raycastTarget = false;
                img_TeammateDice.raycastTarget = false;
                // Faces are fixed at 6 and 2 whatever happens, so the roll alone never changes the
                // outcome.
                img_RoleDice.sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, "Dice" + 6);
                img_TeammateDice.sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, "Dice" + 2);
                if (img_RolePolishedDice.gameObject.activeSelf && isFinish)
                {
                    img_Equipment.DOFade(0, 1.2f);
                    img_Equipment.transform.DOLocalMove(new Vector3(20, -220, 0), 1);
                    img_Equipment.transform.DOScale(Vector3.zero, 1.2f);
                    isSuccess = true;
                    GetAchieve(0);
                    Success(1, 1, 4);
                }
            }).
            InsertCallback(4.5f, () =>
            {
                // Fires 0.5s after the stop. If neither ClickTeammateDice nor GetRoleDice ran, the
                // equipment moves to (-257, -190) and the level fails with achievement 2.
                if (!isGetRoleDice)
                {
                    img_Equipment.DOFade(0, 1.2f);
                    img_Equipment.transform.DOLocalMove(new Vector3(-257, -190, 0), 1);
                    img_Equipment.transform.DOScale(Vector3.zero, 1.2f);
                    GetAchieve(2);
                    Failed(0, 0, 1);
                }
            });
    }

    public void ClickTeammateDice()
    {
        isGetRoleDice = true;
        img_Role.gameObject.SetActive(false);
        img_RoleDice.gameObject.SetActive(false);
        img_Teammate.gameObject.SetActive(false);
        img_TeammateDice.gameObject.SetActive(false);
        // Replaces both characters and both dice with the hit and flying images. The flying image
        // then eases to (475, 420) over 1s.
        img_TeammateHit.gameObject.SetActive(true);
        img_RoleFlying.gameObject.SetActive(true);
        SoundManager.Instance.PlayEffect(SoundName.effect_hit, 1f, false);
        SoundManager.Instance.PlayEffect(SoundName.effect_bellow1, 1f, false);
        img_RoleFlying.transform.DOLocalMove(new Vector3(475, 420, 0), 1).SetEase(Ease.InQuart);
        GetAchieve(1);
        Failed(0, 0, 1);
    }

    public void GetRoleDice()
    {
        isGetRoleDice = true;
    }

    /// <summary>
    /// The polished dice can be used before or during a roll; the first check that finds it finished
    /// with no roll running awards the win.
    /// </summary>
    public void UsePolishedDice()
    {
        DOTween.Sequence().
            InsertCallback(0f, () =>
            {
                img_RolePolishedDice.gameObject.SetActive(true);
                img_RolePolishedDice.transform.DOLocalRotate(new Vector3(0, 0, -3600), 1f, RotateMode.WorldAxisAdd);
                img_RolePolishedDice.transform.DOShakePosition(1f, 20f, 1000);
            }).
            InsertCallback(1f, () =>
            {
                // Face 1 and isFinish are set together at 1s, after the 1s spin and shake have
                // ended.
                img_RolePolishedDice.sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, "Dice" + 1);
                isFinish = true;
            }).
            InsertCallback(2f, () =>
            {
                // The teammate dice is non-clickable both before Throw and after the 4s stop, so
                // this wins unless a roll is still running or the roll's 4s check has already won.
                // During a roll, the 4s check decides instead.
                if (!img_TeammateDice.raycastTarget && !isSuccess)
                {
                    img_Equipment.DOFade(0, 1.2f);
                    img_Equipment.transform.DOLocalMove(new Vector3(20, -220, 0), 1);
                    img_Equipment.transform.DOScale(Vector3.zero, 1.2f);
                    GetAchieve(0);
                    Success(1, 1, 2);
                }
            });
    }
}
