// The start: builds the scene (Main, or Demo / Test when named), then runs one frame after each
// typed command read from the input, at 30 frames a second of game time.
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Blank lines are skipped before the frame at the end of the loop, so they cost no frame. A scene
/// object by the given name is tried first, and only when none exists is the name taken as a GUI
/// button. A GUI click runs its own frame before GuiClickHit is read, so it uses two frames in all.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Scene.Build(args.Length > 0 ? args[0] : "Main");
        // A frame runs before any input is read, so the built scene has had its first frame when
        // the first command arrives.
        PlayerLoop.Frame();
        string line;
        // ReadLine gives null at end of input, which ends the program.
        while ((line = Console.ReadLine()) != null)
        {
            // RemoveEmptyEntries drops repeated spaces, so "click  Btn" still gives two parts.
            var parts = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) continue;
            switch (parts[0])
            {
                case "click" when parts.Length == 2:
                    var target = GameObject.Find(parts[1]);
                    if (target != null)
                    {
                        if (!PlayerLoop.Click(target)) Console.WriteLine("nothing to click on " + parts[1]);
                    }
                    else
                    {
                        PlayerLoop.ClickGui(parts[1]);
                        PlayerLoop.Frame();
                        if (!PlayerLoop.GuiClickHit) Console.WriteLine("no object or button " + parts[1]);
                    }
                    break;
                case "drag" when parts.Length == 3:
                    GameObject from = GameObject.Find(parts[1]), onto = GameObject.Find(parts[2]);
                    // When both names are missing, only the first one is reported.
                    if (from == null || onto == null) Console.WriteLine("no object " + (from == null ? parts[1] : parts[2]));
                    else if (!PlayerLoop.Drag(from, onto)) Console.WriteLine("nothing to drag on " + parts[1]);
                    break;
                case "key" when parts.Length == 2:
                    // Enum.TryParse is case-sensitive here, so "Space" parses but "space" does
                    // not.
                    if (Enum.TryParse(parts[1], out KeyCode key)) PlayerLoop.Key(key);
                    else Console.WriteLine("unknown key " + parts[1]);
                    break;
                // The invariant culture reads "0.5" the same in every locale. A value that is not
                // a number falls through to the unknown-command message.
                case "wait" when parts.Length == 2 && float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds):
                    PlayerLoop.Wait(seconds);
                    break;
                // "show" followed by any extra word falls to the default case.
                case "show" when parts.Length == 1:
                    Console.Write(PlayerLoop.Show());
                    break;
                default:
                    Console.WriteLine("unknown command " + line.Trim());
                    break;
            }
            // A frame follows every non-blank line, including failed and unknown commands.
            PlayerLoop.Frame();
        }
    }
}
