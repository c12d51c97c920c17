/*
 * Three outcomes for the same shooter. GiveComic and Shoot each end in failure with their own
 * achievement and animation, while UseSpinning is the winning path. Shoot and UseSpinning swap in
 * a shot sprite named after the ready pose and hide that pose. Visuals are scheduled on DOTween
 * sequences, so the achievement and result calls run at once while the animation plays on.
 */
using UnityEngine;

using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Runtime.CompilerServices;


public class Level16 : LevelBase
{
    public Transform ball;
    public Image img_GiveALike;
    public Image img_cxkChild;
    public Image img_Spinning;
    public Transform img_ReadComic;
    public Image image_EscapeBubble;
    public Image img_Ready;
    public Image img_Shoot;
    public Image img_Remorse;
    public void GiveComic()
    {
        // At 1s the comic reader slides to x 460 and the bubble fades in over 1s. At 1.5s the
        // shooter and ball are replaced by the remorse image.
        DOTween.Sequence().
            InsertCallback(1f, () =>
            {
                img_ReadComic.DOLocalMoveX(460, .5f);
                image_EscapeBubble.DOFade(1, 1f);
            }).
            InsertCallback(1.5f, () =>
            {
                img_Ready.gameObject.SetActive(false);
                ball.gameObject.SetActive(false);
                img_Remorse.gameObject.SetActive(true);
            });

        GetAchieve(2);
        Failed(0,0, 1.5f);
    }

    public void Shoot()
    {
        img_Shoot.sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, img_Ready.sprite.name + "Shoot");
        img_Shoot.gameObject.SetActive(true);
        img_Ready.gameObject.SetActive(false);


            DOTween.Sequence()
                .Append(ball.DOLocalJump(new Vector3(150, 90), 400, 0, 1f, false).SetEase(Ease.Linear))
                .Append(ball.DOLocalMoveX(-14f, 1))
                .Join(ball.DOLocalMoveY(-40, 1f).SetEase(Ease.OutBounce))
                .Insert(0f, ball.DOLocalRotate(new Vector3(0, 0, 1080), 2, RotateMode.WorldAxisAdd).SetEase(Ease.OutQuad));
        // Runs at 2s, once the ball's 1s jump and 1s bounce have finished, to bring in the like
        // image.
        DOTween.Sequence().InsertCallback(2f, () =>
        {
            if (img_Spinning.gameObject.activeSelf)
            {
                img_Spinning.gameObject.SetActive(false);
            }
            else
                img_cxkChild.gameObject.SetActive(false);
            img_GiveALike.gameObject.SetActive(true);
            img_cxkChild.gameObject.SetActive(false);
        });

        GetAchieve(1);
        Failed(0, 0, 1.5f);

    }

    public void UseSpinning()
    {
        img_Shoot.sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, img_Ready.sprite.name + "Shoot");
        img_Shoot.gameObject.SetActive(true);
        img_Ready.gameObject.SetActive(false);

        // A standalone tween rather than a sequence step, so the 3s spin keeps running across the
        // jump, the shake and the second jump.
        ball.DOLocalRotate(new Vector3(0, 0, 1080), 3, RotateMode.WorldAxisAdd).SetEase(Ease.Linear);
        DOTween.Sequence()
        .Append(ball.DOLocalJump(new Vector2(120, 120), 400, 0, 1f, false).SetEase(Ease.Linear))
        .Append(ball.DOShakePosition(1, 40, 100).SetEase(Ease.Linear))
        .AppendCallback(() =>
        {
            // Starts about 2s in, after the 1s jump and the 1s shake. The ball jumps to (-50,
            // -40), then slides to x -90 over 0.5s. Meanwhile y goes to -10 and back as two 0.25s
            // yoyo loops.
            DOTween.Sequence().Append(ball.DOLocalJump(new Vector2(-50, -40), 200, 0, 1f, false).SetEase(Ease.Linear))
            .Append(ball.DOLocalMoveX(-90, 0.5f).SetEase(Ease.Linear))
            .Join(ball.DOLocalMoveY(-10, 0.25f).SetLoops(2, LoopType.Yoyo));
        });
        GetAchieve(0);
        Success(1, 1, 4f);
    }
}
