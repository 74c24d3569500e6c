// Stand-in for Unity's Debug, Resources, TextAsset and PlayerPrefs.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        /// <summary>Prints the exception and keeps it in Host.Errors, as Unity logs it and goes on.</summary>
        public static void LogException(Exception e)
        {
            Scene.errors.Add(e);
            Console.Error.WriteLine("Exception: " + e);
        }
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
    }

    /// <summary>Prefabs the host registered under a path; text files from Host.ResourcesFolder (path without extension).</summary>
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> registry = new Dictionary<string, Object>();
        public static Object Load(string path) => Load<Object>(path);
        public static T Load<T>(string path) where T : Object
        {
            if (registry.TryGetValue(path, out Object o) && o is T found) return found;
            // Unregistered assets of any type other than TextAsset give null here, while Unity
            // also loads sprites, textures and other assets from Resources folders.
            if (!typeof(T).IsAssignableFrom(typeof(TextAsset))) return null;
            string dir = Path.Combine(Host.ResourcesFolder, Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            foreach (string file in Directory.GetFiles(dir))
                if (Path.GetFileNameWithoutExtension(file) == Path.GetFileName(path))
                    return (T)(Object)new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            return null;
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in this in-memory dictionary, unlike Unity, which saves PlayerPrefs
        /// between runs.
        /// </summary>
        internal static readonly Dictionary<string, string> prefs = new Dictionary<string, string>();
        public static void SetString(string key, string value) => prefs[key] = value;
        public static string GetString(string key, string defaultValue = "") => prefs.TryGetValue(key, out string v) ? v : defaultValue;
    }
}
