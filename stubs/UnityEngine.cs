// Stand-in for the Unity engine (UnityEngine): only the members that the game's scripts call. Objects live
// in the scene that Host keeps; a destroyed one compares equal to null, as in Unity.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
#pragma warning disable 660, 661
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static T FindObjectOfType<T>() where T : Object
        {
            return Host.Active().OfType<T>().FirstOrDefault();
        }

        public static bool operator ==(Object a, Object b)
        {
            return ReferenceEquals(Live(a), Live(b));
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        static Object Live(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed ? null : o;
        }
    }
#pragma warning restore 660, 661

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();

        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; private set; }

        public GameObject(string name)
        {
            this.name = name;
            Host.objects.Add(this);
            transform = AddComponent<RectTransform>();
        }

        /// <summary>
        /// In this stub only the flag changes; Unity also calls OnEnable or OnDisable on the
        /// object's behaviours.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            // Unity calls Awake on a new component of an active object straight away; this stub
            // calls nothing.
            var component = (Component)Activator.CreateInstance(type, true);
            component.name = name;
            component.gameObject = this;
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>()
        {
            return gameObject.components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return gameObject.components.OfType<T>().ToArray();
        }

        /// <summary>The host makes no child objects, so this searches the object itself.</summary>
        public T GetComponentInChildren<T>()
        {
            return GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 operator +(Vector2 a, Vector2 b)
        {
            return new Vector2(a.x + b.x, a.y + b.y);
        }
    }

    public struct Vector3
    {
        public float x, y, z;
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public struct Color32
    {
        public byte r, g, b, a;

        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public class Sprite : Object
    {
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    /// <summary>Real pixels, bottom row first as in Unity.</summary>
    public class Texture2D : Texture
    {
        Color32[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color32[width * height];
        }

        public Color32[] GetPixels32()
        {
            return (Color32[])pixels.Clone();
        }

        public void SetPixels32(Color32[] colors)
        {
            pixels = (Color32[])colors.Clone();
        }

        /// <summary>
        /// Apply is empty here; in Unity it uploads the set pixels to the GPU.
        /// </summary>
        public void Apply()
        {
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// In this stub, isPlaying only records whether a clip is set and never turns false again;
        /// Unity plays the audio and clears isPlaying when the clip ends.
        /// </summary>
        public void Play()
        {
            isPlaying = clip != null;
        }
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
        public bool interactable = true;
    }

    /// <summary>Assets are the files under Resources/ beside the program, by path without extension.</summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            return LoadAll<T>(path).FirstOrDefault();
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            var folder = Path.GetDirectoryName(full);
            var files = Directory.Exists(full) ? Directory.GetFiles(full)
                : Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(full) + ".*") : new string[0];
            return files.Select(file =>
            {
                // Types other than TextAsset come back as empty new objects named after the file,
                // whereas Unity loads the asset's real contents.
                var asset = typeof(T) == typeof(TextAsset) ? new TextAsset { text = File.ReadAllText(file) } : (Object)Activator.CreateInstance(typeof(T));
                asset.name = Path.GetFileNameWithoutExtension(file);
                return (T)asset;
            }).ToArray();
        }
    }

    public enum SystemLanguage
    {
        English,
        Japanese,
        Korean,
    }

    public static class Application
    {
        /// <summary>
        /// In Unity this is a read-only property; here it is a field that a caller can set.
        /// </summary>
        public static string persistentDataPath = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "persistent")).FullName;
        /// <summary>
        /// This is fixed at English in the stub, whereas Unity reports the device's language.
        /// </summary>
        public static SystemLanguage systemLanguage = SystemLanguage.English;
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    /// <summary>Saved values, kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        internal static Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Get(key, defaultValue);
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Get(key, defaultValue);
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }

        static T Get<T>(string key, T defaultValue)
        {
            object value;
            return values.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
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
}
