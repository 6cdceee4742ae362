using System.Collections.Generic;

/// <summary>
/// One level of the table. preLevelId "-1" means the level has no predecessor; allItemDic is keyed
/// by item id.
/// </summary>
public class LevelData
{
    public string id;
    public int index;
    public string type;
    public string preLevelId;
    public string[] hintTexts;
    public Dictionary<string, ItemData> allItemDic;
}
