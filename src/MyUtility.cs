using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// Phone helpers and the string conversions of the saved values; an empty string gives 0 or false.
/// </summary>
public static class MyUtility
{
    /// <summary>
    /// Vibrates the given number of times when the saved vibration setting is on.
    /// </summary>
    public static void Shake(int times)
    {
        if (GameDataManager.GetSerializeData(AppConst.GameGlobalFile, AppConst.KeyShake, true.ToString()).ToBool())
        {
            for (int i = 0; i < times; i++)
            {
                Handheld.Vibrate();
            }
        }
    }

    /// <summary>
    /// Hands the last screenshot to the phone's share sheet.
    /// </summary>
    public static void Share()
    {
        ShareSheet.Share(Path.Combine(Application.persistentDataPath, "ScreenShot.jpg"));
    }

    public static int ToInt(this string value)
    {
        return string.IsNullOrEmpty(value) ? 0 : int.Parse(value, CultureInfo.InvariantCulture);
    }

    public static float ToFloat(this string value)
    {
        return string.IsNullOrEmpty(value) ? 0 : float.Parse(value, CultureInfo.InvariantCulture);
    }

    public static bool ToBool(this string value)
    {
        return !string.IsNullOrEmpty(value) && bool.Parse(value);
    }
}
