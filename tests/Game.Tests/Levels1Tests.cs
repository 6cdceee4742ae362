/*
 * Plays L000001, L000002 and L000013 to a win, each test starting from Play.Enter. Play.Enter
 * starts a fresh game, marks every earlier level finished and opens the level through the chapter
 * and level-info screens. Clicks, item drags and timed waits follow, and Play.Won then checks the
 * result window's Win object and the level's isFinish flag. Items given by a click are taken by
 * dismissing the reward window, and Play.DragItem then drags them from the item panel.
 */
using PureMVC.Patterns;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Levels L000001, L000002 and L000013 played from the chapter screen to a win.</summary>
public class Levels1Tests
{

    [Fact]
    public void L000001TheFlamesComeTheBookIsReadAndTheLeftDoorWins()
    {
        Play.Enter<L000001>();
        const string L = "L000001(Clone)/";
        PlayerLoop.Wait(8.1f);
        // After 8.1 seconds one fire is under FireContainer, and clicking Player clears it.
        Assert.Equal(1, Play.Find(L + "FireContainer").transform.childCount);
        Play.Click(L + "Player");
        Assert.Equal(0, Play.Find(L + "FireContainer").transform.childCount);
        Play.Click(L + "Book");
        Play.Click("Canvas/RewardWindow(Clone)");
        // The book taken from Book is dragged onto Player, and Player's book child then becomes
        // active.
        Play.DragItem("B001001", L + "Player");
        Assert.True(Play.Find(L + "Player/book").activeSelf);
        Play.Click(L + "DoorLeft");
        PlayerLoop.Wait(2);
        Play.Won("L000001");
    }

    [Fact]
    public void L000002TheBookDrainsTheDoorAndTheMatWins()
    {
        Play.Enter<L000002>();
        const string L = "L000002(Clone)/";
        Play.Click(L + "Bones");
        Play.Click(L + "Book");
        Play.Click("Canvas/RewardWindow(Clone)");
        Play.Click(L + "Bones");
        // The second Bones click, after the book is taken, removes the Book object.
        Assert.Null(GameObject.Find(L + "Book"));
        Play.DragItem("B002001", L + "Player");
        Play.Click(L + "Door");
        PlayerLoop.Wait(0.5f);
        // Half a second after the Door click the HP label reads 80/100, and the Mat then brings
        // the win.
        Assert.Equal("80/100", Play.Find("Canvas/MainUI(Clone)/HpBar(Clone)/HpLb").GetComponent<Text>().text);
        Play.Click(L + "Mat");
        PlayerLoop.Wait(2.5f);
        Play.Won("L000002");
    }

    [Fact]
    public void L000013ThePendantTakenInTheBoastPoseAndGivenToTheOwnerWins()
    {
        Play.Enter<L000013>();
        const string L = "L000013(Clone)/";
        Play.Find("Canvas/MainUI(Clone)/RightBar/ItemPanel/B013001");
        // The boast pose comes for a moment after the third bubble.
        for (int i = 0; i < 400 && GameObject.Find(L + "StageA/GongZiGe/gongzigechuiniu") == null; i++) PlayerLoop.Frame();
        Play.Click(L + "StageA/GongZiGe/gongzigechuiniu");
        Play.Click("Canvas/RewardWindow(Clone)");
        Play.Click(L + "StageA/Door");
        PlayerLoop.Wait(1);
        // One second after the door, StageA is gone and the item goes to Laoban in StageB.
        Assert.Null(GameObject.Find(L + "StageA"));
        Play.DragItem("B013002", L + "StageB/Laoban");
        PlayerLoop.Wait(2);
        Assert.True(Play.Find(L + "StageB/Laoban/laobanzhengyan").activeSelf);
        Play.Won("L000013");
    }
}
