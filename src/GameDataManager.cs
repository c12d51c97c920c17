using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// The game's data tables (gamedatas bundle, one row a line, tab-separated, key first) and its
/// saved values (one file per name in Application.persistentDataPath, written on each set).
/// </summary>
public static class GameDataManager
{
    static Dictionary<DataFile, Dictionary<string, string[]>> m_Datas = new Dictionary<DataFile, Dictionary<string, string[]>>();

    /// <summary>
    /// Reads every data file named by a DataFile member.
    /// </summary>
    public static void LoadData()
    {
        foreach (DataFile file in Enum.GetValues(typeof(DataFile)))
        {
            m_Datas[file] = LoadTable(file.ToString());
        }
    }

    /// <summary>
    /// The rows of a data file of the gamedatas bundle, by their first column.
    /// </summary>
    public static Dictionary<string, string[]> LoadTable(string fileName)
    {
        var rows = new Dictionary<string, string[]>();
        var text = AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.gamedatas, fileName).text;
        foreach (var line in text.Split('\n'))
        {
            var row = line.TrimEnd('\r').Split('\t');
            if (row[0].Length > 0) rows[row[0]] = row;
        }
        return rows;
    }

    public static string[] GetData(DataFile file, string key)
    {
        return m_Datas[file][key];
    }

    public static string GetSerializeData(string file, string key, string defaultValue)
    {
        string value;
        return ReadFile(file).TryGetValue(key, out value) ? value : defaultValue;
    }

    public static void SetSerializeData(string file, string key, string value)
    {
        var values = ReadFile(file);
        values[key] = value;
        File.WriteAllLines(Path.Combine(Application.persistentDataPath, file), values.Select(pair => pair.Key + "=" + pair.Value));
    }

    static Dictionary<string, string> ReadFile(string file)
    {
        var values = new Dictionary<string, string>();
        var path = Path.Combine(Application.persistentDataPath, file);
        if (File.Exists(path))
        {
            foreach (var line in File.ReadAllLines(path))
            {
                int split = line.IndexOf('=');
                if (split > 0) values[line.Substring(0, split)] = line.Substring(split + 1);
            }
        }
        return values;
    }
}
