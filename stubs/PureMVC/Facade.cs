// Stand-in for PureMVC's Facade (PureMVC.Patterns, standard non-MultiCore singleton), written
// from the game's calls: the proxy, mediator and command registries and notification dispatch.
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;

namespace PureMVC.Patterns
{
    public class Facade
    {
        static Facade instance;

        readonly Dictionary<string, IProxy> proxies = new Dictionary<string, IProxy>();
        readonly Dictionary<string, IMediator> mediators = new Dictionary<string, IMediator>();
        readonly Dictionary<string, Type> commands = new Dictionary<string, Type>();
        /// <summary>
        /// Per notification name, in registration order: an IMediator, or the Type of a command
        /// that is made anew for each notification.
        /// </summary>
        readonly Dictionary<string, List<object>> observers = new Dictionary<string, List<object>>();

        public static Facade Instance
        {
            get { return instance ?? (instance = new Facade()); }
        }

        /// <summary>
        /// Drops the singleton, so the next Instance is an empty world (used by tests).
        /// </summary>
        public static void Reset()
        {
            instance = null;
        }

        public void RegisterProxy(IProxy proxy)
        {
            proxies[proxy.ProxyName] = proxy;
            proxy.OnRegister();
        }

        public IProxy RetrieveProxy(string proxyName)
        {
            IProxy proxy;
            proxies.TryGetValue(proxyName, out proxy);
            return proxy;
        }

        public void RegisterCommand(string notificationName, Type commandType)
        {
            RemoveCommand(notificationName);
            commands[notificationName] = commandType;
            AddObserver(notificationName, commandType);
        }

        public void RemoveCommand(string notificationName)
        {
            Type commandType;
            if (commands.TryGetValue(notificationName, out commandType))
            {
                commands.Remove(notificationName);
                observers[notificationName].Remove(commandType);
            }
        }

        public void RegisterMediator(IMediator mediator)
        {
            if (mediators.ContainsKey(mediator.MediatorName)) return;
            mediators[mediator.MediatorName] = mediator;
            foreach (string notificationName in mediator.ListNotificationInterests())
            {
                AddObserver(notificationName, mediator);
            }
            mediator.OnRegister();
        }

        public IMediator RetrieveMediator(string mediatorName)
        {
            IMediator mediator;
            mediators.TryGetValue(mediatorName, out mediator);
            return mediator;
        }

        public IMediator RemoveMediator(string mediatorName)
        {
            IMediator mediator;
            if (mediators.TryGetValue(mediatorName, out mediator))
            {
                mediators.Remove(mediatorName);
                foreach (List<object> list in observers.Values)
                {
                    list.Remove(mediator);
                }
                mediator.OnRemove();
            }
            return mediator;
        }

        /// <summary>
        /// Handlers may register or remove mediators and commands while this runs; the observers
        /// notified are those registered when it was sent.
        /// </summary>
        public void SendNotification(string notificationName, object body = null)
        {
            List<object> list;
            if (!observers.TryGetValue(notificationName, out list)) return;
            INotification notification = new Notification(notificationName, body);
            foreach (object observer in list.ToArray())
            {
                IMediator mediator = observer as IMediator;
                if (mediator != null)
                {
                    mediator.HandleNotification(notification);
                }
                else
                {
                    ((ICommand)Activator.CreateInstance((Type)observer)).Execute(notification);
                }
            }
        }

        void AddObserver(string notificationName, object observer)
        {
            List<object> list;
            if (!observers.TryGetValue(notificationName, out list))
            {
                observers[notificationName] = list = new List<object>();
            }
            list.Add(observer);
        }
    }
}
