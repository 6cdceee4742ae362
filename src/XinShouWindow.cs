/*
 * Offer window for the first RechargeType.XinShou recharge item: Start fills the price label and
 * two coin labels from that item, and the buy button passes it to any onBuyClickEvent subscribers.
 */
using UnityEngine;
using UnityEngine.UI;

public class XinShouWindow : NormalWindow
{
    private const string PATH = "UI/Window/XinShou/";
    private const string NAME = "XinShouWindow";
    public static string PB_PATH = PATH + NAME;

    public delegate void OnBuyClickDelegate(RechargeData rechargeData);
    public event OnBuyClickDelegate onBuyClickEvent;

    public Button BuyBtn;

    private RechargeData rechargeData;

    void Start()
    {
        Init();

        // At least one XinShou entry is required; indexing an empty list throws, and Start stops
        // before the button and labels are set up.
        rechargeData = RechargeConfig.instance.GetRechargeByType(RechargeType.XinShou)[0];

        BuyBtn.onClick.AddListener(()=> {
            if (onBuyClickEvent != null)
            {
                onBuyClickEvent(rechargeData);
            }
        });

        gameObject.transform.Find("DescLb1").GetComponent<Text>().text = "只需" + rechargeData.price + "元立即获得";
        gameObject.transform.Find("JinBiPanel1/NumLb").GetComponent<Text>().text = rechargeData.give + "";
        // firstGive goes in the second panel, while give goes in the first.
        gameObject.transform.Find("JinBiPanel2/NumLb").GetComponent<Text>().text = rechargeData.firstGive + "";
    }
}
