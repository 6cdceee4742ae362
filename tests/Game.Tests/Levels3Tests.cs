using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Levels L000020, L000022 and L000024 played from the chapter screen to an ending.</summary>
public class Levels3Tests
{
    const string UI = "Canvas/MainUI(Clone)/";
    const string Result = "Canvas/LevelResultWindow(Clone)";
    static readonly string[] Basic = { "cijian", "pijian", "liaojian" };

    /// <summary>Clicks the skill until the skill bar goes.</summary>
    static void Fight(string skill)
    {
        for (int i = 0; i < 40 && GameObject.Find(UI + "SkillBar(Clone)") != null; i++)
        {
            Play.Click(UI + "SkillBar(Clone)/" + skill);
            PlayerLoop.Wait(1);
        }
    }

    /// <summary>
    /// Enters level T and plays the skill, both sides at full rage, until the enemy answers with one
    /// of the moves; returns the HP that round took from the player and from the enemy.
    /// </summary>
    static (float, float) Duel<T>(string skill, params string[] moves) where T : BaseLogic
    {
        Play.Enter<T>();
        var bar = Play.Find(UI + "VSBar(Clone)").GetComponent<VSBar>();
        for (int i = 0; i < 40; i++)
        {
            float player = bar.LHpData.hp, enemy = bar.RHpData.hp;
            bar.LNqData.nq = bar.RNqData.nq = 5;
            Play.Click(UI + "SkillBar(Clone)/" + skill);
            PlayerLoop.Wait(0.3f);
            bool answered = moves.Any(m => GameObject.Find(typeof(T).Name + "(Clone)/BaiPiaoPiao/dmw_" + m) != null);
            PlayerLoop.Wait(0.7f);
            if (answered) return (player - bar.LHpData.hp, enemy - bar.RHpData.hp);
        }
        Assert.Fail("the enemy never answered " + skill + " with " + string.Join(" or ", moves));
        return default;
    }

    static void Pick(string path)
    {
        Play.Click(path);
        Play.Click("Canvas/RewardWindow(Clone)");
    }

    static void AssertWon(string id, string content)
    {
        Play.Won(id);
        Assert.Equal(content, Play.Find(Result + "/ResultLb").GetComponent<Text>().text);
    }

    [Fact]
    public void L000020TheBystandersFinishTheHalfBeatenVillain()
    {
        Play.Enter<L000020>();
        Fight("cijian");
        Assert.Equal("50/100", Play.Find(UI + "VSBar(Clone)/RBar/HpLb").GetComponent<Text>().text);
        // A stone thrown once the win has started takes the player's last HP, but opens no loss.
        Play.Click("L000020(Clone)/lurenxiaohuo");
        PlayerLoop.Wait(3);
        Assert.Equal("0/100", Play.Find(UI + "VSBar(Clone)/LBar/HpLb").GetComponent<Text>().text);
        Assert.Single(Play.Find("Canvas").transform.Cast<Transform>(), t => t.name == "LevelResultWindow(Clone)");
        AssertWon("L000020", "了不得，了不得，居然还有这种操作，吃瓜群众抢人头啊！");
    }

    /// <summary>
    /// Bisha beats a basic move for the bisha damage, a block beats bisha for none, and a basic move
    /// beats a block for half.
    /// </summary>
    [Fact]
    public void L000020SpecialsAndBlocksDealTheirDamage()
    {
        Assert.Equal((0f, 10f), Duel<L000020>("bisha", Basic));
        Assert.Equal((15f, 0f), Duel<L000020>("cijian", "bisha"));
        Assert.Equal((0f, 0f), Duel<L000020>("gedang", "bisha"));
        Assert.Equal((0f, 0f), Duel<L000020>("bisha", "gedang"));
        Assert.Equal((0f, 2.5f), Duel<L000020>("cijian", "gedang"));
        Assert.Equal((5f, 0f), Duel<L000020>("gedang", Basic));
    }

    /// <summary>A block beats bisha for no damage, and a basic move beats a block for half.</summary>
    [Fact]
    public void L000022BlocksAndBishaDealTheirDamage()
    {
        Assert.Equal((0f, 0f), Duel<L000022>("gedang", "bisha"));
        Assert.Equal((0f, 0f), Duel<L000022>("bisha", "gedang"));
        Assert.Equal((0f, 10f), Duel<L000022>("cijian", "gedang"));
        Assert.Equal((0.5f, 0f), Duel<L000022>("gedang", Basic));
    }

    [Fact]
    public void L000022TheChestGuardStopsTheSneakAttack()
    {
        const string L = "L000022(Clone)/";
        Play.Enter<L000022>();
        Fight("cijian");
        PlayerLoop.Wait(1);
        Pick(L + "LuRen/XiaoPang");
        Assert.True(PlayerLoop.Drag(Play.Find(UI + "RightBar/ItemPanel/B022001"), Play.Find(L + "Player")));
        PlayerLoop.Frame();
        Play.Click(UI + "ChoiceBar(Clone)/FangGuo");
        PlayerLoop.Wait(4);
        AssertWon("L000022", "白飘飘，你这几年在江湖算是白混了，受死吧！");
    }

    /// <summary>The frog quiets the junior from the right, and the jug thrown at him shows the wine.</summary>
    static void WineShown(string L)
    {
        Play.Enter<L000024>();
        Pick(L + "Frog");
        PlayerLoop.Wait(4);
        Play.DragItem("B024002", L + "Xsd_2");
        PlayerLoop.Wait(8);
        Assert.True(Play.Find(L + "Jiu").activeSelf);
    }

    [Fact]
    public void L000024TheWineKeepsTheSneezeAwayAndTheLastJugMisses()
    {
        const string L = "L000024(Clone)/";
        WineShown(L);
        Pick(L + "Jiu");
        PlayerLoop.Wait(3);
        Play.DragItem("B024003", L + "Player/cold");
        PlayerLoop.Wait(20);
        AssertWon("L000024", "哈哈，我张有忌果然是一表人才，人中之龙啊，能够这么顺利的躲开师傅的暗器，连我都佩服我自己，老铁门赶紧双击一波6666啊。");
    }

    [Fact]
    public void L000024SeatedWithoutWineThePlayerSneezesAndTheJugHitsHim()
    {
        const string L = "L000024(Clone)/";
        WineShown(L);
        PlayerLoop.Wait(3);
        Pick(L + "Quite");
        Play.DragItem("B024001", L + "Player/touting");
        PlayerLoop.Wait(8);
        Play.Ended("L000024", false, "唉，真倒霉，居然打喷嚏了，想不到我张有忌也会有身体不好的时候。人果然要服老呀！");
    }
}
