// Stand-in for the Unity engine API (not Unity itself): objects, components and the transform
// hierarchy, with names, tags, activation, lookup, messages, Instantiate and Destroy done for real.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class Object
    {
        internal bool destroyed;
        string objName = "";

        public virtual string name { get => objName; set => objName = value; }

        public static implicit operator bool(Object o) => !IsNull(o);
        static bool IsNull(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) =>
            IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object ob ? this == ob : o is null && IsNull(this);
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object o) { if (o is not null) Engine.destroyQueue.Add(o); }

        /// <summary>The active, enabled-or-not components of a type in the scene, in creation order.</summary>
        public static T[] FindObjectsOfType<T>() where T : Component =>
            Engine.behaviours.OfType<T>().Where(c => !c.destroyed && !c.gameObject.isAsset && c.gameObject.activeInHierarchy).ToArray();

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) =>
            Engine.Clone(original, position, rotation);
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        internal bool isAsset;
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            Engine.allObjects.Add(this);
            var t = new Transform();
            t.gameObject = this;
            components.Add(t);
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf => activeSelfFlag;
        public bool activeInHierarchy =>
            activeSelfFlag && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value) return;
            activeSelfFlag = value;
            // Activation here only runs Awake for components not yet awoken, and deactivation
            // sends nothing; Unity also calls OnEnable and OnDisable on the scripts when an object
            // is activated or deactivated.
            if (value) Engine.AwakeTree(this);
        }

        public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        public Component GetComponent(string type) => components.FirstOrDefault(c => !c.destroyed && c.GetType().Name == type);
        public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));
        public T[] GetComponentsInChildren<T>() where T : Component =>
            Engine.Tree(this).Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>().Where(c => !c.destroyed)).ToArray();

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            Engine.behaviours.Add(c);
            if (!Engine.loading && !isAsset && activeInHierarchy) Engine.AwakeOne(c);
            return c;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>
        /// A message that no component handles is ignored here; with Unity's default
        /// RequireReceiver option it logs an error.
        /// </summary>
        public void SendMessage(string method) => Engine.Send(this, method, null);
        public void SendMessage(string method, object value) => Engine.Send(this, method, value);

        public GUITexture guiTexture => GetComponent<GUITexture>();
        public GUIText guiText => GetComponent<GUIText>();
        public Camera camera => GetComponent<Camera>();
        public Renderer renderer => GetComponent<Renderer>();
        public Collider collider => GetComponent<Collider>();
        public Rigidbody rigidbody => GetComponent<Rigidbody>();

        static IEnumerable<GameObject> Live() =>
            Engine.allObjects.Where(g => !g.destroyed && !g.isAsset && g.activeInHierarchy).ToList();
        /// <summary>
        /// Matches the whole name only; Unity's GameObject.Find also accepts a '/' path down to a
        /// child.
        /// </summary>
        public static GameObject Find(string name) => Live().FirstOrDefault(g => g.name == name);
        /// <summary>
        /// A tag that is not defined gives null here, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindWithTag(string tag) => Live().FirstOrDefault(g => g.tag == tag);
        public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        internal bool awoken, started;

        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public Component GetComponent(string type) => gameObject.GetComponent(type);
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        public GUITexture guiTexture => gameObject.guiTexture;
        public GUIText guiText => gameObject.guiText;
        public Camera camera => gameObject.camera;
        public Renderer renderer => gameObject.renderer;
        public Collider collider => gameObject.collider;
        public Rigidbody rigidbody => gameObject.rigidbody;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour { }

    public class Transform : Component
    {
        Vector3 localPos;
        Quaternion localRot = Quaternion.identity;
        Vector3 localScl = Vector3.one;
        Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Quaternion localRotation { get => localRot; set => localRot = value; }
        public Vector3 localScale { get => localScl; set => localScl = value; }
        public Vector3 localEulerAngles { get => localRot.eulerAngles; set => localRot = Quaternion.Euler(value); }

        public Vector3 lossyScale => parentT is null ? localScl : Vector3.Scale(parentT.lossyScale, localScl);
        public Quaternion rotation
        {
            get => parentT is null ? localRot : parentT.rotation * localRot;
            set => localRot = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }
        public Vector3 position
        {
            get => parentT is null ? localPos : parentT.TransformPoint(localPos);
            set => localPos = parentT is null ? value : parentT.InverseTransformPoint(value);
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
        public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.FromToRotation(Vector3.up, value); }
        public Vector3 right => rotation * Vector3.right;

        public Transform parent
        {
            get => parentT;
            set
            {
                Vector3 p = position, s = lossyScale;
                Quaternion r = rotation;
                bool wasActive = gameObject.activeInHierarchy;
                parentT?.children.Remove(this);
                parentT = value;
                value?.children.Add(this);
                rotation = r;
                position = p;
                Vector3 ps = value is null ? Vector3.one : value.lossyScale;
                localScl = new Vector3(Div(s.x, ps.x), Div(s.y, ps.y), Div(s.z, ps.z));
                if (!wasActive && gameObject.activeInHierarchy) Engine.AwakeTree(gameObject);
            }
        }

        static float Div(float a, float b) => b == 0 ? a : a / b;

        public Transform root => parentT is null ? this : parentT.root;

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => !c.destroyed && c.gameObject.name == part);
                if (t is null) return null;
            }
            return t;
        }

        public void DetachChildren()
        {
            foreach (var c in children.ToList()) c.parent = null;
        }

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        public Vector3 TransformPoint(float x, float y, float z) => TransformPoint(new Vector3(x, y, z));
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
            return new Vector3(Div(l.x, s.x), Div(l.y, s.y), Div(l.z, s.z));
        }

        public void Rotate(float x, float y, float z) => localRot = localRot * Quaternion.Euler(x, y, z);

        public void LookAt(Vector3 target)
        {
            Vector3 d = target - position;
            if (d.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(d, Vector3.up);
        }
        public void LookAt(Transform target) => LookAt(target.position);
    }

    /// <summary>
    /// The stand-in's own part for the host program: the frame loop, scene loading and assets,
    /// done as Unity does them for the calls the scripts make.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> allObjects = new List<GameObject>();
        internal static readonly List<Component> behaviours = new List<Component>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        internal static bool loading;
        static string pendingLevel;

        /// <summary>Builds the named scene's objects; the host sets it.</summary>
        public static Action<string> SceneBuilder = _ => { };
        /// <summary>Where the engine's lines (URLs, quit, screenshots, logs) go.</summary>
        public static Action<string> Output = Console.WriteLine;
        public static string LoadedLevel { get; private set; } = "";
        public static bool QuitRequested { get; internal set; }

        /// <summary>Forgets everything: a fresh engine for a new run.</summary>
        public static void Reset()
        {
            allObjects.Clear(); behaviours.Clear(); destroyQueue.Clear(); resources.Clear();
            pendingLevel = null; loading = false; LoadedLevel = ""; QuitRequested = false;
            Time.Reset(); Input.Reset(); PlayerPrefs.Reset();
            Screen.lockCursor = false; AudioListener.volume = 1; QualitySettings.level = 0;
        }

        /// <summary>Marks a hierarchy as an asset: kept across loads, not found, no lifecycle.</summary>
        public static T MakeAsset<T>(T obj, string resourcePath = null) where T : Object
        {
            var go = obj is GameObject g ? g : ((Component)(Object)obj).gameObject;
            foreach (var t in Tree(go)) t.isAsset = true;
            if (resourcePath != null) resources[resourcePath] = obj;
            return obj;
        }
        public static void RegisterResource(string path, Object asset) => resources[path] = asset;

        /// <summary>Builds assets as a scene is built: no Awake while their fields are being set.</summary>
        public static void BuildAssets(Action build)
        {
            loading = true;
            try { build(); }
            finally { loading = false; }
        }

        internal static void RequestLoad(string name) => pendingLevel = name;

        /// <summary>Clears the scene and has the host build the named one; Awake runs once it is whole.</summary>
        public static void LoadLevelNow(string name)
        {
            pendingLevel = null;
            foreach (var go in allObjects.Where(g => !g.isAsset).ToList()) Kill(go);
            allObjects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(c => c.destroyed);
            LoadedLevel = name;
            RenderSettings.Reset();
            loading = true;
            try { SceneBuilder(name); }
            finally { loading = false; }
            foreach (var go in allObjects.ToList())
                if (!go.isAsset && !go.destroyed && go.activeInHierarchy) AwakeObject(go);
        }

        /// <summary>One frame: Start for behaviours that have not started, Update, then the end of the frame.</summary>
        public static void Frame()
        {
            // Each frame calls only Start and Update on behaviours; this loop sends no
            // FixedUpdate, LateUpdate or OnGUI, which Unity calls every frame.
            Time.Advance();
            var list = behaviours.ToList();
            foreach (var c in list)
                if (Runs(c) && !c.started) { c.started = true; Call(c, "Start"); }
            foreach (var c in list)
                if (Runs(c) && c.started) Call(c, "Update");
            EndOfFrame();
            Input.EndFrame();
        }

        public static void EndOfFrame()
        {
            foreach (var o in destroyQueue.ToList())
            {
                // Destroying a Transform here destroys its whole object and children; Unity
                // refuses to destroy a Transform and logs an error instead.
                if (o is GameObject go) Kill(go);
                else if (o is Component c && !(c is Transform)) { c.destroyed = true; c.gameObject.components.Remove(c); }
                else if (o is Component t) Kill(t.gameObject);
                else o.destroyed = true;
            }
            destroyQueue.Clear();
            allObjects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(c => c.destroyed);
            if (pendingLevel != null) LoadLevelNow(pendingLevel);
        }

        /// <summary>The program quits: OnApplicationQuit to every behaviour in the scene.</summary>
        public static void Quit()
        {
            foreach (var c in behaviours.ToList())
                if (!c.destroyed && !c.gameObject.isAsset) Call(c, "OnApplicationQuit");
        }

        /// <summary>Sends a message to every component of the object that has the method.</summary>
        public static void Send(GameObject go, string method, object arg)
        {
            foreach (var c in go.components.ToList())
            {
                if (c.destroyed) continue;
                var m = Find(c.GetType(), method, arg == null ? 0 : 1);
                if (m == null) continue;
                m.Invoke(c, arg == null ? null : new[] { arg });
            }
        }

        static bool Runs(Component c) =>
            !c.destroyed && !c.gameObject.isAsset && c is Behaviour b && b.enabled && c.gameObject.activeInHierarchy;

        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static MethodInfo Find(Type t, string name, int args)
        {
            if (methods.TryGetValue((t, name, args), out var m)) return m;
            for (var k = t; k != null && m == null; k = k.BaseType)
                m = k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
            return methods[(t, name, args)] = m;
        }

        static void Call(Component c, string name)
        {
            var m = Find(c.GetType(), name, 0);
            if (m == null) return;
            // As in Unity, a script's exception is logged and the other scripts go on.
            try { m.Invoke(c, null); }
            catch (TargetInvocationException e) { Output($"Exception in {c.GetType().Name}.{name}: {e.InnerException.Message}"); }
        }

        internal static void AwakeOne(Component c)
        {
            if (c.awoken || c.destroyed) return;
            c.awoken = true;
            Call(c, "Awake");
        }

        static void AwakeObject(GameObject go)
        {
            foreach (var c in go.components.ToList()) AwakeOne(c);
        }

        internal static void AwakeTree(GameObject go)
        {
            if (loading || go.isAsset) return;
            foreach (var g in Tree(go))
                if (g.activeInHierarchy) AwakeObject(g);
        }

        internal static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (var c in go.transform.children.ToList())
                foreach (var g in Tree(c.gameObject)) yield return g;
        }

        /// <summary>
        /// Marks the object, its children and all their components destroyed without sending
        /// OnDisable or OnDestroy, which Unity calls on each of their scripts.
        /// </summary>
        static void Kill(GameObject go)
        {
            foreach (var g in Tree(go).ToList())
            {
                g.destroyed = true;
                foreach (var c in g.components) c.destroyed = true;
            }
            go.transform.parent?.children.Remove(go.transform);
        }

        internal static Object Clone(Object original, Vector3 pos, Quaternion rot)
        {
            var src = original is GameObject g ? g : ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var pairs = new List<(Component, Component)>();
            var copy = CloneTree(src, null, map, pairs);
            foreach (var (a, b) in pairs) CopyFields(a, b, map);
            copy.name = src.name + "(Clone)";
            copy.transform.position = pos;
            copy.transform.rotation = rot;
            if (!loading && copy.activeInHierarchy)
                foreach (var t in Tree(copy)) if (t.activeInHierarchy) AwakeObject(t);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer, activeSelfFlag = src.activeSelfFlag };
            map[src] = go;
            var t = go.transform;
            if (parent is not null) { t.parent = parent; }
            t.localPosition = src.transform.localPosition;
            t.localRotation = src.transform.localRotation;
            t.localScale = src.transform.localScale;
            map[src.transform] = t;
            foreach (var c in src.components.Skip(1))
            {
                if (c.destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType());
                n.gameObject = go;
                go.components.Add(n);
                behaviours.Add(n);
                map[c] = n;
                pairs.Add((c, n));
            }
            foreach (var child in src.transform.children.ToList())
                if (!child.destroyed) CloneTree(child.gameObject, t, map, pairs);
            return go;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            // For script components only public fields are copied, and a List or any other
            // non-array object is shared with the original; Unity's Instantiate also copies
            // private fields marked SerializeField and gives the copy its own lists.
            bool engine = from.GetType().Assembly == typeof(Engine).Assembly;
            for (var k = from.GetType(); k != typeof(Component); k = k.BaseType)
                foreach (var f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (engine || f.IsPublic)
                        if (!f.IsDefined(typeof(NonSerializedAttribute)))
                            f.SetValue(to, Remap(f.GetValue(from), map));
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var r) ? r : o;
                case Array a:
                    var n = (Array)a.Clone();
                    for (int i = 0; i < n.Length; i++) n.SetValue(Remap(a.GetValue(i), map), i);
                    return n;
                default: return v;
            }
        }
    }
}
