/*
 * Tests of the chapter screen that drive it by clicks and frames, then read the proxies held by
 * the PureMVC Facade and which objects are active. Each test begins with EnterChapter, which calls
 * Play.Start, clicks StartGame on the login view and runs one frame, returning the RechargeProxy
 * for money checks. Time-based steps such as page turns and cooldowns are covered by
 * PlayerLoop.Wait, which runs whole 1/30 s frames. Money and purchase checks depend on
 * UnityEngine.Purchasing.Store.paid, false until a test sets it.
 */
using System.Collections.Generic;
using System.Linq;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The chapter screen: pages, level start, the free-coin video and the packs.</summary>
public class ChapterTests
{
    /// <summary>
    /// Scene paths used by the clicks and lookups, with the scroll content holding the Page_N
    /// objects.
    /// </summary>
    const string View = "Canvas/ChapterView(Clone)";
    const string Content = View + "/ScrollView/Viewport/Content";

    /// <summary>Records the levels sent to ENTER_LEVEL_VIEW_N.</summary>
    class LevelSpy : Mediator
    {
        /// <summary>
        /// Registered as a mediator, it records the body of each ENTER_LEVEL_VIEW_N notification; a
        /// body that is not a LevelVO would throw on the cast in HandleNotification.
        /// </summary>
        public List<LevelVO> levels = new List<LevelVO>();
        public LevelSpy() : base("LevelSpy") { }
        public override IList<string> ListNotificationInterests() { return new[] { "ENTER_LEVEL_VIEW_N" }; }
        public override void HandleNotification(INotification n) { levels.Add((LevelVO)n.Body); }
    }

    static RechargeProxy EnterChapter()
    {
        Play.Start();
        Play.Click("Canvas/LoginView(Clone)/StartGame");
        // One frame so the objects shown by the click get Awake and Start before a test uses them.
        PlayerLoop.Frame();
        return (RechargeProxy)Facade.Instance.RetrieveProxy(RechargeProxy.P_NAME);
    }

    /// <summary>
    /// Relies on GameObject.Find, as in Unity, finding only active objects, so a hidden arrow or
    /// window counts as absent.
    /// </summary>
    static bool Active(string path) { return GameObject.Find(path) != null; }

    [Fact]
    public void ListsLevelsInPagesOfSixAndTheArrowsTurnThem()
    {
        EnterChapter();
        // Thirteen levels split into pages of six: Page_1 and Page_2 hold 6 each and Page_3 the 1
        // left over.
        Assert.Equal(new[] { 6, 6, 1 }, new[] { 1, 2, 3 }.Select(i => Play.Find(Content + "/Page_" + i).transform.childCount));
        Assert.False(Active(View + "/LBtn"));

        Play.Click(View + "/Rbtn");
        // One second is 30 frames, enough for the page move to finish before the content position
        // is read.
        PlayerLoop.Wait(1);
        // Page 2 sits at x = -1500 by these asserts, and turning back from page 3 lands on the
        // same value below, so each page step is 1500 units.
        Assert.Equal(-1500, ((RectTransform)Play.Find(Content).transform).anchoredPosition.x);
        Assert.True(Active(View + "/PagePoint/Point_2/On"));
        Play.Click(View + "/Rbtn");
        PlayerLoop.Wait(1);
        // On the last page the right arrow is hidden.
        Assert.False(Active(View + "/Rbtn"));
        Play.Click(View + "/LBtn");
        PlayerLoop.Wait(1);
        Assert.Equal(-1500, ((RectTransform)Play.Find(Content).transform).anchoredPosition.x);
        Assert.True(Active(View + "/Rbtn"));

        // Back from the last page's level the screen opens on that page, and the left arrow turns back.
        Play.Enter<L000024>();
        Play.Click("Canvas/MainUI(Clone)/RightBar/SettingBtn");
        Play.Click("Canvas/SettingWindow(Clone)/BackBtn");
        // One frame after Back so the rebuilt chapter view has run Start before its page points
        // are checked.
        PlayerLoop.Frame();
        Assert.True(Play.Find(View + "/PagePoint/Point_3/On").activeSelf);
        Assert.True(Active(View + "/LBtn"));
    }

    [Fact]
    public void AnOpenLevelStartsAndALockedOneDoesNot()
    {
        EnterChapter();
        var spy = new LevelSpy();
        Facade.Instance.RegisterMediator(spy);

        // L000001 is still locked because L000000 has not been passed, so Start only raises the
        // alert and sends no notification.
        Play.Click(Content + "/Page_1/L000001");
        Play.Click("Canvas/LevelInfoWindow(Clone)/StartBtn");
        Assert.Empty(spy.levels);
        Assert.Equal("请先通过上一关", Play.Find("Canvas/AlertWindow(Clone)/MsgLb").GetComponent<Text>().text);
        Play.Click("Canvas/AlertWindow(Clone)/CloseBtn");
        Play.Click("Canvas/LevelInfoWindow(Clone)/CloseBtn");
        // Fifteen frames pass so that whatever the two closes set going, by tween or queued
        // destroy, is finished before the next click.
        PlayerLoop.Wait(0.5f);

        Play.Click(Content + "/Page_1/L000000");
        Play.Click("Canvas/LevelInfoWindow(Clone)/StartBtn");
        // Assert.Single shows that exactly one notification went out, for the open level; the
        // locked attempt added nothing.
        Assert.Equal("L000000", Assert.Single(spy.levels).id);
        Assert.False(Active(View));
        Assert.False(Active("Canvas/LevelInfoWindow(Clone)"));
        Assert.True(Active("L000000(Clone)"));
    }

