/*
 * Runs a shooting level where a saucer follows a DOTweenPath and a plate can take its place.
 * SetPlate followed by CanFire pauses the saucer path, plays the plate path and opens the fire
 * window 0.8 seconds later. ClickFire uses two flags to pick one of four outcomes: isFortified,
 * set by IsFortified, and isPlate, set by CanFire. Only an unfortified shot at the plate reaches
 * Success; the other three call Failed. PlateComplete clears the plate flags and resumes the
 * saucer.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Level11 : LevelBase {
    /// <summary>
    /// Set only by the delayed callback in CanFire. Each shot and RestartDoPath clear it, so a
    /// click in between does nothing.
    /// </summary>
    private bool canFire;
    private bool isFortified;

    private bool isSetPlate;
    private bool isPlate;
    public DOTweenPath plate;

    public Image Saucer;
    public Image img_Fire;
    public Image img_BigFire;
    public Image img_EatDessert;
    public Image img_CoachWatch;
    public Image img_CoachCompliment;
    public Image img_Plate;
    public Image img_PlateMachine;
    /// <summary>
    /// Shows the dessert image for one second, then hides it through a one-step sequence callback.
    /// </summary>
    public void InActiveEatDessert() {
        img_EatDessert.gameObject.SetActive(true);
        DOTween.Sequence().InsertCallback(1, () => { img_EatDessert.gameObject.SetActive(false); });
    }

    public void SetPlate() {
        isSetPlate = true;
        img_Plate.gameObject.SetActive(true);
        // Scale and fade both start at time 0 and last one second, so the plate shrinks and fades
        // together. The machine image appears only when both end.
        DOTween.Sequence().Insert(0, img_Plate.transform.DOScale(0, 1)).Insert(0, img_Plate.DOFade(0, 1)).InsertCallback(1, () => {
            img_PlateMachine.gameObject.SetActive(true);
        });
    }

    public void ClickFire() {
        if (canFire) {
            // Cleared first so a second click cannot replay the shot until CanFire opens the
            // window again.
            canFire = false;

            img_CoachWatch.gameObject.SetActive(true);
            if (img_EatDessert.gameObject.activeSelf) {
                img_EatDessert.gameObject.SetActive(false);
            }

            var sequence = DOTween.Sequence();

            // A fortified shot plays the big gun effect, shows the coach compliment at one second
            // and ends in Failed, with or without the plate.
            if (isFortified) {
                SoundManager.Instance.PlayEffect(SoundName.effect_bigGun, loop: false);
                img_BigFire.gameObject.SetActive(true);
                sequence.InsertCallback(0.1f, () => { img_BigFire.gameObject.SetActive(false); }).InsertCallback(1, () => {
                    img_CoachWatch.gameObject.SetActive(false);
                    img_CoachCompliment.gameObject.SetActive(true);
                });

                if (isPlate) {
                    plate.DOPause();
                    plate.GetComponent<Animator>().SetBool("isPlate", true);
                    GetAchieve(2);
                    Failed(delayTime: 1);
                } else {
                    Saucer.GetComponent<DOTweenPath>().DOPause();
                    Saucer.GetComponent<Animator>().SetBool("isFire", true);
                    GetAchieve(1);
                    Failed(delayTime: 1);
                }
            } else {
                SoundManager.Instance.PlayEffect(SoundName.effect_gun, loop: false);
                img_Fire.gameObject.SetActive(true);
                sequence.InsertCallback(0.1f, () => { img_Fire.gameObject.SetActive(false); });

                if (isPlate) {
                    SoundManager.Instance.PlayEffect(SoundName.effect_plateBeFired, loop: false);
                    // The saucer path is killed here rather than paused as in the other branches,
                    // and the level reports Success after 1.5.
                    Saucer.GetComponent<DOTweenPath>().DOKill();
                    sequence.InsertCallback(1, () => {
                        img_CoachWatch.gameObject.SetActive(true);
                        img_CoachWatch.transform.GetChild(0).gameObject.SetActive(true);
                    });
                    GetAchieve(0);
                    Success(delayTime: 1.5f);
                } else {
                    Saucer.GetComponent<DOTweenPath>().DOPause();
                    Saucer.GetComponent<Animator>().SetBool("isFire", true);
                    sequence.InsertCallback(1, () => {
                        img_CoachWatch.gameObject.SetActive(false);
                        img_CoachCompliment.gameObject.SetActive(true);
                    });
                    GetAchieve(1);
                    Failed(delayTime: 1);
                }
            }
        }
    }
    public void IsFortified() {
        isFortified = true;
    }
    public void RestartDoPath() {
        canFire = false;
        Saucer.GetComponent<DOTweenPath>().DORestart();
    }
    /// <summary>
    /// The saucer is paused and the plate started only if SetPlate ran first. In every case the
    /// fire window opens 0.8 seconds after this call.
    /// </summary>
    public void CanFire() {
        if (isSetPlate) {
            Saucer.GetComponent<DOTweenPath>().DOPause();
            plate.DOPlay();
            isPlate = true;
            img_PlateMachine.gameObject.SetActive(false);
        }
        DOTween.Sequence().InsertCallback(0.8f, () => { canFire = true; });
    }

    public void PlateComplete() {
        isSetPlate = false;
        isPlate = false;
        Saucer.GetComponent<DOTweenPath>().DOPlay();
    }

    public override void TimeFinish() {
        // Killing the saucer tween before the base handler stops it moving once time runs out.
        Saucer.GetComponent<DOTweenPath>().DOKill();
        base.TimeFinish();
    }
}
