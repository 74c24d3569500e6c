using System.Collections.Generic;

namespace ZendaRa
{
    /// <summary>
    /// Plays tones by name. Nothing is audible here: each tone is recorded in Played for a run to read.
    /// </summary>
    public class AudioManager : Singleton<AudioManager>
    {
        public List<string> Played = new List<string>();

        public void PlayTone(string name)
        {
            Played.Add(name);
        }
    }
}
