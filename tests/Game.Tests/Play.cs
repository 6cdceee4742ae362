using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in and the facade are one world per process: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the host does, on a fresh save, and finds objects on the screen.</summary>
public static class Play
{
    public static void Start(string script = "Main")
    {
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        UnityEngine.Purchasing.Store.paid = false;
        Scene.Build(script);
        PlayerLoop.Frame();
    }

    public static GameObject Find(string path)
    {
        var go = GameObject.Find(path);
        Assert.True(go != null, "no active object " + path);
        return go;
    }

    /// <summary>What the game printed while it did the action.</summary>
    public static string Output(System.Action action)
    {
        var old = System.Console.Out;
        var writer = new StringWriter();
        System.Console.SetOut(writer);
        try { action(); }
        finally { System.Console.SetOut(old); }
        return writer.ToString();
    }

    public static void Click(string path)
    {
        Assert.True(PlayerLoop.Click(Find(path)), "nothing to click on " + path);
        PlayerLoop.Frame();
    }
}
