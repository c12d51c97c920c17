using System;
using UnityEngine;

/// <summary>
/// An item of the Items data file: its name, its type and its sprite (textures bundle, by name).
/// </summary>
public class ItemInfo
{
    public string m_ItemName;
    public ItemType m_ItemType;
    public Sprite m_Sprite;

    public ItemInfo(string[] data)
    {
        m_ItemName = data[0];
        m_ItemType = (ItemType)Enum.Parse(typeof(ItemType), data[1]);
        m_Sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, m_ItemName);
    }
}
