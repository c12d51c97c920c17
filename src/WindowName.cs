/// <summary>
/// 窗口元素枚举
/// </summary>
public enum WindowName
{
    /// <summary>
    /// Numbering starts at 1, so Window_Store is 3, Window_Ending is 10, and 0 names none.
    /// </summary>
    Window_Game = 1,
    Window_Setting,
    Window_Store, // 商店
    Window_Result,
    Window_CW,
    Window_Bag,
    Window_Hint,
    Window_Achievement,
    Window_Pause,

    Window_Ending,
}
