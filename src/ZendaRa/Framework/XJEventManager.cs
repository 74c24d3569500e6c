using System;
using System.Collections.Generic;
using ZendaRa.Events;

namespace ZendaRa
{
    /// <summary>
    /// Named notifications. Posted keeps every name posted so a run can print them.
    /// </summary>
    public class XJEventManager : Singleton<XJEventManager>
    {
        public List<string> Posted = new List<string>();

        private readonly Dictionary<string, Action<Notification>> observers = new Dictionary<string, Action<Notification>>();

        public void AddObserver(string name, Action<Notification> observer)
        {
            Action<Notification> current;
            observers.TryGetValue(name, out current);
            observers[name] = current + observer;
        }

        public void PostNotification(string name, object sender, object data)
        {
            Posted.Add(name);
            Action<Notification> observer;
            if (observers.TryGetValue(name, out observer) && observer != null)
            {
                observer(new Notification(name, sender, data));
            }
        }
    }
}

namespace ZendaRa.Events
{
    public class Notification
    {
        public readonly string name;
        public readonly object sender;
        public readonly object data;

        public Notification(string name, object sender, object data)
        {
            this.name = name;
            this.sender = sender;
            this.data = data;
        }
    }
}
