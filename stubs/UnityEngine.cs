// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement): only the
// members the game's scripts call, plus a frame loop (Engine) that a host drives. Nothing is drawn:
// Engine.Screen lists the visible texts, input fields and buttons.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static void Destroy(Object obj)
        {
            // Destroys at once, where Unity waits for the end of the frame; children stay in the
            // object list and only read as inactive, and a component is marked but stays on its
            // object and keeps getting Update.
            obj.destroyed = true;
            GameObject.all.Remove(obj as GameObject);
        }

        /// <summary>
        /// Takes only a GameObject and throws for a component, which Unity accepts by keeping that
        /// component's object.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).kept = true;
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        public readonly Transform transform;
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            all.Add(this);
            transform = AddComponent<Transform>();
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            // Newly active scripts get Awake, but OnEnable and OnDisable, which Unity also sends,
            // are never called.
            activeSelf = value;
            if (value) Engine.AwakeAll();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            Engine.AwakeAll();
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public static GameObject Find(string name)
        {
            // Matches the whole name only; Unity's Find also reads a name with slashes as a path.
            return all.Find(o => o.name == name && o.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles;
        public Transform parent;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        internal void Call(string method)
        {
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
        }

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Resume(this, routine);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return a * (1 - t) + b * t;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            a = 1;
        }
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip)
        {
            Console.WriteLine("sound: " + clip.name);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public enum KeyCode { None, Escape }

    public static class Input
    {
        internal static KeyCode down, next;

        public static bool GetKeyDown(KeyCode key)
        {
            return down == key;
        }
    }

    public static class Time
    {
        public static float time, deltaTime;
    }

    /// <summary>Saved values, kept in the file PlayerPrefs.txt in the working directory.</summary>
    public static class PlayerPrefs
    {
        const string Path = "PlayerPrefs.txt";
        static readonly Dictionary<string, object> prefs = File.Exists(Path)
            ? File.ReadAllLines(Path).Select(l => l.Split('\t')).ToDictionary(p => p[1], p => p[0] == "i" ? (object)int.Parse(p[2]) : p[2])
            : new Dictionary<string, object>();

        static void Save()
        {
            // Every set writes the whole file at once; Unity keeps changes in memory until
            // PlayerPrefs.Save or quitting.
            File.WriteAllLines(Path, prefs.Select(p => (p.Value is int ? "i\t" : "s\t") + p.Key + "\t" + p.Value));
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }

        public static void SetInt(string key, int value) { prefs[key] = value; Save(); }
        public static void SetString(string key, string value) { prefs[key] = value; Save(); }
        public static bool HasKey(string key) { return prefs.ContainsKey(key); }
        public static void DeleteKey(string key) { prefs.Remove(key); Save(); }
        public static void DeleteAll() { prefs.Clear(); Save(); }
    }

    /// <summary>The frame loop the host drives: lifecycle calls, input, coroutines and tweens.</summary>
    public static class Engine
    {
        const float FrameTime = 0.02f;
        static List<(MonoBehaviour owner, IEnumerator routine, float at)> routines = new List<(MonoBehaviour, IEnumerator, float)>();

        internal static void AwakeAll()
        {
            if (SceneManager.loading) return;
            foreach (MonoBehaviour m in Scripts())
                if (!m.awoken && m.gameObject.activeInHierarchy)
                {
                    m.awoken = true;
                    m.Call("Awake");
                }
        }

        /// <summary>A copy: handlers add and destroy objects while it is walked.</summary>
        static MonoBehaviour[] Scripts()
        {
            return GameObject.all.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray();
        }

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
                routines.Add((owner, routine, routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0));
        }

        public static void Press(KeyCode key)
        {
            Input.next = key;
        }

        public static void Frame()
        {
            Time.deltaTime = FrameTime;
            Time.time += FrameTime;
            Input.down = Input.next;
            Input.next = KeyCode.None;
            foreach (MonoBehaviour m in Scripts())
                if (m.enabled && m.gameObject.activeInHierarchy)
                {
                    if (!m.started)
                    {
                        m.started = true;
                        m.Call("Start");
                    }
                    m.Call("Update");
                }
            var due = routines;
            routines = new List<(MonoBehaviour, IEnumerator, float)>();
            // A routine stops with its object; the others go on once their wait is over.
            foreach (var r in due.Where(r => r.owner.gameObject.activeInHierarchy))
            {
                if (Time.time >= r.at) Resume(r.owner, r.routine);
                else routines.Add(r);
            }
            DG.Tweening.DOTween.Update(FrameTime);
        }

        public static void Run(float seconds)
        {
            for (float end = Time.time + seconds; Time.time < end;) Frame();
        }

        /// <summary>Active and not under a CanvasGroup faded out to 0.</summary>
        public static bool Visible(GameObject o)
        {
            for (Transform t = o.transform; t != null; t = t.parent)
                if (t.GetComponent<CanvasGroup>()?.alpha == 0) return false;
            return o.activeInHierarchy;
        }

        public static string Screen()
        {
            StringBuilder screen = new StringBuilder();
            foreach (GameObject o in GameObject.all.Where(Visible))
                foreach (Component c in o.components)
                    if (c is Text text) screen.AppendLine(o.name + ": " + text.text);
                    else if (c is InputField field) screen.AppendLine(o.name + ": [" + field.text + "]");
                    else if (c is Button button) screen.AppendLine("[" + o.name + "]" + (button.enabled ? "" : " (disabled)"));
            return screen.ToString();
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class InputField : Component
    {
        public string text = "";
    }

    public class Image : Component
    {
        public Color color = new Color(1, 1, 1);
    }

    public class Button : Behaviour
    {
        public readonly Events.UnityEvent onClick = new Events.UnityEvent();
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly List<Action> calls = new List<Action>();

        public void AddListener(Action call)
        {
            calls.Add(call);
        }

        public void Invoke()
        {
            foreach (Action call in calls) call();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        /// <summary>Set by the host: builds a scene's objects the way its scene file would.</summary>
        public static Action<string> builder;
        internal static bool loading;
        static Scene active;

        public static Scene GetActiveScene()
        {
            return active;
        }

        public static void LoadScene(string name)
        {
            // Loads at once, old objects gone and new ones built before this returns; Unity
            // finishes a LoadScene load in the next frame.
            Console.WriteLine("load scene: " + name);
            foreach (GameObject o in GameObject.all.Where(o => !o.kept).ToArray())
                Object.Destroy(o);
            active.name = name;
            loading = true;
            builder?.Invoke(name);
            loading = false;
            Engine.AwakeAll();
        }
    }
}
