/*
 * Runs a penalty kick whose outcome depends on a goalkeeper toggle that takes two calls. Init
 * starts the looping wind sound. ChangeWindVane turns the vane and the wind, then calls
 * ChanegeGoalKeeper. The first call brings in the white keeper, and a later call sets isSuccess.
 * Play swaps the idle role for the kicking pose and, depending on isSuccess, runs either a short
 * direct shot or a five-leg bouncing shot, each timed by a DOTween sequence.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Level12 : LevelBase {
    private bool isSuccess;

    public Image img_Water;

    public Image img_Role;
    public Image img_RoleLaugh;
    public Image img_RoleLaughEffect;
    public Image img_RoleHelpless;
    public Image img_RoleHelplessEffect;
    public Image img_RoleEffect;
    public Image img_RolePlay;

    public Transform img_FlyingBall;

    public Image img_WindVane;
    public Transform wind;

    public Image img_BlackGoalKeeper;
    public Image img_WhiteGoalKeeper;
    public Image img_GoalKeeperEffect;
    public Image img_BlackGetBall;
    public Image img_WhiteGetBall;
    public Image img_GetBallEffect;
    public Image img_GettedBall;

    public override void Init() {
        base.Init();
        SoundManager.Instance.PlayEffect(SoundName.effect_wind, true);
    }

    public void ChangeWindVane() {
        // A Y rotation of 180 mirrors the vane horizontally, and the wind transform returns to
        // zero rotation.
        img_WindVane.transform.localRotation = Quaternion.Euler(0, 180, 0);
        wind.localRotation = Quaternion.Euler(0, 0, 0);
        ChanegeGoalKeeper();
    }

    public void ChanegeGoalKeeper() {
        // On the first call the white keeper and his catching pose appear. Any later call, once
        // the white keeper is active, only shows the effect and marks the kick as a success.
        if (!img_WhiteGoalKeeper.gameObject.activeSelf) {
            img_WhiteGoalKeeper.gameObject.SetActive(true);
            img_WhiteGetBall.gameObject.SetActive(true);
        } else {
            img_GoalKeeperEffect.gameObject.SetActive(true);
            isSuccess = true;
        }

    }

    public void Play() {
        SoundManager.Instance.PlayEffect(SoundName.effect_footBall, loop: false);

        img_Role.gameObject.SetActive(false);
        img_RolePlay.gameObject.SetActive(true);

        if (isSuccess) {
            // A single 0.2-second move to (374, 45). The callback at 0.2 falls exactly at its end,
            // and the laugh follows at 1 second.
            DOTween.Sequence().Append(img_FlyingBall.DOLocalMove(new Vector3(374, 45, 0), 0.2f)).InsertCallback(0.2f, () => {
                img_GoalKeeperEffect.gameObject.SetActive(false);
                img_FlyingBall.gameObject.SetActive(false);
                img_BlackGoalKeeper.gameObject.SetActive(false);
                img_BlackGetBall.gameObject.SetActive(true);
                img_GetBallEffect.gameObject.SetActive(true);
                img_GettedBall.gameObject.SetActive(true);
            }).InsertCallback(1, () => {
                SoundManager.Instance.PlayEffect(SoundName.effect_laugh, loop: false);
                img_RolePlay.gameObject.SetActive(false);
                img_RoleEffect.gameObject.SetActive(false);
                img_RoleLaugh.gameObject.SetActive(true);
                img_RoleLaughEffect.gameObject.SetActive(true);
            });
            GetAchieve(0);
            Success(delayTime: 3);
        } else {
            // The appended legs run back to back: 0.2 + 4 × 0.1 = 0.6 seconds of flight, with each
            // corner setting the ball's rotation. A one-second interval then puts the sigh at 1.6
            // seconds.
            DOTween.Sequence()
                .Append(img_FlyingBall.DOLocalMove(new Vector3(560, 230, 0), 0.2f)).AppendCallback(() => { img_FlyingBall.localRotation = Quaternion.Euler(0, 0, 123); })
                .Append(img_FlyingBall.DOLocalMove(new Vector3(300, 385, 0), 0.1f)).AppendCallback(() => { img_FlyingBall.localRotation = Quaternion.Euler(0, 0, 180); })
                .Append(img_FlyingBall.DOLocalMove(new Vector3(-110, 240, 0), 0.1f)).AppendCallback(() => { img_FlyingBall.localRotation = Quaternion.Euler(0, 0, -45); })
                .Append(img_FlyingBall.DOLocalMove(new Vector3(280, -30, 0), 0.1f)).AppendCallback(() => { img_FlyingBall.localRotation = Quaternion.Euler(0, 0, 0); })
                .Append(img_FlyingBall.DOLocalMove(new Vector3(655, 110, 0), 0.1f)).AppendCallback(() => {
                    img_BlackGoalKeeper.gameObject.SetActive(false);
                    img_BlackGetBall.gameObject.SetActive(true);
                }).AppendInterval(1).AppendCallback(() => {
                    SoundManager.Instance.PlayEffect(SoundName.effect_sigh, loop: false);
                    // The helpless effect replaces the role effect only if that effect is showing.
                    // The water is hidden on the same condition.
                    if (img_RoleEffect.gameObject.activeSelf) {
                        img_RoleEffect.gameObject.SetActive(false);
                        img_RoleHelplessEffect.gameObject.SetActive(true);
                    }

                    if (img_Water.gameObject.activeSelf) {
                        img_Water.gameObject.SetActive(false);
                    }

                    img_RolePlay.gameObject.SetActive(false);
                    img_RoleHelpless.gameObject.SetActive(true);
                });
            // The achievement index depends on whether the white keeper was shown: 1 if not, 2 if
            // so.
            if (!img_WhiteGoalKeeper.gameObject.activeSelf) {
                GetAchieve(1);
            } else {
                GetAchieve(2);
            }
            Failed(delayTime: 1.5f);
        }
    }
}
