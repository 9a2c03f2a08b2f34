// Stand-in for Unity's object model (UnityEngine.Object, GameObject, Component, Behaviour, MonoBehaviour, Transform, RectTransform):
// scene objects, components, Unity's message order, Destroy at end of frame, Instantiate as a tree copy, and scene/prefab placeholders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool dead;
        [NonSerialized] internal int id = ++lastId;
        static int lastId;
        string _name = "";
        public virtual string name { get => _name; set => _name = value; }
        public int GetInstanceID() => id;

        internal static bool Alive(Object o) => (object)o != null && !o.dead;
        public static implicit operator bool(Object exists) => Alive(exists);
        public static bool operator ==(Object a, Object b) => (object)a == null ? !Alive(b) : (object)b == null ? !Alive(a) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object x ? this == x : o == null && !Alive(this);
        public override int GetHashCode() => id;

        public static void Destroy(Object obj)
        {
            // Other objects, such as textures and materials, are marked dead at once here, while
            // Unity delays every Destroy until after the current Update loop.
            if (obj is GameObject || obj is Component) { if (Alive(obj)) PlayerLoop.doomed.Add(obj); }
            else if ((object)obj != null) obj.dead = true;
        }
        /// <summary>
        /// The body is empty in this stub, while Unity keeps the object alive across scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }
        /// <summary>
        /// allowDestroyingAssets is ignored here, while Unity refuses to destroy an asset unless it
        /// is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) => PlayerLoop.Kill(obj);

        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var c = (T)Clone(original, null);
            var t = (c as GameObject)?.transform ?? (c as Component)?.transform;
            if (t != null) { t.position = position; t.rotation = rotation; }
            return c;
        }
        public static Object Instantiate(Object original) => Clone(original, null);
        public static Object Instantiate(Object original, Transform parent) => Clone(original, parent);

        static Object Clone(Object o, Transform parent)
        {
            if (!Alive(o)) throw new ArgumentException("The Object you want to instantiate is null.");
            var g = (o as GameObject) ?? (o as Component)?.go;
            if (g == null)
            {
                var x = (Object)o.MemberwiseClone();
                x.id = ++lastId;
                x.name = o.name + "(Clone)";
                return x;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var copies = new List<(Component, Component)>();
            var ng = Copy(g, map, copies);
            foreach (var (a, b) in copies)
                foreach (var f in Fields(a.GetType()).Where(Serialized)) f.SetValue(b, MapValue(f.GetValue(a), map));
            ng.name = g.name + "(Clone)";
            if (parent != null) ng.tr.SetParent(parent, false);
            foreach (var (a, b) in copies) if (b is MonoBehaviour mb && mb.go.activeInHierarchy) mb.Activate();
            return (Object)map[o];
        }

        static GameObject Copy(GameObject g, Dictionary<object, object> map, List<(Component, Component)> copies)
        {
            var ng = new GameObject(g.name, g.placeholder) { active = g.active };
            map[g] = ng;
            map[g.tr] = ng.tr;
            copies.Add((g.tr, ng.tr));
            foreach (var c in g.comps.Skip(1))
            {
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.go = ng;
                ng.comps.Add(nc);
                if (nc is MonoBehaviour mb) PlayerLoop.behaviours.Add(mb);
                map[c] = nc;
                copies.Add((c, nc));
            }
            foreach (var ch in g.tr.children) Copy(ch.go, map, copies).tr.SetParent(ng.tr, false);
            return ng;
        }

        static object MapValue(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (v is Object) return map.TryGetValue(v, out var m) ? m : v;
            var t = v.GetType();
            if (IsEvent(t)) return Activator.CreateInstance(t, true);
            if (v is Array a)
            {
                var b = (Array)a.Clone();
                for (int i = 0; i < b.Length; i++) b.SetValue(MapValue(a.GetValue(i), map), i);
                return b;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var n = (IList)Activator.CreateInstance(t);
                foreach (var x in (IList)v) n.Add(MapValue(x, map));
                return n;
            }
            return v;
        }

        // As Unity, a copy takes what is serialized: the engine's own state, and the game's public or [SerializeField]
        // fields of a serializable type. The rest keeps what the constructor gave it.
        static bool Serialized(FieldInfo f) => f.DeclaringType.Assembly == typeof(Object).Assembly
            || (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && Serializable(f.FieldType);

        static bool Serializable(Type t) =>
            t.IsPrimitive || t.IsEnum || t == typeof(string) || Placeholders.IsObj(t) || IsEvent(t)
            || t.IsArray && Serializable(t.GetElementType())
            || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0])
            || t.IsValueType && t.Namespace == "UnityEngine"
            || t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && t.Namespace?.StartsWith("System") != true;

        static bool IsEvent(Type t)
        {
            for (; t != null; t = t.BaseType)
                if (t == typeof(Events.UnityEvent) || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Events.UnityEvent<>)) return true;
            return false;
        }

        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        // Every instance field up the hierarchy, except the stand-in's bookkeeping ([NonSerialized]).
        internal static FieldInfo[] Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var r)) return r;
            var l = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                l.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(f => (f.Attributes & FieldAttributes.NotSerialized) == 0));
            return fieldCache[type] = l.ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal bool active = true, placeholder, asset;
        [NonSerialized] internal List<Component> comps = new List<Component>();
        [NonSerialized] internal RectTransform tr;

        public GameObject() : this("New Game Object", false) { }
        internal GameObject(string name, bool placeholder)
        {
            this.name = name;
            this.placeholder = placeholder;
            tr = new RectTransform { go = this };
            comps.Add(tr);
            PlayerLoop.objects.Add(this);
        }

        public GameObject gameObject => this;
        public Transform transform => tr;
        public bool activeSelf => active;
        public bool activeInHierarchy { get { for (var t = (Transform)tr; t != null; t = t.parent) if (!t.go.active || t.go.asset || t.go.dead) return false; return true; } }

        public void SetActive(bool value)
        {
            if (active == value) return;
            PlayerLoop.Change(this, () => active = value);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        internal Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            comps.Add(c);
            var mb = c as MonoBehaviour;
            if (mb != null) PlayerLoop.behaviours.Add(mb);
            Placeholders.Fill(c);
            if (mb != null && activeInHierarchy) mb.Activate();
            return c;
        }

        /// <summary>
        /// When no active object has the name, this stub makes a placeholder of that name, whereas
        /// Unity's GameObject.Find returns null.
        /// </summary>
        public static GameObject Find(string name) =>
            PlayerLoop.objects.FirstOrDefault(g => g.name == name && !g.dead && g.activeInHierarchy) ?? new GameObject(name, true);

        internal Component Get(Type t) => comps.FirstOrDefault(c => t.IsInstanceOfType(c));
        // A placeholder answers for a component it lacks by adding a blank one, as a prefab would carry it
        // (for an abstract type, the first concrete one by name, e.g. VerticalLayoutGroup for HorizontalOrVerticalLayoutGroup).
        internal Component Blank(Type t)
        {
            if (!placeholder || !typeof(Component).IsAssignableFrom(t)) return null;
            if (t.IsAbstract) t = t.Assembly.GetTypes().Where(x => t.IsAssignableFrom(x) && !x.IsAbstract && x.IsPublic).OrderBy(x => x.Name).FirstOrDefault();
            return t == null ? null : AddComponent(t);
        }
        // The object searched from is always searched, whatever its own active flag, as in Unity.
        internal IEnumerable<GameObject> Tree(bool inactiveToo, bool root = false)
        {
            if (!inactiveToo && !active && !root) yield break;
            yield return this;
            foreach (var c in tr.children.ToArray()) foreach (var g in c.go.Tree(inactiveToo)) yield return g;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        /// <summary>
        /// Unity gives null for a missing component, while a placeholder here adds and returns a
        /// blank one instead.
        /// </summary>
        internal Component GetComponent(Type type) => Get(type) ?? Blank(type);
        public T GetComponentInChildren<T>() => (T)(object)GetComponentInChildren(typeof(T));
        public Component GetComponentInChildren(Type type) =>
            Tree(false, true).Select(g => g.Get(type)).FirstOrDefault(c => c != null) ?? Blank(type);
        public T GetComponentInParent<T>()
        {
            for (var t = (Transform)tr; t != null; t = t.parent) { var c = t.go.Get(typeof(T)); if (c != null) return (T)(object)c; }
            // Unity returns null when no object up the chain holds T, while a placeholder here
            // adds a blank T to itself.
            return (T)(object)Blank(typeof(T));
        }
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        // A placeholder that holds no T holds, as a prefab would, blank children carrying T for the code to read by index
        // (engine components only: the game's own are made by the code itself, as for lists).
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var r = Tree(includeInactive, true).SelectMany(g => g.comps.OfType<T>()).ToArray();
            if (r.Length > 0 || !placeholder || typeof(T).Namespace?.StartsWith("UnityEngine") != true || !typeof(Component).IsAssignableFrom(typeof(T))) return r;
            for (int i = 0; i < Placeholders.N; i++) Placeholders.Blank(typeof(T), typeof(T).Name + i, this);
            return GetComponentsInChildren<T>(includeInactive);
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.tr;
        public override string name { get => go.name; set => go.name = value; }
        public T GetComponent<T>() => go.GetComponent<T>();
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
        public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => go.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (this is MonoBehaviour mb && go.activeInHierarchy) { if (value) mb.Activate(); else mb.Deactivate(); }
            }
        }
        public bool isActiveAndEnabled => _enabled && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started, onEnabled;

        internal void Activate()
        {
            if (!awoken) { awoken = true; PlayerLoop.Send(this, "Awake"); }
            if (enabled && !onEnabled && !dead && go.activeInHierarchy) { onEnabled = true; PlayerLoop.Send(this, "OnEnable"); }
        }
        internal void Deactivate()
        {
            if (onEnabled) { onEnabled = false; PlayerLoop.Send(this, "OnDisable"); }
        }

        public void Invoke(string methodName, float time) => PlayerLoop.invokes.Add(new PlayerLoop.Inv { mb = this, name = methodName, due = PlayerLoop.now + time, rate = -1 });
        public void InvokeRepeating(string methodName, float time, float repeatRate) => PlayerLoop.invokes.Add(new PlayerLoop.Inv { mb = this, name = methodName, due = PlayerLoop.now + time, rate = repeatRate });
        public void CancelInvoke(string methodName) => PlayerLoop.invokes.RemoveAll(i => i.mb == (object)this && i.name == methodName);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine((IEnumerator)PlayerLoop.Method(GetType(), methodName).Invoke(this, null));
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!go.activeInHierarchy) { Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!"); return null; }
            var c = new Coroutine { mb = this };
            c.stack.Push(routine);
            PlayerLoop.routines.Add(c);
            PlayerLoop.Resume(c);
            return c;
        }
    }

    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parent;
        [NonSerialized] internal List<Transform> children = new List<Transform>();
        internal Vector3 lp, ls = Vector3.one, euler;

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Vector3 localScale { get => ls; set => ls = value; }
        public Vector3 eulerAngles { get => euler; set => euler = value; }
        public Quaternion rotation { get => Quaternion.Euler(euler); set => euler = value.eulerAngles; }
        /// <summary>
        /// World position is the plain sum of local positions up the parent chain, while Unity also
        /// applies each parent's rotation and scale.
        /// </summary>
        public Vector3 position
        {
            get { var p = parent?.position ?? default; return new Vector3(p.x + lp.x, p.y + lp.y, p.z + lp.z); }
            set { var p = parent?.position ?? default; lp = new Vector3(value.x - p.x, value.y - p.y, value.z - p.z); }
        }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
        /// <summary>
        /// For a root object this counts every parentless object, placeholders and prefab blanks
        /// included, while Unity counts only the root objects of its scene.
        /// </summary>
        public int GetSiblingIndex() => parent?.children.IndexOf(this) ?? PlayerLoop.objects.Where(g => g.tr.parent == null).ToList().IndexOf(go);
        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetSiblingIndex(int index)
        {
            // A root object keeps its place here, while Unity reorders root objects within the
            // scene.
            if (parent == null) return;
            parent.children.Remove(this);
            parent.children.Insert(Math.Clamp(index, 0, parent.children.Count), this);
        }
        public void SetParent(Transform parent) => SetParent(parent, true);
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            var wp = position;
            PlayerLoop.Change(go, () =>
            {
                this.parent?.children.Remove(this);
                this.parent = parent;
                parent?.children.Add(this);
            });
            // Only position is kept here, while Unity's worldPositionStays also keeps world
            // rotation and scale.
            if (worldPositionStays) position = wp;
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 anchorMin { get; set; } = new Vector2(.5f, .5f);
        public Vector2 anchorMax { get; set; } = new Vector2(.5f, .5f);
        public Vector2 anchoredPosition { get => new Vector2(lp.x, lp.y); set => lp = new Vector3(value.x, value.y, lp.z); }
        public Vector2 offsetMin { get; set; }
        public Vector2 offsetMax { get; set; }
        public Vector2 pivot { get; set; } = new Vector2(.5f, .5f);
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        /// <summary>
        /// The rect is built from sizeDelta and pivot alone, while in Unity it also depends on the
        /// anchors and the parent's size, so stretched anchors give other values.
        /// </summary>
        public Rect rect => new Rect(-sizeDelta.x * pivot.x, -sizeDelta.y * pivot.y, sizeDelta.x, sizeDelta.y);
    }

    public class Coroutine
    {
        internal MonoBehaviour mb;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal double until;
        internal bool done;
        internal int frame;
    }

    public sealed class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    // Serialized fields that the scene/prefab would have set: each still-null reference gets a blank placeholder, an array of
    // plain values its default elements.
    static class Placeholders
    {
        // Covers the highest fixed index that src uses on such array/list fields.
        internal const int N = 9;
        static readonly List<Component> filling = new List<Component>();

        internal static bool IsObj(Type t) => typeof(Object).IsAssignableFrom(t);

        internal static void Fill(Component c)
        {
            filling.Add(c);
            try
            {
                foreach (var f in Object.Fields(c.GetType()))
                {
                    if (f.DeclaringType.Assembly == typeof(Object).Assembly && !f.IsDefined(typeof(SerializeField))) continue;
                    if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsInitOnly || f.GetValue(c) != null) continue;
                    var t = f.FieldType;
                    object v = null;
                    if (t.IsArray && IsObj(t.GetElementType()))
                    {
                        var a = Array.CreateInstance(t.GetElementType(), N);
                        for (int i = 0; i < N; i++) a.SetValue(Blank(t.GetElementType(), f.Name + i, c.go), i);
                        v = a;
                    }
                    else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && IsObj(t.GetGenericArguments()[0]))
                    {
                        var e = t.GetGenericArguments()[0];
                        var l = (IList)Activator.CreateInstance(t);
                        if (e.Namespace != null && e.Namespace.StartsWith("UnityEngine")) for (int i = 0; i < N; i++) l.Add(Blank(e, f.Name + i, c.go));
                        v = l;
                    }
                    else if (IsObj(t)) v = Blank(t, f.Name, c.go);
                    else if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), N);
                    if (v != null) f.SetValue(c, v);
                }
            }
            finally { filling.Remove(c); }
        }

        internal static Object Blank(Type t, string name, GameObject owner)
        {
            if (t.IsAbstract) return null;
            if (typeof(Component).IsAssignableFrom(t))
            {
                var up = filling.FirstOrDefault(x => t.IsInstanceOfType(x));
                if (up != null) return up;
            }
            if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
            {
                var g = new GameObject(name, true);
                if (owner != null) g.tr.SetParent(owner.tr, false);
                return t == typeof(GameObject) ? g : typeof(Transform).IsAssignableFrom(t) ? g.tr : g.AddComponent(t);
            }
            var o = (Object)Activator.CreateInstance(t, true);
            o.name = name;
            return o;
        }
    }
}
