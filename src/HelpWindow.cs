/*
 * Shows the price of the first GongLue recharge entry and hands that entry to onBuyClickEvent
 * listeners when BuyBtn is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sells the GongLue pack, which unlocks every hint.
/// </summary>
public class HelpWindow : NormalWindow
{
    private const string PATH = "UI/Window/Help/";
    private const string NAME = "HelpWindow";
    public static string PB_PATH = PATH + NAME;

    public delegate void OnBuyClickDelegate(RechargeData rechargeData);
    public event OnBuyClickDelegate onBuyClickEvent;

    public Button BuyBtn;

    private RechargeData rechargeData;

    void Start()
    {
        Init();

        // The entry list for GongLue must not be empty, or the index throws.
        rechargeData = RechargeConfig.instance.GetRechargeByType(RechargeType.GongLue)[0];

        // With no listener attached, a click does nothing.
        BuyBtn.onClick.AddListener(()=> {
            if (onBuyClickEvent != null)
            {
                onBuyClickEvent(rechargeData);
            }
        });

        gameObject.transform.Find("DescLb").GetComponent<Text>().text = "只需" + rechargeData.price + "元解锁全部提示";
    }
}
