/*
 * Wraps the outside services the game calls: rewarded and other ads, sharing, store purchases,
 * analytics events, and a per-second countdown. Callers reach it through the static instance set
 * in Awake, so a call made before this object wakes finds instance null. Share and Purchase report
 * back through callbacks. A successful share credits coins through RechargeProxy and saves through
 * StorageProxy.
 */
using System;
using System.Collections.Generic;
using cn.sharesdk.unity3d;
using PureMVC.Patterns;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;

/// <summary>
/// The game's one door to the outside services: rewarded videos (Unity Ads), banners and
/// interstitials (TJAP), share (ShareSDK), purchases (Unity IAP) and analytics (TalkingData).
/// </summary>
public class SDKManager : MonoBehaviour
{
    public static SDKManager instance;
    public enum ShareType
    {
        type1,
        type2
    }
    public delegate void OnCountdownDelegate(float seconds);
    public event OnCountdownDelegate onCountdownEvent;
    /// <summary>
    /// Seconds left before the next free-coin video; counts down one a second to 0.
    /// </summary>
    public float countdown = 0;
    public TDGAAccount account;
    private float m_tick = 0;

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        if (countdown <= 0)
        {
            return;
        }
        // m_tick keeps the remainder, so with frames of 0.4 s the third frame gives one tick and
        // carries 0.2 s. The event fires once per whole second with the new value, down to 0.
        m_tick += Time.deltaTime;
        if (m_tick >= 1)
        {
            m_tick -= 1;
            countdown--;
            if (onCountdownEvent != null)
            {
                onCountdownEvent(countdown);
            }
        }
    }

    public bool IsVideoReady()
    {
        return Advertisement.IsReady("rewardedVideo");
    }

    public void ShowRewardedAd(Action<string> callback)
    {
        ShowOptions options = new ShowOptions();
        // The caller gets a string rather than the ShowResult, and only a finished video gives
        // "success".
        options.resultCallback = (result) =>
        {
            switch (result)
            {
                case ShowResult.Finished:
                    callback("success");
                    break;
                case ShowResult.Skipped:
                    callback("skipped");
                    break;
                default:
                    callback("failed");
                    break;
            }
        };
        Advertisement.Show("rewardedVideo", options);
    }

    public void ShowBannerView()
    {
        TJAP.Instance.ShowBanner(new ADCallBack());
    }

    public void HideBannerView()
    {
        TJAP.Instance.CloseBanner();
    }

    public void ShowInterstitial()
    {
        // When no interstitial is ready, nothing is shown and no callback is made.
        if (TJAP.Instance.IsInsertReady())
        {
            TJAP.Instance.ShowInsert(new ADCallBack());
        }
    }

    /// <summary>
    /// A finished share pays GameConfig.shareMoney, at most shareMaxCount times a day.
    /// </summary>
    public void Share(ShareType type, LevelData levelData)
    {
        // The level text is used only for type1 with a level. levelData.index counts from zero, so
        // index 4 is shown as 5.
        string text = type == ShareType.type1 && levelData != null ? "第" + (levelData.index + 1) + "关难住我了，快来帮帮我！" : "一起来玩吧！";
        ShareSDK.Share(text, GameConfig.SHARE_URL, (success) =>
        {
            if (!success)
            {
                return;
            }
            StorageProxy storageProxy = Facade.Instance.RetrieveProxy("StorageProxy") as StorageProxy;
            GameSaveData saveData = storageProxy.gameSaveData;
            // Days are whole UTC days since 1970, so the daily count resets at UTC midnight: a
            // last share at 172799 is day 1, and one at 172800 is day 2.
            int today = (int)(DateTimeOffset.UtcNow.ToUnixTimeSeconds() / 86400);
            if (saveData.lastShareTimestamp / 86400 != today)
            {
                saveData.dayShareCount = 0;
            }
            if (saveData.dayShareCount < GameConfig.shareMaxCount)
            {
                saveData.dayShareCount++;
                saveData.lastShareTimestamp = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                RechargeProxy rechargeProxy = Facade.Instance.RetrieveProxy(RechargeProxy.P_NAME) as RechargeProxy;
                rechargeProxy.AddMoney(GameConfig.shareMoney);
                storageProxy.SaveGameData();
            }
        });
    }

    public void Purchase(RechargeData rechargeData, Action<bool> onResult)
    {
        // The product id joins channel, pack type and price, so type 2 at price 6 gives
        // CHANNEL_2_6, and two packs that share both map to one product.
        Store.Purchase(GameConfig.CHANNEL + "_" + rechargeData.type + "_" + rechargeData.price, onResult);
    }

    public void PlayerAction(string action, Dictionary<string, object> data)
    {
        TalkingDataGA.OnEvent(action, data);
    }

    public void ShowVersionView()
    {
        Debug.Log(GameConfig.VERSION + " " + GameConfig.CHANNEL + " " + GameConfig.platform);
    }
}
