/// <summary>
/// Names five asset bundles, numbered 0 to 4 in declaration order.
/// </summary>
public enum AssetBundleNames
{
    gamedatas,
    textures,
    prefabs,
    sounds,
    others,
}
