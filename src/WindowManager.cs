using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads each window's prefab under UIRoot once, by its WindowName, and opens it.
/// </summary>
public class WindowManager : MonoBehaviour
{
    static WindowManager m_Instance;
    Dictionary<WindowName, WindowBase> m_Windows = new Dictionary<WindowName, WindowBase>();

    public static WindowManager Instance
    {
        get
        {
            if (m_Instance == null) m_Instance = GameManager.Instance.gameObject.AddComponent<WindowManager>();
            return m_Instance;
        }
    }

    public T OpenWindow<T>(WindowName name) where T : WindowBase
    {
        WindowBase window;
        if (!m_Windows.TryGetValue(name, out window))
        {
            var prefab = AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, name.ToString());
            window = Instantiate(prefab, UIRoot.Instance.transform).GetComponent<T>();
            m_Windows.Add(name, window);
            window.Init();
        }
        window.OnOpen();
        return (T)window;
    }

    /// <summary>
    /// The window if it has been loaded, else null.
    /// </summary>
    public T GetWindow<T>(WindowName name) where T : WindowBase
    {
        WindowBase window;
        m_Windows.TryGetValue(name, out window);
        return (T)window;
    }
}
