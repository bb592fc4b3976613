// Stand-in for the Unity engine, not the engine: objects, components, the transform hierarchy,
// Instantiate/Destroy and the frame loop that the host drives one frame at a time (Engine.Step).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] internal bool pendingDestroy;
        [NonSerialized] internal float destroyAt = -1;
        [NonSerialized] string objectName = "";
        public virtual string name { get { return objectName; } set { objectName = value; } }

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override string ToString() { return name; }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(object)original).gameObject;
            GameObject copy = Engine.Clone(source, parent);
            return original is GameObject ? (T)(object)copy : (T)(object)copy.GetComponent(original.GetType());
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = Instantiate(original, null);
            Transform t = copy is GameObject g ? g.transform : ((Component)(object)copy).transform;
            t.position = position;
            t.rotation = rotation;
            return copy;
        }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (obj == null) return;
            if (t <= 0f) obj.pendingDestroy = true;
            else obj.destroyAt = Time.time + t;
            Engine.toDestroy.Add(obj);
        }

        public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.transform.root.gameObject.keepOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in Engine.objects.ToList())
                if (go.activeInHierarchy && !go.destroyed)
                    foreach (Component c in go.components)
                        if (c is T found && !c.destroyed) return found;
            return null;
        }
    }

    public class GameObject : Object
    {
        [NonSerialized] internal List<Component> components = new List<Component>();
        [NonSerialized] internal bool keepOnLoad;
        [NonSerialized] internal bool active = true;
        [NonSerialized] Transform ownTransform;
        /// <summary>
        /// This stub stores any tag as given, unlike Unity, which throws when a tag not in its tag
        /// list is assigned.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
            ownTransform = new Transform();
            Attach(ownTransform);
        }

        public Transform transform { get { return ownTransform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            // Only Awake runs here; Unity also calls OnEnable on activation and OnDisable on
            // deactivation, which this stub never does.
            if (value && activeInHierarchy) Engine.Awaken(this);
        }

        internal void Attach(Component c)
        {
            c.owner = this;
            components.Add(c);
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes<RequireComponent>(true))
                if (GetComponent(r.type) == null) AddComponent(r.type);
            Component c = (Component)Activator.CreateInstance(type);
            // As in Unity, a circle added beside a sprite is sized to it.
            SpriteRenderer sr = GetComponent<SpriteRenderer>();
            if (c is CircleCollider2D circle && sr != null && sr.sprite != null) circle.radius = Sprite.size / 2;
            Attach(c);
            if (activeInHierarchy) Engine.Awake(c);
            return c;
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            Collect(this, found);
            return found.ToArray();
        }
        static void Collect<T>(GameObject go, List<T> found)
        {
            if (!go.activeInHierarchy) return;
            found.AddRange(go.components.Where(c => c is T && !c.destroyed).Cast<T>());
            foreach (Transform child in go.transform.children) Collect(child.gameObject, found);
        }

        public bool CompareTag(string t) { return tag == t; }

        public void SendMessage(string methodName) { SendMessage(methodName, null); }
        public void SendMessage(string methodName, object value)
        {
            // A method that no behaviour has is skipped silently, and string arguments are
            // converted by Engine.Call; Unity's SendMessage logs an error when nothing receives it
            // and converts nothing.
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
                Engine.Call(b, methodName, value == null ? new object[0] : new[] { value });
        }

        // Active objects only, as in Unity; an object already handed to Destroy is no longer found.
        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy && !o.pendingDestroy);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy && !o.pendingDestroy);
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject owner;
        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }
        public string tag { get { return owner.tag; } set { owner.tag = value; } }
        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public Component GetComponent(Type type) { return owner.GetComponent(type); }
        public T GetComponentInParent<T>() { return owner.GetComponentInParent<T>(); }
        public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }
        public bool CompareTag(string t) { return owner.tag == t; }
        public void SendMessage(string methodName, object value) { owner.SendMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// enabled is a plain field here, so switching it calls neither OnEnable nor OnDisable, as
        /// Unity does.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken;
        [NonSerialized] internal bool started;

        // Runs the routine at once up to its first yield, as Unity does.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(c);
            c.Advance();
            return c;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.done = true;
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal int resumeFrame;
        internal float resumeTime;

        internal void Advance()
        {
            if (!Engine.Guard(() => { if (!routine.MoveNext()) done = true; })) done = true;
            if (done) return;
            resumeFrame = Engine.frame + 1;
            // Every yielded value other than WaitForSeconds, a nested Coroutine included, resumes
            // on the next frame; Unity waits for a yielded Coroutine to finish.
            resumeTime = routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0f;
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Transform : Component
    {
        [NonSerialized] Transform parentTransform;
        [NonSerialized] internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get { return parentTransform; } set { SetParent(value); } }
        public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public void SetParent(Transform newParent) { SetParent(newParent, true); }
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 world = position;
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = newParent;
            if (newParent != null) newParent.children.Add(this);
            // Only the world position is kept; Unity's SetParent with worldPositionStays also
            // keeps world rotation and scale.
            if (worldPositionStays) position = world;
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
            set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 lossyScale
        {
            get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
        }

        public Vector3 right { get { return rotation * Vector3.right; } }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = localPosition + localRotation * Vector3.Scale(localScale, p);
            return parentTransform == null ? local : parentTransform.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 world)
        {
            Vector3 p = Quaternion.Inverse(localRotation) * ((parentTransform == null ? world : parentTransform.InverseTransformPoint(world)) - localPosition);
            return new Vector3(Divide(p.x, localScale.x), Divide(p.y, localScale.y), Divide(p.z, localScale.z));
        }
        static float Divide(float a, float b) { return b == 0f ? 0f : a / b; }

        public void Translate(Vector3 translation) { position += rotation * translation; }

        // Direct children only, inactive ones too.
        public Transform Find(string n) { return children.FirstOrDefault(c => c.name == n && !c.destroyed); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type type;
        public RequireComponent(Type type) { this.type = type; }
    }

    /// <summary>The host's side of the engine: the frame loop, the object registry and reset.</summary>
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Object> toDestroy = new List<Object>();
        internal static int frame;
        public const float step = 0.02f;
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>Destroys everything and clears the engine's static state (tests start from here).</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects) { go.destroyed = true; go.components.ForEach(c => c.destroyed = true); }
            objects.Clear(); coroutines.Clear(); toDestroy.Clear(); touching.Clear();
            frame = 0; Time.time = 0f;
            Input.EndFrame();
            Input.held.Clear();
            PlayerPrefs.values = null;
            Resources.cache.Clear();
            AudioSource.played.Clear();
            AudioListener.volume = 1f;
            Screen.width = 1920; Screen.height = 1080; Screen.pending = null;
            SceneManager.Reset();
            Application.quitting = false;
        }

        /// <summary>One frame: Start, FixedUpdate, physics and triggers, OnMouseDown, Update,
        /// coroutines, then the end of the frame (destroys, resolution, scene load, input).</summary>
        public static void Step()
        {
            frame++;
            // Each frame is exactly 0.02 seconds with exactly one FixedUpdate; in Unity frame time
            // varies and FixedUpdate may run zero or several times a frame.
            Time.time = frame * step;
            StartPending();
            ForEach("FixedUpdate");
            Physics2D.Simulate(touching);
            if (Input.GetMouseButtonDown(0)) Physics.SendMouseDown();
            // What physics or a click switched on starts before its first Update, this frame.
            StartPending();
            ForEach("Update");
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.done) continue;
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) c.done = true;
                else if (frame >= c.resumeFrame && Time.time >= c.resumeTime - 1e-4f) c.Advance();
            }
            coroutines.RemoveAll(c => c.done);
            EndOfFrame();
        }

        static void StartPending()
        {
            foreach (MonoBehaviour b in Behaviours())
                if (!b.started && b.enabled && b.gameObject.activeInHierarchy) { b.started = true; Call(b, "Start"); }
        }

        static void EndOfFrame()
        {
            foreach (Object o in toDestroy.ToList())
                if (o.pendingDestroy || (o.destroyAt >= 0f && Time.time >= o.destroyAt - 1e-4f))
                {
                    toDestroy.Remove(o);
                    DestroyNow(o);
                }
            Screen.Apply();
            SceneManager.Apply();
            Input.EndFrame();
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                go.transform.SetParent(null, false);
                go.components.ForEach(c => c.destroyed = true);
                // No OnDestroy is called on the destroyed behaviours, unlike Unity.
                go.destroyed = true;
                objects.Remove(go);
            }
            else if (o is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
        }

        /// <summary>The active objects at the top of the hierarchy.</summary>
        public static List<GameObject> Roots()
        {
            return objects.Where(o => o.transform.parent == null && o.activeInHierarchy).ToList();
        }

        internal static IEnumerable<MonoBehaviour> Behaviours()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
        }

        static void ForEach(string method)
        {
            foreach (MonoBehaviour b in Behaviours())
                if (b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, method);
        }

        internal static void Awaken(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components.ToList()) Awake(c);
            foreach (Transform child in go.transform.children.ToList()) Awaken(child.gameObject);
        }

        internal static void Awake(Component c)
        {
            if (c is MonoBehaviour b && !b.awoken) { b.awoken = true; Call(b, "Awake"); }
        }

        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>Calls a message method (public or private) if the behaviour has one.</summary>
        internal static void Call(MonoBehaviour b, string name, params object[] args)
        {
            Type type = b.GetType();
            if (!methods.TryGetValue((type, name, args.Length), out MethodInfo m))
            {
                for (Type t = type; t != null && m == null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                         .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length);
                methods[(type, name, args.Length)] = m;
            }
            if (m == null) return;
            object[] converted = args.Select((a, i) => a is string s && m.GetParameters()[i].ParameterType != typeof(string)
                ? Convert.ChangeType(s, m.GetParameters()[i].ParameterType) : a).ToArray();
            Guard(() => m.Invoke(b, converted));
        }

        // As in Unity, an exception in a script is logged and the frame goes on.
        internal static bool Guard(Action action)
        {
            try { action(); return true; }
            catch (Exception e)
            {
                Exception inner = e is TargetInvocationException t && t.InnerException != null ? t.InnerException : e;
                Console.WriteLine(inner.GetType().Name + ": " + inner.Message + "\n" + inner.StackTrace);
                return false;
            }
        }

        /// <summary>Copies a hierarchy with its components' serialized fields; references into the
        /// copied hierarchy are pointed at the copies.</summary>
        internal static GameObject Clone(GameObject source, Transform parent)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<(Component, Component)> pairs = new List<(Component, Component)>();
            GameObject copy = CloneTree(source, map, pairs);
            copy.name = source.name + "(Clone)";
            foreach ((Component from, Component to) in pairs) CopyFields(from, to, from.GetType(), map);
            copy.transform.SetParent(parent, false);
            if (copy.activeInHierarchy) Awaken(copy);
            return copy;
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            GameObject copy = new GameObject(source.name);
            copy.active = source.activeSelf;
            copy.tag = source.tag;
            copy.layer = source.layer;
            map[source] = copy;
            map[source.transform] = copy.transform;
            pairs.Add((source.transform, copy.transform));
            foreach (Component c in source.components.Where(c => !(c is Transform) && !c.destroyed))
            {
                Component cc = (Component)Activator.CreateInstance(c.GetType());
                copy.Attach(cc);
                map[c] = cc;
                pairs.Add((c, cc));
            }
            foreach (Transform child in source.transform.children)
                CloneTree(child.gameObject, map, pairs).transform.SetParent(copy.transform, false);
            return copy;
        }

        static readonly object skip = new object();

        static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool engineType = t.Assembly == typeof(Engine).Assembly;
                    bool serialized = !f.IsDefined(typeof(NonSerializedAttribute)) && (engineType || f.IsPublic || f.IsDefined(typeof(SerializeField)) || !(from is Component));
                    if (!serialized) continue;
                    object value = CloneValue(f.GetValue(from), map);
                    if (value != skip) f.SetValue(to, value);
                }
        }

        static object CloneValue(object v, Dictionary<Object, Object> map)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || t.IsValueType || v is string) return v;
            if (v is Array a)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CloneValue(a.GetValue(i), map), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)v) copy.Add(CloneValue(item, map));
                return copy;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && !(v is Delegate) && !(v is IDictionary))
            {
                object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
                CopyFields(v, copy, t, map);
                return copy;
            }
            return skip;
        }
    }
}
