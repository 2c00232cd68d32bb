// A plain stand-in for the Unity engine: time, input, saved settings, files, logging and the
// attributes that the scripts carry.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get { return Engine.DeltaTime; } }
    }

    /// <summary>
    /// Axes and the mouse button hold what the host sets.
    /// </summary>
    public static class Input
    {
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        private static bool leftButton;

        public static float GetAxis(string axisName)
        {
            return axes.TryGetValue(axisName, out float value) ? value : 0f;
        }

        public static bool GetMouseButton(int button)
        {
            // Only button 0 is tracked, so any other button gives false, unlike Unity, which
            // reports each mouse button.
            return button == 0 && leftButton;
        }

        public static void SetAxis(string axisName, float value)
        {
            axes[axisName] = value;
        }

        public static void SetMouseButton(int button, bool down)
        {
            leftButton = button == 0 ? down : leftButton;
        }

        internal static void Reset()
        {
            axes.Clear();
            leftButton = false;
        }
    }

    /// <summary>
    /// Kept in a small file beside the game's data, so that the next start reads them.
    /// </summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> values;

        private static string FilePath { get { return Path.Combine(Application.dataPath, "PlayerPrefs.txt"); } }

        private static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, string>();
                    if (File.Exists(FilePath))
                    {
                        foreach (string line in File.ReadAllLines(FilePath))
                        {
                            string[] pair = line.Split('=', 2);
                            values[pair[0]] = pair[1];
                        }
                    }
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue)
        {
            return Values.TryGetValue(key, out string s) ? int.Parse(s, CultureInfo.InvariantCulture) : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue)
        {
            return Values.TryGetValue(key, out string s) ? float.Parse(s, CultureInfo.InvariantCulture) : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value.ToString(CultureInfo.InvariantCulture));
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, value.ToString("R", CultureInfo.InvariantCulture));
        }

        public static void DeleteAll()
        {
            values = new Dictionary<string, string>();
            File.Delete(FilePath);
        }

        private static void Set(string key, string value)
        {
            // Every set rewrites the whole file at once, unlike Unity, which keeps changes in
            // memory until Save or quit and stores them in a platform location.
            Values[key] = value;
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> pair in Values)
            {
                lines.Add(pair.Key + "=" + pair.Value);
            }
            File.WriteAllLines(FilePath, lines);
        }
    }

    public static class Application
    {
        /// <summary>
        /// The folder that the game's data is copied to in the build output.
        /// </summary>
        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }

        /// <summary>
        /// Opens nothing; prints the address.
        /// </summary>
        public static void OpenURL(string url)
        {
            Console.WriteLine("Open URL: " + url);
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; private set; }
    }

    public static class Resources
    {
        /// <summary>
        /// A text asset from dataPath/Resources/path with .csv or .txt.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            foreach (string extension in new[] { ".csv", ".txt" })
            {
                string file = Path.Combine(Application.dataPath, "Resources", path + extension);
                if (File.Exists(file))
                {
                    // Any T that a TextAsset cannot be cast to gives null here, while Unity loads
                    // every asset type.
                    return new TextAsset(File.ReadAllText(file)) as T;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Logs to standard error, so that standard output stays the screen.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ContextMenu : Attribute
    {
        public ContextMenu(string itemName)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent)
        {
        }
    }
}
