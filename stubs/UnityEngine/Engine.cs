// Stand-in for the Unity engine: the frame loop, the lifecycle messages and the copying of
// object trees, written for this project so its scripts build and run without Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Engine
    {
        internal class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float at;
            public float repeat;
        }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Component> components = new List<Component>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Invocation> invokes = new List<Invocation>();
        internal static List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
        internal static Dictionary<string, Object> resources = new Dictionary<string, Object>();
        internal static float time;
        internal static int frame;
        internal static string sceneName = "";
        internal static string pendingScene;
        internal static bool quit;

        internal static void Reset()
        {
            foreach (GameObject go in objects.ToList()) go.isDestroyed = true;
            foreach (Component c in components) c.isDestroyed = true;
            objects = new List<GameObject>();
            components = new List<Component>();
            coroutines = new List<Coroutine>();
            invokes = new List<Invocation>();
            destroyQueue = new List<(Object, float)>();
            resources = new Dictionary<string, Object>();
            Physics.Reset();
            time = 0f;
            frame = 0;
            sceneName = "";
            pendingScene = null;
            quit = false;
        }

        internal static void Register(Component c) => components.Add(c);

        internal static IEnumerable<GameObject> ActiveObjects() =>
            objects.Where(g => g.InScene && g.activeInHierarchy).ToList();

        internal static IEnumerable<T> Live<T>() where T : Component =>
            components.OfType<T>().Where(c => !c.isDestroyed && c.gameObject.InScene && c.gameObject.activeInHierarchy).ToList();

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines)
                if (co.owner == owner) co.done = true;
        }

        internal static void Report(Exception e)
        {
            if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
            Host.Errors.Add(e);
            Console.WriteLine(e);
        }

        internal static void Frame(float step)
        {
            // A load asked for between frames (a UI event the host sends) takes effect before this
            // frame's scripts run, as the engine loads it before the next frame.
            LoadPendingScene();
            frame++;
            Time.unscaledDeltaTime = step;
            Time.deltaTime = step * Time.timeScale;
            time += Time.deltaTime;
            Input.BeginFrame();
            // Trigger messages come from the physics step, which does not run while the game is paused.
            if (Time.timeScale > 0f) Physics.SendTriggers();

            foreach (MonoBehaviour mb in Live<MonoBehaviour>())
            {
                if (!mb.started && mb.awoken && mb.enabled && !mb.isDestroyed)
                {
                    mb.started = true;
                    Lifecycle.Send(mb, "Start");
                }
            }
            foreach (MonoBehaviour mb in Live<MonoBehaviour>())
            {
                if (mb.started && mb.enabled && !mb.isDestroyed && mb.gameObject.activeInHierarchy)
                    Lifecycle.Send(mb, "Update");
            }
            foreach (NavMeshAgent agent in Live<NavMeshAgent>()) agent.Move(Time.deltaTime);

            foreach (Invocation inv in invokes.Where(i => i.at <= time).ToList())
            {
                if (inv.repeat >= 0f) inv.at += Math.Max(inv.repeat, 1E-04f);
                else invokes.Remove(inv);
                if (!inv.owner.isDestroyed) Lifecycle.Send(inv.owner, inv.method);
            }

            foreach (Coroutine co in coroutines.ToList())
                if (!co.done && co.Ready && !co.owner.isDestroyed) co.Step();
            coroutines.RemoveAll(c => c.done || c.owner.isDestroyed);

            foreach (var d in destroyQueue.Where(d => d.at <= time).ToList())
            {
                destroyQueue.Remove(d);
                Lifecycle.DestroyNow(d.obj);
            }

            LoadPendingScene();
        }

        static void LoadPendingScene()
        {
            if (pendingScene == null) return;
            string next = pendingScene;
            pendingScene = null;
            foreach (GameObject go in objects.Where(g => g.InScene && g.transform.parent == null && !g.keepOnLoad).ToList())
                Lifecycle.DestroyNow(go);
            sceneName = next;
            SceneManager.RaiseLoaded();
        }
    }

    internal static class Lifecycle
    {
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            if (methods.TryGetValue((type, name, parameters), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
            methods[(type, name, parameters)] = found;
            return found;
        }

        /// <summary>Calls a message if the script defines it; an exception is logged, as the engine does.</summary>
        internal static void Send(MonoBehaviour mb, string message, object argument = null)
        {
            MethodInfo m = FindMethod(mb.GetType(), message, argument == null ? 0 : 1);
            if (m == null) return;
            try
            {
                object result = m.Invoke(mb, argument == null ? null : new[] { argument });
                if (result is IEnumerator routine) mb.StartCoroutine(routine);
            }
            catch (Exception e)
            {
                Engine.Report(e);
            }
        }

        internal static void Wake(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb.awoken) return;
            mb.awoken = true;
            Send(mb, "Awake");
            if (mb.enabled && !mb.isDestroyed) Send(mb, "OnEnable");
        }

        internal static void WakeTree(GameObject root)
        {
            foreach (Component c in Tree(root).Where(g => g.activeInHierarchy).SelectMany(g => g.components).ToList())
                Wake(c);
        }

        static IEnumerable<GameObject> Tree(GameObject root)
        {
            yield return root;
            foreach (Transform child in root.transform.children.ToList())
                foreach (GameObject g in Tree(child.gameObject)) yield return g;
        }

        internal static void ActiveChanged(GameObject go, bool active)
        {
            if (active)
            {
                foreach (Component c in Tree(go).Where(g => g.activeInHierarchy).SelectMany(g => g.components).ToList())
                {
                    if (!(c is MonoBehaviour mb) || c.isDestroyed) continue;
                    if (!mb.awoken) Wake(mb);
                    else if (mb.enabled) Send(mb, "OnEnable");
                }
                return;
            }
            // Every enabled, awoken script in the subtree gets OnDisable here, including scripts
            // under children that were already inactive; Unity sends OnDisable only to scripts
            // that were active in the hierarchy.
            foreach (MonoBehaviour mb in Tree(go).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList())
            {
                Engine.StopCoroutines(mb);
                if (mb.enabled && mb.awoken) Send(mb, "OnDisable");
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.isDestroyed) return;
            if (obj is GameObject go)
            {
                foreach (GameObject g in Tree(go).Reverse().ToList())
                {
                    foreach (Component c in g.components.ToList()) DestroyComponent(c);
                    g.isDestroyed = true;
                    Engine.objects.Remove(g);
                }
                if (go.transform.parentValue != null) go.transform.parentValue.children.Remove(go.transform);
            }
            else if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
                DestroyComponent(c);
            }
            else obj.isDestroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                Engine.StopCoroutines(mb);
                Engine.invokes.RemoveAll(i => i.owner == mb);
                if (mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy) Send(mb, "OnDisable");
                if (mb.awoken) Send(mb, "OnDestroy");
            }
            c.isDestroyed = true;
            Engine.components.Remove(c);
        }
    }

    /// <summary>
    /// A script's serialized fields are never null in the engine: strings start empty, lists and
    /// arrays empty, serializable classes as new objects.
    /// </summary>
    internal static class Serialization
    {
        /// <summary>
        /// Only public fields count as serialized here. Unity also serializes non-public fields
        /// marked with SerializeField, and this class neither fills those with defaults nor copies
        /// them on Instantiate.
        /// </summary>
        internal static bool IsSerialized(FieldInfo f) => f.IsPublic && !f.IsStatic && !f.IsNotSerialized && !f.IsInitOnly;

        internal static void FillDefaults(object target, int depth)
        {
            Type type = target.GetType();
            if (type.Assembly == typeof(Object).Assembly || depth > 6) return;
            foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (!IsSerialized(f) || f.GetValue(target) != null) continue;
                Type t = f.FieldType;
                if (t == typeof(string)) f.SetValue(target, "");
                else if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(t));
                else if (t.IsClass && t.IsSerializable && !typeof(Object).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null)
                {
                    object value = Activator.CreateInstance(t);
                    FillDefaults(value, depth + 1);
                    f.SetValue(target, value);
                }
            }
        }
    }

    /// <summary>Copies a tree of game objects as Instantiate does.</summary>
    internal static class Cloner
    {
        internal static Dictionary<Object, Object> CloneTree(GameObject source)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = CopyObjects(source, null, map);
            root.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map.ToList())
                if (pair.Key is Component original && !(original is Transform)) CopyFields(original, (Component)pair.Value, map);
            return map;
        }

        static GameObject CopyObjects(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.activeSelfValue = source.activeSelfValue;
            Transform st = source.transform, ct = copy.transform;
            ct.parentValue = parent;
            if (parent != null) parent.children.Add(ct);
            ct.localPositionValue = st.localPositionValue;
            ct.localRotationValue = st.localRotationValue;
            ct.localScale = st.localScale;
            map[source] = copy;
            map[st] = ct;
            foreach (Component c in source.components.Skip(1))
            {
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.gameObject = copy;
                copy.components.Add(cc);
                Engine.Register(cc);
                map[c] = cc;
            }
            foreach (Transform child in st.children) CopyObjects(child.gameObject, ct, map);
            return copy;
        }

        // Scripts copy their serialized (public) fields; the stand-in's own components copy all
        // their state.
        static void CopyFields(Component source, Component copy, Dictionary<Object, Object> map)
        {
            if (source is Behaviour b) ((Behaviour)copy).enabledValue = b.enabledValue;
            bool engineType = source.GetType().Assembly == typeof(Object).Assembly;
            for (Type t = source.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // A script's private field with SerializeField is skipped here, so a clone
                    // keeps that field's default value, whereas Unity's Instantiate copies it.
                    if (!engineType && !Serialization.IsSerialized(f)) continue;
                    f.SetValue(copy, CopyValue(f.GetValue(source), map));
                }
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case Array array:
                    Array newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++) newArray.SetValue(CopyValue(array.GetValue(i), map), i);
                    return newArray;
                case IList list when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    IList newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) newList.Add(CopyValue(item, map));
                    return newList;
            }
            Type type = value.GetType();
            if (type.IsClass && type != typeof(string) && type.IsSerializable && !typeof(Delegate).IsAssignableFrom(type))
            {
                object copy = Activator.CreateInstance(type, true);
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
                    if (Serialization.IsSerialized(f)) f.SetValue(copy, CopyValue(f.GetValue(value), map));
                return copy;
            }
            return value;
        }
    }
}
