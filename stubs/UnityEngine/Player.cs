/*
 * Stand-in for Unity's player services: Application (paths, language from LANG), Debug,
 * PlayerPrefs (kept in one plain file that the host names), JsonUtility (handed on to
 * System.Text.Json), Resources, the assets the scripts name, and the inspector attributes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public enum SystemLanguage
    {
        Chinese,
        ChineseSimplified,
        ChineseTraditional,
        English
    }

    public static class Application
    {
        public static string dataPath = Path.Combine(AppContext.BaseDirectory, "Assets");
        public static string streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        /// <summary>
        /// Chinese when LANG starts with zh, English otherwise.
        /// </summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                string lang = Environment.GetEnvironmentVariable("LANG") ?? string.Empty;
                return lang.StartsWith("zh") ? SystemLanguage.Chinese : SystemLanguage.English;
            }
        }
    }

    public class Logger
    {
        public bool logEnabled = true;
    }

    public static class Debug
    {
        public static Logger logger = new Logger();

        public static void Log(object message)
        {
            if (logger.logEnabled)
            {
                Console.WriteLine(message);
            }
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values = new Dictionary<string, string>();
        static string path;

        /// <summary>
        /// Host member: keeps the preferences in this file (null: in memory only) and reads what
        /// it holds.
        /// </summary>
        public static void UseFile(string filePath)
        {
            path = filePath;
            values.Clear();
            if (path != null && File.Exists(path))
            {
                foreach (string line in File.ReadAllLines(path))
                {
                    int tab = line.IndexOf('\t');
                    values[line.Substring(0, tab)] = line.Substring(tab + 1).Replace("\\n", "\n");
                }
            }
        }

        static void save()
        {
            if (path != null)
            {
                File.WriteAllLines(path, values.Select(v => v.Key + "\t" + v.Value.Replace("\n", "\\n")));
            }
        }

        static void set(string key, string value)
        {
            values[key] = value;
            // Each set writes the whole file at once; Unity writes preferences to disk only on
            // Save or when the application quits.
            save();
        }

        static string get(string key)
        {
            string value;
            return values.TryGetValue(key, out value) ? value : null;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            string v = get(key);
            return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture);
        }

        public static float GetFloat(string key, float defaultValue = 0)
        {
            string v = get(key);
            return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture);
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return get(key) ?? defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            set(key, value.ToString(CultureInfo.InvariantCulture));
        }

        public static void SetFloat(string key, float value)
        {
            set(key, value.ToString("R", CultureInfo.InvariantCulture));
        }

        public static void SetString(string key, string value)
        {
            set(key, value);
        }

        public static void DeleteAll()
        {
            values.Clear();
            save();
        }
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json)
        {
            // System.Text.Json also fills public properties and leaves private fields at their
            // defaults even with SerializeField, unlike Unity's JsonUtility, which reads public
            // and SerializeField fields only.
            return JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
        }
    }

    public class Material : Object
    {
    }

    public class Texture : Object
    {
    }

    public static class Resources
    {
        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            // Only game objects and their components are searched, so assets such as a Material or
            // AudioClip are never returned; Unity also returns loaded assets.
            return Engine.objects.SelectMany(go => go.components.Cast<Object>().Prepend(go)).OfType<T>().ToArray();
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Nothing is unloaded; the operation is already done when it is returned.
            return new AsyncOperation { isDone = true };
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            // isPlaying stays true until Stop, since no clip ever ends here; in Unity it turns
            // false when a clip that does not loop finishes.
            isPlaying = clip != null;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
            // A null clip sets isPlaying to false even while the main clip plays, whereas Unity
            // keeps playing that clip.
            isPlaying = clip != null;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        /// <summary>
        /// These constructors drop their arguments; Unity keeps them in public fields such as
        /// header, tooltip, height, min and max.
        /// </summary>
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    /// <summary>
    /// An editor menu item on a script; the host runs it by its name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class ContextMenu : Attribute
    {
        public readonly string menuItem;

        public ContextMenu(string itemName)
        {
            menuItem = itemName;
        }
    }
}

namespace UnityEngine.Audio
{
    /// <summary>
    /// Holds the values of its exposed parameters; SetFloat on any other name fails.
    /// </summary>
    public class AudioMixer : Object
    {
        Dictionary<string, float> parameters = new Dictionary<string, float>();

        public AudioMixer(params string[] exposedNames)
        {
            foreach (string n in exposedNames)
            {
                parameters[n] = 0;
            }
        }

        public bool SetFloat(string name, float value)
        {
            if (!parameters.ContainsKey(name))
            {
                return false;
            }
            parameters[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value)
        {
            return parameters.TryGetValue(name, out value);
        }
    }
}
