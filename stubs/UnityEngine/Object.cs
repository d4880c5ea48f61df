// Stand-in for the Unity engine (not Unity's code): its object model. Objects with components,
// active state, tags, parent and children; no renderer and no collision detection. Engine.cs runs
// the frames and sends the scripts their messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's object model with immediate effects: destruction, activation and parenting
    /// change the shared lists at once, and scripts receive messages by reflection.
    /// </summary>
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        internal virtual bool IsDead { get { return destroyed; } }

        /// <summary>
        /// Destroys at once, where Unity waits until the end of the frame, so the object compares
        /// equal to null from the next line on.
        /// </summary>
        public static void Destroy(Object obj)
        {
            Engine.Destroy(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject g = target as GameObject ?? ((Component)target).gameObject;
            Engine.Root(g).kept = true;
        }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            if (a is null)
                return b is null || b.IsDead;
            if (b is null)
                return a.IsDead;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override string ToString()
        {
            return name;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        bool active = true;
        public string tag = "Untagged";
        public Transform transform { get; private set; }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            // Of the listed types only RectTransform is used, to pick the transform, while Unity
            // would also add every other listed component.
            transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            Attach(transform);
            Engine.Created(this);
        }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value)
                return;
            active = value;
            if (Engine.building == 0)
                Engine.Report((value ? "[shown] " : "[hidden] ") + name);
            if (value)
                Engine.Enable(this);
            else
                Engine.StopInactiveCoroutines();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            Attach(c);
            Engine.Added(c);
            return c;
        }

        void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T found)
                    return found;
            return default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            Collect(found);
            return found.ToArray();
        }

        void Collect<T>(List<T> found)
        {
            if (!activeInHierarchy)
                return;
            foreach (Component c in components)
                if (c is T t)
                    found.Add(t);
            foreach (Transform child in transform.children)
                child.gameObject.Collect(found);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.objects.FindAll(g => g.tag == tag && g.activeInHierarchy).ToArray();
        }

        /// <summary>
        /// A name that no script answers is ignored silently, while Unity's default SendMessage
        /// logs an error for a missing receiver.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour b && !b.IsDead)
                    b.Send(methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        internal override bool IsDead { get { return destroyed || gameObject.destroyed; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                bool wasOff = !isEnabled;
                isEnabled = value;
                // Disabling sends nothing, and neither does SetActive(false), though Unity calls
                // OnDisable in both cases.
                if (value && wasOff && this is MonoBehaviour b && b.awoken && gameObject.activeInHierarchy)
                    b.Send("OnEnable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }

        // Messages go by name to public or private methods, as Unity sends them; a method with one
        // parameter gets the value.
        internal void Send(string message, object value = null)
        {
            MethodInfo method;
            if (!messages.TryGetValue((GetType(), message), out method))
                messages[(GetType(), message)] = method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null)
                return;
            try
            {
                method.Invoke(this, method.GetParameters().Length == 1 ? new[] { value } : null);
            }
            catch (TargetInvocationException e)
            {
                Engine.Fail(e.InnerException);
            }
        }
    }

    public class Transform : Component
    {
        Transform parentTrans;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        // The world position is the parent's position plus localPosition.
        public Vector3 position
        {
            // Parent rotation and scale are not applied, unlike Unity, and rotation stays a world
            // value that children don't inherit.
            get { return parentTrans is null ? localPosition : parentTrans.position + localPosition; }
            set { localPosition = parentTrans is null ? value : value - parentTrans.position; }
        }

        // A new parent keeps the world position.
        public Transform parent
        {
            get { return parentTrans; }
            set
            {
                Vector3 world = position;
                parentTrans?.children.Remove(this);
                parentTrans = value;
                parentTrans?.children.Add(this);
                position = world;
            }
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        public Rect rect { get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); } }
    }
}
