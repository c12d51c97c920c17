using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Boots the game as the host does, in a fresh saved-data folder, and reads what it shows.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly string m_DataPath = Directory.CreateTempSubdirectory().FullName;
    readonly TextWriter m_Out = Console.Out;
    protected readonly StringWriter m_Log = new StringWriter();

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", m_DataPath);
        Console.SetOut(m_Log);
        Host.Boot();
    }

    public void Dispose()
    {
        Console.SetOut(m_Out);
        Directory.Delete(m_DataPath, true);
    }

    protected static void Wait(float seconds) => Host.Wait(seconds);

    protected static Window_Game Game => WindowManager.Instance.GetWindow<Window_Game>(WindowName.Window_Game);

    protected static Window_Bag Bag => WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);

    protected static Window_Result Result => WindowManager.Instance.GetWindow<Window_Result>(WindowName.Window_Result);

    protected static T OpenLevel<T>(int index) where T : LevelBase
    {
        Game.OpenLevel(index);
        return (T)Game.m_LevelNow;
    }

    /// <summary>
    /// Opens the level and ends it at once in a win.
    /// </summary>
    protected static void Win(int index = 3)
    {
        Game.OpenLevel(index);
        Game.m_LevelNow.Success();
        Wait(0.1f);
    }

    /// <summary>
    /// Gets the BagPop item and taps it, which opens its pop-up.
    /// </summary>
    protected static T OpenPop<T>() where T : PopBase
    {
        Bag.GetItem(typeof(T).Name, false);
        Bag.SelectItem(Slot(typeof(T).Name));
        return Game.OpenPop<T>(typeof(T).Name);
    }

    /// <summary>
    /// The bag's shown slot of that item, or null.
    /// </summary>
    protected static BagItem Slot(string itemName)
    {
        return Bag.m_ContentTrans.Cast<Transform>().SelectMany(t => t.GetComponents<BagItem>())
            .FirstOrDefault(item => item.gameObject.activeSelf && item.m_Info.m_ItemName == itemName);
    }

    protected static string Saved(string key) => GameDataManager.GetSerializeData(AppConst.GameGlobalFile, key, "");

    protected static bool Achieved(int level, int index) => Saved("Achieve" + level + "_" + index) == true.ToString();

    protected static bool Playing(SoundName name) =>
        GameManager.Instance.GetComponents<AudioSource>().Any(s => s.isPlaying && s.clip != null && s.clip.name == name.ToString());

    /// <summary>
    /// The result window shows nothing yet, or the panel of a win (1) or a failure (0).
    /// </summary>
    protected static int? Shown()
    {
        if (Result == null || !Result.gameObject.activeSelf) return null;
        if (Playing(SoundName.effect_success) && Result.m_FailSuccessGos[1].activeSelf) return 1;
        if (Playing(SoundName.effect_failed) && Result.m_FailSuccessGos[0].activeSelf) return 0;
        return -1;
    }

    /// <summary>
    /// The level ends in a win after the given seconds and not before, with achievement 0.
    /// </summary>
    protected static void AssertWin(int level, float seconds) => AssertResult(1, level, 0, seconds);

    /// <summary>
    /// The level fails after the given seconds and not before, with the given achievement (or none).
    /// </summary>
    protected static void AssertFail(int level, int? achieve, float seconds) => AssertResult(0, level, achieve, seconds);

    static void AssertResult(int panel, int level, int? achieve, float seconds)
    {
        Wait(seconds - 0.1f);
        Assert.Null(Shown());
        Wait(0.2f);
        Assert.Equal(panel, Shown());
        for (int i = 0; i < 3; i++)
        {
            Assert.Equal(i == achieve, Achieved(level, i));
        }
    }
}
