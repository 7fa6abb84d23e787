// Stand-in for the Unity 4 engine (UnityEngine): GameObject, Component, Behaviour, Transform.
// What the scene or a prefab would hold is not written: Find of a missing name and GetComponent of a
// missing component give a blank one.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true, keep, inScene;
        public int layer;
        public string tag = "Untagged";
        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        internal GameObject(string name, bool scene)
        {
            this.name = name;
            transform = new Transform();
            transform.Attach(this);
            components.Add(transform);
            inScene = scene;
            if (scene) Engine.Register(this);
        }
        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return activeSelfValue; } }
        public bool activeInHierarchy
        {
            get { for (Transform t = transform; t != null; t = t.parent) if (!t.gameObject.activeSelfValue) return false; return inScene; }
        }
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            activeSelfValue = value;
            if (value) Engine.Awaken(this);
        }
        public void SetActiveRecursively(bool value) { SetActive(value); foreach (Transform c in transform) c.gameObject.SetActiveRecursively(value); }

        /// <summary>Finds by name or path among all objects; a name that nothing built gives a blank object.</summary>
        public static GameObject Find(string name)
        {
            GameObject found = Engine.Find(name);
            if (found != null) return found;
            string[] parts = name.Trim('/').Split('/');
            // A name that matches nothing yields a new blank object here, and missing path parts
            // are created by Transform.Find, where Unity's Find returns null.
            GameObject go = Engine.Find(parts[0]) ?? new GameObject(parts[0]);
            for (int i = 1; i < parts.Length; i++) go = go.transform.Find(parts[i]).gameObject;
            return go;
        }
        public static GameObject FindWithTag(string tag) { return Engine.AllObjects().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy); }
        public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }
        public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.AllObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray(); }

        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
        public Component GetComponent(Type t)
        {
            foreach (Component c in components) if (t.IsInstanceOfType(c)) return c;
            if (t.IsAbstract || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)) return null;
            // A missing concrete component is added and returned here, while Unity's GetComponent
            // returns null. In this stub, null checks on concrete types, including the shortcut
            // properties below, never see null.
            return AddComponent(t);
        }
        public Component GetComponent(string type) { return GetComponent(Engine.TypeByName(type)); }
        internal T Has<T>() where T : Component { foreach (Component c in components) if (c is T x) return x; return null; }
        public T GetComponentInChildren<T>() where T : Component
        {
            T c = Has<T>();
            if (c) return c;
            foreach (Transform ch in transform) { c = ch.gameObject.Has<T>() ?? FindIn<T>(ch); if (c) return c; }
            // Children are searched whatever their active state, and when nothing is found the
            // component is added to this object. Unity skips inactive objects and returns null.
            return GetComponent<T>();
        }
        static T FindIn<T>(Transform t) where T : Component
        {
            foreach (Transform ch in t) { T c = ch.gameObject.Has<T>() ?? FindIn<T>(ch); if (c) return c; }
            return null;
        }
        public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
        {
            var list = new List<T>();
            Collect(transform, list, includeInactive);
            return list.ToArray();
        }
        static void Collect<T>(Transform t, List<T> list, bool inactive) where T : Component
        {
            if (!inactive && !t.gameObject.activeSelfValue) return;
            list.AddRange(t.gameObject.components.OfType<T>());
            foreach (Transform c in t) Collect(c, list, inactive);
        }
        public T[] GetComponents<T>() where T : Component { return components.OfType<T>().ToArray(); }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(string type) { return AddComponent(Engine.TypeByName(type)); }
        public Component AddComponent(Type t)
        {
            var c = (Component)Activator.CreateInstance(t);
            c.Attach(this);
            components.Add(c);
            Engine.FillInspector(c);
            if (activeInHierarchy) Engine.Awaken(this);
            return c;
        }

        public void SendMessage(string method) { SendMessage(method, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string method, object value) { SendMessage(method, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string method, SendMessageOptions o) { SendMessage(method, null, o); }
        public void SendMessage(string method, object value, SendMessageOptions options)
        {
            bool any = false;
            foreach (Component c in components.ToArray()) any |= Engine.Call(c, method, value, true);
            if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + method + " has no receiver! (" + name + ")");
        }
        public void BroadcastMessage(string method, object value = null, SendMessageOptions o = SendMessageOptions.DontRequireReceiver)
        {
            // The options argument is passed down but never used, so a broadcast with no receiver
            // logs nothing, unlike Unity under RequireReceiver.
            SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
            foreach (Transform c in transform) c.gameObject.BroadcastMessage(method, value, o);
        }

        // Unity 4 shortcut properties
        public Animation animation { get { return GetComponent<Animation>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
    }

    public class Component : Object
    {
        GameObject go;
        internal void Attach(GameObject g) { go = g; }
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        /// <summary>What this component shows on the text screen, or null.</summary>
        public virtual string ScreenText { get { return null; } }

        public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
        public Component GetComponent(Type t) { return go.GetComponent(t); }
        public Component GetComponent(string t) { return go.GetComponent(t); }
        public T GetComponentInChildren<T>() where T : Component { return go.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() where T : Component { return go.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool inactive) where T : Component { return go.GetComponentsInChildren<T>(inactive); }
        public T[] GetComponents<T>() where T : Component { return go.GetComponents<T>(); }
        public void SendMessage(string m) { go.SendMessage(m); }
        public void SendMessage(string m, object v) { go.SendMessage(m, v); }
        public void SendMessage(string m, object v, SendMessageOptions o) { go.SendMessage(m, v, o); }
        public void BroadcastMessage(string m, object v = null) { go.BroadcastMessage(m, v); }

        public Animation animation { get { return go.animation; } }
        public AudioSource audio { get { return go.audio; } }
        public Renderer renderer { get { return go.renderer; } }
        public Collider collider { get { return go.collider; } }
        public Camera camera { get { return go.camera; } }
        public ParticleSystem particleSystem { get { return go.particleSystem; } }
        public Rigidbody rigidbody { get { return go.rigidbody; } }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field, so changing it notifies nothing, unlike Unity's property, which calls
        /// OnEnable and OnDisable.
        /// </summary>
        public bool enabled = true;
    }

    public enum Space { World, Self }

    /// <summary>Parent and children; position = parent's position + local position × parent's scale (no rotation maths).</summary>
    public class Transform : Component, IEnumerable
    {
        Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent { get { return _parent; } set { SetParent(value); } }
        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 world = position;
            if (_parent != null) _parent.children.Remove(this);
            else Engine.Unroot(gameObject);
            _parent = p;
            if (p != null) p.children.Add(this);
            else if (gameObject.inScene) Engine.Register(gameObject);
            // Only the world position is kept; Unity also keeps world rotation and scale.
            if (worldPositionStays) position = world;
        }
        public Transform root { get { Transform t = this; while (t._parent != null) t = t._parent; return t; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int i) { return children[i]; }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
        public Vector3 lossyScale { get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); } }
        public Vector3 position
        {
            // Parent rotation is ignored, unlike Unity, so a rotated parent gives the same world
            // position as an unrotated one.
            get { return _parent == null ? localPosition : _parent.position + Vector3.Scale(localPosition, _parent.lossyScale); }
            set { localPosition = _parent == null ? value : Vector3.Unscale(value - _parent.position, _parent.lossyScale); }
        }
        /// <summary>
        /// World rotation equals local rotation here; Unity combines the parents' rotations.
        /// </summary>
        public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }
        public Vector3 eulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        public void Rotate(Vector3 e) { localRotation = Quaternion.Euler(localRotation.eulerAngles + e); }
        /// <summary>
        /// The Space argument is ignored and the angles simply add to the stored Euler angles;
        /// Unity rotates about local or world axes as asked.
        /// </summary>
        public void Rotate(Vector3 e, Space s) { Rotate(e); }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
        public void Rotate(float x, float y, float z, Space s) { Rotate(new Vector3(x, y, z)); }
        /// <summary>
        /// Moves along the parent's axes without regard to this object's rotation or any Space
        /// argument, while Unity's default moves along the object's own rotated axes.
        /// </summary>
        public void Translate(Vector3 d) { localPosition += d; }
        public void Translate(float x, float y, float z) { localPosition += new Vector3(x, y, z); }
        public void Translate(Vector3 d, Space s) { localPosition += d; }
        public bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t._parent) if (t == p) return true; return false; }
        public void DetachChildren() { foreach (Transform c in children.ToArray()) c.parent = null; }

        /// <summary>A child by name or path; a child that nothing built is added blank.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = t.children.FirstOrDefault(c => c.gameObject.name == part && !c.gameObject.destroyed);
                if (next == null)
                {
                    // A missing child is created here, where Unity's Find returns null.
                    var go = new GameObject(part, false) { inScene = t.gameObject.inScene };
                    go.transform.SetParent(t, false);
                    if (go.inScene && go.activeInHierarchy) Engine.Awaken(go);
                    next = go.transform;
                }
                t = next;
            }
            return t;
        }
        public Transform FindChild(string path) { return Find(path); }
    }
}
