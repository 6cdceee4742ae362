/*
 * Drives one level screen inside the PureMVC facade. OnRegister builds MainUI, the level prefab
 * and its BaseLogic, then registers a BackpackViewMediator. HandleNotification passes item drops
 * to the BaseLogic and uses an item up only when the logic returns true. It also shows the result
 * window together with one offer from a rotating sequence. The buttons spend or add money through
 * RechargeProxy and save through StorageProxy. Leaving, retrying and moving on each send
 * EXIT_LEVEL_VIEW_N before the next enter notification; LevelCommand removes this mediator on that
 * exit, so OnRemove tears the level down first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// Makes the level screen: MainUI under Canvas, the level's prefab in world space at the origin
/// with its logic component (the BaseLogic class named by the level id) and the backpack. Answers
/// MainUI's buttons, the dropped items and the result window.
/// </summary>
public class LevelViewMediator : Mediator
{
    public const string MEDIATOR_NAME = "LevelViewMediator";
    /// <summary>
    /// Sent by BaseLogic.ShowResultWindow; body {bool result, string content, int gold}.
    /// </summary>
    public const string SHOW_RESULT_WINDOW_N = "SHOW_RESULT_WINDOW_N";

    private LevelVO levelVO;
    private MainUI mainUI;
    private BaseLogic baseLogic;
    private LevelHintWindow hintWindow;
    private ChapterProxy chapterProxy;
    private RechargeProxy rechargeProxy;
    private StorageProxy storageProxy;
    private BackpackProxy backpackProxy;

    public LevelViewMediator(LevelVO levelVO) : base(MEDIATOR_NAME)
    {
        this.levelVO = levelVO;
    }

    /// <summary>
    /// The proxies are fetched first because UpdateMoneyView and UpdateBuyBtn read rechargeProxy.
    /// </summary>
    public override void OnRegister()
    {
        chapterProxy = Facade.RetrieveProxy(ChapterProxy.P_NAME) as ChapterProxy;
        rechargeProxy = Facade.RetrieveProxy(RechargeProxy.P_NAME) as RechargeProxy;
        storageProxy = Facade.RetrieveProxy(StorageProxy.P_NAME) as StorageProxy;
        backpackProxy = Facade.RetrieveProxy(BackpackProxy.P_NAME) as BackpackProxy;

        mainUI = GameManager.instance.Instantiate(Resources.Load<GameObject>("UI/Level/MainUI/MainUI"), DisplayManager.canvas.transform).GetComponent<MainUI>();
        ViewComponent = mainUI;
        mainUI.onBtnClickEvent += OnBtnClick;
        mainUI.UpdateMoneyView(rechargeProxy.money);
        UpdateBuyBtn();

        GameObject level = GameManager.instance.Instantiate(Resources.Load<GameObject>("Level/" + levelVO.id + "/" + levelVO.id));
        // The component type is resolved from a class whose name equals the level id, so the id
        // "L000021" finds the L000021 component on the prefab.
        baseLogic = level.GetComponent(Type.GetType(levelVO.id)) as BaseLogic;
        // These fields are assigned after Instantiate, so code that runs during instantiation,
        // such as Awake, sees them unset.
        baseLogic.levelData = levelVO.levelData;
        baseLogic.m_mainUI = mainUI;

        // OnRemove removes this mediator again by its name.
        Facade.RegisterMediator(new BackpackViewMediator(mainUI.itemPanel));
    }

    public override IList<string> ListNotificationInterests()
    {
        var list = new List<string>();
        list.Add(BackpackViewMediator.ON_ITEM_DRAG_ENDED);
        list.Add(BackpackViewMediator.ON_ITEM_REWARD_N);
        list.Add(RechargeProxy.MONEY_CHANGE_N);
        list.Add(RechargeProxy.RECHARGE_SUCCESS_N);
        list.Add(SHOW_RESULT_WINDOW_N);
        return list;
    }

    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case BackpackViewMediator.ON_ITEM_DRAG_ENDED:
                // The body is an object array: [0] is the list of colliders hit, and [1] is the
                // dragged GameObject.
                object[] dragBody = notification.Body as object[];
                GameObject dragTarget = dragBody[1] as GameObject;
                // The ItemVO is taken before the logic runs, and this same object goes to UseItem
                // and ON_USE_ITEM_N.
                ItemVO itemVO = dragTarget.GetComponent<UIDragItem>().itemVO;
                if (baseLogic.OnItemDragEnded(dragBody[0] as List<GameObject>, dragTarget))
                {
                    backpackProxy.UseItem(itemVO);
                    SendNotification("ON_USE_ITEM_N", itemVO);
                }
                else
                {
                    SendNotification("ON_NO_USE_ITEM_N");
                }
                break;
            case BackpackViewMediator.ON_ITEM_REWARD_N:
                baseLogic.OnItemReward(notification.Body as ItemVO);
                break;
            case RechargeProxy.MONEY_CHANGE_N:
                mainUI.UpdateMoneyView((int)notification.Body);
                break;
            case RechargeProxy.RECHARGE_SUCCESS_N:
                UpdateBuyBtn();
                break;
            case SHOW_RESULT_WINDOW_N:
                object[] resultBody = notification.Body as object[];
                // The window's fields come from the body, in the order {result, content, gold},
                // plus this level's data.
                LevelResultWindow resultWindow = BaseWindow.Open<LevelResultWindow>(LevelResultWindow.PB_PATH);
                resultWindow.result = (bool)resultBody[0];
                resultWindow.content = (string)resultBody[1];
                resultWindow.levelData = levelVO.levelData;
                resultWindow.ShowReward((int)resultBody[2]);
                resultWindow.OnBtnClickEvent += OnResultBtnClick;
                // The offer opens after the result window is set up, so it appears over it.
                ShowSequenceOffer();
                break;
        }
    }

    /// <summary>
    /// Shows each pack button while its pack can still be bought.
    /// </summary>
    void UpdateBuyBtn()
    {
        foreach (RechargeData rechargeData in RechargeConfig.instance.rechargeDataList)
        {
            // Each configured pack gets its button shown or hidden according to CanDoRecharge.
            mainUI.ShowBuyBtn(rechargeData, rechargeProxy.CanDoRecharge((RechargeType)rechargeData.type));
        }
    }

    void OnBtnClick(string btnName)
    {
        switch (btnName)
        {
            case "TiShiBtn":
                hintWindow = BaseWindow.Open<LevelHintWindow>(LevelHintWindow.PB_PATH);
                hintWindow.levelVO = levelVO;
                hintWindow.onBtnClickEvent += (name, index) =>
                {
                    if (name == "MoneyBtn")
                    {
                        BuyHint(index);
                    }
                    else if (name == "HelpBtn")
                    {
                        OpenHelpWindow();
                    }
                };
                break;
            case "TiaoGuoBtn":
                // Money equal to the cost is enough and leaves 0. The level is marked finished and
                // saved before moving on.
                if (rechargeProxy.money < GameConfig.jumpLevelCost)
                {
                    AlertWindow.Open("金币不足");
                    return;
                }
                rechargeProxy.AddMoney(-GameConfig.jumpLevelCost);
                levelVO.isFinish = true;
                storageProxy.SaveGameData();
                EnterNextLevel();
                break;
            case "JinBiBtn":
                OpenShopWindow();
                break;
            case "GaoShouBtn":
                OpenGaoShouWindow();
                break;
            case "HelpBtn":
                OpenHelpWindow();
                break;
            case "ShenMiBtn":
                // Only the "no_fill" and "normal" states react; any other state ignores the click.
                string state = mainUI.ShenMiBtn.GetComponent<ShenMiButton>().state;
                if (state == "no_fill")
                {
                    AlertWindow.Open("小视频正在准备，供应商延迟，请稍后重试");
                }
                else if (state == "normal")
                {
                    PlayFreeCoinVideo();
                }
                break;
            case "SettingBtn":
                SettingWindow settingWindow = BaseWindow.Open<SettingWindow>(SettingWindow.PB_PATH);
                settingWindow.onBtnClickEvent += (name) =>
                {
                    if (name == "BackBtn")
                    {
                        // Exit is sent first, so this level is torn down before the chapter screen
                        // opens.
                        SendNotification(LevelCommand.EXIT_LEVEL_VIEW_N);
                        SendNotification(ChapterCommand.ENTER_CHAPTER_VIEW_N, levelVO);
                    }
                };
                break;
        }
    }

    /// <summary>
    /// The hint window lets only the first locked hint be chosen, so hints are bought in order.
    /// </summary>
    void BuyHint(int index)
    {
        // The index selects both the price in hintCostArr and the slot in hintArr. Setting the
        // slot to 1 marks that hint bought, and it is saved before the window is redrawn.
        int cost = GameConfig.hintCostArr[index];
        if (rechargeProxy.money < cost)
        {
            AlertWindow.Open("金币不足");
            return;
        }
        rechargeProxy.AddMoney(-cost);
        levelVO.hintArr[index] = 1;
        storageProxy.SaveGameData();
        hintWindow.UpdateView(levelVO);
    }

    void OnResultBtnClick(string status)
    {
        switch (status)
        {
            case "next":
                EnterNextLevel();
                break;
            case "retry":
                // Retry re-enters with the same LevelVO, so a new mediator builds a fresh copy of
                // the level.
                SendNotification(LevelCommand.EXIT_LEVEL_VIEW_N);
                SendNotification(LevelCommand.ENTER_LEVEL_VIEW_N, levelVO);
                break;
            case "return":
                SendNotification(LevelCommand.EXIT_LEVEL_VIEW_N);
                SendNotification(ChapterCommand.ENTER_CHAPTER_VIEW_N, levelVO);
                break;
        }
    }

    /// <summary>
    /// After the last level the chapter screen opens instead.
    /// </summary>
    void EnterNextLevel()
    {
        // The index is taken before exit. With 10 levels and this one at index 9, 10 is not below
        // 10, so the chapter screen opens. A LevelVO missing from the list gives -1, which leads
        // to the first level.
        int index = chapterProxy.levelVOList.IndexOf(levelVO);
        SendNotification(LevelCommand.EXIT_LEVEL_VIEW_N);
        if (index + 1 < chapterProxy.levelVOList.Count)
        {
            SendNotification(LevelCommand.ENTER_LEVEL_VIEW_N, chapterProxy.levelVOList[index + 1]);
        }
        else
        {
            SendNotification(ChapterCommand.ENTER_CHAPTER_VIEW_N, levelVO);
        }
    }

    /// <summary>
    /// The next offer of GameConfig.showSequence, shown over the result window; pack windows only
    /// while their pack can be bought.
    /// </summary>
    void ShowSequenceOffer()
    {
        // The modulo wraps the counter. With 5 offers and an index of 7, entry 2 is chosen. The
        // counter advances even when a pack check shows nothing.
        string offer = GameConfig.showSequence[chapterProxy.showSequenceIndex % GameConfig.showSequence.Length];
        chapterProxy.showSequenceIndex++;
        switch (offer)
        {
            case "AD":
                SDKManager.instance.ShowInterstitial();
                break;
            case "BC":
                OpenShopWindow();
                break;
            case "GL":
                if (rechargeProxy.CanDoRecharge(RechargeType.GongLue))
                {
                    OpenHelpWindow();
                }
                break;
            case "XS":
                if (rechargeProxy.CanDoRecharge(RechargeType.XinShou))
                {
                    XinShouWindow xinShouWindow = BaseWindow.Open<XinShouWindow>(XinShouWindow.PB_PATH);
                    xinShouWindow.onBuyClickEvent += (rechargeData) =>
                    {
                        // The window closes only if payment succeeds.
                        rechargeProxy.Recharge(rechargeData, (paid) => { if (paid) xinShouWindow.OnClose(); });
                    };
                }
                break;
            case "GS":
                if (rechargeProxy.CanDoRecharge(RechargeType.GaoShou))
                {
                    OpenGaoShouWindow();
                }
                break;
        }
    }

    void OpenShopWindow()
    {
        // Buying here passes no callback, so the shop stays open after a purchase. Its ad button
        // runs the same video flow as ShenMiBtn.
        ShopWindow shopWindow = BaseWindow.Open<ShopWindow>(ShopWindow.PB_PATH);
        shopWindow.onBuyClickEvent += (rechargeData) =>
        {
            rechargeProxy.Recharge(rechargeData);
        };
        shopWindow.onADClickEvent += PlayFreeCoinVideo;
    }

    /// <summary>
    /// A paid GongLue pack has unlocked every hint, so the open hint window shows them.
    /// </summary>
    void OpenHelpWindow()
    {
        HelpWindow helpWindow = BaseWindow.Open<HelpWindow>(HelpWindow.PB_PATH);
        helpWindow.onBuyClickEvent += (rechargeData) =>
        {
            rechargeProxy.Recharge(rechargeData, (paid) =>
            {
                if (paid)
                {
                    // hintWindow is set only by TiShiBtn, so it is null until the hint window has
                    // been opened.
                    if (hintWindow != null)
                    {
                        hintWindow.UpdateView(levelVO);
                    }
                    helpWindow.OnClose();
                }
            });
        };
    }

    void OpenGaoShouWindow()
    {
        GaoShouWindow gaoShouWindow = BaseWindow.Open<GaoShouWindow>(GaoShouWindow.PB_PATH);
        gaoShouWindow.onBuyClickEvent += (rechargeData) =>
        {
            rechargeProxy.Recharge(rechargeData, (paid) => { if (paid) gaoShouWindow.OnClose(); });
        };
    }

    /// <summary>
    /// Money is added and saved only when the window raises its ad-shown event. Opening the window
    /// alone grants nothing.
    /// </summary>
    void PlayFreeCoinVideo()
    {
        ShenMiWindow shenMiWindow = BaseWindow.Open<ShenMiWindow>(ShenMiWindow.PB_PATH);
        shenMiWindow.type = "Video";
        shenMiWindow.playType = "mfjb";
        shenMiWindow.onAdSuccessShownEvent += () =>
        {
            rechargeProxy.AddMoney(GameConfig.rewardedVideoMoney);
            storageProxy.SaveGameData();
        };
    }

    /// <summary>
    /// Everything of the level goes: backpack, items, open windows, tips, the level and MainUI.
    /// </summary>
    public override void OnRemove()
    {
        // The backpack mediator goes first, then its items are cleared.
        Facade.RemoveMediator(BackpackViewMediator.MEDIATOR_NAME);
        backpackProxy.itemsDic.Clear();
        // The loop walks a copy of windowList, so it does not rely on the list staying the same
        // while windows are disposed.
        foreach (BaseWindow window in WindowManager.instance.windowList.ToArray())
        {
            window.Dispose();
        }
        ToolTip.Instance.RemoveAllTipsByLevel();
        // Destroying the level's root takes its BaseLogic and stage objects with it; MainUI goes
        // last.
        UnityEngine.Object.Destroy(baseLogic.gameObject);
        UnityEngine.Object.Destroy(mainUI.gameObject);
    }
}
