// Stand-in for Unity's object model: Object, GameObject, Component, Behaviour, MonoBehaviour, ScriptableObject, attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        readonly int id = ++nextId;
        string objName = "";
        [NonSerialized] internal bool destroyed;

        public string name { get => GetName(); set => SetName(value); }
        internal virtual string GetName() => objName;
        internal virtual void SetName(string n) => objName = n;
        public int GetInstanceID() => id;
        public override string ToString() => name + " (" + GetType().Name + ")";
        public override bool Equals(object o) => o is Object other ? this == other : o == null && destroyed;
        public override int GetHashCode() => id;

        /// <summary>A destroyed object equals null, as in Unity.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static void Destroy(Object obj, float t = 0) => Scene.Destroy(obj, t);

        /// <summary>
        /// Instantiate of anything that is neither a GameObject nor a Component, such as a
        /// ScriptableObject, fails here with an invalid cast, while Unity copies such an object
        /// directly.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original);
    }

    public sealed class GameObject : Object
    {
        /// <summary>
        /// Any string is accepted as a tag in this stub; Unity throws when a tag is set that is not
        /// defined in the project's tag list.
        /// </summary>
        public string tag = "Untagged";
        public int layer;
        internal Transform t;
        internal readonly List<Component> comps = new List<Component>();
        internal bool active = true;
        internal bool template;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Scene.objects.Add(this);
            t = new Transform();
            t.go = this;
            comps.Add(t);
            foreach (Type c in components) AddComponent(c);
        }

        public GameObject gameObject => this;
        public Transform transform => t;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (t.p == null || t.p.go.activeInHierarchy);
        internal bool IsTemplate => t.root.go.template;
        internal bool Live => !destroyed && activeInHierarchy && !IsTemplate;
        public void SetActive(bool value)
        {
            if (active != value) Scene.ChangeTree(this, () => active = value);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes<RequireComponent>(true))
                if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            if (type == typeof(RectTransform) && !(t is RectTransform)) return t = Transform.Replace(t, new RectTransform());
            Component c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            comps.Add(c);
            Scene.Added(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => comps.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        public T[] GetComponents<T>() => comps.Where(c => !c.destroyed).OfType<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }
        static void Collect<T>(GameObject g, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !g.activeInHierarchy) return;
            list.AddRange(g.GetComponents<T>());
            foreach (Transform c in g.t.children) Collect(c.go, includeInactive, list);
        }
        public T GetComponentInParent<T>(bool includeInactive = false) => GetComponentsInParent<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            for (Transform x = t; x != null; x = x.p)
                if (includeInactive || x.go.activeInHierarchy) list.AddRange(x.go.GetComponents<T>());
            return list.ToArray();
        }

    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.t;
        public string tag { get => go.tag; set => go.tag = value; }
        internal override string GetName() => go.name;
        internal override void SetName(string n) => go.name = n;
        public bool CompareTag(string tag) => go.tag == tag;
        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type type) => go.GetComponent(type);
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>(bool includeInactive = false) => go.GetComponentInParent<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        [NonSerialized] internal bool on = true, awoken, started;
        public bool enabled
        {
            get => on;
            set { if (on != value) Scene.ChangeEnabled(this, value); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Scene.StartCoroutine(this, routine);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Scene.FindMethod(GetType(), methodName).Invoke(this, null));
        public void Invoke(string methodName, float time) => Scene.invokes.Add((this, methodName, Time.timeD + time));
        public void StopAllCoroutines() => Scene.coroutines.RemoveAll(c => c.owner == this);
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// Only the constructor runs here; Unity also calls Awake and OnEnable on the new instance.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    /// <summary>
    /// The tooltip text is dropped in this stub, while Unity keeps it in the attribute's tooltip
    /// field.
    /// </summary>
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type type) { m_Type0 = type; }
    }

    /// <summary>Instantiate: a deep copy of a GameObject tree; serialized fields copied, references inside the tree remapped.</summary>
    static class Cloner
    {
        public static Object Clone(Object original)
        {
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = CopyTree(src, map);
            root.name = src.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component sc && !(sc is Transform)) CopyFields(sc, pair.Value, typeof(MonoBehaviour), map);
                else if (pair.Key is Transform st) CopyFields(st, pair.Value, typeof(Transform), map);
            Scene.Arrive(root);
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
        {
            var g = new GameObject(src.name) { tag = src.tag, layer = src.layer, active = src.active };
            if (src.t is RectTransform) g.AddComponent<RectTransform>();
            g.t.lp = src.t.lp; g.t.lr = src.t.lr; g.t.ls = src.t.ls;
            map[src] = g;
            map[src.t] = g.t;
            foreach (Component c in src.comps)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.go = g;
                g.comps.Add(copy);
                if (c is Behaviour b) ((Behaviour)copy).on = b.on;
                map[c] = copy;
            }
            foreach (Transform child in src.t.children)
            {
                GameObject cg = CopyTree(child.go, map);
                cg.t.p = g.t;
                g.t.children.Add(cg.t);
            }
            return g;
        }

        static readonly Assembly Stubs = typeof(Object).Assembly;

        static void CopyFields(object src, object dst, Type stop, Dictionary<object, object> map, int depth = 0)
        {
            for (Type t = src.GetType(); t != null && t != stop && t != typeof(object) && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute))) continue;
                    if (t.Assembly != Stubs && !f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
                    // Backing fields of auto-properties are never copied, even when marked with
                    // [field: SerializeField], which Unity does serialize and so does carry into a
                    // clone.
                    if (f.IsDefined(typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute))) continue;
                    if (Copy(f.GetValue(src), f.FieldType, map, depth, out object v)) f.SetValue(dst, v);
                }
        }

        static bool Copy(object v, Type type, Dictionary<object, object> map, int depth, out object result)
        {
            result = v;
            if (v == null) return !typeof(Delegate).IsAssignableFrom(type) && (typeof(Object).IsAssignableFrom(type) || type.IsArray || Serializable(type));
            if (v is Object o) { if (map.TryGetValue(o, out object m)) result = m; return true; }
            Type vt = v.GetType();
            if (vt.IsPrimitive || vt.IsEnum || v is string) return true;
            if (depth > 7) return false;
            if (v is Array a)
            {
                Array copy = Array.CreateInstance(vt.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) if (Copy(a.GetValue(i), vt.GetElementType(), map, depth + 1, out object e)) copy.SetValue(e, i);
                result = copy;
                return true;
            }
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(vt);
                Type et = vt.GetGenericArguments()[0];
                foreach (object item in (IList)v) copy.Add(Copy(item, et, map, depth + 1, out object e) ? e : null);
                result = copy;
                return true;
            }
            if (vt.IsValueType) return true;
            if (!Serializable(vt)) return false;
            object clone = Activator.CreateInstance(vt, true);
            CopyFields(v, clone, typeof(object), map, depth + 1);
            result = clone;
            return true;
        }

        static bool Serializable(Type t) => t.IsClass && !t.IsArray && t.Assembly != typeof(object).Assembly && t.IsDefined(typeof(SerializableAttribute), false)
            || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
    }
}
