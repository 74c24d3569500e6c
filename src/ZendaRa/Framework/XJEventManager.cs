using System.Collections.Generic;

namespace ZendaRa
{
    /// <summary>
    /// Named notifications. Posted keeps every name posted so a run can print them.
    /// </summary>
    public class XJEventManager : Singleton<XJEventManager>
    {
        public List<string> Posted = new List<string>();

        public void PostNotification(string name, object sender, object data)
        {
            Posted.Add(name);
        }
    }
}

// StrategyGameData names this namespace in a using.
namespace ZendaRa.Events
{
}
