using System.Text.Json;
using UnityEngine;

namespace ZendaRa
{
    /// <summary>
    /// Arrays in PlayerPrefs, stored as one JSON string per key.
    /// </summary>
    public static class PlayerPrefsX
    {
        public static void SetStringArray(string key, string[] value)
        {
            PlayerPrefs.SetString(key, JsonSerializer.Serialize(value));
        }
    }
}
