using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scene object that holds the windows, the loading background and the click effect.
/// </summary>
public class UIRoot : MonoBehaviour
{
    static UIRoot m_Instance;

    /// <summary>
    /// Covers the UI while loading; it takes clicks while its raycastTarget is on.
    /// </summary>
    public Image m_LoadingBG;
    public Image m_ClickEffect;
    /// <summary>
    /// The screen's top offset (a notch), added to the panels placed from the top.
    /// </summary>
    public float m_UpPos;

    public static UIRoot Instance
    {
        get
        {
            if (m_Instance == null) m_Instance = GameObject.Find("UIRoot").GetComponent<UIRoot>();
            return m_Instance;
        }
    }

    /// <summary>
    /// Pops the click effect up at the pointer.
    /// </summary>
    public void ShowClickEffect()
    {
        m_ClickEffect.rectTransform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        m_ClickEffect.transform.localScale = Vector3.zero;
        m_ClickEffect.transform.DOScale(1, 0.2f);
    }

    /// <summary>
    /// Takes a screenshot; the file is written at the end of the frame, so the callback runs a
    /// frame later.
    /// </summary>
    public void CaptureShare(Action callback)
    {
        ScreenCapture.CaptureScreenshot("ScreenShot.jpg");
        CoroutineManager.Instance.DelayFrame(callback);
    }
}
