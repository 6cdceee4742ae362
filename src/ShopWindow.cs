/*
 * Builds one goods entry for each RechargeType.Shop recharge item, in ascending sortIndex order,
 * and forwards purchases through onBuyClickEvent. Its ad button is a ShenMiButton that
 * SDKManager's countdown event keeps up to date while the window exists. The button's state
 * decides whether a click raises onADClickEvent, shows an alert or does nothing, and the share
 * button calls SDKManager.Share directly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Component;

public class ShopWindow : NormalWindow
{
    private const string PATH = "UI/Shop/";
    private const string NAME = "ShopWindow";
    public static string PB_PATH = PATH + NAME;

    public delegate void OnBuyClickDelegate(RechargeData rechargeData);
    public event OnBuyClickDelegate onBuyClickEvent;

    public delegate void OnADClickDelegate();
    public event OnADClickDelegate onADClickEvent;

    public Button ShareBtn;
    public Button ADBtn;

    void Start()
    {
        Init();

        List<RechargeData> shopRechargeData = RechargeConfig.instance.GetRechargeByType(RechargeType.Shop);

        if (shopRechargeData.Count > 0)
        {
            // Equal sortIndex values land in no fixed order.
            shopRechargeData.Sort((a, b) => {
                if (a.sortIndex > b.sortIndex)
                {
                    return 1;
                }
                return a.sortIndex < b.sortIndex ? -1 : 0;
            });

            // Goods are instantiated in list order, so their order under GoodsPanel follows the
            // sort.
            for (int i = 0; i < shopRechargeData.Count; i++)
            {
                CreateGoods(shopRechargeData[i]);
            }
        }

        ADBtn.onClick.AddListener(() =>{
            // Only "normal" raises onADClickEvent and "no_fill" shows an alert; in "wait", while
            // the countdown runs, the click is ignored.
            if (ADBtn.GetComponent<ShenMiButton>().state == "no_fill")
            {
                AlertWindow.Open("小视频正在准备，供应商延迟，请稍后重试");
            }else if(ADBtn.GetComponent<ShenMiButton>().state == "normal")
            {
                onADClickEvent();
            }
        });

        ShareBtn.onClick.AddListener(() => {
            SDKManager.instance.Share(SDKManager.ShareType.type2, null);
        });

        SDKManager.instance.onCountdownEvent += SDKManager_instance_onCountdownEvent;

        // Subscribing alone would leave the button stale until the next countdown event, so the
        // current countdown is pushed to it once right away.
        SDKManager_instance_onCountdownEvent(SDKManager.instance.countdown);
    }

    private void SDKManager_instance_onCountdownEvent(float seconds)
    {
        ADBtn.GetComponent<ShenMiButton>().UpdateView(seconds);
    }

    private void OnDestroy()
    {
        // Without this, SDKManager.instance would keep a delegate to this window and call
        // UpdateView on a destroyed button.
        SDKManager.instance.onCountdownEvent -= SDKManager_instance_onCountdownEvent;
    }

    private void OnBuyBtnClick(RechargeData rechargeData)
    {
        if (onBuyClickEvent != null)
        {
            onBuyClickEvent(rechargeData);
        }
    }

    /// <summary>
    /// 创建商品栏元素
    /// </summary>
    private void CreateGoods(RechargeData rechargeData)
    {
        GameObject goods = GameManager.instance.Instantiate(Resources.Load<GameObject>("UI/Shop/Goods"), gameObject.transform.Find("GoodsPanel"));
        goods.SetActive(true);

        // Each closure captures its own rechargeData parameter, so every BuyBtn reports its own
        // item.
        goods.transform.Find("BuyBtn").GetComponent<Button>().onClick.AddListener(() => {
            OnBuyBtnClick(rechargeData);
        });

        goods.transform.Find("Bg").GetComponent<Image>().sprite = Resources.Load<Sprite>(rechargeData.iconPath);
        // Resizes the background to the loaded sprite's pixel size, so icons of different sizes
        // keep their proportions.
        goods.transform.Find("Bg").GetComponent<Image>().SetNativeSize();
        goods.transform.Find("Detail/PriceLb").GetComponent<Text>().text = rechargeData.price + "";
        goods.transform.Find("Detail/GiveLb").GetComponent<Text>().text = rechargeData.give + "";
    }
}
