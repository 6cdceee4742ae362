/*
 * Tests the queue behavior of LineData and Passer on game objects built directly, without starting
 * the game, plus AdapterSize's scaling. Line resets PlayerLoop and builds a line with a passer
 * cache, a Max value and four positions. Its insert check logs each passer's name and always
 * allows the insert. Passers placed by join, leave or the player's departure get the position of
 * their index and a z of minus (index + 1). For example, the passer at index 1 sits at (1, 0, -2).
 */
using System.Collections.Generic;
using LevelLogic;
using UnityEngine;
using Xunit;

/// <summary>The queue rules that level L000013 rests on (LineData and Passer).</summary>
public class QueueTests
{
    /// <summary>
    /// The handler records the name of the passer that the newcomer is inserted in front of, and it
    /// always returns true.
    /// </summary>
    static LineData Line(int max, out List<string> inserted)
    {
        PlayerLoop.Reset();
        var line = new GameObject("RowA").AddComponent<LineData>();
        line.PasserCache = new GameObject("Cache");
        line.Max = max;
        line.passerPosList = new[] { new Vector3(0, 0), new Vector3(1, 0), new Vector3(2, 0), new Vector3(3, 0) };
        var log = inserted = new List<string>();
        line.InsertRowCheckHandler = (p, row) => { log.Add(p.name); return true; };
        return line;
    }

    static Passer Passer(string name)
    {
        return new GameObject(name).AddComponent<Passer>();
    }

    [Fact]
    public void JoinsAtTheEndAndInsertsBeforeAPasser()
    {
        var line = Line(4, out var inserted);
        Passer a = Passer("a"), b = Passer("b"), c = Passer("c");
        line.JoinTheLine(a);
        line.JoinTheLine(b);
        Assert.Equal(new[] { a, b }, line.PasserList);
        Assert.Equal(new Vector3(1, 0, -2), b.transform.localPosition);

        // Joining at -1 puts c at the front and logs "a", the passer it went in front of. Only c
        // and a are checked as moved, to indices 0 and 1.
        line.JoinTheLine(c, -1);
        Assert.Equal(new[] { c, a, b }, line.PasserList);
        Assert.Equal(new[] { "a" }, inserted);
        Assert.Equal(new Vector3(0, 0, -1), c.transform.localPosition);
        Assert.Equal(new Vector3(1, 0, -2), a.transform.localPosition);

        // A full line takes no one more.
        line.JoinTheLine(Passer("d"));
        // With Max set to 4 and three passers already in line, d is not added.
        Assert.Equal(3, line.PasserList.Count);
    }

    [Fact]
    public void LeavesOnlyWhenAllowedAndTheRestMoveUp()
    {
        var line = Line(5, out _);
        Passer a = Passer("a"), b = Passer("b");
        line.JoinTheLine(a);
        line.JoinTheLine(b);
        bool allow = false;
        // While the leave check returns false, LeaveTheLine removes no one.
        line.LeaveRowCheckHandler = (p, row) => allow;
        line.LeaveTheLine();
        Assert.Equal(2, line.PasserList.Count);

        allow = true;
        line.LeaveTheLine();
        Assert.Equal(new[] { b }, line.PasserList);
        // The leaving passer is reparented under PasserCache, and b moves to index 0 at z -1.
        Assert.Same(line.PasserCache.transform, a.transform.parent);
        Assert.Equal(new Vector3(0, 0, -1), b.transform.localPosition);
    }

    [Fact]
    public void ThePlayersLeaveReordersTheRest()
    {
        var line = Line(5, out _);
        Passer a = Passer("a"), player = Passer("player"), c = Passer("c");
        line.JoinTheLine(a);
        line.JoinTheLine(player);
        line.JoinTheLine(c);
        // Player leaves from the middle with its parent cleared, and c moves up to index 1 at (1,
        // 0, -2).
        line.UpdatePlayerLeave(player);
        Assert.Equal(new[] { a, c }, line.PasserList);
        Assert.Equal(new Vector3(1, 0, -2), c.transform.localPosition);
        Assert.Null(player.transform.parent);
    }

    [Fact]
    public void AdapterSizeFitsTheLongerSide()
    {
        var rect = (RectTransform)new GameObject("Item").transform;
        rect.sizeDelta = new Vector2(200, 100);
        // The target is divided by the longer side: 50 / 200 = 0.25 here, and 200 / 400 = 0.5
        // below.
        Assert.Equal(0.25f, Component.Util.AdapterSize(rect, 50));
        rect.sizeDelta = new Vector2(100, 400);
        Assert.Equal(0.5f, Component.Util.AdapterSize(rect, 200));
    }
}
