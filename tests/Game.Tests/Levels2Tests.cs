/*
 * Plays L000014, L000016 and L000018 to their endings with clicks, item drags and timed waits.
 * Each test starts from Play.Enter, which finishes the earlier levels and opens the level.
 * TakeAndDrag dismisses the reward window that a click opened and then drags the given item from
 * its slot. Play.Ended compares the result window's text and checks that isFinish matches whether
 * the level was won. Two tests instead check that something does not happen: a throw refused
 * during the counterattack, and flies left alone after the frog is taken.
 */
using UnityEngine;
using Xunit;

/// <summary>Levels L000014, L000016 and L000018 played from the chapter screen to an ending.</summary>
public class Levels2Tests
{
    /// <summary>Takes the item a click gave out of the reward window and drops it from its slot.</summary>
    static void TakeAndDrag(string itemId, string onto)
    {
        Play.Click("Canvas/RewardWindow(Clone)");
        Play.DragItem(itemId, onto);
    }

    [Fact]
    public void L000014TheFrogGivenAtTheDoorCallsTheMasterAwayFromHisStone()
    {
        const string L = "L000014(Clone)/";
        Play.Enter<L000014>();
        Play.Click(L + "caodi");
        Play.Click("Canvas/RewardWindow(Clone)");
        Play.Click(L + "Door");
        PlayerLoop.Wait(0.5f);
        // The item taken from caodi is dropped onto the Door's child object half a second after
        // the door opens.
        Play.DragItem("B014003", L + "Door/xiaoshidianzhongguancha");
        Play.Click(L + "PingGuo");
        TakeAndDrag("B014002", L + "Player");
        PlayerLoop.Wait(4);
        Assert.True(Play.Find(L + "ShiFu/shifuzhuantou").activeSelf);
        // Won is true, so L000014 must end up finished.
        Play.Ended("L000014", true, "不愧是我的小师弟，帮了我大忙那，蛤蛤没白送你！");
    }

    [Fact]
    public void L000014NoWeaponIsTakenWhileTheMasterStrikesBack()
    {
        const string L = "L000014(Clone)/";
        Play.Enter<L000014>();
        // The master strikes back after two to five apples; the player may not throw meanwhile.
        for (int i = 0; i < 360 && !ToolTip.Instance.AllToolTips.ContainsKey("T014004"); i++)
        {
            if (i % 60 == 0)
            {
                Play.Click(L + "PingGuo");
                TakeAndDrag("B014002", L + "Player");
            }
            PlayerLoop.Frame();
        }
        Assert.Equal("年轻人，不尊老，老夫替天下武林教训你！", ToolTip.Instance.AllToolTips["T014004"].UIToolTipText.text);
        // A throw attempted during the counterattack leaves B014002 in its slot.
        Play.Click(L + "PingGuo");
        TakeAndDrag("B014002", L + "Player");
        Play.Find("Canvas/MainUI(Clone)/RightBar/ItemPanel/B014002");
    }

    [Fact]
    public void L000016TheWebTheSwatAndTheFrogLeaveThePlayerCalm()
    {
        Play.Enter<L000016>();
        Play.Click("L000016(Clone)/ZhiZhuWang");
        TakeAndDrag("B016002", "L000016(Clone)/cangying_1");
        Play.Click("L000016(Clone)/cangying_2");
        // After 15 seconds the ShiFu swatting child is active and cangying_3 is gone.
        PlayerLoop.Wait(15);
        Assert.True(Play.Find("L000016(Clone)/ShiFu/paicangying").activeSelf);
        Assert.Null(GameObject.Find("L000016(Clone)/cangying_3"));
        Play.Ended("L000016", true, "有忌年纪轻轻，定力居然如此了得，真是后生可畏，能成大气呀！");
    }

    [Fact]
    public void L000016TheFrogTakenIntoTheBackpackEatsNoFly()
    {
        Play.Enter<L000016>();
        Play.Click("L000016(Clone)/QingWa");
        Play.Click("Canvas/RewardWindow(Clone)");
        // With the frog in the backpack, both cangying_1 and cangying_3 are still present 30
        // seconds later.
        PlayerLoop.Wait(30);
        Assert.NotNull(GameObject.Find("L000016(Clone)/cangying_1"));
        Assert.NotNull(GameObject.Find("L000016(Clone)/cangying_3"));
    }

    [Fact]
    public void L000018TheWalletHandedToTheWaiterFeedsEveryone()
    {
        Play.Enter<L000018>();
        Play.Click("L000018(Clone)/Player");
        TakeAndDrag("B018001", "L000018(Clone)/XiaoEr");
        PlayerLoop.Wait(4.5f);
        // Once the wallet reaches XiaoEr, ZhengChao is gone 4.5 seconds later and the level ends
        // as won.
        Assert.Null(GameObject.Find("L000018(Clone)/ZhengChao"));
        Play.Ended("L000018", true, "没有吃吃喝喝解决不了的事，如果有，就再来一顿。");
    }
}
