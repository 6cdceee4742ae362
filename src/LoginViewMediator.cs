/*
 * Builds the login screen from a prefab under the canvas when the mediator is registered, and
 * destroys it when the mediator is removed. The start button sends the notification that leaves
 * the login screen, then the one that enters the chapter screen. The XinShou button opens a
 * purchase window, and its buy click goes through RechargeProxy. Only a paid result hides the
 * XinShou entry and closes the window; an unpaid one leaves the window open.
 */
using UnityEngine;
using PureMVC.Patterns;

/// <summary>
/// Makes the login screen under Canvas; its start button moves on to the chapter screen and its
/// XinShou button sells the XinShou pack while it can still be bought.
/// </summary>
public class LoginViewMediator : Mediator
{
    public const string MEDIATOR_NAME = "LoginViewMediator";

    public LoginViewMediator() : base(MEDIATOR_NAME)
    {
    }

    public LoginView loginView
    {
        get { return ViewComponent as LoginView; }
    }

    public override void OnRegister()
    {
        // RechargeProxy must already be registered with the facade, or the calls on it below fail.
        RechargeProxy rechargeProxy = Facade.RetrieveProxy(RechargeProxy.P_NAME) as RechargeProxy;
        GameObject go = GameManager.instance.Instantiate(Resources.Load<GameObject>("UI/Login/LoginView"), DisplayManager.canvas.transform);
        ViewComponent = go.GetComponent<LoginView>();
        loginView.isXinShouCanRecharge = rechargeProxy.CanDoRecharge(RechargeType.XinShou);
        loginView.startGameEvent += () =>
        {
            SendNotification(LoginCommand.EXIT_LOGIN_VIEW_N);
            SendNotification(ChapterCommand.ENTER_CHAPTER_VIEW_N);
        };
        loginView.xinShouEvent += () =>
        {
            // Each click opens a new window and subscribes to that window's buy event.
            loginView.xinShouWindow = BaseWindow.Open<XinShouWindow>(XinShouWindow.PB_PATH);
            loginView.xinShouWindow.onBuyClickEvent += (rechargeData) =>
            {
                rechargeProxy.Recharge(rechargeData, (paid) =>
                {
                    if (paid)
                    {
                        loginView.ShowXinShou(false);
                        loginView.xinShouWindow.OnClose();
                    }
                });
            };
        };
    }

    public override void OnRemove()
    {
        Object.Destroy(loginView.gameObject);
    }
}
