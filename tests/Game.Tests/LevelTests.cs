/*
 * Plays the guide level L000000 through simulated clicks, drags and timed waits, and checks the
 * game's state through the proxies the facade holds. The covered cases are a win and its
 * first-clear payout, a retry, the return and next buttons, a rejected item, hint buying,
 * skipping, and the loss counter. EnterGuideLevel optionally starts the game, opens L000000 from
 * the chapter page and calls Try to pass the guide panel. Win calls PickUpLid to obtain item
 * B000001, then drags it from its slot onto Player. Each test begins from Play.Start, so money
 * starts at zero.
 */
using System.Linq;
using PureMVC.Patterns;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The level screen, with the guide level L000000 running through it.</summary>
public class LevelTests
{
    const string UI = "Canvas/MainUI(Clone)";
    const string Level = "L000000(Clone)";
    /// <summary>
    /// Item slots are found by appending the item id to this path, as in Slot + "B000001".
    /// </summary>
    const string Slot = UI + "/RightBar/ItemPanel/";
    const string Result = "Canvas/LevelResultWindow(Clone)";

    /// <summary>
    /// The proxy is looked up on every access, so a test always reads whichever proxy the facade
    /// holds at that moment.
    /// </summary>
    static RechargeProxy Recharge { get { return (RechargeProxy)Facade.Instance.RetrieveProxy(RechargeProxy.P_NAME); } }

    static ChapterProxy Chapter { get { return (ChapterProxy)Facade.Instance.RetrieveProxy(ChapterProxy.P_NAME); } }

    static BackpackProxy Backpack { get { return (BackpackProxy)Facade.Instance.RetrieveProxy(BackpackProxy.P_NAME); } }

    static void EnterGuideLevel(bool fromLogin = true)
    {
        // Pass false when the chapter screen is already showing, as after the result window's
        // return button.
        if (fromLogin)
        {
            Play.Start();
            Play.Click("Canvas/LoginView(Clone)/StartGame");
            // This frame is in addition to the one Play.Click runs, and it comes before the
            // chapter page is clicked.
            PlayerLoop.Frame();
        }
        Play.Click("Canvas/ChapterView(Clone)/ScrollView/Viewport/Content/Page_1/L000000");
        Play.Click("Canvas/LevelInfoWindow(Clone)/StartBtn");
        Try();
    }

    static void Try()
    {
        // Play.Click fails the test when the path has no active object, so the wait must last
        // until NewGuidePanel's TryBtn exists.
        PlayerLoop.Wait(3.5f);
        Play.Click(UI + "/NewGuidePanel(Clone)/TryBtn");
        PlayerLoop.Wait(1);
    }

    static void PickUpLid()
    {
        // Clicking mj opens the reward window, and clicking the window dismisses it, leaving
        // B000001 in its slot for Win to drag.
        Play.Click(Level + "/mj");
        Play.Click("Canvas/RewardWindow(Clone)");
        PlayerLoop.Frame();
    }

    static void Win()
    {
        PickUpLid();
        // Drag reports whether the drop landed, and the 4-second wait lets the win play out before
        // the result window is read.
        Assert.True(PlayerLoop.Drag(Play.Find(Slot + "B000001"), Play.Find(Level + "/Player")));
        PlayerLoop.Wait(4);
    }

    /// <summary>
    /// The hint and skip tests compare this count after each click, so a refused purchase shows up
    /// as one more alert.
    /// </summary>
    static int Alerts { get { return WindowManager.instance.windowList.OfType<AlertWindow>().Count(); } }

    [Fact]
    public void TheLidOnThePlayerWinsPaysTheFirstClearOnlyAndOpensTheNextLevel()
    {
        EnterGuideLevel();
        // L000001 starts closed, so the check at the end shows that the win opened it.
        Assert.False(Chapter.levelVODic["L000001"].isOpen);
        Win();
        // The lid is used up by the win: the backpack is empty and its slot is gone.
        Assert.Empty(Backpack.itemsDic);
        Assert.Null(GameObject.Find(Slot + "B000001"));
        Play.Find(Result + "/Win");
        Play.Find(Result + "/Reward");
        // On a fresh save the money goes from 0 to exactly one levelRewardMoney, and the top bar's
        // label shows the same number as text.
        Assert.Equal(GameConfig.levelRewardMoney, Recharge.money);
        Assert.Equal(GameConfig.levelRewardMoney + "", Play.Find(UI + "/TopBar/LeftPanel/JinBiBtn/MoneyLb").GetComponent<Text>().text);
        Assert.True(Chapter.levelVODic["L000001"].isOpen);

        // A lost level's retry button: the same level anew.
        PlayerLoop.Click(Play.Find(Result).transform.Find("BtnPanel/RetryBtn").gameObject);
        // The retry closes the result window, and the guide panel comes back, so Try is needed
        // again before the second win.
        PlayerLoop.Frame();
        Assert.Null(GameObject.Find(Result));
        Try();
        Win();
        // The repeat win pays nothing: money is still one reward, and the result window has no
        // Reward object.
        Assert.Equal(GameConfig.levelRewardMoney, Recharge.money);
        Assert.Null(GameObject.Find(Result + "/Reward"));

        Play.Click(Result + "/BtnPanel/ReturnBtn");
        Assert.Null(GameObject.Find(UI));
        Assert.Null(GameObject.Find(Level));
        // The return button removes MainUI and the level in the same click; one frame passes
        // before the chapter screen is used.
        PlayerLoop.Frame();
        EnterGuideLevel(false);
        Win();
        // The next button replaces L000000 with L000001.
        Play.Click(Result + "/BtnPanel/NextBtn");
        Assert.Null(GameObject.Find(Level));
        Play.Find("L000001(Clone)");
    }

