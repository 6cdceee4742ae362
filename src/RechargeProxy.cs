using System;
using System.Collections.Generic;
using PureMVC.Patterns;

/// <summary>
/// The player's coins and the packs bought. XinShou, GaoShou and GongLue packs are sold once.
/// </summary>
public class RechargeProxy : Proxy
{
    public const string P_NAME = "RechargeProxy";
    public const string MONEY_CHANGE_N = "MONEY_CHANGE_N";
    public const string RECHARGE_SUCCESS_N = "RECHARGE_SUCCESS_N";
    public int money;
    public List<RechargeData> rechargeDataList = new List<RechargeData>();

    public RechargeProxy() : base(P_NAME)
    {
    }

    /// <summary>
    /// A negative value spends; the caller saves.
    /// </summary>
    public void AddMoney(int value)
    {
        money += value;
        SendNotification(MONEY_CHANGE_N, money);
    }

    public bool CanDoRecharge(RechargeType type)
    {
        if (type == RechargeType.XinShou || type == RechargeType.GaoShou || type == RechargeType.GongLue)
        {
            return !rechargeDataList.Exists(rechargeData => rechargeData.type == (int)type);
        }
        return true;
    }

    /// <summary>
    /// Buys the pack through the store; a paid pack gives its coins, and firstGive too the first
    /// time its type is bought; a paid GongLue pack unlocks every hint.
    /// </summary>
    public void Recharge(RechargeData rechargeData, Action<bool> onResult = null)
    {
        SDKManager.instance.Purchase(rechargeData, (paid) =>
        {
            if (paid)
            {
                bool isFirst = !rechargeDataList.Exists(data => data.type == rechargeData.type);
                rechargeDataList.Add(rechargeData);
                AddMoney(rechargeData.give + (isFirst ? rechargeData.firstGive : 0));
                if (rechargeData.type == (int)RechargeType.GongLue)
                {
                    // Unlocking every hint saves the game too.
                    (Facade.RetrieveProxy(ChapterProxy.P_NAME) as ChapterProxy).UnLockAllLevelHints();
                }
                else
                {
                    (Facade.RetrieveProxy(StorageProxy.P_NAME) as StorageProxy).SaveGameData();
                }
                SendNotification(RECHARGE_SUCCESS_N, rechargeData);
            }
            else
            {
                AlertWindow.Open("支付未完成");
            }
            if (onResult != null)
            {
                onResult(paid);
            }
        });
    }
}
