// Stand-in for Unity's GameObject: components, activation (with Unity 4's active and SetActiveRecursively), layer, tag, Find, SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool self = true;
        internal bool isPrefab;
        internal bool keep;
        readonly Transform trans;
        /// <summary>
        /// Any int is accepted here, while Unity keeps a layer within 0 through 31 and reports an
        /// error for other values.
        /// </summary>
        public int layer;
        /// <summary>
        /// Any string can be assigned here, while Unity throws when the tag is not defined in the
        /// project.
        /// </summary>
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            trans = new Transform();
            trans.go = this;
            components.Add(trans);
            Engine.objects.Add(this);
            Engine.components.Add(trans);
        }

        public Transform transform => trans;
        public GameObject gameObject => this;
        public bool activeSelf => self;

        /// <summary>Active itself and under active parents, and not part of a prefab.</summary>
        public bool activeInHierarchy
        {
            get
            {
                if (!self || destroyed)
                {
                    return false;
                }
                Transform p = trans.parentT;
                return p == null ? !isPrefab : p.gameObject.activeInHierarchy;
            }
        }

        /// <summary>Unity 4's obsolete flag: reads activeInHierarchy, writes like SetActive.</summary>
        public bool active
        {
            get => activeInHierarchy;
            set => SetActive(value);
        }

        internal bool InPrefab => trans.root.gameObject.isPrefab;

        // Active through the parents, ignoring whether the root is a prefab.
        internal bool ChainActive => self && (trans.parentT == null || trans.parentT.gameObject.ChainActive);

        public void SetActive(bool value)
        {
            if (self != value)
            {
                self = value;
                Engine.Sync(this);
            }
        }

        /// <summary>Unity 4: sets the flag of this object and of all its descendants.</summary>
        public void SetActiveRecursively(bool state)
        {
            SetFlagDown(trans, state);
            Engine.Sync(this);
        }

        static void SetFlagDown(Transform t, bool state)
        {
            t.gameObject.self = state;
            foreach (Transform child in t.children)
            {
                SetFlagDown(child, state);
            }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>Unity 4's by-name form; the type is looked up in the loaded assemblies.</summary>
        public Component AddComponent(string className)
        {
            foreach (System.Reflection.Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t = a.GetType(className) ?? a.GetType("UnityEngine." + className);
                if (t != null && typeof(Component).IsAssignableFrom(t))
                {
                    return AddComponent(t);
                }
            }
            Debug.LogError("AddComponent: no component type named " + className);
            return null;
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform) || componentType.IsAbstract)
            {
                throw new ArgumentException("Cannot add a " + componentType.Name);
            }
            var c = (Component)Activator.CreateInstance(componentType, true);
            c.go = this;
            components.Add(c);
            Engine.components.Add(c);
            if (c is MonoBehaviour mb)
            {
                Engine.behaviours.Add(mb);
                Engine.Sync(mb);
            }
            return c;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));

        public T[] GetComponents<T>() where T : Component
        {
            var found = new List<T>();
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    found.Add(t);
                }
            }
            return found.ToArray();
        }

        /// <summary>First component of type T on this object or its descendants, active ones only.</summary>
        public T GetComponentInChildren<T>() where T : Component
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : null;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component
        {
            var found = new List<T>();
            if (includeInactive || ChainActive)
            {
                Collect(trans, found, includeInactive);
            }
            return found.ToArray();
        }

        static void Collect<T>(Transform t, List<T> found, bool includeInactive) where T : Component
        {
            found.AddRange(t.gameObject.GetComponents<T>());
            foreach (Transform child in t.children)
            {
                if (includeInactive || child.gameObject.self)
                {
                    Collect(child, found, includeInactive);
                }
            }
        }

        /// <summary>Calls the named method on every script of this object, if the object is active.</summary>
        public void SendMessage(string methodName) => Send(methodName, new object[0]);

        public void SendMessage(string methodName, object value) => Send(methodName, new[] { value });

        void Send(string methodName, object[] args)
        {
            if (!activeInHierarchy)
            {
                return;
            }
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.destroyed)
                {
                    received |= Engine.Send(mb, methodName, args);
                }
            }
            if (!received)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        /// <summary>An active scene object by name, or by a path like "Root/Child".</summary>
        public static GameObject Find(string name)
        {
            string[] path = name.TrimStart('/').Split(new[] { '/' }, 2);
            foreach (GameObject go in Engine.objects)
            {
                if (go.name == path[0] && go.activeInHierarchy && (path.Length == 1 || go.trans.parentT == null))
                {
                    if (path.Length == 1)
                    {
                        return go;
                    }
                    Transform t = go.trans.Find(path[1]);
                    if (t != null && t.gameObject.activeInHierarchy)
                    {
                        return t.gameObject;
                    }
                }
            }
            return null;
        }
    }
}
