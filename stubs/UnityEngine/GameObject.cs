// Stands in for UnityEngine.GameObject: components, activity, tags, Find and messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool active = true, keep, prefab;
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public Transform transform { get; private set; }
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public Collider collider => GetComponent<Collider>();
        public Collider2D collider2D => GetComponent<Collider2D>();
        public Renderer renderer => GetComponent<Renderer>();

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            Engine.Refresh(Engine.Tree(this));
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type componentType)
        {
            // Only the first type named by each RequireComponent is added here. Unity's attribute
            // can name up to three types, and Unity adds every one of them that is missing.
            foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            var c = (Component)Activator.CreateInstance(componentType, true);
            c.gameObject = this;
            components.Add(c);
            (c as MonoBehaviour)?.Refresh();
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.Find(c => type.IsInstanceOfType(c));
        public T[] GetComponents<T>() => components.FindAll(c => c is T).ConvertAll(c => (T)(object)c).ToArray();
        public T GetComponentInChildren<T>()
        {
            var all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default;
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            foreach (var g in Engine.Tree(this))
                if (includeInactive || g.activeInHierarchy)
                    foreach (var c in g.components) if (c is T t) found.Add(t);
            return found.ToArray();
        }

        // SendMessage with no receiver required (the trigger messages).
        internal void SendMessage(string methodName, object value)
        {
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour b && !b.destroyed) Engine.Call(b, methodName, value);
        }

        // Active objects only; "A/B" names a child B of A, "/A" a root.
        public static GameObject Find(string name)
        {
            var path = name.Split('/');
            return Engine.objects.Find(g => g.activeInHierarchy && OnPath(g.transform, path, path.Length - 1));
        }

        static bool OnPath(Transform t, string[] path, int i)
        {
            if (t.name != path[i]) return false;
            if (i == 0) return true;
            if (i == 1 && path[0] == "") return t.parent == null;
            return t.parent != null && OnPath(t.parent, path, i - 1);
        }

        /// <summary>
        /// In this stub, a tag that is not defined gives null and any string counts as a tag. Unity
        /// throws for a tag that is not defined.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.Find(g => g.activeInHierarchy && g.tag == tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.FindAll(g => g.activeInHierarchy && g.tag == tag).ToArray();

        internal override void Renew()
        {
            base.Renew();
            keep = prefab = false;
        }
    }
}
