/*
 * Builds the chapter screen when the mediator is registered, filling it from ChapterProxy and
 * RechargeProxy and hooking its events. A level choice starts only open levels, a watched video
 * adds coins and saves at once, and each button opens its own window. The GongLue and GaoShou
 * purchases change the view only when the recharge reports it as paid. Money changes made later
 * reach the view through MONEY_CHANGE_N, and removing the mediator destroys the view.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// Makes the chapter screen under Canvas, on the page of the level it is entered with, and answers
/// its level choice, free-coin video and buttons.
/// </summary>
public class ChapterViewMediator : Mediator
{
    public const string MEDIATOR_NAME = "ChapterViewMediator";

    /// <summary>
    /// When this is null, the view stays on its default page.
    /// </summary>
    private LevelVO m_enterVO;
    private ChapterProxy chapterProxy;
    private RechargeProxy rechargeProxy;

    public ChapterViewMediator(LevelVO enterVO) : base(MEDIATOR_NAME)
    {
        m_enterVO = enterVO;
    }

    public ChapterView chapterView
    {
        get { return ViewComponent as ChapterView; }
    }

    public override void OnRegister()
    {
        chapterProxy = Facade.RetrieveProxy(ChapterProxy.P_NAME) as ChapterProxy;
        rechargeProxy = Facade.RetrieveProxy(RechargeProxy.P_NAME) as RechargeProxy;
        GameObject go = GameManager.instance.Instantiate(Resources.Load<GameObject>("UI/Chapter/ChapterView"), DisplayManager.canvas.transform);
        ViewComponent = go.GetComponent<ChapterView>();
        chapterView.levelVOList = chapterProxy.levelVOList;
        chapterView.guideLevelVO = chapterProxy.guideLevelVO;
        // These values are copied once at registration, and later money updates arrive through
        // HandleNotification.
        chapterView.money = rechargeProxy.money;
        chapterView.isGaoShouCanRecharge = rechargeProxy.CanDoRecharge(RechargeType.GaoShou);
        chapterView.isGongLueCanRecharge = rechargeProxy.CanDoRecharge(RechargeType.GongLue);
        chapterView.onLevelChooseEvent += StartLevel;
        chapterView.onAdSuccessShownEvent += () =>
        {
            rechargeProxy.AddMoney(GameConfig.rewardedVideoMoney);
            StorageProxy storageProxy = Facade.RetrieveProxy(StorageProxy.P_NAME) as StorageProxy;
            storageProxy.SaveGameData();
        };
        chapterView.onBtnClickEvent += OnBtnClick;
        if (m_enterVO != null)
        {
            // The coroutine runs on the view's MonoBehaviour, so destroying the view in OnRemove
            // also stops it.
            chapterView.StartCoroutine(ShowEnterPage());
        }
    }

    /// <summary>
    /// The pages are made in the view's Start, so the page is turned a frame later.
    /// </summary>
    IEnumerator ShowEnterPage()
    {
        yield return null;
        chapterView.UpdatePageStaticToView(m_enterVO.id);
    }

    void StartLevel(LevelVO levelVO)
    {
        // The chapter screen is exited before the level is entered. A closed level only opens an
        // alert and stays on this screen.
        if (levelVO.isOpen)
        {
            SendNotification(ChapterCommand.EXIT_CHAPTER_VIEW_N);
            SendNotification(LevelCommand.ENTER_LEVEL_VIEW_N, levelVO);
        }
        else
        {
            AlertWindow.Open("请先通过上一关");
        }
    }

    void OnBtnClick(string btnName)
    {
        switch (btnName)
        {
            case "JinBiBtn":
                ShopWindow shopWindow = BaseWindow.Open<ShopWindow>(ShopWindow.PB_PATH);
                // Shop purchases pass no callback, so nothing here reacts to their result.
                shopWindow.onBuyClickEvent += (rechargeData) =>
                {
                    rechargeProxy.Recharge(rechargeData);
                };
                shopWindow.onADClickEvent += () =>
                {
                    chapterView.OpenADWindow();
                };
                break;
            case "HelpBtn":
                // The window is kept on the view so the paid callback can close it. An unpaid
                // result leaves it open.
                chapterView.helpWindow = BaseWindow.Open<HelpWindow>(HelpWindow.PB_PATH);
                chapterView.helpWindow.onBuyClickEvent += (rechargeData) =>
                {
                    rechargeProxy.Recharge(rechargeData, (paid) =>
                    {
                        if (paid)
                        {
                            chapterView.ShowGongLue(false);
                            chapterView.helpWindow.OnClose();
                        }
                    });
                };
                break;
            case "GaoShouBtn":
                chapterView.gaoShouWindow = BaseWindow.Open<GaoShouWindow>(GaoShouWindow.PB_PATH);
                chapterView.gaoShouWindow.onBuyClickEvent += (rechargeData) =>
                {
                    rechargeProxy.Recharge(rechargeData, (paid) =>
                    {
                        if (paid)
                        {
                            chapterView.ShowGaoShou(false);
                            chapterView.gaoShouWindow.OnClose();
                        }
                    });
                };
                break;
            case "JsjsBtn":
                BaseWindow.Open<GuysWindow>(GuysWindow.PB_PATH);
                break;
            case "XsjcBtn":
                // The guide level goes through StartLevel, so it is also checked for isOpen.
                StartLevel(chapterProxy.guideLevelVO);
                break;
        }
    }

    public override IList<string> ListNotificationInterests()
    {
        var list = new List<string>();
        list.Add(RechargeProxy.MONEY_CHANGE_N);
        return list;
    }

    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case RechargeProxy.MONEY_CHANGE_N:
                // The notification body must be a boxed int, or the cast throws.
                chapterView.UpdateMoneyView((int)notification.Body);
                break;
        }
    }

    public override void OnRemove()
    {
        Object.Destroy(chapterView.gameObject);
    }
}
