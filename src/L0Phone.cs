/*
 * Drives a phone-screen popup in which the player moves between a desk, a settings panel with an
 * overclock switch, and a card-draw app that offers a single or a ten-card draw. Most button
 * handlers play a click sound, swap which panel image is active and write a step number to
 * m_LevelNow. The overclock toggle stores its state in isOverClockOpen, which both draw handlers
 * read when clicked to choose between a longer melting-card sequence with Success, or an immediate
 * Failed. Each draw locks both draw buttons and builds a DOTween sequence whose timed tweens and
 * callbacks play the animation.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class L0Phone : PopBase
{
    /// <summary>
    /// Changed only by OnButtonOverClockingClick; its value at the moment a draw button is clicked
    /// decides that draw's result.
    /// </summary>
    private bool isOverClockOpen=false;

    /// <summary>
    /// Card shown by the single draw; the ten-card draw hides it.
    /// </summary>
    public Transform oneCard;
    /// <summary>
    /// Parent of the ten cards; each child needs at least four children of its own, because the
    /// overclocked ten draw uses GetChild(0) to GetChild(3).
    /// </summary>
    public Transform tenCard;

    public Button btn_Setting;
    public Button btn_App;
    public Button btn_One;
    public Button btn_Ten;
    public Button btn_Back;
    public Button btn_OverClocking;
    public Button btn_Home;

    public Image img_Phone;
    public Image img_PhoneDesk;
    public Image img_SettingBG;
    public Image img_DrawCardBG;
    public Image img_OverlockOpen;
    public Image img_Fire;
    public Image img_PhoneHot;
    public Image img_Melting1;
    public Image img_Melting2;
    public Image img_Melting3;
    public Text txt_DrawResult1;
    public Text txt_DrawResult2;
    public Transform txt_Notice;

    public override void Init()
    {
        base.Init();
        btn_Setting.onClick.AddListener(OnButtonSetingClick);
        btn_App.onClick.AddListener(OnButtonAppClick);
        btn_Back.onClick.AddListener(OnButtonBackClick);
        btn_OverClocking.onClick.AddListener(OnButtonOverClockingClick);
        btn_One.onClick.AddListener(OnButtonOneClick);
        btn_Ten.onClick.AddListener(OnButtonTenClick);
        btn_Home.onClick.AddListener(OnButtonHomeClick);
    }

    /// <summary>
    /// Returns to the desk by hiding both app panels; it leaves the step number and the overclock
    /// state unchanged.
    /// </summary>
    public void OnButtonHomeClick()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_mouseClick);
        img_PhoneDesk.gameObject.SetActive(true);
        img_SettingBG.gameObject.SetActive(false);
        img_DrawCardBG.gameObject.SetActive(false);
    }

    public void OnButtonSetingClick()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_mouseClick);
        img_PhoneDesk.gameObject.SetActive(false);
        img_SettingBG.gameObject.SetActive(true);
        m_LevelNow.m_StepNow = 1;
    }
    public void OnButtonAppClick()
    {
        m_LevelNow.m_StepNow = 4;
        SoundManager.Instance.PlayEffect(SoundName.effect_mouseClick);
        img_PhoneDesk.gameObject.SetActive(false);
        img_DrawCardBG.gameObject.SetActive(true);
    }
    public void OnButtonBackClick()
    {
        m_LevelNow.m_StepNow = 3;
        SoundManager.Instance.PlayEffect(SoundName.effect_mouseClick);
        img_PhoneDesk.gameObject.SetActive(true);
        img_SettingBG.gameObject.SetActive(false);
    }
    public void OnButtonOverClockingClick()
    {
        m_LevelNow.m_StepNow = 2;
        SoundManager.Instance.PlayEffect(SoundName.effect_mouseClick);
        // Each click flips the state; only switching it on shows the notice and the hot-phone
        // image.
        if (!isOverClockOpen)
        {
            img_OverlockOpen.gameObject.SetActive(true);
            Sequence s = DOTween.Sequence();
            isOverClockOpen = true;
            img_PhoneHot.gameObject.SetActive(true);
            // The notice grows to full size at 0 s and shrinks back at 1 s, so it stays visible
            // for about a second.
            s.Insert(0,txt_Notice.DOScale(1, 0.1f));
            s.Insert(1,txt_Notice.DOScale(0, 0.1f));
        }
        else
        {
            img_OverlockOpen.gameObject.SetActive(false);
            isOverClockOpen = false;
            img_PhoneHot.gameObject.SetActive(false);
        }
    }

    public void OnButtonOneClick()
    {
        m_LevelNow.m_StepNow = 5;
        SoundManager.Instance.PlayEffect(SoundName.effect_clickDraw, 2f);
        // Turning off raycasts on both draw buttons allows only one draw; nothing in this class
        // turns them back on.
        btn_One.GetComponent<Image>().raycastTarget = false;
        btn_Ten.GetComponent<Image>().raycastTarget = false;
        tenCard.gameObject.SetActive(false);
        Sequence s = DOTween.Sequence();
        // The card slides to x = 0 over 0.5 s. The shake is started from a callback rather than
        // added to the sequence, so its 2 s runs from 0.5 s to 2.5 s, where the flip below begins.
        s.Append(oneCard.DOLocalMoveX(0, 0.5f));
        s.AppendCallback(() =>
        {
            oneCard.DOShakePosition(2, 20, 300, 90);
            SoundManager.Instance.PlayEffect(SoundName.effect_cardShake);
        });
        s.InsertCallback(2.5f, () =>
        {
            // Flip: the card collapses to zero width from 2.5 s to 3 s. At 3 s the sprite is
            // swapped while the card is invisible, and it widens back by 3.5 s.
            oneCard.DOScaleX(0, 0.5f);
            SoundManager.Instance.PlayEffect(SoundName.effect_drawCard);
        });
        s.InsertCallback(3, () =>
        {
            oneCard.GetComponent<Image>().sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, "ssrCard");
            oneCard.DOScaleX(1, 0.5f);
            txt_DrawResult1.text = LanguageManager.Instance.GetLanguage("445");
            txt_DrawResult1.gameObject.SetActive(true);
        });
        // Overclocked timeline: fire appears at 4 s. The three melting images fade in from 4.5 s
        // to 5 s and fade out at 5 s, 6 s and 7 s. The sprite becomes rCard at 6 s. At 8 s the
        // second result text replaces the first and the effects stop.
        if (isOverClockOpen)
        {
            s.Insert(4.5f, img_Melting1.DOFade(1, 0.5f));
            s.Insert(4.5f, img_Melting2.DOFade(1, 0.5f));
            s.Insert(4.5f, img_Melting3.DOFade(1, 0.5f));
            s.Insert(5, img_Melting1.DOFade(0, 0.5f));
            s.Insert(6, img_Melting2.DOFade(0, 0.5f));
            s.Insert(7, img_Melting3.DOFade(0, 0.5f));
            s.InsertCallback(4, () =>
            {
                img_Fire.gameObject.SetActive(true);
                SoundManager.Instance.PlayEffect(SoundName.effect_fire, true);
            }).AppendInterval(1).InsertCallback(6, () =>
            {
                oneCard.GetComponent<Image>().sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, "rCard");
            }).InsertCallback(8, () =>
            {
                txt_DrawResult2.text = LanguageManager.Instance.GetLanguage("446");
                txt_DrawResult1.gameObject.SetActive(false);
                txt_DrawResult2.gameObject.SetActive(true);
                // Stops the fire sound started at 4 s.
                SoundManager.Instance.StopEffectLoop();
                img_Fire.gameObject.SetActive(false);
                img_PhoneHot.gameObject.SetActive(false);
            });
            // The achievement and the level result are reported at once on click, while the
            // sequence is only starting; the third Success argument is the only value that differs
            // from Failed's.
            m_LevelNow.GetAchieve(0);
            m_LevelNow.Success(1, 1, 9.5f);
        }
        else
        {
            // A draw without overclock fails straight away; the single draw reports achievement 1
            // and the ten draw reports achievement 2.
            m_LevelNow.GetAchieve(1);
            m_LevelNow.Failed(0, 0, 3);
        }

    }

    public void OnButtonTenClick()
    {
        m_LevelNow.m_StepNow = 5;
        SoundManager.Instance.PlayEffect(SoundName.effect_clickDraw, 2f);
        // Grid origin for the first card; x moves right by 90 for each card.
        int x = -180;
        int y = 105;
        btn_One.GetComponent<Image>().raycastTarget = false;
        btn_Ten.GetComponent<Image>().raycastTarget = false;
        oneCard.gameObject.SetActive(false);
        Sequence s = DOTween.Sequence();
        s.Append(tenCard.DOLocalMoveX(0, 0.5f));
        // Lays the cards out in two rows of five. Cards 0 to 4 go to x = -180, -90, 0, 90, 180 at
        // y = 105. After i == 4, x resets to -180 and y to -50, so cards 5 to 9 repeat those x
        // values on the lower row.
        for (int i = 0; i < tenCard.childCount; i++)
        {
            s.Insert(0, tenCard.GetChild(i).DOLocalMove(new Vector3(x, y, 0), 1f));
            // Each card shrinks to 0.4 × 0.3 while it moves, over the same 0 to 1 s.
            s.Insert(0, tenCard.GetChild(i).DOScale(new Vector3(0.4f, 0.3f, 1f), 1f));
            x += 90;
            if (i == 4)
            {
                x = -180;
                y = -50;
            }
        }

        for (int i = 0; i < tenCard.childCount; i++)
        {
            // Every card collapses to zero width from 1.5 s to 2 s and widens to 0.3 from 2 s to
            // 2.5 s. The sprite swap at 2 s is hidden inside this flip.
            s.Insert(1.5f, tenCard.GetChild(i).DOScaleX(0, 0.5f));
            s.Insert(2, tenCard.GetChild(i).DOScaleX(0.3f, 0.5f));
        }
        s.InsertCallback(1.5f, () =>
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_drawCard);
        });
        s.InsertCallback(2, () =>
        {
            for (int i = 0; i < tenCard.childCount; i++)
            {
                tenCard.GetChild(i).GetComponent<Image>().sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, "ssrCard");
            }
            txt_DrawResult1.text = LanguageManager.Instance.GetLanguage("447");
            txt_DrawResult1.gameObject.SetActive(true);
        });
        if (isOverClockOpen)
        {
            // At 2.5 s each card's fourth child is shown and its first three child images are set
            // to full alpha, so the fades below start from opaque.
            s.InsertCallback(2.5f, () =>
            {
                for (int i = 0; i < tenCard.childCount; i++)
                {
                    tenCard.GetChild(i).GetChild(3).gameObject.SetActive(true);
                    tenCard.GetChild(i).GetChild(0).GetComponent<Image>().color = new Color(255, 255, 255, 1);
                    tenCard.GetChild(i).GetChild(1).GetComponent<Image>().color = new Color(255, 255, 255, 1);
                    tenCard.GetChild(i).GetChild(2).GetComponent<Image>().color = new Color(255, 255, 255, 1);
                }
                SoundManager.Instance.PlayEffect(SoundName.effect_fire, true);
            }).InsertCallback(5.5f, () =>
            {
                for (int i = 0; i < tenCard.childCount; i++)
                {
                    tenCard.GetChild(i).GetComponent<Image>().sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, "rCard");
                }
            }).InsertCallback(7, () =>
            {
                txt_DrawResult2.text = LanguageManager.Instance.GetLanguage("448");
                txt_DrawResult1.gameObject.SetActive(false);
                txt_DrawResult2.gameObject.SetActive(true);
                SoundManager.Instance.StopEffectLoop();
                for (int i = 0; i < tenCard.childCount; i++)
                {
                    tenCard.GetChild(i).GetChild(3).gameObject.SetActive(false);
                }
                img_PhoneHot.gameObject.SetActive(false);
            });
            // The overlays fade out in reverse order, each over 1 s: child 2 at 3.5 s, child 1 at
            // 4.5 s, child 0 at 5.5 s. The swap to rCard also happens at 5.5 s.
            for (int i = 0; i < tenCard.childCount; i++)
            {
                s.Insert(3.5f, tenCard.GetChild(i).GetChild(2).GetComponent<Image>().DOFade(0, 1));
                s.Insert(4.5f, tenCard.GetChild(i).GetChild(1).GetComponent<Image>().DOFade(0, 1));
                s.Insert(5.5f, tenCard.GetChild(i).GetChild(0).GetComponent<Image>().DOFade(0, 1));
            }
            m_LevelNow.GetAchieve(0);
            m_LevelNow.Success(1, 1, 8.5f);
        }
        else
        {
            m_LevelNow.GetAchieve(2);
            m_LevelNow.Failed(0, 0, 3);
        }

    }

}