    [Fact]
    public void AWrongItemGoesBackToTheBackpack()
    {
        EnterGuideLevel();
        // B001001 comes from L000001's item data, and the notification makes the item panel show
        // it as a slot.
        var item = new ItemVO(LevelConfig.instance.levelDataDic["L000001"].allItemDic["B001001"]);
        Backpack.AddItem(item);
        Facade.Instance.SendNotification("ON_ADD_ITEM_N", item);
        PlayerLoop.Drag(Play.Find(Slot + "B001001"), Play.Find(Level + "/Player"));
        PlayerLoop.Wait(3);
        // After the drop the item keeps its count of 1 and its slot, no B001001 object is left
        // under Canvas, and no result window opens.
        Assert.Equal(1, Backpack.itemsDic["B001001"].num);
        Play.Find(Slot + "B001001");
        Assert.Null(GameObject.Find("Canvas/B001001"));
        Assert.Null(GameObject.Find(Result));
    }

    [Fact]
    public void HintsAreBoughtInOrderWithEnoughCoins()
    {
        EnterGuideLevel();
        Play.Click(UI + "/TopBar/LeftPanel/TiShiBtn");
        const string Hint = "Canvas/LevelHintWindow(Clone)";
        Play.Click(Hint + "/MoneyBtn");
        Assert.Equal(1, Alerts);
        // This funds exactly the first two hint costs, so buying both leaves 0 money.
        Recharge.AddMoney(GameConfig.hintCostArr[0] + GameConfig.hintCostArr[1]);

        // Choosing hint 2 before hint 1 is refused with a second alert; buying in order (MoneyBtn,
        // TiShi2, MoneyBtn) then spends both costs.
        Play.Click(Hint + "/TiShi2");
        Assert.Equal(2, Alerts);
        Play.Click(Hint + "/MoneyBtn");
        Play.Click(Hint + "/TiShi2");
        Play.Click(Hint + "/MoneyBtn");
        // Hint 3 with no money left adds the third alert, and its hintArr entry stays 0.
        Play.Click(Hint + "/TiShi3");
        Play.Click(Hint + "/MoneyBtn");
        Assert.Equal(3, Alerts);
        Assert.Equal(0, Recharge.money);
        Assert.Equal(new[] { 1, 1, 0 }, Chapter.levelVODic["L000000"].hintArr);
        var storage = (StorageProxy)Facade.Instance.RetrieveProxy(StorageProxy.P_NAME);
        // The bought hints also reach the save data's record for L000000.
        Assert.Equal(new[] { 1, 1, 0 }, storage.gameSaveData.levelList.Find(levelSD => levelSD.id == "L000000").hintArr);
    }

    [Fact]
    public void SkippingCostsJumpLevelCost()
    {
        EnterGuideLevel();
        Play.Click(UI + "/TopBar/LeftPanel/TiaoGuoBtn");
        // With 0 money the skip only raises an alert, and the level stays on screen.
        Assert.Equal(1, Alerts);
        Play.Find(Level);

        // With jumpLevelCost + 5 the skip leaves exactly 5, finishes L000000 and loads L000001.
        Recharge.AddMoney(GameConfig.jumpLevelCost + 5);
        Play.Click(UI + "/TopBar/LeftPanel/TiaoGuoBtn");
        Assert.Equal(5, Recharge.money);
        Assert.True(Chapter.levelVODic["L000000"].isFinish);
        Assert.Null(GameObject.Find(Level));
        Play.Find("L000001(Clone)");
    }

    [Fact]
    public void TheLossThatReachesRewardGLCountUnlocksEveryHintOnce()
    {
        // Only the game is started; LevelResult is called directly without playing a level.
        Play.Start();
        var save = ((StorageProxy)Facade.Instance.RetrieveProxy(StorageProxy.P_NAME)).gameSaveData;
        // With lostCount = rewardGLCount - 2, the first loss returns {0,0} and unlocks nothing.
        // The second reaches rewardGLCount and returns {0,1}, sets every level's hintArr to
        // {1,1,1}, and closes the GongLue recharge. The third returns {0,0} and leaves lostCount
        // at rewardGLCount + 1.
        save.lostCount = GameConfig.rewardGLCount - 2;
        LevelVO levelVO = Chapter.levelVOList[1];
        Assert.Equal(new[] { 0, 0 }, Chapter.LevelResult(levelVO, false));
        Assert.Equal(0, levelVO.hintArr[2]);
        Assert.Equal(new[] { 0, 1 }, Chapter.LevelResult(levelVO, false));
        Assert.All(Chapter.levelVOList, vo => Assert.Equal(new[] { 1, 1, 1 }, vo.hintArr));
        Assert.False(Recharge.CanDoRecharge(RechargeType.GongLue));
        Assert.Equal(new[] { 0, 0 }, Chapter.LevelResult(levelVO, false));
        Assert.Equal(GameConfig.rewardGLCount + 1, save.lostCount);
    }
}
