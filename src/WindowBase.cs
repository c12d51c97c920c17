using UnityEngine;

/// <summary>
/// A window under UIRoot: Init runs once when it is first loaded, OnOpen shows it and OnClose
/// hides it.
/// </summary>
public class WindowBase : MonoBehaviour
{
    /// <summary>
    /// The panels sized to the whole screen.
    /// </summary>
    public RectTransform[] m_FullScreenSizeTrans;

    public virtual void Init()
    {
    }

    public virtual void OnOpen()
    {
        gameObject.SetActive(true);
    }

    public virtual void OnClose()
    {
        gameObject.SetActive(false);
    }
}
