/*
 * Runs a kick level where a summoned character and a gourd decide what happens at a sand wall.
 * SummonGaara and HasGourd each show an image and set a flag that Play reads. ActivateGourd fills
 * the gourd in steps before it can be clicked. Play picks one of three outcomes. With both flags,
 * the wall stops the ball and the level succeeds. With only the summon, the wall sprite is
 * replaced and the level fails. Without the summon, the ball takes the bouncing route to the
 * keeper and the level fails.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Level14 : LevelBase {
    private bool isGaara;
    private bool hasGourd;

    public Image img_SandWall;
    public Image img_Smoke;
    public Image img_Gaara;
    public Image img_GourdOnBack;
    public Image img_Gourd;
    public Image img_Role;
    public Image img_RoleLaugh;
    public Image img_RoleHelpless;
    public Image img_RolePlay;
    public Image img_GoalKeeper;
    public Image img_GetBall;
    public Transform img_FlyingBall;
    public Image img_FootBall;

    public void SummonGaara() {
        img_Gaara.gameObject.SetActive(true);
        isGaara = true;
    }

    public void ActivateGourd() {
        // Each InsertCallback runs at an absolute time: fill 0.46 at 0, 0.9 at 0.46 seconds and 1
        // at 0.9 seconds. raycastTarget is enabled only at the last step, so the gourd ignores
        // clicks until it is fully filled.
        DOTween.Sequence().AppendCallback(() => { img_Gourd.fillAmount = 0.46f; })
            .InsertCallback(0.46f, () => { img_Gourd.fillAmount = 0.9f; })
            .InsertCallback(0.9f, () => { img_Gourd.fillAmount = 1f; img_Gourd.raycastTarget = true; });
    }

    public void HasGourd() {
        img_GourdOnBack.gameObject.SetActive(true);
        hasGourd = true;
    }

    public void Play() {
        SoundManager.Instance.PlayEffect(SoundName.effect_footBall, loop: false);

        img_Role.gameObject.SetActive(false);
        img_RolePlay.gameObject.SetActive(true);

        var sequence = DOTween.Sequence();
        if (isGaara) {
            if (hasGourd) {
                // The move ends at 0.25. At that moment the wall appears at 1.5 scale, and the
                // tweened ball is swapped for a physics football pushed left by (-20, 0).
                sequence.Append(img_FlyingBall.DOLocalMove(new Vector3(335, -30, 0), 0.25f))
                    .InsertCallback(0.25f, () => {
                        img_SandWall.gameObject.SetActive(true);
                        img_SandWall.transform.localScale = new Vector3(1.5f, 1.5f , 1f);
                        img_Smoke.transform.DOScale(1f, 0.5f);
                        img_FlyingBall.gameObject.SetActive(false);
                        img_FootBall.gameObject.SetActive(true);
                        img_FootBall.GetComponent<Rigidbody2D>().AddForce(new Vector2(-20f, 0));
                    }).InsertCallback(0.75f, () => {
                        img_Smoke.transform.DOScale(1.2f, 0.5f);
                        img_Smoke.DOFade(0, 0.5f);
                    }).InsertCallback(1.5f, () => {
                        SoundManager.Instance.PlayEffect(SoundName.effect_laugh, loop: false);
                        img_RoleLaugh.gameObject.SetActive(true);
                        img_RolePlay.gameObject.SetActive(false);
                        });
                GetAchieve(0);
                Success(0, 0, 2.5f, null);
            }
            else {
                // Unlike in the gourd branch, the wall appears at 0.05, during the 0.5-second
                // move. At 0.55 its sprite is replaced by one named BrokenSandWall, loaded from
                // the textures bundle.
                sequence.Append(img_FlyingBall.DOLocalMove(new Vector3(660, 100, 0), 0.5f))
                    .InsertCallback(0.05f, () => { img_SandWall.gameObject.SetActive(true); img_Smoke.transform.DOScale(1f, 0.5f); })
                    .InsertCallback(0.55f, () => { img_SandWall.sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, "BrokenSandWall"); img_Smoke.transform.DOScale(1.2f, 0.5f); img_Smoke.DOFade(0, 0.5f); })
                    .InsertCallback(1f, () => {
                        SoundManager.Instance.PlayEffect(SoundName.effect_sigh, loop: false);
                        img_RoleHelpless.gameObject.SetActive(true);
                        img_RolePlay.gameObject.SetActive(false);
                    });
                GetAchieve(1);
                Failed(delayTime: 1);
            }
        } else {
            // Without the summon, the ball flies for 0.6 seconds over five legs. The keeper's
            // catch images show when it arrives, and the sigh follows one second later.
            DOTween.Sequence().Append(img_FlyingBall.DOLocalMove(new Vector3(560, 230, 0), 0.2f)).AppendCallback(() => { img_FlyingBall.localRotation = Quaternion.Euler(0, 0, 123); })
                .Append(img_FlyingBall.DOLocalMove(new Vector3(300, 385, 0), 0.1f)).AppendCallback(() => { img_FlyingBall.localRotation = Quaternion.Euler(0, 0, 180); })
                .Append(img_FlyingBall.DOLocalMove(new Vector3(-110, 240, 0), 0.1f)).AppendCallback(() => { img_FlyingBall.localRotation = Quaternion.Euler(0, 0, -45); })
                .Append(img_FlyingBall.DOLocalMove(new Vector3(280, -30, 0), 0.1f)).AppendCallback(() => { img_FlyingBall.localRotation = Quaternion.Euler(0, 0, 0); })
                .Append(img_FlyingBall.DOLocalMove(new Vector3(655, 110, 0), 0.1f)).AppendCallback(() => {
                    img_GoalKeeper.gameObject.SetActive(false);
                    img_GetBall.gameObject.SetActive(true);
                }).AppendInterval(1).AppendCallback(() => {
                    SoundManager.Instance.PlayEffect(SoundName.effect_sigh, loop: false);
                    img_RolePlay.gameObject.SetActive(false);
                    img_RoleHelpless.gameObject.SetActive(true);
                });
            GetAchieve(2);
            Failed(delayTime: 1.5f);
        }
    }
}
