/*
 * Parses a Resources text table once per row type T and serves its rows by id. Instance creates
 * the controller on first use, and its constructor turns each line with at least two tab-separated
 * cells into a new T, skipping shorter lines such as blank ones. After that, Count, GetConfigByID
 * and GetText only read the dictionary.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 读取 Resources/Config/表名：每行一条，id 与内容以 tab 分隔
/// </summary>
public class ConfigTableController<T> where T : ConfigTableBase, new()
{
    private static ConfigTableController<T> _instance;
    public static ConfigTableController<T> Instance
    {
        get
        {
            if (_instance == null)
                _instance = new ConfigTableController<T>();
            return _instance;
        }
    }

    private Dictionary<string, T> _configs = new Dictionary<string, T>();

    private ConfigTableController()
    {
        TextAsset table = Resources.Load<TextAsset>("Config/" + typeof(T).Name);
        foreach (string line in table.text.Split('\n'))
        {
            string[] cells = line.TrimEnd('\r').Split('\t');
            if (cells.Length < 2)
                continue;
            T config = new T();
            config.id = cells[0];
            config.content = cells[1];
            // When an id appears twice, the later line's row replaces the earlier one.
            _configs[config.id] = config;
        }
    }

    public int Count
    {
        get { return _configs.Count; }
    }

    public T GetConfigByID(string id)
    {
        // An unknown id throws KeyNotFoundException, and GetText passes that on.
        return _configs[id];
    }

    public string GetText(string id)
    {
        return GetConfigByID(id).content;
    }
}

public class ConfigTableBase
{
    public string id;
    public string content;
}

public class ConfigTableTutorial : ConfigTableBase
{
}

public class ConfigTableLoveWords : ConfigTableBase
{
}
