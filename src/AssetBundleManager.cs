/*
 * Loads typed assets from bundle files named after an AssetBundleNames member in the streaming
 * assets folder. Each opened bundle is kept in a dictionary, so later loads from the same bundle
 * reuse it. The single instance is made on first use.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Loads assets from the bundles under Application.streamingAssetsPath, opening each bundle once.
/// </summary>
public class AssetBundleManager
{
    static AssetBundleManager m_Instance;
    Dictionary<AssetBundleNames, AssetBundle> m_Bundles = new Dictionary<AssetBundleNames, AssetBundle>();

    public static AssetBundleManager Instance
    {
        get
        {
            if (m_Instance == null) m_Instance = new AssetBundleManager();
            return m_Instance;
        }
    }

    public T LoadAsset<T>(AssetBundleNames bundleName, string assetName) where T : Object
    {
        AssetBundle bundle;
        // If the file can't be opened, LoadFromFile returns null, and that null is stored under
        // the name.
        if (!m_Bundles.TryGetValue(bundleName, out bundle))
        {
            bundle = AssetBundle.LoadFromFile(Path.Combine(Application.streamingAssetsPath, bundleName.ToString()));
            m_Bundles.Add(bundleName, bundle);
        }
        return bundle.LoadAsset<T>(assetName);
    }
}
