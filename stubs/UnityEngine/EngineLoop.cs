// Stand-in for the Unity engine's player loop: object lifecycle messages, coroutines, Invoke, Time and end-of-frame destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object current;
        internal int yieldFrame;
        internal float waitUntil;
        internal bool finished;
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float smoothDeltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; internal set; }
    }

    /// <summary>
    /// The host's part of the engine: it runs one frame per Step, in Unity's order.
    /// </summary>
    public static class EngineLoop
    {
        /// <summary>Raised once a frame after Update and coroutines, before LateUpdate (tweens and SDK callbacks).</summary>
        public static event Action Frame;

        /// <summary>Exceptions thrown by game code; like Unity, the loop logs them and goes on.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<MonoBehaviour, KeyValuePair<string, float>>> invokes = new List<KeyValuePair<MonoBehaviour, KeyValuePair<string, float>>>();
        static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        static int suspended;
        static float fixedTime;

        internal static List<GameObject> Objects()
        {
            return objects;
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        /// <summary>Takes a root object out of the scene: it becomes an asset (a prefab) that never runs.</summary>
        public static void MakeAsset(GameObject root)
        {
            root.inScene = false;
        }

        public static void Step(float dt)
        {
            Time.frameCount++;
            Time.time += dt;
            Time.deltaTime = dt;
            // No smoothing: it equals this frame's step, while Unity averages over recent frames.
            Time.smoothDeltaTime = dt;
            SceneManager.Process();
            StartPending();
            fixedTime += dt;
            while (fixedTime >= Time.fixedDeltaTime - 1e-6f)
            {
                fixedTime -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                CallAll("FixedUpdate");
                Time.deltaTime = dt;
            }
            StartPending();
            CallAll("Update");
            RunInvokes();
            RunCoroutines(false);
            Frame?.Invoke();
            CallAll("LateUpdate");
            RunCoroutines(true);
            RunDestroys();
            PlayerPrefs.Flush();
            Input.SetTouches();
        }

        /// <summary>Forgets every object and the engine's state, for a fresh start.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components)
                {
                    c.destroyed = true;
                }
            }
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            Errors.Clear();
            Frame = null;
            suspended = 0;
            fixedTime = 0;
            Time.time = 0;
            Time.frameCount = 0;
            SceneManager.Clear();
            PlayerPrefs.Open(null);
            Input.SetTouches();
        }

        public static void Report(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null)
            {
                e = e.InnerException;
            }
            Errors.Add(e);
            Console.Error.WriteLine("error: " + e);
        }

        // ---- loading: Awake and OnEnable wait until the whole scene is built ----

        internal static void LoadScene(Action build)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.destroyed && go.transform.parentValue == null && go.inScene && !go.persistent)
                {
                    DestroyNow(go);
                }
            }
            objects.RemoveAll(o => o.destroyed);
            suspended++;
            try
            {
                build?.Invoke();
            }
            finally
            {
                suspended--;
            }
            foreach (GameObject go in objects.ToArray())
            {
                if (go.IsRunning)
                {
                    WakeObject(go);
                }
            }
        }

        internal static void Suspend(bool on)
        {
            suspended += on ? 1 : -1;
        }

        // ---- activation ----

        internal static List<KeyValuePair<GameObject, bool>> Snapshot(GameObject root)
        {
            var list = new List<KeyValuePair<GameObject, bool>>();
            AddSubtree(root.transform, list);
            return list;
        }

        static void AddSubtree(Transform t, List<KeyValuePair<GameObject, bool>> list)
        {
            list.Add(new KeyValuePair<GameObject, bool>(t.gameObject, t.gameObject.IsRunning));
            foreach (Transform child in t.children)
            {
                AddSubtree(child, list);
            }
        }

        internal static void Apply(List<KeyValuePair<GameObject, bool>> before)
        {
            if (suspended > 0)
            {
                return;
            }
            foreach (var entry in before)
            {
                bool now = entry.Key.IsRunning;
                if (now && !entry.Value)
                {
                    WakeObject(entry.Key);
                }
                else if (!now && entry.Value)
                {
                    SleepObject(entry.Key);
                }
            }
        }

        internal static void Wake(GameObject root)
        {
            if (suspended > 0)
            {
                return;
            }
            foreach (var entry in Snapshot(root))
            {
                if (entry.Key.IsRunning)
                {
                    WakeObject(entry.Key);
                }
            }
        }

        internal static void Added(MonoBehaviour mb)
        {
            mb.registered = true;
            behaviours.Add(mb);
            if (suspended == 0 && mb.gameObject.IsRunning)
            {
                WakeBehaviour(mb);
            }
        }

        static void WakeObject(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.destroyed)
                {
                    if (!mb.registered)
                    {
                        mb.registered = true;
                        behaviours.Add(mb);
                    }
                    WakeBehaviour(mb);
                }
            }
        }

        static void WakeBehaviour(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (mb.enabledValue && !mb.onEnableCalled && !mb.destroyed && mb.gameObject.IsRunning)
            {
                mb.onEnableCalled = true;
                Call(mb, "OnEnable");
            }
        }

        static void SleepObject(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    if (mb.onEnableCalled)
                    {
                        mb.onEnableCalled = false;
                        Call(mb, "OnDisable");
                    }
                    StopCoroutines(mb);
                }
            }
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (suspended > 0 || !mb.awoken || !mb.gameObject.IsRunning)
            {
                return;
            }
            if (mb.enabledValue && !mb.onEnableCalled)
            {
                mb.onEnableCalled = true;
                Call(mb, "OnEnable");
            }
            else if (!mb.enabledValue && mb.onEnableCalled)
            {
                mb.onEnableCalled = false;
                Call(mb, "OnDisable");
            }
        }

        // ---- messages ----

        static MethodInfo Find(Type type, string name)
        {
            if (!methods.TryGetValue(type, out var byName))
            {
                byName = new Dictionary<string, MethodInfo>();
                methods[type] = byName;
            }
            if (!byName.TryGetValue(name, out MethodInfo found))
            {
                for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                byName[name] = found;
            }
            return found;
        }

        static void Call(MonoBehaviour mb, string name)
        {
            MethodInfo m = Find(mb.GetType(), name);
            if (m == null)
            {
                return;
            }
            try
            {
                if (m.Invoke(mb, null) is IEnumerator routine)
                {
                    StartCoroutine(mb, routine);
                }
            }
            catch (Exception e)
            {
                Report(e);
            }
        }

        internal static void Send(MonoBehaviour mb, string name, object value)
        {
            for (Type t = mb.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    ParameterInfo[] ps = m.GetParameters();
                    if (m.Name == name && ps.Length == 1 && ps[0].ParameterType.IsInstanceOfType(value))
                    {
                        try
                        {
                            m.Invoke(mb, new[] { value });
                        }
                        catch (Exception e)
                        {
                            Report(e);
                        }
                        return;
                    }
                }
            }
        }

        static void StartPending()
        {
            for (int pass = 0; pass < 8; pass++)
            {
                bool any = false;
                foreach (MonoBehaviour mb in behaviours.ToArray())
                {
                    if (!mb.started && mb.awoken && mb.enabledValue && !mb.destroyed && mb.gameObject.IsRunning)
                    {
                        mb.started = true;
                        any = true;
                        Call(mb, "Start");
                    }
                }
                if (!any)
                {
                    return;
                }
            }
        }

        static void CallAll(string name)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.started && mb.enabledValue && !mb.destroyed && mb.gameObject.IsRunning)
                {
                    Call(mb, name);
                }
            }
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour mb, string name, float delay)
        {
            invokes.Add(new KeyValuePair<MonoBehaviour, KeyValuePair<string, float>>(mb, new KeyValuePair<string, float>(name, Time.time + delay)));
        }

        static void RunInvokes()
        {
            foreach (var entry in invokes.ToArray())
            {
                if (entry.Value.Value <= Time.time)
                {
                    invokes.Remove(entry);
                    if (!entry.Key.destroyed)
                    {
                        // A name with no parameterless method on the behaviour does nothing, where
                        // Unity logs that the method couldn't be called.
                        Call(entry.Key, entry.Value.Key);
                    }
                }
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines)
            {
                if (c.owner == (object)owner)
                {
                    c.finished = true;
                }
            }
        }

        static void Advance(Coroutine c)
        {
            while (!c.finished)
            {
                IEnumerator top = c.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Report(e);
                    c.finished = true;
                    return;
                }
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0)
                    {
                        c.finished = true;
                    }
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    c.stack.Push(nested);
                    continue;
                }
                c.current = top.Current;
                c.yieldFrame = Time.frameCount;
                if (c.current is WaitForSeconds wait)
                {
                    c.waitUntil = Time.time + wait.seconds;
                }
                return;
            }
        }

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            if (c.current is WaitForEndOfFrame)
            {
                return endOfFrame;
            }
            if (endOfFrame || Time.frameCount <= c.yieldFrame)
            {
                return false;
            }
            switch (c.current)
            {
                case WaitForSeconds _:
                    return Time.time >= c.waitUntil - 1e-5f;
                case Coroutine other:
                    return other.finished;
                case AsyncOperation operation:
                    return operation.isDone;
                default:
                    return true;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.owner.destroyed)
                {
                    c.finished = true;
                }
                if (!c.finished && Ready(c, endOfFrame))
                {
                    Advance(c);
                }
            }
            coroutines.RemoveAll(c => c.finished);
        }

        // ---- destruction ----

        internal static void QueueDestroy(Object obj, float delay)
        {
            if (!Object.IsNull(obj))
            {
                destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
            }
        }

        static void RunDestroys()
        {
            foreach (var entry in destroys.ToArray())
            {
                if (entry.Value <= Time.time + 1e-5f)
                {
                    destroys.Remove(entry);
                    DestroyNow(entry.Key);
                }
            }
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
        }

        static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj))
            {
                return;
            }
            if (obj is GameObject go)
            {
                var subtree = Snapshot(go);
                foreach (var entry in subtree)
                {
                    if (entry.Value)
                    {
                        SleepObject(entry.Key);
                    }
                }
                foreach (var entry in subtree)
                {
                    foreach (Component c in entry.Key.components.ToArray())
                    {
                        if (c is MonoBehaviour mb && mb.awoken)
                        {
                            Call(mb, "OnDestroy");
                        }
                        c.destroyed = true;
                    }
                    entry.Key.destroyed = true;
                }
                if (go.transform.parentValue != null)
                {
                    go.transform.parentValue.children.Remove(go.transform);
                }
            }
            else if (obj is Component comp && !(obj is Transform))
            {
                if (comp is MonoBehaviour mb)
                {
                    if (mb.onEnableCalled)
                    {
                        mb.onEnableCalled = false;
                        Call(mb, "OnDisable");
                    }
                    if (mb.awoken)
                    {
                        Call(mb, "OnDestroy");
                    }
                    StopCoroutines(mb);
                }
                comp.gameObject.components.Remove(comp);
                comp.destroyed = true;
            }
            else
            {
                obj.destroyed = true;
            }
        }
    }
}
