/*
 * A dice duel whose result is fixed in advance by two point values. The item methods change the
 * role's and the teammate's points and swap bag items through m_WindowBag. They also change which
 * images accept clicks through raycastTarget. Throw compares the points once to pick success or
 * failure, then its 2.5s animation shows the dice faces and where the equipment goes. A win needs
 * the role's point to be at most the teammate's.
 */
using UnityEngine;

using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Runtime.CompilerServices;


public class Level17 : LevelBase
{
    /// <summary>
    /// Starts above teammatePoint, so a Throw with no items used loses. UseBalloon sets it to 5 and
    /// UseDarkSpell sets it to 2.
    /// </summary>
    int rolePoint = 6;
    int teammatePoint = 1;
    /// <summary>
    /// Guards GetBalloon so the balloon is added to the bag only once.
    /// </summary>
    bool hasBalloon = true;
    public Image img_Equipment;
    public Image img_Business;
    public Image img_RoleLuckEffect;
    public Image img_RoleBadLuckEffect;
    public Image img_Role;
    public Image img_Weapon;
    public Image img_RoleDice;
    public Image img_TeammateDice;
    public void GetBalloon()
    {
        if (hasBalloon)
        {
            hasBalloon = false;
            m_WindowBag.GetItem("L17Balloon", true);
        }
    }

    public void GetDarkSpell()
    {
        m_WindowBag.DeleteItem("L17NormalEquipment");
        m_WindowBag.GetItem("L17DarkSpell", true);
        img_Role.raycastTarget = true;
        img_Business.raycastTarget = false;
    }

    public void UseBalloon()
    {
        m_WindowBag.DeleteItem("L17Balloon");
        m_WindowBag.GetItem("L17YellowBalloon", true);
        // Zero alpha here is what Throw tests when it awards achievement 1 on a loss.
        img_RoleLuckEffect.color = new Color(0, 0, 0, 0);
        img_Role.raycastTarget = false;
        img_Weapon.raycastTarget = true;
        rolePoint = 5;

    }

    public void UseBlackBalloon()
    {
        m_WindowBag.DeleteItem("L17BlackBalloon");

        DOTween.Sequence().
            Append(img_RoleLuckEffect.DOFade(0,0.2f)).
            Append(img_RoleLuckEffect.DOFade(1,0.2f)).
            Append(img_RoleLuckEffect.DOFade(0, 0.2f)).
            Append(img_RoleLuckEffect.DOFade(1, 0.2f));

        GetAchieve(2);
        Failed(0,0, 1);
    }

    public void UseDarkSpell()
    {
        m_WindowBag.DeleteItem("L17DarkSpell");

        img_RoleBadLuckEffect.gameObject.SetActive(true);
        img_Role.raycastTarget = false;
        rolePoint = 2;
    }

    public void ChangeTeammatePoint()
    {
        // With the teammate at 4, the dark spell's 2 wins because 2 > 4 is false. The balloon's 5
        // still loses.
        teammatePoint = 4;
    }
    public void Throw()
    {
        img_RoleDice.gameObject.SetActive(true);
        img_TeammateDice.gameObject.SetActive(true);
        Sequence sequence = DOTween.Sequence();
        sequence.Insert(0f, img_RoleDice.transform.DOLocalRotate(new Vector3(0, 0, 3600), 2, RotateMode.WorldAxisAdd)).
            Insert(0f, img_TeammateDice.transform.DOLocalRotate(new Vector3(0, 0, 3600), 2, RotateMode.WorldAxisAdd)).
            InsertCallback(0f, () =>
            {
                img_RoleDice.GetComponent<Animator>().SetBool("isStart", true);
                img_TeammateDice.GetComponent<Animator>().SetBool("isStart", true);
            }).
            InsertCallback(1.9f, () =>
            {
                img_RoleDice.GetComponent<Animator>().SetBool("isStart", false);
                img_TeammateDice.GetComponent<Animator>().SetBool("isStart", false);
                img_TeammateDice.GetComponent<Animator>().enabled = false;
                img_RoleDice.GetComponent<Animator>().enabled = false;
                // Faces load as Dice plus the point, for example Dice2, using the field values at
                // the moment this 1.9s callback runs.
                img_RoleDice.sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, "Dice" + rolePoint);
                img_TeammateDice.sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, "Dice" + teammatePoint);
            });
        // Decided when Throw is called, while the dice are still spinning. Equal points count as a
        // win, for example 4 against 4.
        if (rolePoint > teammatePoint)
        {
            sequence.InsertCallback(2.5f, () =>
            {
                img_Equipment.DOFade(0, 1.2f);
                img_Equipment.transform.DOLocalMove(new Vector3(-257, -190, 0), 1);
                img_Equipment.transform.DOScale(Vector3.zero, 1.2f);
            });
            // Only a role whose luck effect has been made fully transparent, as UseBalloon does,
            // earns this achievement.
            if (img_RoleLuckEffect.color.a == 0)
            {
                GetAchieve(1);
            }
            Failed(0, 0, 2);
        }

        else
        {
            sequence.InsertCallback(2.5f, () =>
            {
                img_Equipment.DOFade(0, 1.2f);
                img_Equipment.transform.DOLocalMove(new Vector3(20, -220, 0), 1);
                img_Equipment.transform.DOScale(Vector3.zero, 1.2f);
            });
            GetAchieve(0);
            Success(1, 1, 4f);
        }
    }
}
