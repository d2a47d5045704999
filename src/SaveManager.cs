using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// 关卡存档，以Json存于PlayerPrefs
/// </summary>
public class SaveManager : Sigleton<SaveManager>
{
    private const string save_key = "levelInfo";
    private const int level_count = 8;

    /// <summary>
    /// Saves every level uncleared (stars -1) when nothing is saved yet.
    /// </summary>
    public void Init()
    {
        if (PlayerPrefs.HasKey(save_key)) return;
        var list = new List<LevelInfo>();
        for (var i = 0; i < level_count; i++)
        {
            list.Add(new LevelInfo { index = i, stars = -1 });
        }
        Write(list);
    }

    public List<LevelInfo> Load()
    {
        return PlayerPrefs.HasKey(save_key)
            ? JsonConvert.DeserializeObject<List<LevelInfo>>(PlayerPrefs.GetString(save_key))
            : new List<LevelInfo>();
    }

    /// <summary>
    /// Keeps the best stars of the level.
    /// </summary>
    public void Save(int index, int stars)
    {
        Init();
        var list = Load();
        list[index].stars = Math.Max(list[index].stars, stars);
        Write(list);
    }

    private static void Write(List<LevelInfo> list)
    {
        PlayerPrefs.SetString(save_key, JsonConvert.SerializeObject(list));
    }
}
