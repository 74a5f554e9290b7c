// Stand-in for the engine's player loop, object copying and destruction, for the host that runs the
// scenes: not the real engine. Each Frame runs Start, FixedUpdate, trigger events, Update,
// coroutines, OnGUI, then the destruction and scene loads of that frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static bool quitRequested;

        // Every live object, in the order they were made.
        public static IEnumerable<GameObject> AllObjects() { return objects.Where(go => !go.destroyed).ToArray(); }

        // Forgets every object and scene, for a new run in the same process.
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            objects.Clear(); coroutines.Clear(); pendingDestroy.Clear(); touching.Clear();
            SceneManager.scenes.Clear(); SceneManager.pending.Clear();
            Analytics.Analytics.events.Clear(); Social.reported.Clear();
            InputDevice.Clear();
            quitRequested = false;
        }

        static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            return methods[(type, name)] = m;
        }

        // Calls the method of that name, whatever its access, as the engine does; a returned
        // IEnumerator runs as a coroutine.
        internal static bool Invoke(MonoBehaviour mb, string name, object arg = null)
        {
            MethodInfo m = Find(mb.GetType(), name);
            if (m == null) return false;
            object result;
            try { result = m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); return true; }
            if (result is IEnumerator routine) mb.StartCoroutine(routine);
            return true;
        }

        internal static void AwakeComponent(Component c)
        {
            if (c is MonoBehaviour mb && !mb.awoken && !mb.destroyed)
            {
                mb.awoken = true;
                Invoke(mb, "Awake");
            }
        }
        internal static void AwakeHierarchy(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray()) AwakeComponent(c);
            foreach (Transform child in go.transform.children.ToArray()) AwakeHierarchy(child.gameObject);
        }
        // Coroutines stop when their object is deactivated.
        internal static void StopInactiveCoroutines()
        {
            coroutines.RemoveAll(co => !co.owner.gameObject.activeInHierarchy);
        }

        internal static void Step(Coroutine co)
        {
            co.steppedFrame = Time.frameCount;
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Debug.LogError(e); more = false; }
            if (!more)
            {
                co.done = true;
                // A coroutine waiting for this one goes on at once, as in the engine.
                foreach (Coroutine waiting in coroutines.ToArray())
                    if (waiting.waitFor == co && !waiting.done) Step(waiting);
                return;
            }
            co.waitFor = co.routine.Current as Coroutine;
        }

        internal static IEnumerable<Collider> ActiveColliders()
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is Collider col && col.enabled && !col.destroyed) yield return col;
        }

        static List<MonoBehaviour> Running()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.activeInHierarchy)
                    foreach (Component c in go.components.ToArray())
                        if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) list.Add(mb);
            return list;
        }
        static void Call(string name, Func<MonoBehaviour, bool> when)
        {
            foreach (MonoBehaviour mb in Running())
                if (!mb.destroyed && mb.gameObject.activeInHierarchy && when(mb)) Invoke(mb, name);
        }

        public static void Frame()
        {
            foreach (MonoBehaviour mb in Running())
                if (mb.enabled && !mb.started && !mb.destroyed && mb.gameObject.activeInHierarchy)
                {
                    mb.started = true;
                    Invoke(mb, "Start");
                }
            // FixedUpdate runs exactly once per Frame here; the engine runs it zero or more times
            // a frame to keep a fixed timestep.
            Call("FixedUpdate", mb => mb.enabled && mb.started);
            Triggers();
            Call("Update", mb => mb.enabled && mb.started);
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || co.steppedFrame == Time.frameCount || !coroutines.Contains(co)) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { coroutines.Remove(co); continue; }
                if (co.waitFor != null && !co.waitFor.done) continue;
                Step(co);
            }
            coroutines.RemoveAll(co => co.done);
            // OnGUI runs once per Frame here; the engine calls it once for each GUI event, several
            // times a frame.
            Call("OnGUI", mb => mb.enabled);
            foreach (Object o in pendingDestroy.ToArray()) DestroyNow(o);
            pendingDestroy.Clear();
            foreach (Action load in SceneManager.pending.ToArray()) load();
            SceneManager.pending.Clear();
            InputDevice.EndFrame();
            Time.frameCount++;
        }

        static void Triggers()
        {
            touching.RemoveWhere(pair => pair.Item1.destroyed || pair.Item2.destroyed);
            List<Collider> all = ActiveColliders().ToList();
            foreach (Collider trigger in all.Where(c => c.isTrigger))
                foreach (Collider other in all)
                {
                    if (other.gameObject == trigger.gameObject) continue;
                    // Overlap uses axis-aligned bounds and needs no Rigidbody; engine physics
                    // tests the collider shapes and needs a Rigidbody on one side.
                    bool now = trigger.bounds.Intersects(other.bounds);
                    if (now && touching.Add((trigger, other)))
                    {
                        // Only the other collider's object gets OnTriggerEnter, and there are no
                        // stay or exit events; the engine also messages the trigger's own object
                        // and sends OnTriggerStay and OnTriggerExit.
                        foreach (Component c in other.gameObject.components.ToArray())
                            if (c is MonoBehaviour mb && mb.enabled && mb.awoken) Invoke(mb, "OnTriggerEnter", trigger);
                    }
                    else if (!now) touching.Remove((trigger, other));
                }
        }

        // Application.Quit: OnApplicationQuit on every component, then the host's loop ends.
        internal static void Quit()
        {
            foreach (MonoBehaviour mb in Running()) Invoke(mb, "OnApplicationQuit");
            quitRequested = true;
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray()) DestroyNow(c);
                if (go.transform.parentRef != null) go.transform.parentRef.children.RemoveAll(t => ReferenceEquals(t, go.transform));
                objects.RemoveAll(o => ReferenceEquals(o, go));
                go.destroyed = true;
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb && mb.awoken) Invoke(mb, "OnDestroy");
                if (!(c is Transform)) c.gameObject.components.RemoveAll(x => ReferenceEquals(x, c));
                c.destroyed = true;
                coroutines.RemoveAll(co => co.owner == c);
            }
            else obj.destroyed = true;
        }

        // Instantiate: a deep copy of the hierarchy. Components are made by their constructors, then
        // their public and [SerializeField] fields are copied; [Serializable] values and arrays are
        // copied too, and references into the copied hierarchy point at the copies.
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyObjects(source, null, map);
            foreach (KeyValuePair<Object, Object> pair in map.ToArray())
                if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
            copy.name = source.name + "(Clone)";
            copy.transform.localPosition = position ?? source.transform.position;
            copy.transform.localRotation = rotation ?? source.transform.rotation;
            copy.transform.localScale = source.transform.lossyScale;
            AwakeHierarchy(copy);
            return map[original];
        }

        static GameObject CopyObjects(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name) { tag = source.tag, layer = source.layer, m_Active = source.m_Active };
            map[source] = go;
            map[source.transform] = go.transform;
            if (parent != null) { go.transform.parentRef = parent; parent.children.Add(go.transform); }
            foreach (Component c in source.components)
                if (!(c is Transform) && !c.destroyed)
                {
                    Component nc = (Component)Activator.CreateInstance(c.GetType());
                    nc.gameObjectRef = go;
                    go.components.Add(nc);
                    map[c] = nc;
                }
            foreach (Transform child in source.transform.children) CopyObjects(child.gameObject, go.transform, map);
            return go;
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField))))
                        yield return f;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType())) f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string || type.IsValueType) return value;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false))
            {
                object copy = Activator.CreateInstance(type);
                CopyFields(value, copy, map);
                return copy;
            }
            return value;
        }
    }
}
