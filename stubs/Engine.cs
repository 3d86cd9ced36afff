// Stand-in for the Unity engine's core (UnityEngine): objects and components, the frame loop with
// Awake, Start, Update, Invoke and coroutines, time, keys, scenes and saved PlayerPrefs. Unity cannot
// run here; this is a plain engine of our own that lets the game's scripts run on the host in host/.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum KeyCode { R, Escape, Delete }
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Object
    {
        string objectName;
        public virtual string name { get => objectName; set => objectName = value; }

        /// <summary>Copies the object with its children and components into the scene; references
        /// inside the copied hierarchy point at the copies.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            var copy = Copy(original, null, map);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (var component in map.Values.OfType<Component>().Where(c => !(c is Transform)))
                for (var type = component.GetType(); type != typeof(Component); type = type.BaseType)
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (field.GetValue(component) is Object value && map.TryGetValue(value, out var replacement))
                            field.SetValue(component, replacement);
            Engine.AwakeAll();
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(parent == null ? original.name + "(Clone)" : original.name) { tag = original.tag };
            copy.SetActive(original.activeSelf);
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (var component in original.components.Skip(1))
                map[component] = component.CopyTo(copy);
            foreach (var child in original.transform.children)
                Copy(child.gameObject, copy.transform, map);
            return copy;
        }

        /// <summary>
        /// The object leaves the scene at once here, where Unity destroys it at the end of the
        /// frame. A destroyed object here does not compare equal to null, as Unity's do.
        /// </summary>
        public static void Destroy(GameObject gameObject)
        {
            gameObject.destroyed = true;
            Engine.objects.Remove(gameObject);
            foreach (var child in gameObject.transform.children)
                Destroy(child.gameObject);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            components.Add(new Transform { gameObject = this });
            Engine.objects.Add(this);
        }

        public GameObject gameObject => this;
        public Transform transform => (Transform)components[0];
        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Only the flag changes here. Unity runs Awake and OnEnable inside SetActive(true), while
        /// here Awake waits for the next AwakeAll or StartAll.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T GetComponentInParent<T>() => GetComponent<T>() ?? (transform.parent == null ? default : transform.parent.gameObject.GetComponentInParent<T>());

        /// <summary>
        /// Unity calls Awake inside AddComponent on an active object; here it waits for the next
        /// AwakeAll or StartAll.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToList())
                received |= Engine.Call(behaviour, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Console.WriteLine($"SendMessage {methodName} has no receiver on {name}");
        }

        public static GameObject Find(string name) => Engine.Active.FirstOrDefault(o => o.name == name);
        /// <summary>
        /// An undefined tag gives null here, where Unity throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.Active.FirstOrDefault(o => o.tag == tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Active.Where(o => o.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
        public void SendMessage(string methodName, object value, SendMessageOptions options) => gameObject.SendMessage(methodName, value, options);

        internal Component CopyTo(GameObject owner)
        {
            // MemberwiseClone copies every field, private ones too, and leaves arrays and lists
            // shared with the original. Unity copies only serialized fields and gives the copy its
            // own collections.
            var copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            if (copy is MonoBehaviour behaviour)
                behaviour.awoken = behaviour.started = false;
            owner.components.Add(copy);
            return copy;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time) =>
            Engine.waiting.Add(new Waiting { owner = this, method = methodName, due = Engine.clock + time, frame = Engine.frameCount });

        /// <summary>
        /// Returns nothing, where Unity returns a Coroutine. Deactivating the owner does not stop
        /// the routine here, as it does in Unity; only a destroyed owner removes it.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            var waiting = new Waiting { owner = this, routine = routine };
            if (waiting.Run())
                Engine.waiting.Add(waiting);
        }

        public static void print(object message) => Console.WriteLine(message);
    }

    /// <summary>An Invoke or a coroutine waiting for its time, on scaled time.</summary>
    class Waiting
    {
        public MonoBehaviour owner;
        public string method;
        public IEnumerator routine;
        public double due;
        public int frame;

        /// <summary>Runs the Invoke, or the coroutine up to its next yield; true when it waits again.</summary>
        public bool Run()
        {
            if (routine == null)
            {
                Engine.Call(owner, method);
                return false;
            }
            bool goesOn = false;
            Engine.Guard(owner.GetType().Name + " coroutine", () => goesOn = routine.MoveNext());
            due = Engine.clock + (routine.Current is WaitForSeconds wait ? wait.seconds : 0);
            frame = Engine.frameCount;
            return goesOn;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    /// <summary>The stand-in engine's own surface for the host: scenes, frames and keys.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Waiting> waiting = new List<Waiting>();
        static readonly Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string, Action)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static double clock;
        internal static int frameCount, sceneIndex;
        internal static int? nextScene;
        internal static AsyncOperation nextSceneOperation;

        public static bool Quitting { get; set; }
        public static IEnumerable<GameObject> Active => objects.Where(o => o.activeInHierarchy).ToList();

        public static void Register(int buildIndex, string name, Action build) => scenes[buildIndex] = (name, build);
        internal static string SceneName(int buildIndex) => scenes[buildIndex].name;
        internal static int SceneIndex(string name) => scenes.First(s => s.Value.name == name).Key;

        /// <summary>Takes a built object and its children out of the scene, to be copied by Instantiate.</summary>
        public static GameObject Prefab(GameObject gameObject)
        {
            objects.Remove(gameObject);
            foreach (var child in gameObject.transform.children)
                Prefab(child.gameObject);
            return gameObject;
        }

        /// <summary>Drops the scene's objects, builds the scene with its registered builder and starts it.</summary>
        public static void Load(int buildIndex)
        {
            foreach (var gameObject in objects)
                gameObject.destroyed = true;
            objects.Clear();
            waiting.Clear();
            Physics.touching.Clear();
            nextScene = null;
            nextSceneOperation = null;
            sceneIndex = buildIndex;
            Console.WriteLine($"scene {buildIndex} {scenes[buildIndex].name}");
            scenes[buildIndex].build();
            StartAll();
        }

        /// <summary>Plays one frame of 0.02 s; input runs after Start, before physics and Update.</summary>
        public static void Frame(Action input = null)
        {
            // Each frame is exactly 0.02 s of scaled time, where Unity's deltaTime follows the
            // real time of the frame.
            Time.deltaTime = 0.02f * Time.timeScale;
            clock += 0.02 * Time.timeScale;
            frameCount++;
            StartAll();
            input?.Invoke();
            Physics.Step();
            foreach (var behaviour in Behaviours())
                if (behaviour.gameObject.activeInHierarchy && behaviour.enabled && behaviour.started)
                    Call(behaviour, "Update");
            waiting.RemoveAll(w => w.owner.gameObject.destroyed);
            foreach (var w in waiting.Where(w => w.frame < frameCount && clock >= w.due - 1e-6).ToList())
                if (waiting.Remove(w) && w.Run())
                    waiting.Add(w);
            Input.down.Clear();
            if (nextScene != null && (nextSceneOperation == null || nextSceneOperation.allowSceneActivation))
                Load(nextScene.Value);
        }

        public static void Press(KeyCode key) => Input.down.Add(key);

        internal static void AwakeAll()
        {
            foreach (var behaviour in Behaviours())
                if (behaviour.gameObject.activeInHierarchy && !behaviour.awoken)
                {
                    behaviour.awoken = true;
                    Call(behaviour, "Awake");
                }
        }

        /// <summary>Wakes what is new and starts what is enabled, before its first Update.</summary>
        static void StartAll()
        {
            AwakeAll();
            foreach (var behaviour in Behaviours())
                if (behaviour.gameObject.activeInHierarchy && behaviour.enabled && !behaviour.started)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
        }

        static List<MonoBehaviour> Behaviours() => Active.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        /// <summary>Calls a script's method by name, public or not; false when it has none.</summary>
        internal static bool Call(MonoBehaviour behaviour, string methodName, object argument = null)
        {
            var type = behaviour.GetType();
            if (!methods.TryGetValue((type, methodName), out var method))
                methods[(type, methodName)] = method = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null)
                return false;
            var parameters = method.GetParameters();
            var arguments = parameters.Length == 0 ? null : new[] {
                argument is IConvertible && parameters[0].ParameterType.IsPrimitive ? Convert.ChangeType(argument, parameters[0].ParameterType) : argument };
            Guard($"{type.Name}.{methodName}", () => method.Invoke(behaviour, arguments));
            return true;
        }

        /// <summary>Prints an exception thrown in a script and goes on, as Unity's console does.</summary>
        internal static void Guard(string where, Action action)
        {
            try { action(); }
            catch (Exception e)
            {
                if (e is TargetInvocationException && e.InnerException != null)
                    e = e.InnerException;
                Console.WriteLine($"exception in {where}: {e.GetType().Name}: {e.Message}");
            }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1;
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        /// <summary>
        /// True only in the frame of a Press, like GetKeyDown, where Unity's GetKey stays true
        /// while the key is held.
        /// </summary>
        public static bool GetKey(KeyCode key) => down.Contains(key);
    }

    public class AsyncOperation
    {
        public bool allowSceneActivation = true;
    }

    public static class Application
    {
        public static int loadedLevel => Engine.sceneIndex;
        public static string loadedLevelName => Engine.SceneName(Engine.sceneIndex);
        public static void LoadLevel(string name) => SceneManagement.SceneManager.LoadScene(name);
        /// <summary>
        /// Prints the address instead of opening it, as Unity does.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("open " + url);

        public static void Quit()
        {
            Console.WriteLine("quit");
            Engine.Quitting = true;
        }
    }

    /// <summary>Saved values, kept as key=value lines in a plain file in the working folder.</summary>
    public static class PlayerPrefs
    {
        public static readonly string path = "PlayerPrefs.txt";

        static Dictionary<string, int> Read() => File.Exists(path)
            ? File.ReadAllLines(path).Select(line => line.Split('=')).ToDictionary(pair => pair[0], pair => int.Parse(pair[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key) => Read().TryGetValue(key, out var value) ? value : 0;

        /// <summary>
        /// The file is rewritten on every call, where Unity keeps values in memory until
        /// PlayerPrefs.Save or quitting.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            var values = Read();
            values[key] = value;
            File.WriteAllLines(path, values.Select(pair => $"{pair.Key}={pair.Value}"));
        }

        public static void DeleteAll() => File.Delete(path);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Handheld
    {
        public static void Vibrate() => Console.WriteLine("vibrate");
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    /// <summary>A load takes effect at the end of the frame.</summary>
    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.sceneIndex };
        public static void LoadScene(int sceneBuildIndex) => Engine.nextScene = sceneBuildIndex;
        public static void LoadScene(string sceneName) => LoadScene(Engine.SceneIndex(sceneName));

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            LoadScene(sceneBuildIndex);
            return Engine.nextSceneOperation = new AsyncOperation();
        }
    }
}
