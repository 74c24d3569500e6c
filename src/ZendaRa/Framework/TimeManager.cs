using UnityEngine;

namespace ZendaRa
{
    public static class TimeManager
    {
        /// <summary>
        /// The frame's game time; shrinks with Time.timeScale in bullet time.
        /// </summary>
        public static float FrameTime
        {
            get { return Time.deltaTime; }
        }
    }
}
