/*
 * Stand-in for Unity's player loop, and the few members a host uses to drive it: register and
 * load scenes, run frames of 1/60 s real time, reset. Also Time, coroutines and their yields,
 * SceneManager and AsyncOperation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameLength = 1f / 60f;

        /// <summary>
        /// Exceptions thrown by scripts; like Unity, the frame goes on after one.
        /// </summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Invocation> invokes = new List<Invocation>();
        static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string activeScene = string.Empty;
        static string pendingScene;
        static AsyncOperation pendingOperation;
        static bool building;
        static int frame;

        internal class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float time;
            public float rate;
        }

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        /// <summary>
        /// Destroys everything, forgets scenes, coroutines and saved preferences, and sets time back.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
            {
                destroyNow(go);
            }
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            scenes.Clear();
            Errors.Clear();
            activeScene = string.Empty;
            pendingScene = null;
            Time.timeScale = 1;
            Time.time = 0;
            PlayerPrefs.UseFile(null);
        }

        public static void Run(float seconds)
        {
            for (int i = Mathf.RoundToInt(seconds / FrameLength); i > 0; i--)
            {
                RunFrame();
            }
        }

        public static void RunFrame()
        {
            frame++;
            // Every frame here advances time by exactly one sixtieth of a second times timeScale,
            // so deltaTime never varies with real time, unlike Unity, which measures the real time
            // between frames.
            Time.deltaTime = FrameLength * Time.timeScale;
            Time.time += Time.deltaTime;
            if (pendingScene != null)
            {
                load();
            }
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.awakened && !mb.started && mb.isActiveAndEnabled)
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
            }
            // This loop sends Start, Update and LateUpdate, resumes coroutines and fires invokes,
            // but never sends FixedUpdate, unlike Unity, which calls it on its fixed timestep;
            // code in FixedUpdate does not run here.
            each("Update");
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.lastFrame != frame && !c.stopped && c.ready())
                {
                    advance(c);
                }
            }
            coroutines.RemoveAll(c => c.stopped);
            foreach (Invocation i in invokes.ToArray())
            {
                if (i.time <= Time.time && invokes.Contains(i))
                {
                    if (i.rate > 0)
                    {
                        i.time += i.rate;
                    }
                    else
                    {
                        invokes.Remove(i);
                    }
                    if (i.owner)
                    {
                        Call(i.owner, i.method);
                    }
                }
            }
            each("LateUpdate");
            List<KeyValuePair<Object, float>> due = destroys.FindAll(d => d.Value <= Time.time);
            destroys.RemoveAll(d => d.Value <= Time.time);
            foreach (KeyValuePair<Object, float> d in due)
            {
                destroyNow(d.Key);
            }
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
        }

        static void each(string method)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.started && mb.isActiveAndEnabled)
                {
                    Call(mb, method);
                }
            }
        }

        internal static void requestLoad(string name, AsyncOperation operation)
        {
            if (!scenes.ContainsKey(name))
            {
                // A name with no registered scene throws here, at the call to LoadScene or
                // LoadSceneAsync, whereas Unity only logs an error for a scene missing from the
                // build and loads nothing.
                throw new ArgumentException("Scene '" + name + "' is not registered");
            }
            pendingScene = name;
            pendingOperation = operation;
        }

        static void load()
        {
            string name = pendingScene;
            AsyncOperation operation = pendingOperation;
            pendingScene = null;
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent == null && !go.persistent)
                {
                    destroyNow(go);
                }
            }
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            activeScene = name;
            building = true;
            try
            {
                scenes[name]();
            }
            finally
            {
                building = false;
            }
            // Objects built by the scene wake after the whole scene is built, in the order made.
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.awakened && !mb.destroyed && mb.gameObject.activeInHierarchy)
                {
                    wake(mb);
                }
            }
            if (operation != null)
            {
                operation.isDone = true;
            }
        }

        internal static void Register(Component component)
        {
            MonoBehaviour mb = component as MonoBehaviour;
            if (mb == null)
            {
                return;
            }
            behaviours.Add(mb);
            if (!building && mb.gameObject.activeInHierarchy)
            {
                wake(mb);
            }
        }

        static void wake(MonoBehaviour mb)
        {
            mb.awakened = true;
            Call(mb, "Awake");
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                Call(mb, "OnEnable");
            }
        }

        internal static void Activate(GameObject go)
        {
            if (building || !go.active)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed || !go.activeInHierarchy)
                {
                    continue;
                }
                if (!mb.awakened)
                {
                    wake(mb);
                }
                else if (mb.enabled)
                {
                    Call(mb, "OnEnable");
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Activate(child.gameObject);
            }
        }

        internal static void Deactivate(GameObject go)
        {
            if (!go.active)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && mb.awakened)
                {
                    StopCoroutines(mb, null);
                    if (mb.enabled)
                    {
                        Call(mb, "OnDisable");
                    }
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Deactivate(child.gameObject);
            }
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj)
            {
                destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
            }
        }

        static void destroyNow(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go == null)
            {
                destroyComponent((Component)obj);
                ((Component)obj).gameObject.components.RemoveAll(c => ReferenceEquals(c, obj));
                return;
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                destroyNow(child.gameObject);
            }
            foreach (Component c in go.components)
            {
                destroyComponent(c);
            }
            go.destroyed = true;
            if (go.transform._parent != null)
            {
                go.transform._parent.children.RemoveAll(c => ReferenceEquals(c, go.transform));
            }
        }

        static void destroyComponent(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && mb.awakened && !mb.destroyed)
            {
                if (mb.isActiveAndEnabled)
                {
                    Call(mb, "OnDisable");
                }
                Call(mb, "OnDestroy");
                StopCoroutines(mb, null);
                invokes.RemoveAll(i => i.owner == mb);
            }
            c.destroyed = true;
        }

        /// <summary>
        /// Copies a hierarchy with its components; references inside the copy point at the copy.
        /// </summary>
        internal static GameObject Clone(GameObject source, Dictionary<object, object> map)
        {
            List<Component> made = new List<Component>();
            copyTree(source, map, made);
            foreach (object copy in map.Values.ToArray())
            {
                for (Type t = copy.GetType(); t != typeof(Object); t = t.BaseType)
                {
                    // Every instance field is copied, private and non-serialized ones included, so
                    // a clone keeps runtime values; Unity's Instantiate carries over only
                    // serialized fields and leaves other fields at their initial values.
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        f.SetValue(copy, cloneValue(f.GetValue(copy), map));
                    }
                }
            }
            GameObject root = (GameObject)map[source];
            root.transform._parent = null;
            foreach (Component c in made)
            {
                Register(c);
            }
            return root;
        }

        static void copyTree(GameObject source, Dictionary<object, object> map, List<Component> made)
        {
            GameObject go = (GameObject)source.Copy();
            go.persistent = false;
            map[source] = go;
            objects.Add(go);
            foreach (Component c in source.components)
            {
                Component copy = (Component)c.Copy();
                map[c] = copy;
                made.Add(copy);
                MonoBehaviour mb = copy as MonoBehaviour;
                if (mb != null)
                {
                    mb.awakened = false;
                    mb.started = false;
                }
            }
            foreach (Transform child in source.transform.children)
            {
                copyTree(child.gameObject, map, made);
            }
        }

        static object cloneValue(object value, Dictionary<object, object> map)
        {
            object mapped;
            if (value == null || value is string || value.GetType().IsValueType)
            {
                return value;
            }
            if (map.TryGetValue(value, out mapped))
            {
                return mapped;
            }
            if (value is UnityEventBase)
            {
                // Listeners added by code are not copied, as in Unity.
                return Activator.CreateInstance(value.GetType());
            }
            if (value is Array)
            {
                Array array = (Array)((Array)value).Clone();
                for (int i = 0; i < array.Length; i++)
                {
                    array.SetValue(cloneValue(array.GetValue(i), map), i);
                }
                return array;
            }
            if (value is IList && value.GetType().IsGenericType)
            {
                IList list = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in (IList)value)
                {
                    list.Add(cloneValue(item, map));
                }
                return list;
            }
            if (value.GetType().IsDefined(typeof(SerializableAttribute), false) && !(value is Object) && !(value is Delegate))
            {
                object copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(value, null);
                foreach (FieldInfo f in value.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    f.SetValue(copy, cloneValue(f.GetValue(copy), map));
                }
                return copy;
            }
            // A reference that is not in the map and is not an array, a generic list, a
            // serializable class or an event is returned as it is, so a dictionary, for example,
            // stays shared between the source and the clone, unlike Unity, where a non-serialized
            // field of the clone gets its own new value.
            return value;
        }

        /// <summary>
        /// Calls a method by name (private and inherited ones too); one that returns IEnumerator
        /// runs as a coroutine. An exception is logged and kept in Errors.
        /// </summary>
        internal static void Call(MonoBehaviour mb, string name, object value = null)
        {
            for (Type t = mb.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    int count = m.GetParameters().Length;
                    if (m.Name != name || count > 1)
                    {
                        continue;
                    }
                    try
                    {
                        object result = m.Invoke(mb, count == 0 ? null : new[] { value });
                        if (result is IEnumerator)
                        {
                            StartCoroutine(mb, (IEnumerator)result);
                        }
                    }
                    catch (TargetInvocationException e)
                    {
                        fail(e.InnerException);
                    }
                    return;
                }
            }
        }

        static void fail(Exception e)
        {
            Errors.Add(e);
            Console.Error.WriteLine(e);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                fail(new InvalidOperationException("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!"));
                return null;
            }
            Coroutine c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            coroutines.Add(c);
            advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine c in coroutines)
            {
                if (c.owner == (object)owner && (routine == null || c.stack.Contains(routine)))
                {
                    c.stopped = true;
                }
            }
        }

        static void advance(Coroutine c)
        {
            c.lastFrame = frame;
            while (!c.stopped)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    fail(e);
                    c.stopped = true;
                    return;
                }
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0)
                    {
                        c.stopped = true;
                        return;
                    }
                    continue;
                }
                c.wait = top.Current;
                if (c.wait is IEnumerator)
                {
                    c.stack.Push((IEnumerator)c.wait);
                    continue;
                }
                if (c.wait is WaitForSeconds)
                {
                    c.until = Time.time + ((WaitForSeconds)c.wait).seconds;
                }
                return;
            }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale = 1;
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// ready() has no case for this type, so a coroutine that yields it resumes on the next frame
    /// after Update, unlike Unity, which resumes it after the next physics step.
    /// </summary>
    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal float until;
        internal int lastFrame;
        internal bool stopped;

        internal bool ready()
        {
            if (!owner || !owner.gameObject.activeInHierarchy)
            {
                stopped = true;
                return false;
            }
            if (wait is WaitForSeconds)
            {
                return Time.time >= until;
            }
            if (wait is AsyncOperation)
            {
                return ((AsyncOperation)wait).isDone;
            }
            if (wait is Coroutine)
            {
                return ((Coroutine)wait).stopped;
            }
            return true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Only name is given, so members that Unity's Scene has, such as buildIndex or isLoaded, are
    /// not available in this stub.
    /// </summary>
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>
        /// Done at the start of the next frame.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            Engine.requestLoad(sceneName, null);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation operation = new AsyncOperation();
            Engine.requestLoad(sceneName, operation);
            return operation;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = Engine.activeScene };
        }
    }
}
