// A plain stand-in for Unity's engine core, not the real thing: scene objects, components, the frame
// loop that calls the scripts' Start, Update and OnGUI by name, coroutines, level loading, time,
// random numbers, keyboard input and PlayerPrefs. Engine holds the members the host program drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        // Copies the original's whole object into the scene and returns the copy's counterpart of it.
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var source = original as GameObject ?? ((Component) original).gameObject;
            var copy = new GameObject { tag = source.tag };
            copy.components = source.components.Select(c => c.Clone(copy)).ToList();
            copy.transform.parent = null;
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return original is GameObject ? copy : copy.components[source.components.IndexOf((Component) original)];
        }

        // Removes the object at the end of the frame, or after that many seconds of game time.
        public static void Destroy(Object obj, float t = 0)
        {
            // Only whole GameObjects can be destroyed in this stub: passing a component fails the
            // cast, whereas Unity removes just that component.
            var gameObject = (GameObject) obj;
            var due = Time.frameCount + (int) Math.Round(t / Time.deltaTime);
            if (!Engine.doomed.TryGetValue(gameObject, out var earlier) || due < earlier)
                Engine.doomed[gameObject] = due;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal List<Component> components = new List<Component>();
        internal bool started;

        public GameObject()
        {
            AddComponent<Transform>();
            Engine.scene.Add(this);
        }

        public Transform transform => GetComponent<Transform>();
        public Rigidbody rigidbody => GetComponent<Rigidbody>();

        public T GetComponent<T>() where T : Component
        {
            foreach (var component in components)
                if (component is T found)
                    return found;
            return null;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        /// <summary>
        /// An unused tag gives null in this stub, unlike Unity, which throws for a tag that is not
        /// defined.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.scene.Find(g => g.tag == tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.scene.FindAll(g => g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public Renderer renderer => GetComponent<Renderer>();
        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        internal Component Clone(GameObject owner)
        {
            var copy = (Component) MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    // Turns about z only; a child's world position is its parent's plus its own offset.
    public class Transform : Component
    {
        Vector3 local;
        Transform up;
        float angle;

        public Transform parent
        {
            get => up;
            set { var world = position; up = value; position = world; }
        }

        public Vector3 position
        {
            get => up == null ? local : up.position + local;
            set => local = up == null ? value : value - up.position;
        }

        public Vector3 eulerAngles
        {
            get => new Vector3(0, 0, angle);
            set => angle = (value.z % 360 + 360) % 360;
        }

        public Quaternion rotation
        {
            get => new Quaternion { angleZ = angle };
            set => eulerAngles = new Vector3(0, 0, value.angleZ);
        }

        public void Rotate(Vector3 eulers) => eulerAngles += eulers;
        public void Translate(Vector3 translation) => position += rotation * translation;
    }

    public class MonoBehaviour : Component
    {
        public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);
    }

    public class WaitForSeconds
    {
        internal int frames;
        public WaitForSeconds(float seconds) => frames = (int) Math.Round(seconds / Time.deltaTime);
    }

    // The host's side of the stand-in: the scene, the frame loop and level loading.
    public static class Engine
    {
        public static Action<int> buildScene;
        public static List<GameObject> scene = new List<GameObject>();
        internal static Dictionary<GameObject, int> doomed = new Dictionary<GameObject, int>();
        static List<(MonoBehaviour owner, IEnumerator routine, int due)> routines = new List<(MonoBehaviour, IEnumerator, int)>();
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static void Load(int level)
        {
            scene.Clear();
            doomed.Clear();
            routines.Clear();
            Physics.touching.Clear();
            Application.pending = -1;
            Application.loadedLevel = level;
            buildScene(level);
        }

        public static void Frame()
        {
            Time.frameCount++;
            while (scene.Find(g => !g.started) is GameObject fresh)
            {
                fresh.started = true;
                Send(fresh, "Start");
            }
            // Exactly one physics step runs per frame, with a fixed 0.02 s, whereas Unity runs
            // FixedUpdate steps on their own clock.
            Physics.Step();
            foreach (var g in scene.FindAll(g => g.started))
                Send(g, "Update");
            foreach (var r in routines.Where(r => r.due <= Time.frameCount).ToList())
            {
                routines.Remove(r);
                Resume(r.owner, r.routine);
            }
            GUI.BeginFrame();
            foreach (var g in scene.FindAll(g => g.started))
                Send(g, "OnGUI");
            foreach (var (g, due) in doomed.ToList())
                if (due <= Time.frameCount)
                {
                    scene.Remove(g);
                    doomed.Remove(g);
                    routines.RemoveAll(r => r.owner.gameObject == g);
                }
            Input.EndFrame();
            GUI.EndFrame();
            if (Application.isLoadingLevel)
                Load(Application.pending);
        }

        // Calls the named method on every script of the object; an exception goes to standard error.
        internal static void Send(GameObject g, string message, params object[] args)
        {
            foreach (var script in g.components.OfType<MonoBehaviour>().ToList())
            {
                var key = (script.GetType(), message);
                if (!methods.TryGetValue(key, out var method))
                    methods[key] = method = key.Item1.GetMethod(message);
                try { method?.Invoke(script, args); }
                catch (TargetInvocationException e) { Console.Error.WriteLine(e.InnerException); }
            }
        }

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            try
            {
                if (routine.MoveNext())
                    routines.Add((owner, routine, Time.frameCount + ((routine.Current as WaitForSeconds)?.frames ?? 1)));
            }
            catch (Exception e) { Console.Error.WriteLine(e); }
        }
    }

    public static class Application
    {
        internal static int pending = -1;
        public static int loadedLevel { get; internal set; }
        public static bool isLoadingLevel => pending >= 0;
        public static void LoadLevel(int index) => pending = index;
    }

    public static class Time
    {
        /// <summary>
        /// This is fixed in this stub, while Unity's deltaTime varies from frame to frame.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static int frameCount { get; internal set; }
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
    }

    // Keys by name (space, escape, left, right); the host presses and releases them.
    public static class Input
    {
        static HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
        public static bool GetKeyDown(string name) => down.Contains(name);
        public static bool GetKeyUp(string name) => up.Contains(name);
        // Only the horizontal axis exists: right held minus left held.
        public static float GetAxis(string axisName) => (held.Contains("right") ? 1 : 0) - (held.Contains("left") ? 1 : 0);

        public static void Press(string name)
        {
            if (held.Add(name))
                down.Add(name);
        }

        public static void Release(string name)
        {
            if (held.Remove(name))
                up.Add(name);
        }

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
        }
    }

    // Kept in a text file beside the running program, a key and its value a line.
    public static class PlayerPrefs
    {
        static string file = Path.Combine(AppContext.BaseDirectory, "prefs.txt");
        static Dictionary<string, string> saved;

        static Dictionary<string, string> Saved => saved ??= File.Exists(file)
            ? File.ReadAllLines(file).Select(line => line.Split('\t', 2)).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        public static bool HasKey(string key) => Saved.ContainsKey(key);
        public static string GetString(string key) => Saved.GetValueOrDefault(key, "");
        public static int GetInt(string key) => int.TryParse(GetString(key), out var value) ? value : 0;
        public static void SetInt(string key, int value) => SetString(key, value.ToString());

        public static void SetString(string key, string value)
        {
            Saved[key] = value;
            File.WriteAllLines(file, Saved.Select(p => p.Key + "\t" + p.Value));
        }

        public static void DeleteAll()
        {
            Saved.Clear();
            File.Delete(file);
        }
    }
}