    [Fact]
    public void TheFreeCoinVideoPaysOnceAndWaitsForTheCooldown()
    {
        var recharge = EnterChapter();
        var button = Play.Find(View + "/ShenMiBtn").GetComponent<ShenMiButton>();
        Play.Click(View + "/ShenMiBtn");
        // The second click comes while the button is in its wait state, so the money asserted
        // below is a single reward.
        Play.Click(View + "/ShenMiBtn");
        Assert.Equal(GameConfig.rewardedVideoMoney, recharge.money);
        Assert.Equal(GameConfig.rewardedVideoMoney + "", Play.Find(View + "/JinBiBtn/MoneyLb").GetComponent<Text>().text);
        Assert.Equal("wait", button.state);

        // The shop's ad button plays the same video and waits with it.
        Play.Click(View + "/JinBiBtn");
        // During the cooldown the shop's ad button pays nothing, so money still equals one reward.
        Play.Click("Canvas/ShopWindow(Clone)/ADBtn");
        Assert.Equal(GameConfig.rewardedVideoMoney, recharge.money);

        // Running countdownTime seconds of frames brings the button back to normal, and the next
        // ad click pays a second reward and restarts the wait.
        PlayerLoop.Wait(GameConfig.countdownTime);
        Assert.Equal("normal", button.state);
        Play.Click("Canvas/ShopWindow(Clone)/ADBtn");
        Assert.Equal(2 * GameConfig.rewardedVideoMoney, recharge.money);
        Assert.Equal("wait", button.state);
    }

    [Fact]
    public void AnUnpaidPackLeavesMoneyAndPacksAndAPaidGongLueUnlocksTheHints()
    {
        var recharge = EnterChapter();
        var chapter = (ChapterProxy)Facade.Instance.RetrieveProxy(ChapterProxy.P_NAME);
        Play.Click(View + "/JinBiBtn");
        // With Store.paid false, both the pack purchase and the help purchase are answered unpaid,
        // leaving money, records and hints unchanged.
        Play.Click("Canvas/ShopWindow(Clone)/GoodsPanel/Goods(Clone)/BuyBtn");
        Play.Click("Canvas/ShopWindow(Clone)/CloseBtn");
        Play.Click(View + "/HelpBtn");
        Play.Click("Canvas/HelpWindow(Clone)/BuyBtn");
        Assert.Equal(0, recharge.money);
        Assert.Empty(recharge.rechargeDataList);
        Assert.All(chapter.levelVOList, levelVO => Assert.Equal(new[] { 0, 0, 0 }, levelVO.hintArr));
        Assert.True(Active("Canvas/AlertWindow(Clone)"));

        // From here purchases are answered paid, so the same help purchase adds one GongLue
        // record, sets every level's hints to 1 and hides the help button.
        UnityEngine.Purchasing.Store.paid = true;
        Play.Click("Canvas/HelpWindow(Clone)/BuyBtn");
        Assert.Equal((int)RechargeType.GongLue, Assert.Single(recharge.rechargeDataList).type);
        Assert.All(chapter.levelVOList, levelVO => Assert.Equal(new[] { 1, 1, 1 }, levelVO.hintArr));
        Assert.False(Active(View + "/HelpBtn"));
    }

    [Fact]
    public void ASharePaysAtMostShareMaxCountTimesADay()
    {
        var recharge = EnterChapter();
        Play.Click(View + "/JinBiBtn");
        // The loop clicks shareMaxCount + 1 times and the last click pays nothing; for a
        // shareMaxCount of 3, four clicks pay 3 × shareMoney.
        for (int i = 0; i <= GameConfig.shareMaxCount; i++) Play.Click("Canvas/ShopWindow(Clone)/ShareBtn");
        Assert.Equal(GameConfig.shareMoney * GameConfig.shareMaxCount, recharge.money);

        var save = ((StorageProxy)Facade.Instance.RetrieveProxy(StorageProxy.P_NAME)).gameSaveData;
        // Moving the last share back 86400 seconds, one day, makes the next share count as a new
        // day's first, so it pays again and dayShareCount restarts at 1.
        save.lastShareTimestamp -= 86400;
        Play.Click("Canvas/ShopWindow(Clone)/ShareBtn");
        Assert.Equal(GameConfig.shareMoney * (GameConfig.shareMaxCount + 1), recharge.money);
        Assert.Equal(1, save.dayShareCount);
    }
}
