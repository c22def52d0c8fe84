// Stand-in for Unity's engine API: GameObject (components, activation, tags, Find, SendMessage).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool activeField = true, keep;
        public Transform transform { get; }
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        internal GameObject(string name, bool active)
        {
            this.name = name;
            activeField = active;
            Scene.objects.Add(this);
            transform = (Transform)AddRaw(typeof(Transform));
        }
        public bool activeSelf => activeField;
        public bool activeInHierarchy => activeField && !destroyed && (transform.parentField == null || transform.parentField.gameObject.activeInHierarchy);
        public void SetActive(bool value)
        {
            if (activeField == value || destroyed) return;
            Scene.ChangeActivation(transform, () => activeField = value);
        }

        // ---------- finding ----------
        public static GameObject Find(string name)
        {
            if (name == null) return null;
            var path = name.TrimStart('/');
            bool rooted = name.StartsWith("/");
            var parts = path.Split('/');
            foreach (var go in Scene.objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
                var t = go.transform;
                bool ok = true;
                for (int i = parts.Length - 2; i >= 0 && ok; i--)
                {
                    t = t.parentField;
                    ok = t != null && t.name == parts[i];
                }
                if (ok && rooted && t.parentField != null) ok = false;
                if (ok) return go;
            }
            return null;
        }
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws. The
        /// search covers only active objects.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (var go in Scene.objects) if (go.tag == tag && go.activeInHierarchy) return go;
            return null;
        }
        /// <summary>
        /// A tag that is not defined gives an empty array here, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Scene.objects.FindAll(go => go.tag == tag && go.activeInHierarchy).ToArray();

        // ---------- components ----------
        internal Component AddRaw(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            comps.Add(c);
            if (c is MonoBehaviour mb) Scene.behaviours.Add(mb);
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return transform;
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var need in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (need != null && GetComponent(need) == null) AddComponent(need);
            var c = AddRaw(type);
            Scene.ApplySerializedDefaults(c, 0);
            if (activeInHierarchy) Scene.Wake(c);
            return c;
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in comps) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(string type)
        {
            foreach (var c in comps) if (!c.destroyed && (c.GetType().Name == type || c.GetType().FullName == type)) return c;
            return null;
        }
        public Component[] GetComponents(Type type) => comps.FindAll(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray();

        public Component[] GetComponentsInChildren(Type type) => GetComponentsInChildren(type, false);
        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            var list = new List<Component>();
            Collect(type, includeInactive, list);
            return list.ToArray();
        }
        void Collect(Type type, bool includeInactive, List<Component> list)
        {
            if (!includeInactive && !activeInHierarchy) return;
            list.AddRange(GetComponents(type));
            foreach (var ch in transform.children) ch.gameObject.Collect(type, includeInactive, list);
        }

        // Unity 4 shortcut properties
        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public Collider collider => GetComponent<Collider>();
        public AudioSource audio => GetComponent<AudioSource>();
        public Renderer renderer => GetComponent<Renderer>();
        public Animation animation => GetComponent<Animation>();

        // ---------- messages ----------
        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver, false);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver, true);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => SendMessage(methodName, value, options, true);
        void SendMessage(string methodName, object value, SendMessageOptions options, bool withArg)
        {
            if (destroyed || !activeInHierarchy) return;
            bool any = false;
            foreach (var c in comps.ToArray())
                if (!c.destroyed && c is MonoBehaviour) any |= Scene.Call(c, methodName, value, withArg);
            if (!any && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }
}
