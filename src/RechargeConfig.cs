using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// Recharge pack table read from Resources/Config/RechargeConfig.
/// </summary>
public class RechargeConfig
{
    public static RechargeConfig instance;

    public List<RechargeData> rechargeDataList;

    public static void Load()
    {
        instance = JsonMapper.ToObject<RechargeConfig>(Resources.Load<TextAsset>("Config/RechargeConfig").text);
    }

    /// <summary>
    /// Returns a new list, so callers may sort it without touching the table.
    /// </summary>
    public List<RechargeData> GetRechargeByType(RechargeType rechargeType)
    {
        var list = new List<RechargeData>();
        for (int i = 0; i < rechargeDataList.Count; i++)
        {
            if (rechargeDataList[i].type == (int)rechargeType)
            {
                list.Add(rechargeDataList[i]);
            }
        }
        return list;
    }
}
