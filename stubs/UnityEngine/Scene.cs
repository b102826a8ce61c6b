// Stand-in for the Unity engine's player loop: keeps every live GameObject, calls the script messages
// (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy) by name through
// reflection, and destroys objects at the end of the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Scene
    {
        static List<GameObject> s_Objects = new List<GameObject>();
        static List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static List<KeyValuePair<Object, float>> s_DestroyQueue = new List<KeyValuePair<Object, float>>();
        static float s_FixedAccumulator;

        internal static void Reset()
        {
            s_Objects.Clear();
            s_Behaviours.Clear();
            s_DestroyQueue.Clear();
            s_FixedAccumulator = 0f;
            Coroutines.Reset();
            Invokes.Reset();
        }

        internal static void Register(GameObject go)
        {
            s_Objects.Add(go);
        }

        internal static List<GameObject> LiveObjects()
        {
            List<GameObject> live = new List<GameObject>();
            foreach (GameObject go in s_Objects)
            {
                if (!go.m_Destroyed && !go.m_IsAsset)
                {
                    live.Add(go);
                }
            }
            return live;
        }

        internal static List<GameObject> Roots()
        {
            List<GameObject> roots = new List<GameObject>();
            foreach (GameObject go in LiveObjects())
            {
                if ((object)go.transform.m_Parent == null)
                {
                    roots.Add(go);
                }
            }
            return roots;
        }

        internal static GameObject FindActive(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            bool fromRoot = name[0] == '/';
            string path = fromRoot ? name.Substring(1) : name;
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash);
            foreach (GameObject go in LiveObjects())
            {
                if (go.name != first || !go.activeInHierarchy)
                {
                    continue;
                }
                if (fromRoot && (object)go.transform.m_Parent != null)
                {
                    continue;
                }
                if (slash < 0)
                {
                    return go;
                }
                Transform found = go.transform.Find(path.Substring(slash + 1));
                if ((object)found != null && found.gameObject.activeInHierarchy)
                {
                    return found.gameObject;
                }
            }
            return null;
        }

        internal static List<Object> FindObjectsOfType(Type type)
        {
            List<Object> result = new List<Object>();
            foreach (GameObject go in LiveObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    result.Add(go);
                }
                foreach (Component c in go.m_Components)
                {
                    if (type.IsInstanceOfType(c) && !c.m_Destroyed)
                    {
                        result.Add(c);
                    }
                }
            }
            return result;
        }

        // ---- activation ----

        internal static void OnComponentAdded(Component component)
        {
            MonoBehaviour mb = component as MonoBehaviour;
            if (mb == null)
            {
                return;
            }
            s_Behaviours.Add(mb);
            if (component.gameObject.activeInHierarchy)
            {
                Activate(mb);
            }
        }

        // Registers a behaviour for the frame loop without waking it (copies are woken once complete).
        internal static void Track(Component component)
        {
            MonoBehaviour mb = component as MonoBehaviour;
            if (mb != null)
            {
                s_Behaviours.Add(mb);
            }
        }

        static void Activate(MonoBehaviour mb)
        {
            if (mb.m_Destroyed)
            {
                return;
            }
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Messages.Invoke(mb, "Awake", null, false);
            }
            if (mb.EnabledFlag && !mb.m_Destroyed && mb.gameObject.activeInHierarchy)
            {
                Messages.Invoke(mb, "OnEnable", null, false);
                if (!mb.m_Started)
                {
                    mb.m_StartPending = true;
                }
            }
        }

        internal static void OnHierarchyActivation(GameObject root, bool active)
        {
            List<GameObject> changed = new List<GameObject>();
            CollectChanged(root, changed);
            foreach (GameObject go in changed)
            {
                foreach (Component c in go.m_Components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb == null || mb.m_Destroyed)
                    {
                        continue;
                    }
                    if (active)
                    {
                        if (go.activeInHierarchy)
                        {
                            Activate(mb);
                        }
                    }
                    else
                    {
                        if (mb.EnabledFlag && mb.m_Awoken)
                        {
                            Messages.Invoke(mb, "OnDisable", null, false);
                        }
                        Coroutines.StopAll(mb);
                    }
                }
            }
        }

        static void CollectChanged(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform child in go.transform.m_Children)
            {
                if (child.gameObject.m_ActiveSelf)
                {
                    CollectChanged(child.gameObject, list);
                }
            }
        }

        internal static void OnBehaviourEnabled(Behaviour behaviour, bool enabled)
        {
            MonoBehaviour mb = behaviour as MonoBehaviour;
            if (mb == null)
            {
                return;
            }
            if (enabled)
            {
                Activate(mb);
            }
            else if (mb.m_Awoken)
            {
                Messages.Invoke(mb, "OnDisable", null, false);
            }
        }

        // ---- frame ----

        internal static void RunFrame()
        {
            RunStarts();
            s_FixedAccumulator += Time.deltaTime;
            int steps = 0;
            while (s_FixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f && steps < 10)
            {
                s_FixedAccumulator -= Time.fixedDeltaTime;
                steps++;
                Time.s_InFixedUpdate = true;
                CallAll("FixedUpdate");
                Physics.Simulate(Time.fixedDeltaTime);
                Coroutines.Run(0);
                Time.s_InFixedUpdate = false;
            }
            // At most ten fixed steps run in one frame, and then any time still owed is dropped.
            // Unity has no such step count; it bounds the catch-up only through
            // Time.maximumDeltaTime. Here, with the default 0.3333333 clamp and a 0.02 fixed step,
            // a slow frame owes about sixteen steps but gets ten.
            if (steps == 10)
            {
                s_FixedAccumulator = 0f;
            }
            CallAll("Update");
            Invokes.Run();
            Coroutines.Run(1);
            RunStarts();
            CallAll("LateUpdate");
            Coroutines.Run(2);
            ProcessDestroyQueue();
            s_Behaviours.RemoveAll(mb => mb.m_Destroyed);
        }

        static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                {
                    if (mb.m_StartPending && !mb.m_Started && !mb.m_Destroyed && mb.isActiveAndEnabled)
                    {
                        mb.m_StartPending = false;
                        mb.m_Started = true;
                        any = true;
                        object result = Messages.Invoke(mb, "Start", null, false);
                        if (result is IEnumerator && mb.isActiveAndEnabled)
                        {
                            Coroutines.Start(mb, (IEnumerator)result, "Start");
                        }
                    }
                }
            }
        }

        static void CallAll(string message)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.m_Started && !mb.m_Destroyed && mb.isActiveAndEnabled && Messages.Has(mb.GetType(), message))
                {
                    Messages.Invoke(mb, message, null, false);
                }
            }
        }

        // ---- destroying ----

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (obj.m_DestroyPending && delay <= 0f)
            {
                return;
            }
            obj.m_DestroyPending = true;
            s_DestroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        static void ProcessDestroyQueue()
        {
            List<KeyValuePair<Object, float>> due = s_DestroyQueue.FindAll(p => p.Value <= Time.time);
            s_DestroyQueue.RemoveAll(p => p.Value <= Time.time);
            foreach (KeyValuePair<Object, float> pair in due)
            {
                DestroyNow(pair.Key);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed)
            {
                return;
            }
            GameObject go = obj as GameObject;
            if ((object)go != null)
            {
                DestroyGameObject(go, true);
                return;
            }
            Component component = obj as Component;
            if ((object)component != null)
            {
                if (component is Transform)
                {
                    Debug.LogError("Destroying the transform component is not allowed.");
                    return;
                }
                DestroyComponent(component, true);
                component.gameObject.m_Components.Remove(component);
                return;
            }
            obj.m_Destroyed = true;
        }

        static void DestroyGameObject(GameObject go, bool detach)
        {
            if (go.m_Destroyed)
            {
                return;
            }
            if (go.activeInHierarchy)
            {
                foreach (Component c in go.m_Components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && mb.EnabledFlag && mb.m_Awoken && !mb.m_Destroyed)
                    {
                        Messages.Invoke(mb, "OnDisable", null, false);
                    }
                }
            }
            foreach (Component c in go.m_Components.ToArray())
            {
                DestroyComponent(c, false);
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                DestroyGameObject(child.gameObject, false);
            }
            if (detach && (object)go.transform.m_Parent != null)
            {
                go.transform.m_Parent.m_Children.Remove(go.transform);
                go.transform.m_Parent = null;
            }
            go.m_Destroyed = true;
            s_Objects.Remove(go);
        }

        static void DestroyComponent(Component component, bool alone)
        {
            if (component.m_Destroyed)
            {
                return;
            }
            MonoBehaviour mb = component as MonoBehaviour;
            if (mb != null)
            {
                if (alone && mb.gameObject.activeInHierarchy && mb.EnabledFlag && mb.m_Awoken)
                {
                    Messages.Invoke(mb, "OnDisable", null, false);
                }
                Coroutines.StopAll(mb);
                Invokes.Cancel(mb, null);
                if (mb.m_Awoken)
                {
                    Messages.Invoke(mb, "OnDestroy", null, false);
                }
            }
            component.m_Destroyed = true;
        }

        // Unity's LoadLevel: everything not marked DontDestroyOnLoad goes.
        internal static void UnloadScene()
        {
            foreach (GameObject root in Roots())
            {
                if (!root.m_DontDestroyOnLoad)
                {
                    DestroyNow(root);
                }
            }
        }
    }

    // Calls script messages by name, on any access level, as the engine does.
    internal static class Messages
    {
        static Dictionary<Type, Dictionary<string, MethodInfo>> s_Cache = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        internal static MethodInfo Find(Type type, string name)
        {
            Dictionary<string, MethodInfo> methods;
            if (!s_Cache.TryGetValue(type, out methods))
            {
                methods = new Dictionary<string, MethodInfo>();
                s_Cache[type] = methods;
            }
            MethodInfo method;
            if (methods.TryGetValue(name, out method))
            {
                return method;
            }
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
                    {
                        if (method == null || (method.GetParameters().Length == 1 && m.GetParameters().Length == 0))
                        {
                            method = m;
                        }
                    }
                }
                if (method != null)
                {
                    break;
                }
            }
            methods[name] = method;
            return method;
        }

        internal static bool Has(Type type, string name)
        {
            return Find(type, name) != null;
        }

        // Returns the method's result (an IEnumerator for coroutine messages).
        internal static object Invoke(MonoBehaviour target, string name, object value, bool withValue)
        {
            MethodInfo method = Find(target.GetType(), name);
            if (method == null)
            {
                return null;
            }
            return Call(target, method, value);
        }

        static object Call(object target, MethodInfo method, object value)
        {
            ParameterInfo[] parameters = method.GetParameters();
            object[] args = null;
            if (parameters.Length == 1)
            {
                Type pt = parameters[0].ParameterType;
                if (value == null && pt.IsValueType)
                {
                    value = Activator.CreateInstance(pt);
                }
                args = new object[] { value };
            }
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (ArgumentException e)
            {
                Debug.LogException(e);
            }
            return null;
        }

        // SendMessage: every script on the object with a method of that name receives it.
        internal static bool Send(GameObject go, string name, object value, bool startCoroutines)
        {
            if (go.m_Destroyed || !go.activeInHierarchy)
            {
                return false;
            }
            bool received = false;
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.m_Destroyed)
                {
                    continue;
                }
                MethodInfo method = Find(mb.GetType(), name);
                if (method == null)
                {
                    continue;
                }
                received = true;
                object result = Call(mb, method, value);
                if (startCoroutines && result is IEnumerator && mb.gameObject.activeInHierarchy)
                {
                    Coroutines.Start(mb, (IEnumerator)result, name);
                }
            }
            return received;
        }
    }

    // Finds script classes by name in every loaded assembly.
    internal static class TypeFinder
    {
        static Dictionary<string, Type> s_Cache = new Dictionary<string, Type>();

        internal static bool IsNamed(Type type, string name)
        {
            return type.Name == name || type.FullName == name;
        }

        internal static Type Find(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            Type found;
            if (s_Cache.TryGetValue(name, out found) && found != null)
            {
                return found;
            }
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types;
                }
                foreach (Type t in types)
                {
                    if (t != null && IsNamed(t, name) && typeof(Component).IsAssignableFrom(t))
                    {
                        found = t;
                        break;
                    }
                }
                if (found != null)
                {
                    break;
                }
            }
            s_Cache[name] = found;
            return found;
        }
    }
}
