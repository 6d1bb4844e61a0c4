// Stand-in for the Unity engine: only the members that the scripts in src/ and the host in examples/Play
// use. Nothing is rendered, simulated or heard: Animator and AudioSource log what they would play, and a
// rotation is kept as Euler angles. Engine is the engine's own side, which no script calls: it holds the
// scene builders, steps frames and calls the scripts' messages by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        const float FrameTime = 1 / 64f;
        public static Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static string Scene;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static string next;
        internal static AsyncOperation loading;
        static List<Routine> routines = new List<Routine>();
        static double time;

        class Routine
        {
            public IEnumerator body, inner;
            public double at;
        }

        /// <summary>
        /// One frame: Awake and OnEnable for what became active, Start, Update, then invokes and
        /// coroutines, the background load, and last a scene change asked for during the frame.
        /// </summary>
        public static void Frame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            time += Time.deltaTime;
            // Unity calls Awake as an object is created, but here scripts first wake in the next
            // Frame, and only if their object is active then.
            var scripts = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.comps.OfType<MonoBehaviour>()).ToArray();
            foreach (var script in scripts)
                Wake(script);
            // Here Update runs whatever a script's enabled field says, while Unity skips Update on
            // a disabled behaviour.
            foreach (var script in scripts.Where(s => s.gameObject.activeInHierarchy))
            {
                if (!script.started)
                {
                    script.started = true;
                    script.Call("Start");
                }
                script.Call("Update");
            }
            foreach (var routine in routines.ToArray())
                if (!Step(routine))
                    routines.Remove(routine);
            if (loading != null)
            {
                // Progress here grows with scaled time, so a load never advances while timeScale
                // is 0. Unity loads regardless of timeScale.
                loading.progress = Math.Min(0.9f, loading.progress + Time.deltaTime);
                if (loading.allowSceneActivation && loading.progress >= 0.9f)
                    next = loading.scene;
            }
            if (next != null)
            {
                // Old objects are dropped here without OnDisable or OnDestroy, which Unity sends
                // when it unloads a scene.
                objects.Clear();
                routines.Clear();
                loading = null;
                Scene = next;
                next = null;
                Scenes[Scene]();
            }
        }

        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds; t += FrameTime)
                Frame(FrameTime);
        }

        internal static void Wake(MonoBehaviour script)
        {
            if (!script.awoken)
            {
                script.awoken = true;
                script.Call("Awake");
            }
            if (!script.enableSent)
            {
                script.enableSent = true;
                script.Call("OnEnable");
            }
        }

        /// <summary>Runs the routine to its first yield, then on in later frames until it ends.</summary>
        internal static void StartRoutine(IEnumerator body)
        {
            var routine = new Routine { body = body };
            if (Step(routine))
                routines.Add(routine);
        }

        static bool Step(Routine routine)
        {
            if (time < routine.at || (routine.inner != null && routine.inner.MoveNext()))
                return true;
            if (!routine.body.MoveNext())
                return false;
            routine.inner = routine.body.Current as IEnumerator;
            routine.at = routine.body.Current is WaitForSeconds wait ? time + wait.seconds : 0;
            return true;
        }
    }

    public class Object
    {
        public string name;

        /// <summary>
        /// Only null counts as false here, while Unity also treats a destroyed object as false.
        /// </summary>
        public static implicit operator bool(Object obj) => obj != null;

        public static T FindObjectOfType<T>() where T : Object =>
            Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.comps).OfType<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        internal List<Component> comps = new List<Component>();
        public string tag = "Untagged";
        public Transform transform;
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>A Transform added (a RectTransform) takes the place of the object's transform.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { name = name, gameObject = this };
            if (component is Transform t)
                transform = t;
            else
                comps.Add(component);
            return component;
        }

        /// <summary>
        /// The Transform is kept outside comps, so GetComponent&lt;Transform&gt;() gives null here,
        /// where Unity returns the transform.
        /// </summary>
        public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            if (activeSelf == value)
                return;
            activeSelf = value;
            Activated(value);
        }

        void Activated(bool value)
        {
            foreach (var script in comps.OfType<MonoBehaviour>())
                if (!value)
                    script.enableSent = false;
                else if (activeInHierarchy)
                    Engine.Wake(script);
            foreach (var child in transform.children.Where(c => c.gameObject.activeSelf))
                child.gameObject.Activated(value);
        }

        /// <summary>
        /// This matches the bare name only, while Unity's Find also accepts a path such as
        /// "Parent/Child".
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);

        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.tag == tag);

        /// <summary>Calls the method, public or private, on each script of the object, with value when it takes one.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var component in comps.ToArray())
                component.Call(methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public bool enabled = true;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
                if (t.GetComponent<T>() is T found)
                    return found;
            return default;
        }

        internal void Call(string methodName, object value = null)
        {
            var method = GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            if (method == null)
                return;
            var type = method.GetParameters().FirstOrDefault()?.ParameterType;
            method.Invoke(this, type == null ? null : new[] { value is IConvertible ? Convert.ChangeType(value, type, CultureInfo.InvariantCulture) : value });
        }
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        Transform _parent;
        public Vector3 position;
        public Quaternion rotation;

        public Transform parent
        {
            get { return _parent; }
            set
            {
                _parent?.children.Remove(this);
                _parent = value;
                _parent?.children.Add(this);
            }
        }

        public Transform Find(string name) => children.FirstOrDefault(c => c.name == name);

        public Transform GetChild(int index) => children[index];

        /// <summary>
        /// Angles just add up here with no wrap, so 400 stays 400. Unity composes the rotation and
        /// reports eulerAngles within 0 to 360.
        /// </summary>
        public void Rotate(Vector3 eulers) => rotation.eulerAngles += eulers;
    }

    public class RectTransform : Transform { }

    public class MonoBehaviour : Component
    {
        internal bool awoken, enableSent, started;

        public void Invoke(string methodName, float time) => StartCoroutine(Later(methodName, time));

        IEnumerator Later(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Call(methodName);
        }

        /// <summary>
        /// Routines here belong to no object: they keep running while it is inactive and end only
        /// at a scene change. Unity stops an object's coroutines when it is deactivated.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Engine.StartRoutine(routine);

        public static void print(object message) => Debug.Log(message);
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class AsyncOperation
    {
        internal string scene;
        public float progress { get; internal set; }
        public bool allowSceneActivation = true;
    }

    public class Collider : Component { }

    public class BoxCollider : Collider { }

    public class MeshRenderer : Component { }

    public class Light : Component
    {
        public float intensity = 1;
    }

    public class Animator : Component
    {
        public string state;

        public void Play(string stateName)
        {
            state = stateName;
            Debug.Log(name + " plays " + stateName);
        }
    }

    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip) => Debug.Log(name + " plays " + clip.name);
    }

    public class AudioClip : Object { }

    public class Material : Object { }

    public static class RenderSettings
    {
        public static Material skybox;
        public static Color ambientSkyColor;
    }

    public struct Color
    {
        public float r, g, b, a;

        public static Color black => new Color { a = 1 };
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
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

        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);

        public static Vector3 operator *(Vector3 v, float f) => new Vector3(v.x * f, v.y * f, v.z * f);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    }

    public struct Quaternion
    {
        public Vector3 eulerAngles;
    }

    public static class Mathf
    {
        public static int FloorToInt(float f) => (int)Math.Floor(f);
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    /// <summary>Kept in PlayerPrefs.txt in the working directory, a "key=value" line each, written at every change.</summary>
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";

        static Dictionary<string, int> Read() => File.Exists(FileName)
            ? File.ReadAllLines(FileName).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        static void Write(Dictionary<string, int> prefs) => File.WriteAllLines(FileName, prefs.Select(p => p.Key + "=" + p.Value));

        public static int GetInt(string key, int defaultValue = 0) => Read().TryGetValue(key, out var value) ? value : defaultValue;

        public static void SetInt(string key, int value)
        {
            var prefs = Read();
            prefs[key] = value;
            Write(prefs);
        }

        public static void DeleteAll() => Write(new Dictionary<string, int>());

        /// <summary>Nothing is left to write: SetInt and DeleteAll write at once.</summary>
        public static void Save() { }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.next = sceneName;

        public static AsyncOperation LoadSceneAsync(string sceneName) =>
            Engine.loading = new AsyncOperation { scene = sceneName };
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Image : Component
    {
        public float fillAmount;
    }

    public class Button : Component { }
}
