// Stand-in for the Unity engine: the application, its settings and saved preferences, input,
// logging, the camera and sprites.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXPlayer,
        WindowsPlayer,
        WindowsEditor,
        LinuxPlayer,
        WebGLPlayer
    }

    public static class Application
    {
        /// <summary>
        /// The desktop player of this OS, unless UNITY_PLATFORM names another, such as WebGLPlayer.
        /// </summary>
        public static RuntimePlatform platform
        {
            get
            {
                string setting = Environment.GetEnvironmentVariable("UNITY_PLATFORM");
                if (!string.IsNullOrEmpty(setting))
                {
                    // Unity reports the platform it really runs on; this stub lets UNITY_PLATFORM
                    // override it and otherwise gives a desktop player, never an editor.
                    return Enum.Parse<RuntimePlatform>(setting);
                }
                if (OperatingSystem.IsWindows())
                {
                    return RuntimePlatform.WindowsPlayer;
                }
                return OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
            }
        }

        /// <summary>
        /// UNITY_PERSISTENT_DATA_PATH, else a folder of this user's.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                string setting = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (!string.IsNullOrEmpty(setting))
                {
                    return setting;
                }
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "tile-puzzle");
            }
        }

        /// <summary>
        /// The player settings' version, set by the host.
        /// </summary>
        public static string version { get; set; } = "";

        public static event Action quitting;

        public static void Quit()
        {
            // Unity's Quit ends the player; this stub only raises quitting and does nothing else.
            quitting?.Invoke();
        }
    }

    /// <summary>
    /// Keeps its keys in a file in persistentDataPath; Save writes them.
    /// </summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> prefs;
        private static string loadedFrom;

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }
        private static Dictionary<string, string> Prefs
        {
            get
            {
                if (loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    // Unity keeps preferences in its own platform store; this stub keeps them in a
                    // JSON file, reloading whenever persistentDataPath changes.
                    prefs = File.Exists(loadedFrom) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(loadedFrom)) : new Dictionary<string, string>();
                }
                return prefs;
            }
        }

        public static string GetString(string key, string defaultValue)
        {
            return Prefs.TryGetValue(key, out string value) ? value : defaultValue;
        }
        public static void SetString(string key, string value)
        {
            Prefs[key] = value;
        }
        public static void DeleteKey(string key)
        {
            Prefs.Remove(key);
        }
        public static void Save()
        {
            Dictionary<string, string> current = Prefs;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(loadedFrom, JsonSerializer.Serialize(current));
        }
    }

    /// <summary>
    /// Writes to standard error, so the host's screen stays readable.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }
        public static void LogWarning(object message)
        {
            Console.Error.WriteLine("Warning: " + message);
        }
        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
        }
    }

    public enum KeyCode
    {
        A,
        D,
        R,
        S,
        W,
        UpArrow,
        DownArrow,
        RightArrow,
        LeftArrow
    }

    /// <summary>
    /// The host sets what is held.
    /// </summary>
    public static class Input
    {
        public static readonly HashSet<KeyCode> HeldKeys = new HashSet<KeyCode>();
        public static readonly bool[] HeldMouseButtons = new bool[3];
        public static Vector3 mousePosition { get; set; }

        public static bool GetKey(KeyCode key)
        {
            return HeldKeys.Contains(key);
        }
        public static bool GetMouseButton(int button)
        {
            return HeldMouseButtons[button];
        }
        public static void Release()
        {
            HeldKeys.Clear();
            Array.Clear(HeldMouseButtons);
        }
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
    }

    /// <summary>
    /// An orthographic camera on a 1280x720 screen, 32 pixels a unit.
    /// </summary>
    public class Camera : Behaviour
    {
        private const float PixelsPerUnit = 32, CenterX = 640, CenterY = 360;

        public static Camera main
        {
            get
            {
                // Unity's main is the camera tagged MainCamera; this stub returns the first
                // enabled, active camera of any tag.
                foreach (GameObject gameObject in Engine.Objects())
                {
                    Camera camera = gameObject.GetComponent<Camera>();
                    if (camera != null && camera.enabled && gameObject.activeInHierarchy)
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 camera = transform.position;
            // Unity's mapping uses the camera's projection and screen size; this stub fixes the
            // screen at 1280x720 and 32 pixels a unit.
            return new Vector3(camera.x + (position.x - CenterX) / PixelsPerUnit, camera.y + (position.y - CenterY) / PixelsPerUnit, camera.z + position.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 camera = transform.position;
            return new Vector3(CenterX + (position.x - camera.x) * PixelsPerUnit, CenterY + (position.y - camera.y) * PixelsPerUnit, position.z - camera.z);
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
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

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName, menuName;
        public int order;
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute
    {
    }
}
