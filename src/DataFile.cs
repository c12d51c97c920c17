/// <summary>
/// Holds a single member, Items, so its default value is Items.
/// </summary>
public enum DataFile
{
    Items,
}
