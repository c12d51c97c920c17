/*
 * Runs a scene where the outcome hinges on isWin, which starts true and only ClickRole clears.
 * Feeding the dog with UseBaoZi sends it off and makes the hole clickable; until then ClickShovel
 * sets off DogBite instead of giving the shovel. ClickScratch reveals one of two child images
 * under every scratch child after the first, choosing Success only when the role was clicked
 * beforehand. ClickHole plays a timed failure sequence.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Level24 : LevelBase
{
    public Transform Hell;
    public Image img_Hole, img_role, img_RoleRush, img_BlackRole, img_Shovel, img_DogBite, img_Dog, img_DogRun, img_Notice;
    public Transform scratch;
    private bool isWin = true;

    public override void Init()
    {
        base.Init();
        m_WindowBag.GetItem("L20Coin");
        // Hell child 1 turns by -2700 degrees, seven and a half full turns, over 30 seconds.
        Hell.GetChild(1).DOLocalRotate(new Vector3(0, 0, -2700), 30, RotateMode.WorldAxisAdd);
    }

    public void ClickSign()
    {
        // The guard lets only one notice sequence run at a time. The notice stays active until 1.2
        // seconds, growing to full size in 0.1 seconds and shrinking back to zero at 1.1.
        if (!img_Notice.gameObject.activeSelf)
        {
            DOTween.Sequence()
                .InsertCallback(0, () =>
                {
                    img_Notice.gameObject.SetActive(true);
                    img_Notice.transform.DOScale(Vector3.one, 0.1f);
                })
                .InsertCallback(1.1f, () =>
                {
                    img_Notice.transform.DOScale(Vector3.zero, 0.1f);
                })
                .InsertCallback(1.2f, () =>
                {
                    img_Notice.gameObject.SetActive(false);
                });
        }
    }

    public void UseBaoZi()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_dog);
        m_WindowBag.DeleteItem("L24BaoZi");
        img_Dog.gameObject.SetActive(false);
        img_DogRun.gameObject.SetActive(true);
        img_DogRun.transform.DOLocalMoveX(500, 1);
        img_Hole.raycastTarget = true;
    }

    public void DogBite()
    {
        DOTween.Sequence()
            .AppendCallback(() =>
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_dogBite);
            })
            .AppendInterval(0.5f)
            .AppendCallback(() =>
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_ao, 2);
            });
        img_role.gameObject.SetActive(false);
        img_Dog.gameObject.SetActive(false);
        img_DogBite.gameObject.SetActive(true);
        GetAchieve(1);
        Failed(0, 0, 1);
    }

    public void ClickShovel()
    {
        if (img_Dog.gameObject.activeSelf)
        {
            DogBite();
        }
        else
        {
            img_Shovel.gameObject.SetActive(false);
            m_WindowBag.GetItem("L13Shovel", true);
        }
    }

    public void ClickHole()
    {
        // Failed is called at once while the sequence plays on. GetAchieve(2) only comes at 3
        // seconds, after Hell child 4 has moved and shrunk to zero over 2 seconds.
        Failed(0, 0, 1.5f);
        DOTween.Sequence()
            .InsertCallback(0, () =>
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_angry);
                Hell.GetChild(3).gameObject.SetActive(true);
                Hell.GetChild(2).gameObject.SetActive(false);
                img_role.gameObject.SetActive(false);
                img_RoleRush.gameObject.SetActive(true);
            })
            .InsertCallback(1, () =>
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_bellow2);
                Hell.GetChild(3).gameObject.SetActive(false);
                Hell.GetChild(4).gameObject.SetActive(true);
                img_RoleRush.gameObject.SetActive(false);
                img_BlackRole.DOFade(0, 1);
                Hell.GetChild(4).DOLocalMoveY(42.5f, 2);
                Hell.GetChild(4).DOScale(Vector3.zero, 2);
            })
            .InsertCallback(3, () =>
            {
                GetAchieve(2);
            });
    }

    public void ClickRole()
    {
        isWin = false;
    }

    public void ClickScratch()
    {
        if (!isWin)
        {
            // The loop starts at 1, so scratch child 0 is skipped. Every other child needs at
            // least two children of its own: index 1 is shown on success and index 0 on failure.
            for (int i = 1; i < scratch.childCount; i++)
            {
                scratch.GetChild(i).GetChild(1).gameObject.SetActive(true);
            }
            GetAchieve(0);
            Success(1, 1, 1);
        }
        else
        {
            for (int i = 1; i < scratch.childCount; i++)
            {
                scratch.GetChild(i).GetChild(0).gameObject.SetActive(true);
            }
            Failed(0, 0, 1);
        }
    }
}
