using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// Creates the managers, loads the tables, registers the proxies and the screen commands, then opens
/// the login screen.
/// </summary>
public class InitCommand : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        GameManager.instance = new GameManager();
        WindowManager.instance = new WindowManager();
        GameObject managers = new GameObject("Managers");
        managers.AddComponent<SoundManager>();
        managers.AddComponent<SDKManager>();

        LevelConfig.Load();
        RechargeConfig.Load();

        Facade.RegisterProxy(new StorageProxy());
        Facade.RegisterProxy(new RechargeProxy());
        Facade.RegisterProxy(new ChapterProxy());
        Facade.RegisterProxy(new BackpackProxy());

        Facade.RegisterCommand(LoginCommand.ENTER_LOGIN_VIEW_N, typeof(LoginCommand));
        Facade.RegisterCommand(ChapterCommand.ENTER_CHAPTER_VIEW_N, typeof(ChapterCommand));
        SendNotification(LoginCommand.ENTER_LOGIN_VIEW_N);
    }
}
