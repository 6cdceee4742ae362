using PureMVC.Patterns;
using UnityEngine;
using Xunit;

/// <summary>Levels L000017, L000019 and L000021, played through their stages to a win.</summary>
public class StageLevelsTests
{
    const string Reward = "Canvas/RewardWindow(Clone)";

    [Fact]
    public void L000017TheThiefsBookToTheAbbotWins()
    {
        Play.Enter<L000017>();
        const string L = "L000017(Clone)/";
        Play.Click(L + "StageA/Arrow");
        PlayerLoop.Wait(1);
        Play.Click(L + "StageB/HeShao_5");
        Play.Click(L + "StageB/QuRenXiaoTou/QueDing");
        PlayerLoop.Wait(0.5f);
        Play.Click(Reward);
        Play.Click(L + "StageB/Arrow");
        PlayerLoop.Wait(1);
        Play.DragItem("B017005", L + "StageC/laofangzhang");
        PlayerLoop.Wait(2);
        Play.Won("L000017");
    }

    [Fact]
    public void L000019TheYoungMansDartToTheOldManWins()
    {
        var level = Play.Enter<L000019>();
        const string A = "L000019(Clone)/StageA/", B = "L000019(Clone)/StageB/";
        // Each errand (the innkeeper's dish fetched from the waiter) earns two darts.
        for (int i = 0; i < 4; i++)
        {
            Play.Click(A + "zhujiao");
            PlayerLoop.Wait(5);
            Play.Click(B + "ZhangGui");
            PlayerLoop.Wait(6);
            int cai = level.CaiIndex;
            Play.Click(A + "Cai_" + cai);
            Play.Click(Reward);
            PlayerLoop.Wait(5);
            Play.DragItem("B01900" + cai, B + "ZhangGui");
            PlayerLoop.Wait(1);
            Play.Click(Reward);
            PlayerLoop.Wait(5);
        }
        // Six darts to the waiter pay three cups for the young man; drunk, he loses his dart.
        for (int i = 0; i < 6; i++) Play.DragItem("B019004", A + "XiaoEr");
        for (int i = 0; i < 3; i++) Play.Click(A + "QingNian");
        PlayerLoop.Wait(6.5f);
        Play.Click(A + "QingNian");
        Play.DragItem("B019004", A + "LaoRen");
        // Near the right edge the farewell bubble grows leftward and still covers the group it tells of.
        var group = Play.Find(A + "AllLeave").transform;
        while (group.position.x < 7) PlayerLoop.Frame();
        var bubble = ToolTip.Instance.AllToolTips["T019002"];
        float x = GameLib.Util.MainCameraObjectWorldToScreenPoint(group.position).x;
        Assert.InRange(x, bubble.transform.localPosition.x - bubble.Rect.sizeDelta.x / 2, bubble.transform.localPosition.x + bubble.Rect.sizeDelta.x / 2);
        PlayerLoop.Wait(8);
        Play.Won("L000019");
    }

    [Fact]
    public void L000021TheAntidoteFromTheBowlWins()
    {
        Play.Enter<L000021>();
        const string A = "L000021(Clone)/StageA/";
        Play.Click(A + "jiu");
        PlayerLoop.Wait(1.2f);
        Play.Click(A + "caoyao");
        Play.Click(A + "renshen");
        Play.Click(A + "wan");
        Play.Click(Reward);
        PlayerLoop.Wait(0.5f);
        Play.Click(Reward);
        Play.DragItem("B021003", A + "nvxia");
        PlayerLoop.Wait(4);
        Play.Won("L000021");
    }
}
