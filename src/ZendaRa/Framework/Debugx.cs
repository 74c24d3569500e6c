using System.Diagnostics;

namespace ZendaRa
{
    /// <summary>
    /// Development logs; compiled in only when ZENDARA_DEBUG is defined.
    /// </summary>
    public static class Debugx
    {
        [Conditional("ZENDARA_DEBUG")]
        public static void Log(object message)
        {
            UnityEngine.Debug.Log(message);
        }
    }
}
