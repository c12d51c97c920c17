/// <summary>
/// Three endings, numbered 0 to 2; the default value is None.
/// </summary>
public enum PlayFrameEndType
{
    None,
    Disable,
    Destroy
}
