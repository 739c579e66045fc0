/*
 * Stand-in for Unity's object model: Object (Unity's null and bool rules, Destroy, Instantiate,
 * DontDestroyOnLoad), GameObject, Component, Behaviour and MonoBehaviour. The life cycle itself is
 * run by Engine.cs.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private string _name;
        internal bool destroyed;

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        static bool isNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static implicit operator bool(Object o)
        {
            return !isNull(o);
        }

        public static bool operator ==(Object a, Object b)
        {
            if (isNull(a) || isNull(b))
            {
                return isNull(a) && isNull(b);
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object ? this == (Object)other : other == null && isNull(this);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            // Only the name is returned here, and null for an object whose name was never set;
            // Unity's ToString adds the type in parentheses after the name.
            return name;
        }

        internal object Copy()
        {
            return MemberwiseClone();
        }

        /// <summary>
        /// Takes effect at the end of the frame, or t scaled seconds later.
        /// </summary>
        public static void Destroy(Object obj, float t = 0)
        {
            Engine.Destroy(obj, t);
        }

        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
            go.transform.root.gameObject.persistent = true;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = Engine.Clone(source, map);
            copy.name = source.name + "(Clone)";
            return (T)map[original];
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool persistent;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Engine.objects.Add(this);
            AddComponent(Array.IndexOf(components, typeof(RectTransform)) >= 0 ? typeof(RectTransform) : typeof(Transform));
            foreach (Type type in components)
            {
                if (type != typeof(RectTransform))
                {
                    AddComponent(type);
                }
            }
        }

        public Transform transform { get; private set; }

        /// <summary>
        /// The first active object of that name.
        /// </summary>
        public static GameObject Find(string name)
        {
            // A name holding a slash is compared whole here; Unity reads it as a path through the
            // hierarchy.
            return Engine.objects.Find(o => !o.destroyed && o.name == name && o.activeInHierarchy);
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            active = value;
            if (value && activeInHierarchy)
            {
                Engine.Activate(this);
            }
            else if (!value && was)
            {
                Engine.Deactivate(this);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            if (component is Transform)
            {
                // A RectTransform takes the place of the plain Transform, as in Unity.
                Transform old = transform;
                transform = (Transform)component;
                if (old != null)
                {
                    transform.TakePlaceOf(old);
                    components.Remove(old);
                }
                components.Insert(0, component);
                return component;
            }
            components.Add(component);
            Engine.Register(component);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T && !c.destroyed)
                {
                    return (T)(object)c;
                }
            }
            return default(T);
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            collect(list, includeInactive);
            return list.ToArray();
        }

        void collect<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            foreach (Component c in components)
            {
                if (c is T && !c.destroyed)
                {
                    list.Add((T)(object)c);
                }
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.collect(list, includeInactive);
            }
        }

        public T GetComponentInParent<T>()
        {
            // This stub walks up through every parent whether or not it is active; Unity's
            // GetComponentInParent skips inactive objects by default.
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        /// <summary>
        /// Calls the named method on every script of this object; one that returns IEnumerator runs
        /// as a coroutine.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component c in components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && mb.gameObject.activeInHierarchy)
                {
                    Engine.Call(mb, methodName, value);
                }
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return gameObject.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return gameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return gameObject.GetComponentInParent<T>();
        }

        public void SendMessage(string methodName, object value = null)
        {
            gameObject.SendMessage(methodName, value);
        }
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value)
                {
                    return;
                }
                _enabled = value;
                MonoBehaviour mb = this as MonoBehaviour;
                if (mb != null && mb.awakened && gameObject.activeInHierarchy)
                {
                    Engine.Call(mb, value ? "OnEnable" : "OnDisable");
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return _enabled && !destroyed && gameObject.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awakened;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                routine.stopped = true;
            }
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Engine.StopCoroutines(this, routine);
        }

        public void StopAllCoroutines()
        {
            Engine.StopCoroutines(this, null);
        }

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, time = Time.time + time });
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, time = Time.time + time, rate = repeatRate });
        }

        public void CancelInvoke(string methodName = null)
        {
            Engine.invokes.RemoveAll(i => i.owner == this && (methodName == null || i.method == methodName));
        }
    }
}
