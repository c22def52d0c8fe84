// Stand-in for Unity's engine API: UnityEngine.Object (names, destroyed-is-null, Destroy, Instantiate, DontDestroyOnLoad).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objName = "";
        static int nextId;
        readonly int id = ++nextId;

        /// <summary>
        /// A destroyed object still returns its stored name here, whereas Unity throws a
        /// MissingReferenceException when the name of a destroyed object is read.
        /// </summary>
        public virtual string name { get => objName; set => objName = value; }
        public override string ToString() => name + " (UnityEngine." + GetType().Name + ")";
        public override bool Equals(object o) => o is Object b ? ReferenceEquals(this, b) : (o == null && !Alive(this));
        public override int GetHashCode() => id;

        internal static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static implicit operator bool(Object o) => Alive(o);
        public static bool operator ==(Object a, Object b)
        {
            bool an = !Alive(a), bn = !Alive(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (Alive(obj)) Scene.pendingDestroys.Add((obj, Time.time + t));
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (Alive(go)) go.transform.root.gameObject.keep = true;
        }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Scene.Clone(original, position, rotation);

        /// <summary>
        /// Assets are copied field by field and keep the source's name, unlike Unity, which gives
        /// an instantiated copy a name ending in (Clone).
        /// </summary>
        internal Object CloneAsset() => (Object)MemberwiseClone();
    }

    // The live scene: every GameObject and MonoBehaviour, pending destroys, message dispatch by name.
    internal static class Scene
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<(Object obj, float due)> pendingDestroys = new List<(Object, float)>();

        // ---------- messages ----------
        static readonly Dictionary<(Type, string, bool), MethodInfo> cache = new Dictionary<(Type, string, bool), MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name, bool withArg)
        {
            var key = (type, name, withArg);
            if (cache.TryGetValue(key, out var found)) return found;
            MethodInfo zero = null, one = null;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            {
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    int n = m.GetParameters().Length;
                    if (n == 0 && zero == null) zero = m;
                    else if (n == 1 && one == null) one = m;
                }
                if (zero != null || one != null) break;
            }
            found = withArg ? (one ?? zero) : (zero ?? (one != null && one.GetParameters()[0].IsOptional ? one : null));
            cache[key] = found;
            return found;
        }

        // Calls c.name(arg) if it has such a method; returns whether it had one. Exceptions are logged, as Unity does.
        internal static bool Call(Component c, string name, object arg = null, bool withArg = false)
        {
            var m = FindMethod(c.GetType(), name, withArg);
            if (m == null) return false;
            var ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : new[] { withArg ? arg : Type.Missing };
            try
            {
                var r = m.Invoke(c, args);
                if (r is IEnumerator e && c is MonoBehaviour mb) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException ex) { Host.Report(ex.InnerException ?? ex); }
            catch (ArgumentException ex) { Host.Report(ex); }
            return true;
        }

        // ---------- activation ----------
        static void Subtree(Transform t, List<GameObject> into)
        {
            into.Add(t.gameObject);
            foreach (var ch in t.children.ToArray()) Subtree(ch, into);
        }

        // Runs `change` and then sends Awake/OnEnable/OnDisable to the objects under `root` whose activeInHierarchy changed.
        internal static void ChangeActivation(Transform root, Action change)
        {
            var list = new List<GameObject>();
            Subtree(root, list);
            var before = new bool[list.Count];
            for (int i = 0; i < list.Count; i++) before[i] = list[i].activeInHierarchy;
            change();
            for (int i = 0; i < list.Count; i++)
            {
                var go = list[i];
                if (go.destroyed) continue;
                bool now = go.activeInHierarchy;
                if (now && !before[i]) Activate(go);
                else if (!now && before[i]) Deactivate(go);
            }
        }

        internal static void Activate(GameObject go)
        {
            foreach (var c in go.comps.ToArray()) if (!c.destroyed && go.activeInHierarchy) Wake(c);
        }

        internal static void Wake(Component c)
        {
            if (!(c is MonoBehaviour mb)) { c.awoken = true; return; }
            if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
            if (!mb.destroyed && mb.enabledField && mb.go.activeInHierarchy) Call(mb, "OnEnable");
        }

        static void Deactivate(GameObject go)
        {
            foreach (var c in go.comps.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed && mb.awoken && mb.enabledField)
                {
                    Host.StopCoroutines(mb);
                    Call(mb, "OnDisable");
                }
        }

        // ---------- destroying ----------
        internal static void DestroyNow(Object obj)
        {
            if (!Object.Alive(obj)) return;
            if (obj is GameObject go) DestroyObject(go);
            else if (obj is Transform) Debug.LogError("Can't destroy Transform component of '" + obj.name + "'.");
            else if (obj is Component c) DestroyComponent(c);
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb && mb.awoken)
            {
                if (mb.enabledField && mb.go.activeInHierarchy) Call(mb, "OnDisable");
                Call(mb, "OnDestroy");
            }
            Forget(c);
            c.go.comps.Remove(c);
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour mb) { behaviours.Remove(mb); Host.CancelInvokes(mb, null); Host.StopCoroutines(mb); }
        }

        static void DestroyObject(GameObject root)
        {
            var list = new List<GameObject>();
            Subtree(root.transform, list);
            foreach (var go in list)
                if (!go.destroyed && go.activeInHierarchy)
                    foreach (var c in go.comps.ToArray())
                        if (c is MonoBehaviour mb && !mb.destroyed && mb.awoken && mb.enabledField) Call(mb, "OnDisable");
            foreach (var go in list)
                foreach (var c in go.comps.ToArray())
                    if (c is MonoBehaviour mb && !mb.destroyed && mb.awoken) Call(mb, "OnDestroy");
            var p = root.transform.parentField;
            if (p != null) p.children.Remove(root.transform);
            root.transform.parentField = null;
            foreach (var go in list)
            {
                foreach (var c in go.comps) Forget(c);
                go.destroyed = true;
                objects.Remove(go);
            }
        }

        internal static void DestroyAll()
        {
            foreach (var go in objects.ToArray())
                if (!go.destroyed && go.transform.parentField == null) DestroyObject(go);
            objects.Clear();
            behaviours.Clear();
            pendingDestroys.Clear();
        }

        internal static void RunPendingDestroys()
        {
            if (pendingDestroys.Count == 0) return;
            var due = pendingDestroys.FindAll(p => p.due <= Time.time);
            pendingDestroys.RemoveAll(p => p.due <= Time.time);
            foreach (var p in due) DestroyNow(p.obj);
        }

        // ---------- instantiate ----------
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null) return original.CloneAsset();
            var map = new Dictionary<Object, Object>();
            var copy = CloneTree(src, null, map);
            copy.name = src.name + "(Clone)";
            var tr = copy.transform;
            tr.localPosition = position ?? src.transform.position;
            tr.localRotation = rotation ?? src.transform.rotation;
            tr.localScale = src.transform.localScale;
            foreach (var pair in map)
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            copy.activeField = src.activeField;
            if (copy.activeInHierarchy)
            {
                var list = new List<GameObject>();
                Subtree(tr, list);
                foreach (var go in list) if (go.activeInHierarchy) Activate(go);
            }
            return original is Component oc ? map[oc] : copy;
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, false);
            map[src] = go;
            map[src.transform] = go.transform;
            go.tag = src.tag; go.layer = src.layer;
            if (parent != null)
            {
                go.transform.parentField = parent; parent.children.Add(go.transform);
                go.transform.localPosition = src.transform.localPosition;
                go.transform.localRotation = src.transform.localRotation;
                go.transform.localScale = src.transform.localScale;
                go.activeField = src.activeField;
            }
            foreach (var c in src.comps)
                if (!(c is Transform)) map[c] = go.AddRaw(c.GetType());
            foreach (var ch in src.transform.children) CloneTree(ch.gameObject, go.transform, map);
            return go;
        }

        static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        // Copies the component's fields (public and private; delegates are left as the new component made them, since
        // Unity does not copy them). References into the cloned hierarchy point to the clones; arrays, lists,
        // dictionaries and [Serializable] class instances are copied, their contents shallowly.
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour fb) ((Behaviour)to).enabledField = fb.enabledField;
            for (var t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(to, Remap(f.GetValue(from), map, 0));
        }

        static object Remap(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : v;
            var t = v.GetType();
            if (v is Array a)
            {
                var b = (Array)a.Clone();
                if (!t.GetElementType().IsValueType)
                    for (int i = 0; i < b.Length; i++) b.SetValue(Remap(b.GetValue(i), map, depth + 1), i);
                return b;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var n = (IList)Activator.CreateInstance(t);
                foreach (var x in (IList)v) n.Add(Remap(x, map, depth + 1));
                return n;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
                return t.GetConstructor(new[] { typeof(IDictionary<,>).MakeGenericType(t.GetGenericArguments()) }).Invoke(new[] { v });
            if (depth < 7 && IsSerializableClass(t))
            {
                var c = memberwiseClone.Invoke(v, null);
                for (var bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                    foreach (var f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(c, Remap(f.GetValue(v), map, depth + 1));
                return c;
            }
            return v;
        }

        // ---------- Unity's serialized defaults for a new component ----------
        internal static void ApplySerializedDefaults(object target, int depth)
        {
            if (depth > 7) return;
            for (var t = target.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                if (t.Namespace == "UnityEngine") break;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (f.GetValue(target) != null) continue;
                    var ft = f.FieldType;
                    if (ft == typeof(string)) f.SetValue(target, "");
                    else if (ft.IsArray && ft.GetArrayRank() == 1) f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(ft));
                    else if (IsSerializableClass(ft))
                    {
                        var inst = Activator.CreateInstance(ft, true);
                        f.SetValue(target, inst);
                        ApplySerializedDefaults(inst, depth + 1);
                    }
                }
            }
        }

        static bool IsSerializableClass(Type t) =>
            t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t)
            && !typeof(Object).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly
            && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
    }
}
