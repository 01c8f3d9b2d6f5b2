// A stand-in for the Unity engine: application, resources, screen, time, logging and editor gizmos.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Application
    {
        public static string loadedLevelName;
        /// <summary>Set by the host: the folder where the game keeps its files.</summary>
        public static string persistentDataPath;
        public static string dataPath = AppContext.BaseDirectory;

        public static void LoadLevel(string name)
        {
            loadedLevelName = name;
            Console.WriteLine("Loading level " + name);
        }

        /// <summary>There is no browser here: the address is printed.</summary>
        public static void OpenURL(string url)
        {
            Console.WriteLine("Open URL " + url);
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        /// <summary>The file at path, any extension, in the Resources folder beside the game's build output; null when none.</summary>
        public static Object Load(string path)
        {
            string folder = Path.Combine(Application.dataPath, "Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            return file == null ? null : new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
        }
    }

    /// <summary>Set by the host.</summary>
    public static class Screen
    {
        public static int width, height;
    }

    /// <summary>Set by the host.</summary>
    public static class Time
    {
        public static float time, deltaTime;
    }

    public static class Debug
    {
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
    }

    public static class Gizmos
    {
        public static void DrawIcon(Vector3 center, string name, bool allowScaling)
        {
            Console.WriteLine($"Icon {name} at {center}");
        }
    }
}
