/*
 * Plays the phone-and-card level, whose item uses each run an animation and decide the outcome.
 * `Init` publishes the level through a static `instance`. The item handlers read and animate parts
 * owned by `L2Phone.instance`: its card, its cut images and its broken, fire and ash overlays. The
 * knife handler branches on whether the broken-effect overlay is already visible: the first cut
 * only marks the card, and a second cut destroys it. The torch handler burns the card in either
 * state.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Level2 : LevelBase
{
    public Image img_BlackScreen;
    public Image img_PhoneOnDesk;
    public Image img_Explosion;
    public Image img_BrokenPhone;
    public Image img_Role;
    public Image img_Remorse;

    /// <summary>
    /// Assigned only in `Init`, so it is null until this level has been initialised.
    /// </summary>
    public static Level2 instance;
    public override void Init()
    {
        base.Init();
        instance = this;
    }

    public void ActiveBlackScreen()
    {
        // Timeline: black screen shown at 0 s, shrink and fade starting at 1 s, phone restored and
        // black screen hidden at 2 s, explosion at 2.5 s, broken phone at 3 s, remorse pose at 3.5
        // s.
        DOTween.Sequence()
            .AppendCallback(() =>
            {
                img_BlackScreen.gameObject.SetActive(true);
                m_WindowBag.DeleteItem("L2Phone");
            })
            .AppendInterval(1f)
            .AppendCallback(() =>
            {
                // Move and scale take 1 s, matching the interval that follows. The fade runs 1.5
                // s, so it is still running when the object is deactivated at the next step.
                img_BlackScreen.transform.DOLocalMove(new Vector3(280, 230, 0), 1f);
                img_BlackScreen.transform.DOScale(new Vector3(0.05f, 0.05f, 0.05f), 1f);
                img_BlackScreen.DOFade(0, 1.5f);
            })
            .AppendInterval(1f)
            .AppendCallback(() =>
            {
                img_PhoneOnDesk.color = new Color(255, 255, 255, 255);
                img_BlackScreen.gameObject.SetActive(false);
            })
            .AppendInterval(0.5f)
            .AppendCallback(() =>
            {
                img_Explosion.gameObject.SetActive(true);
                SoundManager.Instance.PlayEffect(SoundName.effect_phoneExplosion);
            }).AppendInterval(0.5f)
            .AppendCallback(() =>
            {
                img_PhoneOnDesk.gameObject.SetActive(false);
                img_BrokenPhone.gameObject.SetActive(true);
            })
            .AppendInterval(0.5f)
            .AppendCallback(() =>
            {
                img_Role.gameObject.SetActive(false);
                img_Remorse.gameObject.SetActive(true);
            });
    }

    public void OnDragKnife()
    {
        // A visible broken effect means the card has already been cut once, so this drag is the
        // second, destroying cut.
        if (L2Phone.instance.img_BrokenEffect.gameObject.activeSelf == true)
        {
            // The knife is removed only on the second cut, so after the first cut it stays in the
            // bag for reuse.
            m_WindowBag.DeleteItem("L2Knife");
            DOTween.Sequence()
                .AppendCallback(() =>
                {
                    SoundManager.Instance.PlayEffect(SoundName.effect_sword);
                    // The card's second child stops taking input while the cut plays. This branch
                    // never re-enables it, because the card is being destroyed.
                    L2Phone.instance.card.GetChild(1).GetComponent<Image>().raycastTarget = false;
                    L2Phone.instance.cutAnimation[1].DOFillAmount(1, 0.2f);
                })
                .AppendInterval(0.5f)
                .AppendCallback(() =>
                {
                    L2Phone.instance.cutAnimation[1].DOFade(0, 0.2f);
                    L2Phone.instance.cutAnimation[1].transform.DOScale(new Vector3(1, 1, 1), 0.2f);
                })
                .AppendInterval(0.2f)
                .AppendCallback(() =>
                {
                    SoundManager.Instance.PlayEffect(SoundName.effect_cardBroked);
                    L2Phone.instance.img_BrokenCard.gameObject.SetActive(true);

                    L2Phone.instance.card.GetComponent<Image>().DOFade(0, 1);
                    L2Phone.instance.img_BrokenEffect.DOFade(0, 1);
                    L2Phone.instance.img_BrokenCard.DOFade(1, 1);
                    L2Phone.instance.img_BrokenCard.transform.DOScale(new Vector3(0.8f, 0.9f, 1f), 1);

                })
                .AppendInterval(1)
                .Append(L2Phone.instance.img_BrokenCard.DOFade(0, 1));
            // Achievement and failure are triggered at call time, not when the sequence ends. The
            // 1 s delay lands before the 2.7 s animation finishes.
            GetAchieve(2);
            Failed(0, 0, 1f);
        }
        else
        {
            DOTween.Sequence()
                .AppendCallback(() =>
                {
                    SoundManager.Instance.PlayEffect(SoundName.effect_sword);
                    L2Phone.instance.card.GetChild(1).GetComponent<Image>().raycastTarget = false;
                    L2Phone.instance.btn_Draw.GetComponent<Image>().raycastTarget = false;
                    L2Phone.instance.cutAnimation[0].DOFillAmount(1, 0.2f);
                })
                .AppendInterval(0.5f)
                .AppendCallback(() =>
                {
                    L2Phone.instance.cutAnimation[0].DOFade(0, 0.2f);
                    L2Phone.instance.cutAnimation[0].transform.DOScale(new Vector3(1, 1, 1), 0.2f);
                })
                .AppendInterval(0.2f)
                .AppendCallback(() =>
                {
                    SoundManager.Instance.PlayEffect(SoundName.effect_cardBroked);
                    L2Phone.instance.img_BrokenEffect.gameObject.SetActive(true);
                    // Input is restored about 0.7 s in, once the first cut has shown its broken
                    // effect, so a second knife drag can follow.
                    L2Phone.instance.card.GetChild(1).GetComponent<Image>().raycastTarget = true;
                    L2Phone.instance.btn_Draw.GetComponent<Image>().raycastTarget = true;
                });
        }
    }

    public void OnDragTorches()
    {
        DOTween.Sequence()
            .AppendCallback(() =>
            {
                m_WindowBag.DeleteItem("L2Torches");
                SoundManager.Instance.PlayEffect(SoundName.effect_fire);
                L2Phone.instance.img_CardFire.gameObject.SetActive(true);
                L2Phone.instance.card.GetComponent<Image>().DOFade(0, 2);
                // The broken overlay fades only if a knife cut has already shown it. Otherwise it
                // stays inactive and is left alone.
                if (L2Phone.instance.img_BrokenEffect.gameObject.activeSelf == true)
                {
                    L2Phone.instance.img_BrokenEffect.DOFade(0, 2);
                }
                // Card fade-out and ash fade-in both run 2 s, so the ash replaces the card
                // smoothly while the fire is showing.
                L2Phone.instance.img_Ashes.DOFade(1, 2);
            }).AppendInterval(2f)
            .AppendCallback(() =>
            {
                L2Phone.instance.img_CardFire.gameObject.SetActive(false);
            });
        GetAchieve(1);
        Failed(0, 0, delayTime: 1.5f);
    }
}
