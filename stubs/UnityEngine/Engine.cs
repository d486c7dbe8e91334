// The stand-in's inner loop: object registry, messages by name, activation, coroutines, destroys, frames and level loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        internal static int building;
        internal static bool inFrame;
        internal static string pendingLevel;
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly object[] noArgs = new object[0];

        /// <summary>Calls the named method (private ones too) found first from the most derived type up;
        /// false when there is none. A returned IEnumerator runs as a coroutine.</summary>
        internal static bool Send(MonoBehaviour mb, string name, params object[] args)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, args.Length);
            if (m == null)
            {
                return false;
            }
            try
            {
                if (m.Invoke(mb, args.Length == 0 ? noArgs : args) is IEnumerator routine)
                {
                    mb.StartCoroutine(routine);
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e is TargetInvocationException t ? t.InnerException : e);
            }
            return true;
        }

        static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            if (methods.TryGetValue(key, out MethodInfo found))
            {
                return found;
            }
            for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == argCount)
                    {
                        found = m;
                        break;
                    }
                }
            }
            methods[key] = found;
            return found;
        }

        /// <summary>Brings the scripts of go and its descendants up to date with their activation.</summary>
        internal static void Sync(GameObject go)
        {
            if (building > 0 || go.destroyed)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    Sync(mb);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Sync(child.gameObject);
            }
        }

        // Awake on first activation; OnEnable/OnDisable when enabled-and-active changes. An
        // inactive object's coroutines stop.
        internal static void Sync(MonoBehaviour mb)
        {
            if (building > 0 || mb.destroyed)
            {
                return;
            }
            bool active = mb.gameObject.activeInHierarchy;
            if (!active)
            {
                StopCoroutines(mb);
            }
            else if (!mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake");
                if (mb.destroyed)
                {
                    return;
                }
            }
            bool live = mb.enabled && mb.gameObject.activeInHierarchy;
            if (live != mb.live)
            {
                mb.live = live;
                Send(mb, live ? "OnEnable" : "OnDisable");
            }
        }

        internal static void SyncAll()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.destroyed && !go.isPrefab && go.transform.parentT == null)
                {
                    Sync(go);
                }
            }
        }

        /// <summary>Runs build with Awake and OnEnable held back until the outermost build ends.</summary>
        internal static void Build(Action build)
        {
            building++;
            try
            {
                build();
            }
            finally
            {
                building--;
                if (building == 0)
                {
                    SyncAll();
                }
            }
        }

        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (Coroutine c in coroutines)
            {
                if (c.owner == mb)
                {
                    c.done = true;
                }
            }
        }

        // Steps the coroutine until it waits; a yielded IEnumerator runs to its end first.
        internal static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                if (c.stack.Count == 0)
                {
                    c.done = true;
                    return;
                }
                IEnumerator top = c.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                    c.done = true;
                    return;
                }
                if (!more)
                {
                    c.stack.Pop();
                    continue;
                }
                object wait = top.Current;
                if (wait is IEnumerator inner)
                {
                    c.stack.Push(inner);
                    continue;
                }
                c.wait = wait;
                c.frame = Time.frameCount;
                c.until = wait is WaitForSeconds w ? Time.time + w.seconds : 0f;
                return;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done)
                {
                    continue;
                }
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
                {
                    c.done = true;
                    continue;
                }
                object w = c.wait;
                bool ready = endOfFrame ? w is WaitForEndOfFrame
                    : !(w is WaitForEndOfFrame) && c.frame < Time.frameCount
                      && (w is WaitForSeconds ? Time.time >= c.until
                          : w is AsyncOperation op ? op.isDone
                          : !(w is Coroutine other) || other.done);
                if (ready)
                {
                    Advance(c);
                }
            }
            coroutines.RemoveAll(c => c.done);
        }

        static void Each(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.live || mb.destroyed)
                {
                    continue;
                }
                if (!mb.started)
                {
                    mb.started = true;
                    Send(mb, "Start");
                    if (!mb.live || mb.destroyed)
                    {
                        continue;
                    }
                }
                Send(mb, message);
            }
        }

        /// <summary>One frame: Start, Update, animations, coroutines, LateUpdate, end-of-frame
        /// coroutines, destroys, level loads.</summary>
        internal static void Step(float dt)
        {
            inFrame = true;
            try
            {
                Time.Advance(dt);
                Input.NextFrame();
                Each("Update");
                foreach (Component c in components.ToArray())
                {
                    if (c is Animation a && !a.destroyed && a.enabled && a.gameObject.activeInHierarchy)
                    {
                        a.Advance(Time.deltaTime);
                    }
                }
                RunCoroutines(false);
                Each("LateUpdate");
                RunCoroutines(true);
                FlushDestroys();
                if (pendingLevel != null)
                {
                    string level = pendingLevel;
                    pendingLevel = null;
                    LoadLevel(level);
                }
                foreach (AsyncOperation op in loads.ToArray())
                {
                    // Every async load here takes exactly two frames, with progress fixed at 0.5
                    // after the first. In Unity, progress follows the actual loading.
                    if (op.progress < 0.5f)
                    {
                        op.progress = 0.5f;
                        continue;
                    }
                    loads.Remove(op);
                    LoadLevel(op.level);
                    op.progress = 1f;
                    op.isDone = true;
                }
            }
            finally
            {
                inFrame = false;
            }
            Compact();
        }

        static void FlushDestroys()
        {
            while (toDestroy.Count > 0)
            {
                Object[] batch = toDestroy.ToArray();
                toDestroy.Clear();
                foreach (Object o in batch)
                {
                    DestroyNow(o);
                }
            }
        }

        internal static void DestroyNow(Object o)
        {
            if ((object)o == null || o.destroyed)
            {
                return;
            }
            if (o is GameObject go)
            {
                Kill(go);
                go.transform.parentT?.children.Remove(go.transform);
            }
            else if (o is Transform)
            {
                Debug.LogError("Destroying a Transform is not allowed; destroy its GameObject");
            }
            else if (o is Component c)
            {
                Kill(c);
                c.gameObject.components.Remove(c);
            }
            else
            {
                o.destroyed = true;
            }
        }

        static void Kill(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                Kill(c);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Kill(child.gameObject);
            }
            go.destroyed = true;
        }

        // OnDisable if live, OnDestroy if it ever woke, as Unity does.
        static void Kill(Component c)
        {
            if (c.destroyed)
            {
                return;
            }
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb);
                if (mb.live)
                {
                    mb.live = false;
                    Send(mb, "OnDisable");
                }
                if (mb.awoken)
                {
                    Send(mb, "OnDestroy");
                }
            }
            c.destroyed = true;
        }

        /// <summary>Destroys the scene objects not kept by DontDestroyOnLoad and builds the named scene.</summary>
        internal static void LoadLevel(string name)
        {
            if (!scenes.TryGetValue(name, out Action build))
            {
                Debug.LogError("Level '" + name + "' couldn't be loaded because it is not registered");
                return;
            }
            // Newest first, so the world (built last) stops its streaming thread before the
            // singletons that thread reads are gone.
            foreach (GameObject go in Enumerable.Reverse(objects.ToArray()))
            {
                if (!go.destroyed && !go.isPrefab && !go.keep && go.transform.parentT == null)
                {
                    DestroyNow(go);
                }
            }
            Application.loadedLevelName = name;
            Build(build);
            Compact();
        }

        static void Compact()
        {
            objects.RemoveAll(o => o.destroyed);
            components.RemoveAll(c => c.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
        }

        internal static void Reset()
        {
            building = 0;
            inFrame = false;
            pendingLevel = null;
            // Newest first, so the world (built last) stops its streaming thread before the
            // singletons that thread reads are gone.
            foreach (GameObject go in Enumerable.Reverse(objects.ToArray()))
            {
                if (!go.destroyed && go.transform.parentT == null)
                {
                    DestroyNow(go);
                }
            }
            objects.Clear();
            components.Clear();
            behaviours.Clear();
            coroutines.Clear();
            toDestroy.Clear();
            loads.Clear();
            scenes.Clear();
            resources.Clear();
        }
    }
}
