using UnityEngine;

/// <summary>
/// A window under UIRoot: Init runs once when it is first loaded, OnOpen shows it on top and
/// OnClose hides it.
/// </summary>
public class WindowBase : MonoBehaviour
{
    /// <summary>
    /// The panels sized to the whole screen.
    /// </summary>
    public RectTransform[] m_FullScreenSizeTrans;

    public virtual void Init()
    {
        for (int i = 0; i < m_FullScreenSizeTrans.Length; i++)
        {
            m_FullScreenSizeTrans[i].sizeDelta = new Vector2(Screen.width, Screen.height);
        }
    }

    public virtual void OnOpen()
    {
        gameObject.SetActive(true);
        transform.SetAsLastSibling();
    }

    public virtual void OnClose()
    {
        gameObject.SetActive(false);
    }
}
