// Stand-in for the Unity engine, which is not rebuilt here: the scene objects, components and
// values that the game's scripts use, PlayerPrefs kept in a file, scenes loaded by name through
// the host's builders, and the small player loop that calls Awake, Start, Update, Invoke and
// coroutines. Nothing is drawn, and there is no physics: the host sends the trigger events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>
        /// Takes effect after the frame's Updates, when the object leaves its parent.
        /// </summary>
        public static void Destroy(Object obj)
        {
            PlayerLoop.destroyed.Add((GameObject)obj);
        }

        /// <summary>
        /// The components of type T on the active objects of the scene.
        /// </summary>
        public static T[] FindObjectsOfType<T>()
        {
            return PlayerLoop.ActiveObjects().SelectMany(o => o.components.OfType<T>()).ToArray();
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            PlayerLoop.roots.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            for (int i = 0; found == null && i < transform.childCount; i++)
            {
                found = transform.GetChild(i).gameObject.GetComponentInChildren<T>();
            }
            return found;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        /// <summary>
        /// Calls the method on every script of this object; the host sends trigger events so.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToList())
            {
                PlayerLoop.Call(script, methodName, value);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    /// <summary>
    /// Position and rotation are kept in world space; children don't move with their parent.
    /// </summary>
    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }
        public int childCount => children.Count;

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform newParent)
        {
            if (parent != null) parent.children.Remove(this); else PlayerLoop.roots.Remove(gameObject);
            parent = newParent;
            if (parent != null) parent.children.Add(this); else PlayerLoop.roots.Add(gameObject);
        }

        public void LookAt(Transform target)
        {
            Vector3 d = target.position - position;
            rotation = Quaternion.Euler(-(float)Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z)) / Mathf.Deg2Rad,
                                        (float)Math.Atan2(d.x, d.z) / Mathf.Deg2Rad, 0);
        }

        public void Rotate(float x, float y, float z)
        {
            rotation = rotation * Quaternion.Euler(x, y, z);
        }

        public void Translate(Vector3 translation)
        {
            position = position + rotation * translation;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time)
        {
            PlayerLoop.invokes.Add((this, methodName, Time.time + time));
        }

        public void CancelInvoke(string methodName)
        {
            PlayerLoop.invokes.RemoveAll(i => i.script == this && i.method == methodName);
        }

        /// <summary>
        /// Runs the routine to its first yield now, and on from there in the frames that follow.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext()) PlayerLoop.coroutines.Add(routine);
        }

        public static void print(object message)
        {
            Console.WriteLine(message);
        }
    }

    public class Collider : Component { }
    public class Camera : Behaviour { }
    public class Sprite : Object { }

    public class Rigidbody : Component
    {
        public float drag;
    }

    public class AudioSource : Component
    {
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class CanvasGroup : Component
    {
        public float alpha;
    }

    public struct Vector3
    {
        public float x, y, z;
        public static Vector3 forward => new Vector3(0, 0, 1);

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        /// <summary>
        /// Turns z degrees about the z axis, then x about the x axis, then y about the y axis.
        /// </summary>
        public static Quaternion Euler(float x, float y, float z)
        {
            return Axis(new Vector3(0, 1, 0), y) * Axis(new Vector3(1, 0, 0), x) * Axis(new Vector3(0, 0, 1), z);
        }

        static Quaternion Axis(Vector3 axis, float degrees)
        {
            float half = degrees * Mathf.Deg2Rad / 2, s = (float)Math.Sin(half);
            return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(half));
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0) * new Quaternion(-q.x, -q.y, -q.z, q.w);
            return new Vector3(r.x, r.y, r.z);
        }
    }

    public static class Mathf
    {
        public const float Deg2Rad = (float)Math.PI / 180;

        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
        public static float Max(float a, float b) => Math.Max(a, b);
        public static int CeilToInt(float f) => (int)Math.Ceiling(f);
    }

    public static class Time
    {
        public static float time;
        public static readonly float deltaTime = 0.1f;
    }

    /// <summary>
    /// There is no input device here: every axis reads 0.
    /// </summary>
    public static class Input
    {
        public static float GetAxis(string axisName) => 0;
    }

    /// <summary>
    /// Kept in a file in the working directory, so that progress stays between runs.
    /// </summary>
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";

        public static int GetInt(string key)
        {
            return Read().TryGetValue(key, out int value) ? value : 0;
        }

        public static void SetInt(string key, int value)
        {
            Dictionary<string, int> prefs = Read();
            prefs[key] = value;
            File.WriteAllLines(FileName, prefs.Select(p => p.Key + "=" + p.Value));
        }

        static Dictionary<string, int> Read()
        {
            if (!File.Exists(FileName)) return new Dictionary<string, int>();
            return File.ReadAllLines(FileName).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]));
        }
    }

    public enum RuntimePlatform { WindowsEditor, LinuxPlayer, Android, IPhonePlayer }

    /// <summary>
    /// The Linux player unless the host sets another.
    /// </summary>
    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
    }

    public class AsyncOperation
    {
        public float progress;
        public bool isDone;
    }

    /// <summary>
    /// The engine's frames, which the host runs one at a time.
    /// </summary>
    public static class PlayerLoop
    {
        internal static readonly List<GameObject> roots = new List<GameObject>(), destroyed = new List<GameObject>();
        internal static readonly List<(MonoBehaviour script, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<IEnumerator> coroutines = new List<IEnumerator>();
        static int frameCount;

        /// <summary>
        /// Awake, Start, Update, the frame's Destroys, due Invokes and coroutines. A scene that is
        /// loading then replaces the current one and has its first frame.
        /// </summary>
        public static void Frame()
        {
            Time.time = ++frameCount * Time.deltaTime;
            Step();
            if (SceneManager.loading != null)
            {
                roots.Clear();
                invokes.Clear();
                coroutines.Clear();
                SceneManager.Activate();
                Step();
            }
        }

        static void Step()
        {
            List<IEnumerator> waiting = coroutines.ToList();
            List<MonoBehaviour> scripts = ActiveObjects().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour script in scripts.Where(s => !s.awoken))
            {
                script.awoken = true;
                Call(script, "Awake");
            }
            foreach (MonoBehaviour script in scripts.Where(s => s.enabled && !s.started))
            {
                script.started = true;
                Call(script, "Start");
            }
            foreach (MonoBehaviour script in scripts)
            {
                if (script.started && script.enabled && script.gameObject.activeInHierarchy) Call(script, "Update");
            }
            foreach (GameObject gone in destroyed)
            {
                gone.transform.SetParent(null);
                roots.Remove(gone);
            }
            destroyed.Clear();
            // An Invoke runs at the frame nearest its time, even when its object is inactive.
            foreach (var invoke in invokes.Where(i => i.time <= Time.time + Time.deltaTime / 2).OrderBy(i => i.time).ToList())
            {
                invokes.Remove(invoke);
                Call(invoke.script, invoke.method);
            }
            foreach (IEnumerator routine in waiting)
            {
                if (!(routine.Current is AsyncOperation { isDone: false }) && !routine.MoveNext()) coroutines.Remove(routine);
            }
        }

        internal static List<GameObject> ActiveObjects()
        {
            List<GameObject> found = new List<GameObject>();
            foreach (GameObject root in roots.ToList()) Collect(root, found);
            return found;
        }

        static void Collect(GameObject obj, List<GameObject> found)
        {
            if (!obj.activeSelf) return;
            found.Add(obj);
            for (int i = 0; i < obj.transform.childCount; i++) Collect(obj.transform.GetChild(i).gameObject, found);
        }

        internal static void Call(MonoBehaviour script, string method, params object[] args)
        {
            script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, args);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Slider : Component
    {
        float current;
        public float value { get => current; set => current = Math.Clamp(value, 0, 1); }
    }

    public class Button : Component
    {
        public bool interactable = true;
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Scenes by name: the host registers a builder for each, and a load takes effect at the end
    /// of the next frame, when the current scene's objects go and the builder makes the new ones.
    /// </summary>
    public static class SceneManager
    {
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static string sceneName;
        internal static AsyncOperation loading;
        static string loadingName;

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            loadingName = sceneName;
            // As in the engine, a load waits at 0.9 until the scene is activated.
            return loading = new AsyncOperation { progress = 0.9f };
        }

        internal static void Activate()
        {
            AsyncOperation done = loading;
            loading = null;
            sceneName = loadingName;
            scenes[sceneName]();
            done.progress = 1;
            done.isDone = true;
        }
    }
}
