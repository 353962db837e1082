// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement): only the
// members the game's scripts call, doing that work plainly, with no rendering, physics or sound.
// Engine, at the end, is not Unity API: it is the frame driver that plays the engine's part for the
// example and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public class Object {
        public string name;

        // Unity's truth test: if (component) ...
        public static implicit operator bool(Object o) {
            // Only a null reference counts as false here. In Unity, a destroyed object is false
            // too.
            return !ReferenceEquals(o, null);
        }
    }

    public class GameObject : Object {
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name) {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value) {
            if (active == value) return;
            active = value;
            Refresh();
        }

        // Sends Awake, OnEnable or OnDisable to the scripts below this object whose state changed.
        internal void Refresh() {
            foreach (var b in GetComponents<Behaviour>()) b.Refresh();
            for (int i = 0; i < transform.childCount; i++) transform.GetChild(i).gameObject.Refresh();
        }

        public T GetComponent<T>() {
            return GetComponents<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>() {
            return components.OfType<T>().ToArray();
        }

        public T AddComponent<T>() where T : Component, new() {
            var c = new T { gameObject = this };
            components.Add(c);
            (c as Behaviour)?.Refresh();
            return c;
        }

        // Calls the method of that name, private ones too, on every script of this object.
        public void SendMessage(string methodName, object value = null) {
            bool received = false;
            foreach (var script in GetComponents<MonoBehaviour>()) {
                var method = script.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == (value == null ? 0 : 1));
                if (method == null) continue;
                received = true;
                method.Invoke(script, value == null ? null : new[] { value });
            }
            if (!received) Debug.Log("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name) {
            // Matches the name exactly. Unity's Find also accepts a hierarchy path with slashes.
            return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>() {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component {
        /// <summary>
        /// A plain field, so moving a parent does not move its children here, unlike Unity.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();

        public Transform parent {
            get { return parentTransform; }
            set {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }
        public int childCount { get { return children.Count; } }
        public Transform root { get { return parent == null ? this : parent.root; } }

        public Transform GetChild(int index) {
            return children[index];
        }
    }

    public class Behaviour : Component {
        bool isEnabled = true;

        public bool enabled {
            get { return isEnabled; }
            set {
                if (isEnabled == value) return;
                isEnabled = value;
                Refresh();
            }
        }

        internal virtual void Refresh() { }
    }

    public class MonoBehaviour : Behaviour {
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        bool awoken;
        internal bool live, started;

        internal override void Refresh() {
            if (Engine.loading) return;
            bool active = gameObject.activeInHierarchy;
            if (active && !awoken) {
                awoken = true;
                Message("Awake");
            }
            if (live != (active && enabled)) {
                live = !live;
                Message(live ? "OnEnable" : "OnDisable");
            }
            if (!active) {
                foreach (var c in Engine.routines.Where(c => c.owner == this)) c.done = true;
            }
        }

        internal object Message(string name) {
            MethodInfo method;
            if (!messages.TryGetValue((GetType(), name), out method)) {
                method = GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
                messages[(GetType(), name)] = method;
            }
            return method?.Invoke(this, null);
        }

        // Runs the routine at once up to its first yield.
        public Coroutine StartCoroutine(IEnumerator routine) {
            return Begin(routine, null);
        }

        // Runs this script's coroutine method of that name; only this form can be stopped by name.
        public Coroutine StartCoroutine(string methodName) {
            return Begin((IEnumerator)Message(methodName), methodName);
        }

        Coroutine Begin(IEnumerator routine, string methodName) {
            var c = new Coroutine { routine = routine, owner = this, methodName = methodName };
            Engine.routines.Add(c);
            c.Step();
            return c;
        }

        // Stops only the coroutine running this same enumerator.
        public void StopCoroutine(IEnumerator routine) {
            foreach (var c in Engine.routines.Where(c => c.routine == routine)) c.done = true;
        }

        // Stops every coroutine of this script started by that name.
        public void StopCoroutine(string methodName) {
            foreach (var c in Engine.routines.Where(c => c.owner == this && c.methodName == methodName)) c.done = true;
        }
    }

    public class Coroutine {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal string methodName;
        internal bool done;
        int yieldFrame;
        double resumeAt;

        internal bool ready { get { return !done && Engine.frame > yieldFrame && Engine.time >= resumeAt; } }

        // As in Unity, an exception is logged and ends only this coroutine.
        internal void Step() {
            try {
                done = !routine.MoveNext();
            }
            catch (Exception e) {
                Debug.Log(e.GetType().Name + ": " + e.Message);
                done = true;
            }
            yieldFrame = Engine.frame;
            resumeAt = Engine.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0);
        }
    }

    // Waits in scaled time.
    public class WaitForSeconds {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) {
            this.seconds = seconds;
        }
    }

    public static class Time {
        public static float timeScale = 1;
        public static float deltaTime;
    }

    // Kept in memory for the life of the process.
    public static class PlayerPrefs {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) {
            object v;
            return values.TryGetValue(key, out v) ? (int)v : defaultValue;
        }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static string GetString(string key) {
            object v;
            return values.TryGetValue(key, out v) ? (string)v : "";
        }
        public static void SetString(string key, string value) { values[key] = value; }
        public static void DeleteAll() { values.Clear(); }
    }

    public enum KeyCode { Escape }

    public static class Input {
        public static bool GetKeyDown(KeyCode key) {
            return Engine.keysDown.Contains(key);
        }
    }

    public static class Debug {
        public static void Log(object message) {
            Console.WriteLine(message);
        }
    }

    public static class Handheld {
        public static void Vibrate() {
            Debug.Log("Handheld: vibrate");
        }
    }

    public static class Application {
        public static void OpenURL(string url) {
            Debug.Log("Application: open " + url);
        }
    }

    public struct Color {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a) {
            this.r = r; this.g = g; this.b = b; this.a = a;
        }
        public static Color green { get { return new Color(0, 1, 0, 1); } }
        public static Color yellow { get { return new Color(1, 0.92f, 0.016f, 1); } }
        public static Color red { get { return new Color(1, 0, 0, 1); } }
        public override string ToString() { return string.Format("RGBA({0:0.###}, {1:0.###}, {2:0.###}, {3:0.###})", r, g, b, a); }
    }

    public struct Vector3 {
        public float x, y, z;

        public Vector3(float x, float y, float z) {
            this.x = x; this.y = y; this.z = z;
        }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public override string ToString() { return string.Format("({0:0.##}, {1:0.##}, {2:0.##})", x, y, z); }
    }

    public struct Quaternion {
        public float x, y, z, w;
        public static Quaternion identity { get { return new Quaternion { w = 1 }; } }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute {
        public HeaderAttribute(string header) { }
    }

    public class SerializeField : Attribute { }

    public class Collider : Behaviour { }
    public class SphereCollider : Collider { }
    public class BoxCollider : Collider { }
    public class AudioListener : Behaviour { }

    public class Animator : Behaviour {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) { bools[name] = value; }
        /// <summary>
        /// Any name is stored and read back. Unity's Animator knows only the parameters of its
        /// controller.
        /// </summary>
        public bool GetBool(string name) { return bools.ContainsKey(name) && bools[name]; }
        public override string ToString() { return (enabled ? "on" : "off") + string.Concat(bools.Where(b => b.Value).Select(b => " " + b.Key)); }
    }

    public class AudioClip : Object { }

    // Plays nothing: prints what it would play.
    public class AudioSource : Behaviour {
        public AudioClip clip;
        public float volume = 1;
        /// <summary>
        /// A writable field here. In Unity, isPlaying is read-only.
        /// </summary>
        public bool isPlaying;

        public void Play() { isPlaying = true; Debug.Log("Sound: play " + clip?.name + " at volume " + volume); }
        public void Stop() { isPlaying = false; Debug.Log("Sound: stop " + clip?.name); }
        public void Pause() { isPlaying = false; Debug.Log("Sound: pause " + clip?.name); }
        public void UnPause() { isPlaying = true; Debug.Log("Sound: resume " + clip?.name); }
        public void PlayOneShot(AudioClip shot) { Debug.Log("Sound: play once " + shot.name); }
    }

    // Not Unity API: loads scenes and runs frames, as the engine would.
    public static class Engine {
        public const float frameTime = 1f / 60;
        public static readonly List<GameObject> objects = new List<GameObject>();
        // The scenes this project can build, by build index.
        public static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static bool loading;
        internal static int frame, activeScene;
        internal static double time;

        // Forgets every object, builds the scene, then wakes its active objects in creation order.
        public static void LoadScene(int buildIndex) {
            objects.Clear();
            routines.Clear();
            activeScene = buildIndex;
            Debug.Log("Engine: load scene " + buildIndex);
            if (!scenes.ContainsKey(buildIndex)) return;
            loading = true;
            scenes[buildIndex]();
            loading = false;
            foreach (var o in objects.ToArray()) o.Refresh();
        }

        public static void Frame() {
            frame++;
            Time.deltaTime = frameTime * Time.timeScale;
            time += Time.deltaTime;
            var scripts = objects.SelectMany(o => o.GetComponents<MonoBehaviour>()).ToArray();
            foreach (var s in scripts.Where(s => s.live && !s.started)) {
                s.started = true;
                s.Message("Start");
            }
            foreach (var s in scripts.Where(s => s.live)) s.Message("Update");
            foreach (var c in routines.ToArray().Where(c => c.ready)) c.Step();
            routines.RemoveAll(c => c.done);
            foreach (var s in scripts.Where(s => s.live)) s.Message("LateUpdate");
            keysDown.Clear();
        }

        public static void Run(float seconds) {
            double frames = Math.Round(seconds / frameTime);
            for (int i = 0; i < frames; i++) Frame();
        }

        // The key is down for the one frame that this runs.
        public static void Press(KeyCode key) {
            keysDown.Add(key);
            Frame();
        }
    }
}

namespace UnityEngine.UI {
    public class Text : Behaviour {
        public string text = "";
    }

    public class Image : Behaviour {
        public Color color = new Color(1, 1, 1, 1);
        float fill = 1;

        public float fillAmount {
            get { return fill; }
            set { fill = Math.Clamp(value, 0f, 1f); }
        }
    }
}

namespace UnityEngine.SceneManagement {
    public struct Scene {
        public int buildIndex;
    }

    public static class SceneManager {
        public static void LoadScene(int sceneBuildIndex) {
            // Loads at once, before this call returns. Unity completes the load in a later frame.
            Engine.LoadScene(sceneBuildIndex);
        }
        public static Scene GetActiveScene() {
            return new Scene { buildIndex = Engine.activeScene };
        }
    }
}
