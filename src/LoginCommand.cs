/*
 * Handles entering and leaving the login view through PureMVC notifications. Entering tells the
 * storage proxy, maps EXIT_LOGIN_VIEW_N to this command and registers the login mediator. Exiting
 * removes both, so EXIT reaches this command only between an enter and its exit.
 */
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;

public class LoginCommand : SimpleCommand
{
    public const string ENTER_LOGIN_VIEW_N = "ENTER_LOGIN_VIEW_N";
    public const string EXIT_LOGIN_VIEW_N = "EXIT_LOGIN_VIEW_N";

    public override void Execute(INotification notification)
    {
        string name = notification.Name;
        object body = notification.Body;

        if (name == ENTER_LOGIN_VIEW_N)
        {
            // Proxy
            StorageProxy storageProxy = Facade.RetrieveProxy("StorageProxy") as StorageProxy;
            storageProxy.EnterLogin();
            // Command
            Facade.RegisterCommand(EXIT_LOGIN_VIEW_N, typeof(LoginCommand));
            Facade.RegisterMediator(new LoginViewMediator());
        }
        else if (name == EXIT_LOGIN_VIEW_N)
        {
            Facade.RemoveCommand(EXIT_LOGIN_VIEW_N);
            Facade.RemoveMediator("LoginViewMediator");
        }
    }
}
