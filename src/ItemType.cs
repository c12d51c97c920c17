/// <summary>
/// Two item kinds: Normal is 0 and the default, and BagPop is 1.
/// </summary>
public enum ItemType
{
    Normal,
    BagPop
}
