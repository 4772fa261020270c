// Stand-in for UnityEngine.GameObject: a node with a Transform, tag, active state and components,
// whose behaviours get Unity's lifecycle messages through Host.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        internal bool dontDestroy;
        internal bool isAsset;
        internal bool live;
        /// <summary>
        /// Any string is accepted as a tag here, and FindWithTag gives null for a tag no object
        /// carries; Unity throws when a tag not defined in its tag manager is set or searched for.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, Host.BuildingAsset) { }
        public GameObject(string name, params Type[] components) : this(name, Host.BuildingAsset)
        {
            foreach (Type t in components) AddComponent(t);
        }
        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            Transform t = new Transform();
            t.gameObject = this;
            components.Add(t);
            if (!asset) Host.Register(this);
        }

        /// <summary>A prefab: lives outside every scene, gets no messages and is only a source for Instantiate.</summary>
        public static GameObject CreateAsset(string name) { return new GameObject(name, true); }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeSelfFlag; } }
        public bool activeInHierarchy
        {
            get
            {
                if (destroyed) return false;
                for (Transform t = transform; t != null; t = t.parent)
                    if (!t.gameObject.activeSelfFlag) return false;
                return true;
            }
        }
        [Obsolete("GameObject.active is obsolete. Use SetActive, activeSelf or activeInHierarchy.")]
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
        internal bool IsAsset { get { for (Transform t = transform; t != null; t = t.parent) if (t.gameObject.isAsset) return true; return false; } }
        internal bool Running { get { return !destroyed && !IsAsset && activeInHierarchy; } }

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value) return;
            bool wasRunning = Running;
            if (!value && wasRunning) Host.Deactivated(this);
            activeSelfFlag = value;
            if (value && Running) Host.Activated(this);
        }
        [Obsolete] public void SetActiveRecursively(bool value) { SetActive(value); }

        public bool CompareTag(string t) { return tag == t; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform) || type == typeof(Transform))
            {
                // UI objects carry a RectTransform in place of the Transform.
                if (type == typeof(RectTransform) && !(transform is RectTransform)) transform.BecomeRect();
                return transform;
            }
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.type) == null) AddComponent(r.type);
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            Host.Added(c);
            return c;
        }

        public T GetComponent<T>() { foreach (Component c in components) if (!c.destroyed && c is T t) return t; return default(T); }
        public Component GetComponent(Type type) { foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c; return null; }
        public Component GetComponent(string type) { foreach (Component c in components) if (!c.destroyed && c.GetType().Name == type) return c; return null; }
        public T[] GetComponents<T>() { List<T> r = new List<T>(); foreach (Component c in components) if (!c.destroyed && c is T t) r.Add(t); return r.ToArray(); }
        public T GetComponentInChildren<T>() { return transform.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return transform.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return transform.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return transform.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return transform.GetComponentInParent<T>(); }

        public void SendMessage(string method) { SendMessage(method, null); }
        public void SendMessage(string method, object value)
        {
            // A method that no behaviour on the object defines is skipped silently here, whereas
            // Unity's default RequireReceiver option logs an error.
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb) Host.Invoke(mb, method, value);
        }

        public static GameObject FindWithTag(string tag)
        {
            foreach (GameObject go in Host.LiveObjects()) if (go.tag == tag && go.activeInHierarchy) return go;
            return null;
        }
        public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> r = new List<GameObject>();
            foreach (GameObject go in Host.LiveObjects()) if (go.tag == tag && go.activeInHierarchy) r.Add(go);
            return r.ToArray();
        }
        public static GameObject Find(string name)
        {
            // The name must match exactly here, while Unity's Find also accepts a path such as
            // "Parent/Child".
            foreach (GameObject go in Host.LiveObjects()) if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }
    }
}
