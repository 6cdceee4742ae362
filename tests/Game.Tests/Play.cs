using System.IO;
using System.Linq;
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

    /// <summary>Drags the backpack's item onto the object at the path.</summary>
    public static void DragItem(string itemId, string onto)
    {
        Assert.True(PlayerLoop.Drag(Find("Canvas/MainUI(Clone)/RightBar/ItemPanel/" + itemId), Find(onto)));
        PlayerLoop.Frame();
    }

    /// <summary>The result window shows a win and the level is finished.</summary>
    public static void Won(string id)
    {
        Assert.True(Find("Canvas/LevelResultWindow(Clone)/Win").activeSelf);
        Assert.True(((ChapterProxy)PureMVC.Patterns.Facade.Instance.RetrieveProxy(ChapterProxy.P_NAME)).levelVODic[id].isFinish);
    }

    /// <summary>The result window shows the ending's text, and the level is finished only when won.</summary>
    public static void Ended(string id, bool won, string content)
    {
        Assert.Equal(content, Find("Canvas/LevelResultWindow(Clone)/ResultLb").GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal(won, ((ChapterProxy)PureMVC.Patterns.Facade.Instance.RetrieveProxy(ChapterProxy.P_NAME)).levelVODic[id].isFinish);
    }

    /// <summary>Opens level T from the chapter screen, the levels before it finished.</summary>
    public static T Enter<T>() where T : BaseLogic
    {
        Start();
        Click("Canvas/LoginView(Clone)/StartGame");
        PlayerLoop.Frame();
        var chapter = (ChapterProxy)PureMVC.Patterns.Facade.Instance.RetrieveProxy(ChapterProxy.P_NAME);
        var levelVO = chapter.levelVODic[typeof(T).Name];
        foreach (var vo in chapter.levelVOList.TakeWhile(vo => vo != levelVO)) vo.isFinish = true;
        Click("Canvas/ChapterView(Clone)/ScrollView/Viewport/Content/Page_" + (levelVO.levelData.index / 6 + 1) + "/" + levelVO.id);
        Click("Canvas/LevelInfoWindow(Clone)/StartBtn");
        PlayerLoop.Frame();
        return Find(levelVO.id + "(Clone)").GetComponent<T>();
    }
}
