// Stand-in for PureMVC's patterns (PureMVC.Patterns, standard non-MultiCore shape), written from
// the game's calls: Notification, Notifier, Proxy, Mediator and SimpleCommand.
using System.Collections.Generic;
using PureMVC.Interfaces;

namespace PureMVC.Patterns
{
    public class Notification : INotification
    {
        public string Name { get; private set; }
        public object Body { get; private set; }

        public Notification(string name, object body = null)
        {
            Name = name;
            Body = body;
        }
    }

    public class Notifier
    {
        /// <summary>
        /// The one facade; read each time, so a Facade.Reset between tests is seen.
        /// </summary>
        protected Facade Facade
        {
            get { return Facade.Instance; }
        }

        public void SendNotification(string notificationName, object body = null)
        {
            Facade.SendNotification(notificationName, body);
        }
    }

    public class Proxy : Notifier, IProxy
    {
        public string ProxyName { get; private set; }
        /// <summary>
        /// This stub's Proxy keeps only a name, while PureMVC's Proxy also holds a Data object.
        /// </summary>
        public Proxy(string proxyName)
        {
            ProxyName = proxyName;
        }

        public virtual void OnRegister() { }
        public virtual void OnRemove() { }
    }

    public class Mediator : Notifier, IMediator
    {
        public string MediatorName { get; private set; }
        public object ViewComponent { get; set; }

        public Mediator(string mediatorName, object viewComponent = null)
        {
            MediatorName = mediatorName;
            ViewComponent = viewComponent;
        }

        public virtual IList<string> ListNotificationInterests()
        {
            return new List<string>();
        }

        public virtual void HandleNotification(INotification notification) { }
        public virtual void OnRegister() { }
        public virtual void OnRemove() { }
    }

    public class SimpleCommand : Notifier, ICommand
    {
        public virtual void Execute(INotification notification) { }
    }
}
