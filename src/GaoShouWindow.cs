/*
 * Shows the first GaoShou recharge entry with its price and coin amount, and hands that entry to
 * onBuyClickEvent listeners when BuyBtn is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sells the GaoShou coin pack.
/// </summary>
public class GaoShouWindow : NormalWindow
{
    private const string PATH = "UI/Window/GaoShou/";
    private const string NAME = "GaoShouWindow";
    public static string PB_PATH = PATH + NAME;

    public delegate void OnBuyClickDelegate(RechargeData rechargeData);
    public event OnBuyClickDelegate onBuyClickEvent;

    public Button BuyBtn;

    private RechargeData rechargeData;

    void Start()
    {
        Init();

        // The entry list for GaoShou must not be empty, or the index throws.
        rechargeData = RechargeConfig.instance.GetRechargeByType(RechargeType.GaoShou)[0];

        BuyBtn.onClick.AddListener(()=> {
            // With no listener attached, a click does nothing.
            if (onBuyClickEvent != null)
            {
                onBuyClickEvent(rechargeData);
            }
        });

        gameObject.transform.Find("DescLb").GetComponent<Text>().text = "只需" + rechargeData.price + "元立即获得";
        gameObject.transform.Find("JinBiPanel/NumLb").GetComponent<Text>().text = rechargeData.give + "";
    }
}
