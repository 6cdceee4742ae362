using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// Level table read from Resources/Config/LevelConfig; levelDataDic is keyed by level id.
/// </summary>
public class LevelConfig
{
    public static LevelConfig instance;

    public Dictionary<string, LevelData> levelDataDic;

    public static void Load()
    {
        instance = JsonMapper.ToObject<LevelConfig>(Resources.Load<TextAsset>("Config/LevelConfig").text);
    }
}
