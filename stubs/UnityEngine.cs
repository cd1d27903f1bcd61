// Stand-in for the Unity engine: the members the game's scripts call, and Player, a frame loop that runs them.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static GameObject Instantiate(GameObject original)
        {
            // Unlike Unity, which copies the whole hierarchy, this stub copies only the object's
            // own components, each as a shallow field-by-field copy, and leaves the clone with no
            // children.
            GameObject Copy = new GameObject(original.name + "(Clone)");
            Copy.layer = original.layer;
            Copy.activeSelf = original.activeSelf;
            Copy.components.Clear();
            foreach (Component c in original.components)
            {
                Component Clone = (Component)c.MemberwiseClone();
                Clone.gameObject = Copy;
                Copy.components.Add(Clone);
            }
            Copy.transform.children = new List<Transform>();
            Copy.transform.parent = null;
            return Copy;
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject Copy = Instantiate(original);
            Copy.transform.position = position;
            Copy.transform.rotation = rotation;
            return Copy;
        }

        public static void Destroy(Object obj)
        {
            // Unlike Unity, which destroys at the end of the frame and makes the object compare
            // equal to null, this stub acts at once: a GameObject is only deactivated and dropped
            // from the frame loop, a component only removed from its object.
            if (obj is GameObject go)
            {
                go.SetActive(false);
                Player.objects.Remove(go);
            }
            else if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
            }
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        public int layer;
        public bool activeSelf = true;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Player.objects.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }

        public void SetActive(bool value) { activeSelf = value; }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            if (c is MonoBehaviour mb) mb.Call("Awake");
            return c;
        }

        public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }

        public T GetComponentInChildren<T>() where T : Component
        {
            // Unlike Unity, which by default looks only at active objects, this stub also returns
            // components of inactive ones.
            return GetComponent<T>() ?? transform.children.Select(t => t.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
        }

        public void SendMessage(string methodName, object value = null)
        {
            // A name no script here has is passed over silently, unlike Unity, which logs an error
            // by default.
            foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToList()) mb.Call(methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() where T : Component { return gameObject.GetComponentInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        // Calls a method of this script by name, private ones too, with the value when it takes one.
        internal object Call(string methodName, object value = null)
        {
            MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return m?.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
        }

        public Coroutine StartCoroutine(string methodName)
        {
            Coroutine c = new Coroutine { routine = (IEnumerator)Call(methodName) };
            Player.Step(c);
            return c;
        }
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        private Transform parentTransform;
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                if (parentTransform != null) parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null) value.children.Add(this);
            }
        }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float k) { return new Vector3(a.x * k, a.y * k, a.z * k); }
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f, 1); } }
        public static Color clear { get { return new Color(0, 0, 0, 0); } }
    }

    public static class Time
    {
        public static float time, deltaTime;
    }

    public static class Debug
    {
        public static void Log(object message) { System.Console.WriteLine(message); }
    }

    public enum SystemLanguage { English, French, Spanish }

    public static class Application
    {
        public static SystemLanguage systemLanguage
        {
            get
            {
                // Unity reports many more languages; this stub turns the current UI culture into
                // one of three, anything else giving English.
                switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
                {
                    case "fr": return SystemLanguage.French;
                    case "es": return SystemLanguage.Spanish;
                    default: return SystemLanguage.English;
                }
            }
        }
    }

    // Kept in memory; when PLAYERPREFS names a file, read from it at first use and written on each change.
    public static class PlayerPrefs
    {
        private static Dictionary<string, int> values;
        private static string FileName { get { return System.Environment.GetEnvironmentVariable("PLAYERPREFS"); } }

        private static Dictionary<string, int> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, int>();
                    if (!string.IsNullOrEmpty(FileName) && File.Exists(FileName))
                        foreach (string line in File.ReadAllLines(FileName))
                            values[line.Split('=')[0]] = int.Parse(line.Split('=')[1]);
                }
                return values;
            }
        }

        private static void Save()
        {
            if (!string.IsNullOrEmpty(FileName)) File.WriteAllLines(FileName, Values.Select(p => p.Key + "=" + p.Value));
        }

        public static void SetInt(string key, int value) { Values[key] = value; Save(); }
        public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out int v) ? v : defaultValue; }
        public static void DeleteAll() { Values.Clear(); Save(); }
    }

    public class Texture : Object { }
    public class Sprite : Object { }
    public class Material : Object { public Texture mainTexture; }
    public class Renderer : Component { public Material material; }
    public class MeshRenderer : Renderer { }
    public class AudioSource : Behaviour
    {
        public bool isPlaying;
        public void Play() { isPlaying = true; }
    }
    public class Collider : Behaviour { }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        /// <summary>
        /// Unlike Unity, which picks the first enabled camera tagged MainCamera, this stub returns
        /// the first object holding any Camera, ignoring tags and whether it is active.
        /// </summary>
        public static Camera main { get { return Player.objects.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null); } }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame { }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal float resumeAt;
        internal bool endOfFrame;
    }

    // Not Unity's API: the stand-in's driver, playing the part of the engine's main loop.
    public static class Player
    {
        internal static List<GameObject> objects = new List<GameObject>();
        private static List<Coroutine> routines = new List<Coroutine>();

        // A coroutine or a tween on an active object still running.
        public static bool Pending
        {
            get { return routines.Count > 0 || objects.Any(o => o.activeSelf && o.GetComponent<iTween>() != null); }
        }

        // Runs a coroutine up to its next yield and files it by what it waits for.
        internal static void Step(Coroutine c)
        {
            routines.Remove(c);
            if (!c.routine.MoveNext()) return;
            c.endOfFrame = c.routine.Current is WaitForEndOfFrame;
            c.resumeAt = Time.time + (c.routine.Current is WaitForSeconds w ? w.seconds : 0);
            routines.Add(c);
        }

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            List<Coroutine> Waiting = routines.ToList();
            foreach (GameObject go in objects.ToList())
            {
                foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
                {
                    if (!go.activeSelf || !mb.enabled || !go.components.Contains(mb)) continue;
                    if (!mb.started)
                    {
                        mb.started = true;
                        mb.Call("Start");
                    }
                    mb.Call("Update");
                }
            }
            foreach (Coroutine c in Waiting.Where(c => !c.endOfFrame && c.resumeAt < Time.time + 1e-4f)) Step(c);
            foreach (Coroutine c in routines.Where(c => c.endOfFrame).ToList()) Step(c);
        }

        // Forgets every object and coroutine, as loading a new scene does.
        public static void Clear()
        {
            objects.Clear();
            routines.Clear();
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color;
        public Sprite sprite;
    }

    public class Text : Behaviour { public string text = ""; }

    public class Button : Behaviour { }
}

namespace UnityEngine.SocialPlatforms { }
