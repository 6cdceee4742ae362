/*
 * Checks the game's start: a fresh save, saving and reading back, the StartGame button and the
 * XinShou pack purchase. Every test calls Play.Start, which points persistentDataPath at a new
 * temporary folder, sets Store.paid to false and builds the scene. Proxies are looked up from the
 * facade on each access, so reads after a second Scene.Build use whatever the facade then holds.
 */
using PureMVC.Patterns;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>The start, the save and the login screen.</summary>
public class LoginTests
{
    static RechargeProxy Recharge { get { return (RechargeProxy)Facade.Instance.RetrieveProxy(RechargeProxy.P_NAME); } }

    static ChapterProxy Chapter { get { return (ChapterProxy)Facade.Instance.RetrieveProxy(ChapterProxy.P_NAME); } }

    [Fact]
    public void TheStartReachesTheLoginScreenWithANewSave()
    {
        Play.Start();
        PlayerLoop.Wait(1);
        Play.Find("Canvas/LoginView(Clone)/StartGame");
        Assert.Equal(0, Recharge.money);
        // A new save has 13 levels with L000000 as the guide. Only the first of these is checked
        // as open and the second as closed.
        Assert.Equal(13, Chapter.levelVOList.Count);
        Assert.Equal("L000000", Chapter.guideLevelVO.id);
        Assert.True(Chapter.levelVOList[0].isOpen);
        Assert.False(Chapter.levelVOList[1].isOpen);
        // Starting alone is enough to write the GameSaveData key.
        Assert.True(PlayerPrefs.HasKey("GameSaveData"));
    }

    [Fact]
    public void ASaveReadBackKeepsMoneyLevelsAndHints()
    {
        Play.Start();
        Recharge.AddMoney(42);
        Chapter.levelVOList[0].isFinish = true;
        Chapter.levelVOList[1].hintArr[0] = 1;
        ((StorageProxy)Facade.Instance.RetrieveProxy(StorageProxy.P_NAME)).SaveGameData();

        // The scene is rebuilt from the saved data without Play.Start, so money, isFinish and
        // hintArr must come back from the save. Level 1 reads as open because level 0 was saved as
        // finished.
        Scene.Build();
        PlayerLoop.Frame();
        Assert.Equal(42, Recharge.money);
        Assert.True(Chapter.levelVOList[0].isFinish);
        Assert.True(Chapter.levelVOList[1].isOpen);
        Assert.Equal(new[] { 1, 0, 0 }, Chapter.levelVOList[1].hintArr);
    }

    [Fact]
    public void StartGameReachesTheChapterScreen()
    {
        Play.Start();
        PlayerLoop.Wait(1.5f);
        Play.Click("Canvas/LoginView(Clone)/StartGame");
        Assert.Null(GameObject.Find("Canvas/LoginView(Clone)"));
        // StartGame closes LoginView and registers ChapterViewMediator before the chapter view is
        // found.
        Assert.NotNull(Facade.Instance.RetrieveMediator("ChapterViewMediator"));
        Play.Find("Canvas/ChapterView(Clone)");
    }

    [Fact]
    public void TheXinShouPackPaysOnlyWhenPaidAndOnce()
    {
        Play.Start();
        Play.Click("Canvas/LoginView(Clone)/XinShouBtn");
        // While Store.paid is false, buying pays nothing, shows an alert and keeps the XinShou
        // button.
        Play.Click("Canvas/XinShouWindow(Clone)/BuyBtn");
        Assert.Equal(0, Recharge.money);
        Play.Find("Canvas/AlertWindow(Clone)");
        Play.Find("Canvas/LoginView(Clone)/XinShouBtn");

        Store.paid = true;
        Play.Click("Canvas/XinShouWindow(Clone)/BuyBtn");
        // Once paid, the pack adds 200 money, removes the button and turns off the XinShou
        // recharge.
        Assert.Equal(200, Recharge.money);
        Assert.Null(GameObject.Find("Canvas/LoginView(Clone)/XinShouBtn"));
        Assert.False(Recharge.CanDoRecharge(RechargeType.XinShou));
    }
}
