// Stand-in for PureMVC's interfaces (PureMVC.Interfaces, standard non-MultiCore shape), written
// from the game's calls: only the members its proxies, mediators and commands use.
using System.Collections.Generic;

namespace PureMVC.Interfaces
{
    public interface INotification
    {
        string Name { get; }
        object Body { get; }
    }

    public interface IProxy
    {
        string ProxyName { get; }
        void OnRegister();
        void OnRemove();
    }

    public interface IMediator
    {
        string MediatorName { get; }
        IList<string> ListNotificationInterests();
        void HandleNotification(INotification notification);
        void OnRegister();
        void OnRemove();
    }

    public interface ICommand
    {
        void Execute(INotification notification);
    }
}
