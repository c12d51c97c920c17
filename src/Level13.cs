/*
 * Runs a kick level whose result depends on whether the pit image is fully opaque and whether
 * PouringWater has turned it to mire. PouringWater acts only on an opaque pit. It shows the mire,
 * removes the bucket item from the bag, sets the step counter to 3 and sets isMire. Play then
 * picks one of three outcomes: a physics-driven mud ball that leads to Success, a shot that hits
 * the keeper, or a bouncing shot when there is no pit. The last two end in Failed.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Level13 : LevelBase {
    private bool isMire;

    public Image img_Pit;
    public Image img_Mire;

    public Transform img_FlyingBall;
    public Image img_MudBall;
    public Image img_GoalKeeper;
    public Image img_GetBall;
    public Image img_BeHitDizzy;
    public Image img_Role;
    public Image img_RoleLaugh;
    public Image img_RoleHelpless;
    public Image img_RoleStand;
    public Image img_RolePlay;

    public void PouringWater() {
        // Alpha is compared exactly with 1, so a pit still fading in, say at 0.99, counts as
        // absent and pouring does nothing.
        if(img_Pit.color.a == 1) {
            m_StepNow = 3;
            img_Mire.gameObject.SetActive(true);
            m_WindowBag.DeleteItem("L13Bucket");
            isMire = true;
        }
    }

    public void Play() {
        SoundManager.Instance.PlayEffect(SoundName.effect_footBall, loop: false);

        img_Role.gameObject.SetActive(false);
        img_RolePlay.gameObject.SetActive(true);

        if(img_Pit.color.a == 1) {
            if (isMire) {
                DOTween.Sequence().AppendCallback(() => {
                    // The mud ball moves through its Rigidbody2D from a single AddForce of (25,
                    // 100), with no tween, so its path depends on the physics settings.
                    img_MudBall.gameObject.SetActive(true);
                    img_MudBall.GetComponent<Rigidbody2D>().AddForce(new Vector2(25, 100));
                }).AppendInterval(1).AppendCallback(() => {
                    SoundManager.Instance.PlayEffect(SoundName.effect_laugh, loop: false);
                    // The kicking pose is hidden by setting alpha to zero rather than deactivating
                    // it, so its GameObject stays active.
                    img_RolePlay.color = new Color(255, 255, 255, 0);
                    img_RoleLaugh.gameObject.SetActive(true);
                });
                GetAchieve(0);
                Success(delayTime: 3);
            } else {
                img_FlyingBall.gameObject.SetActive(true);
                // Timing: 0.3 + 0.2 seconds of flight puts the hit on the keeper at 0.5. A 0.1
                // move and a 0.5 interval then put the sigh at 1.1 seconds.
                DOTween.Sequence()
                    .AppendCallback(() => { img_FlyingBall.localRotation = Quaternion.Euler(0, 0, 30); })
                    .Append(img_FlyingBall.DOLocalMove(new Vector3(320, 380, 0), 0.3f))
                    .AppendCallback(() => { img_FlyingBall.localRotation = Quaternion.Euler(0, 0, -60); })
                    .Append(img_FlyingBall.DOLocalMove(new Vector3(575, 110, 0), 0.2f))
                    .AppendCallback(() => {
                        SoundManager.Instance.PlayEffect(SoundName.effect_beHitted, loop: false);
                        img_FlyingBall.localRotation = Quaternion.Euler(0, 0, -15);
                        img_GoalKeeper.gameObject.SetActive(false);
                        img_BeHitDizzy.gameObject.SetActive(true);
                    })
                    .Append(img_FlyingBall.DOLocalMove(new Vector3(645, 110, 0), 0.1f)).AppendInterval(0.5f).AppendCallback(() => {
                        SoundManager.Instance.PlayEffect(SoundName.effect_sigh, loop: false);
                        img_RolePlay.gameObject.SetActive(false);
                        img_RoleStand.gameObject.SetActive(true);
                    });
                GetAchieve(2);
                Failed(delayTime: 1.5f);
            }
        } else {
            // With no opaque pit, the ball takes the same 0.6-second bouncing route as in Level12
            // and Level14. It ends with the keeper's catch and a sigh one second later.
            img_FlyingBall.gameObject.SetActive(true);
            DOTween.Sequence()
                .Append(img_FlyingBall.DOLocalMove(new Vector3(560, 230, 0), 0.2f)).AppendCallback(() => { img_FlyingBall.localRotation = Quaternion.Euler(0, 0, 123); })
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
            GetAchieve(1);
            Failed(delayTime: 1.5f);
        }
    
    }
}
