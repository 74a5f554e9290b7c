// Stand-in for the engine's object model (Object, GameObject, Component, Behaviour, MonoBehaviour):
// not the real engine, only what the game's scripts call, enough to run them in the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Object
    {
        internal bool destroyed;
        string objectName = string.Empty;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static void Destroy(Object obj) { if (!IsNull(obj)) EngineHost.pendingDestroy.Add(obj); }
        public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) EngineHost.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.scene = SceneManager.dontDestroyScene;
        }
        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in EngineHost.objects)
                if (go.activeInHierarchy)
                {
                    Component c = go.GetComponent(type);
                    if (c != null) return c;
                }
            return null;
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)EngineHost.Clone(original, null, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)EngineHost.Clone(original, position, rotation);
        }
        public override string ToString() { return name; }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Scene ownScene;
        [SerializeField] internal bool m_Active = true;
        /// <summary>
        /// Any string is accepted as a tag, and CompareTag only compares strings, whereas Unity
        /// rejects tags that are not defined in the project.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            ownScene = SceneManager.creationScene;
            EngineHost.objects.Add(this);
            components.Add(new Transform { gameObjectRef = this });
        }

        public Transform transform { get { return (Transform)components[0]; } }
        internal Scene scene
        {
            get { Transform root = transform.root; return root == transform ? ownScene : root.gameObject.ownScene; }
            set { ownScene = value; }
        }
        public bool activeSelf { get { return m_Active; } }
        public bool activeInHierarchy { get { return m_Active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (m_Active == value) return;
            bool wasActive = activeInHierarchy;
            m_Active = value;
            if (!wasActive && activeInHierarchy) EngineHost.AwakeHierarchy(this);
            if (wasActive && !activeInHierarchy) EngineHost.StopInactiveCoroutines();
        }
        public bool CompareTag(string t) { return tag == t; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObjectRef = this;
            components.Add(c);
            if (activeInHierarchy && !SceneManager.loading) EngineHost.AwakeComponent(c);
            return c;
        }
        public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed); }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponentInChildren(Type type)
        {
            // The object's own component is returned even when the object itself is inactive,
            // whereas Unity's GetComponentInChildren also skips an inactive object itself.
            Component c = GetComponent(type);
            if (c != null) return c;
            foreach (Transform child in transform.children)
                if (child.gameObject.activeInHierarchy && (c = child.gameObject.GetComponentInChildren(type)) != null) return c;
            return null;
        }
        public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            // The object's own components are added even when it is inactive and includeInactive
            // is false, which Unity does not do.
            foreach (Component c in components) if (c is T t && !c.destroyed) found.Add(t);
            foreach (Transform child in transform.children)
                if (includeInactive || child.gameObject.activeInHierarchy) found.AddRange(child.gameObject.GetComponentsInChildren<T>(includeInactive));
            return found.ToArray();
        }
        public Component GetComponentInParent(Type type)
        {
            // No active check is made on the way up, while Unity's single-argument
            // GetComponentInParent returns only components on active objects.
            for (Transform t = transform; t != null; t = t.parent)
            {
                Component c = t.gameObject.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }

        public static GameObject Find(string name)
        {
            return EngineHost.objects.FirstOrDefault(go => go.name == name && go.activeInHierarchy && !go.destroyed);
        }

        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb && EngineHost.Invoke(mb, methodName, value)) received = true;
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void BroadcastMessage(string methodName, SendMessageOptions options)
        {
            // The options argument is passed down but never used, so no error is logged when
            // nothing receives the message, unlike Unity with RequireReceiver.
            SendMessage(methodName, null, SendMessageOptions.DontRequireReceiver);
            foreach (Transform child in transform.children.ToArray()) child.gameObject.BroadcastMessage(methodName, options);
        }
    }

    public class Component : Object
    {
        internal GameObject gameObjectRef;
        public GameObject gameObject { get { return gameObjectRef; } }
        public Transform transform { get { return gameObjectRef.transform; } }
        public override string name { get { return gameObjectRef.name; } set { gameObjectRef.name = value; } }
        public Component GetComponent(Type type) { return gameObjectRef.GetComponent(type); }
        public T GetComponent<T>() { return gameObjectRef.GetComponent<T>(); }
        public Component GetComponentInChildren(Type type) { return gameObjectRef.GetComponentInChildren(type); }
        public Component GetComponentInParent(Type type) { return gameObjectRef.GetComponentInParent(type); }
        public bool CompareTag(string t) { return gameObjectRef.CompareTag(t); }
        public void SendMessage(string methodName, object value) { gameObjectRef.SendMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        [SerializeField] internal bool m_Enabled = true;
        /// <summary>
        /// Setting enabled only changes the flag, whereas Unity also calls OnEnable or OnDisable
        /// when the value changes.
        /// </summary>
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
    }

    public sealed class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal bool done;
        internal Coroutine waitFor;
        internal int steppedFrame = -1;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine co = new Coroutine { routine = routine, owner = this };
            // No check is made that the object is active, whereas Unity refuses to start a
            // coroutine on an inactive object.
            EngineHost.Step(co);
            if (!co.done) EngineHost.coroutines.Add(co);
            return co;
        }
        public static void print(object message) { Debug.Log(message); }
    }
}
