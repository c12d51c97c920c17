/*
 * A shooting puzzle whose result depends on which props were used before Shoot. UseBlackCloth
 * marks the cloth as worn and swaps the ready pose. UseScreed then swaps the pose again, or shows
 * an eye cover if the cloth is not worn. Shoot reads the final pose sprite to choose the shot art,
 * the ball path and the outcome. Only UseBlackCloth followed by UseScreed leads to a win.
 */
using UnityEngine;

using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Runtime.CompilerServices;


public class Level15 : LevelBase
{
    /// <summary>
    /// Read only by UseScreed, and never cleared once set.
    /// </summary>
    private bool wearBlackCloth = false;
    public Image img_OverEyes;
    public Image img_Ready;
    public Image img_Shoot;
    public Image img_Basketball;

    public void UseBlackCloth()
    {
        wearBlackCloth = true;
        img_Ready.sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, "BlackCloth");
    }

    public void UseScreed()
    {
        if (wearBlackCloth)
        {
            img_Ready.sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, "cxk");
        }
        else
            img_OverEyes.gameObject.SetActive(true);
    }

    public void Shoot()
    {
        // The shot sprite is named after the current pose: a ready sprite named BlackCloth loads
        // BlackClothShoot.
        img_Shoot.sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, img_Ready.sprite.name + "Shoot");
        img_Shoot.gameObject.SetActive(true);
        img_Ready.gameObject.SetActive(false);

        if (img_Ready.sprite.name == "cxk")
        {
            // The ball jumps to (40, 130) over 1s, then slides to x -30 while bouncing down to y
            // -40 over the next 1s. The 1080 degree spin is inserted at 0, so it runs across both
            // steps for 2s.
            DOTween.Sequence()
                .Append(img_Basketball.transform.DOLocalJump(new Vector3(40, 130), 300, 0, 1f, false).SetEase(Ease.Linear))
                .Append(img_Basketball.transform.DOLocalMoveX(-30f, 1))
                .Join(img_Basketball.transform.DOLocalMoveY(-40, 1f).SetEase(Ease.OutBounce))
                .Insert(0f, img_Basketball.transform.DOLocalRotate(new Vector3(0, 0, 1080), 2, RotateMode.WorldAxisAdd).SetEase(Ease.OutQuad));
            GetAchieve(0);
            Success(1, 1, 3f);
        }
        else
        {
            DOTween.Sequence()
                .Append(img_Basketball.transform.DOLocalJump(new Vector3(150, 90), 400, 0, 1f, false).SetEase(Ease.Linear))
                .Append(img_Basketball.transform.DOLocalMoveX(-14f, 1))
                .Join(img_Basketball.transform.DOLocalMoveY(-40, 1f).SetEase(Ease.OutBounce))
                .Insert(0f, img_Basketball.transform.DOLocalRotate(new Vector3(0, 0, 1080), 2, RotateMode.WorldAxisAdd).SetEase(Ease.OutQuad));
            // Only UseScreed without the cloth shows the eye cover, so this separates that failure
            // from shooting with no prop.
            if (img_OverEyes.gameObject.activeSelf)
            {
                GetAchieve(2);
            }
            else
            {
                GetAchieve(1);
            }
            Failed(0, 0, 1f);
        }
    }
}
