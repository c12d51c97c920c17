/// <summary>
/// The hint window that the result window opens.
/// </summary>
public class Window_Hint : WindowBase
{
}
