// Stand-in for the Unity 4 engine (UnityEngine): the frame loop that the host drives. One Tick is one
// frame with a fixed step: Awake/Start, Update, coroutines, Invoke, LateUpdate, end-of-frame waits,
// destroys and a pending Application.LoadLevel, whose scene the host builds through SceneBuilder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<KeyValuePair<Object, float>> toDestroy = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        internal static string pendingLevel;
        /// <summary>Builds the named scene's objects; set by the host.</summary>
        public static Action<string> SceneBuilder;
        /// <summary>The scenes in build order (Application.LoadLevel(int) indexes it).</summary>
        public static string[] Levels = { "dlgBegin", "Mapscena", "GameScene" };
        public static bool QuitRequested;
        public static int frameCount;
        static double clock;   // Time.time in double, so that coroutine waits keep to the frames as the game time grows
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>A prefab: an object outside the scene that Instantiate copies.</summary>
        public static GameObject Prefab(string name) { return new GameObject(name, false); }
        internal static void Register(GameObject go) { if (!roots.Contains(go)) roots.Add(go); }
        internal static void Unroot(GameObject go) { roots.Remove(go); }
        public static IEnumerable<GameObject> AllObjects()
        {
            foreach (GameObject r in roots.ToArray()) foreach (GameObject g in Walk(r)) yield return g;
        }
        static IEnumerable<GameObject> Walk(GameObject g)
        {
            yield return g;
            foreach (Transform c in g.transform.children.ToArray()) foreach (GameObject x in Walk(c.gameObject)) yield return x;
        }

        internal static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string[] parts = name.Trim('/').Split('/');
                foreach (GameObject r in roots.Where(r => r.name == parts[0]).OrderBy(r => r.activeInHierarchy ? 0 : 1))
                {
                    Transform t = r.transform;
                    for (int i = 1; t != null && i < parts.Length; i++) t = t.children.FirstOrDefault(c => c.gameObject.name == parts[i]);
                    if (t != null) return t.gameObject;
                }
                return null;
            }
            // Unlike Unity's GameObject.Find, which returns only active objects, this falls back
            // to the first inactive object with the name when no active one has it.
            GameObject inactive = null;
            foreach (GameObject g in AllObjects())
                if (g.name == name) { if (g.activeInHierarchy) return g; inactive = inactive ?? g; }
            return inactive;
        }

        public static Type TypeByName(string name)
        {
            return typeof(Engine).Assembly.GetTypes().FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
        }

        // ---- reflection calls ----
        internal static MethodInfo FindMethod(Type t, string name, int args)
        {
            string key = t.FullName + "." + name + "/" + args;
            if (methods.TryGetValue(key, out MethodInfo m)) return m;
            for (Type x = t; x != null && m == null; x = x.BaseType)
                m = x.GetMethods(All | BindingFlags.DeclaredOnly).FirstOrDefault(i => i.Name == name && i.GetParameters().Length == args);
            return methods[key] = m;
        }
        internal static object Invoke(Component c, string name, object value, out bool found)
        {
            MethodInfo m = value != null ? FindMethod(c.GetType(), name, 1) : null;
            m = m ?? FindMethod(c.GetType(), name, 0) ?? FindMethod(c.GetType(), name, 1);
            found = m != null;
            if (m == null) return null;
            object[] a = m.GetParameters().Length == 0 ? null : new[] { Convert(value, m.GetParameters()[0]) };
            try { return m.Invoke(c, a); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }
        static object Convert(object v, ParameterInfo p)
        {
            if (v == null) return p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null;
            if (p.ParameterType.IsInstanceOfType(v)) return v;
            try { return System.Convert.ChangeType(v, p.ParameterType); } catch { return v; }
        }
        /// <summary>Calls a message on a MonoBehaviour; an IEnumerator result runs as a coroutine.</summary>
        internal static bool Call(Component c, string name, object value, bool message)
        {
            if (!(c is MonoBehaviour mb)) return false;
            object r = Invoke(c, name, value, out bool found);
            if (r is IEnumerator e) StartCoroutine(mb, e, name);
            return found;
        }

        // ---- life cycle ----
        internal static void Awaken(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            // Each new behaviour gets OnEnable right after Awake, even a disabled one, whereas
            // Unity calls OnEnable only for a behaviour that is enabled.
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.awoken && !mb.destroyed) { mb.awoken = true; Call(mb, "Awake", null, false); Call(mb, "OnEnable", null, false); }
            foreach (Transform ch in go.transform.children.ToArray()) Awaken(ch.gameObject);
        }

        /// <summary>
        /// Unity leaves an unassigned inspector reference null. Here each null public or
        /// [SerializeField] field of an engine type is filled: a GameObject or engine component
        /// field gets the object named like the field, or a new child of that name, and any other
        /// engine object type gets a fresh instance named like the field.
        /// </summary>
        internal static void FillInspector(Component c)
        {
            if (!(c is MonoBehaviour) || c.GetType().Namespace == "UnityEngine" || IsEngineType(c.GetType())) return;
            for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(All | BindingFlags.DeclaredOnly))
                {
                    if (f.IsStatic || f.IsInitOnly || f.GetValue(c) != null) continue;
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (f.GetCustomAttribute<HideInInspector>() != null || f.IsNotSerialized) continue;
                    Type ft = f.FieldType;
                    if (ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft) && IsEngineType(ft))
                    {
                        GameObject go = Find(f.Name);
                        if (go == null)
                        {
                            go = new GameObject(f.Name, false) { inScene = c.gameObject.inScene };
                            go.transform.SetParent(c.transform, false);
                        }
                        f.SetValue(c, ft == typeof(GameObject) ? (object)go : go.GetComponent(ft));
                    }
                    else if (typeof(Object).IsAssignableFrom(ft) && !ft.IsAbstract && IsEngineType(ft))
                    {
                        var o = (Object)Activator.CreateInstance(ft);
                        o.name = f.Name;
                        f.SetValue(c, o);
                    }
                }
        }
        static bool IsEngineType(Type t)
        {
            return t.Namespace == "UnityEngine" || t.Name.StartsWith("UI") || t.Name.StartsWith("Tween") || t.Name == "SkeletonAnimation";
        }

        internal static Object Clone(Object original, Vector3? pos, Quaternion? rot)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null) { var o = original.ShallowCopy(); o.destroyed = false; return o; }
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(src, null, map);
            copy.name = src.name + "(Clone)";
            foreach (Object o in map.Values.ToArray())
                if (o is Component c && !(c is Transform))
                    for (Type t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
                        foreach (FieldInfo f in t.GetFields(All | BindingFlags.DeclaredOnly))
                            if (!f.IsStatic && typeof(Object).IsAssignableFrom(f.FieldType) && f.GetValue(c) is Object v && map.TryGetValue(v, out Object nv))
                                f.SetValue(c, nv);
            if (pos.HasValue) copy.transform.position = pos.Value;
            if (rot.HasValue) copy.transform.rotation = rot.Value;
            Register(copy);
            Awaken(copy);
            return original is Component oc ? (Object)map[oc] : copy;
        }
        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, false) { inScene = true, layer = src.layer, tag = src.tag, activeSelfValue = src.activeSelfValue };
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localScale = src.transform.localScale;
            go.transform.localRotation = src.transform.localRotation;
            if (parent != null) go.transform.SetParent(parent, false);
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var n = (Component)c.ShallowCopy();
                n.Attach(go);
                if (n is MonoBehaviour mb) mb.ResetRuntime();
                go.components.Add(n);
                map[c] = n;
            }
            foreach (Transform ch in src.transform.children.ToArray()) if (!ch.gameObject.destroyed) CopyTree(ch.gameObject, go.transform, map);
            return go;
        }

        internal static void Destroy(Object o, float t) { toDestroy.Add(new KeyValuePair<Object, float>(o, Time.time + t)); }
        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                go.destroyed = true;
                foreach (Transform ch in go.transform.children.ToArray()) DestroyNow(ch.gameObject);
                foreach (Component c in go.components.ToArray()) if (!(c is Transform)) DestroyNow(c);
                go.transform.destroyed = true;
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                roots.Remove(go);
            }
            else if (o is Component c)
            {
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                // When Unity destroys an enabled behaviour, it calls OnDisable before OnDestroy;
                // here only OnDestroy is called, and only if the behaviour had awoken.
                if (c is MonoBehaviour mb) { if (mb.awoken) Call(mb, "OnDestroy", null, false); mb.coroutines.Clear(); mb.invokes.Clear(); }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else o.destroyed = true;
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            var co = new Coroutine { owner = owner, routine = routine, method = method };
            co.stack.Push(routine);
            owner.coroutines.Add(co);
            Step(co);
            return co;
        }
        static bool Ready(Coroutine co)
        {
            if (co.waitFor is Coroutine w) return w.done;
            if (co.waitFor is WWW www) return www.isDone;
            return !co.endOfFrame && clock >= co.resumeAt - 1e-5;
        }
        static void Step(Coroutine co)
        {
            co.waitFor = null; co.endOfFrame = false; co.resumeAt = 0;
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.done = true; break; }
                if (co.done) break;
                if (!more) { co.stack.Pop(); if (co.stack.Count == 0) co.done = true; continue; }
                object cur = top.Current;
                if (cur is IEnumerator nested) { co.stack.Push(nested); continue; }
                if (cur is WaitForSeconds ws) co.resumeAt = clock + ws.seconds;
                else if (cur is WaitForEndOfFrame) co.endOfFrame = true;
                else if (cur is Coroutine || cur is WWW) co.waitFor = cur;
                else co.resumeAt = clock + 1e-4;
                break;
            }
        }
        static IEnumerable<MonoBehaviour> Behaviours()
        {
            foreach (GameObject g in AllObjects())
                if (g.activeInHierarchy)
                    foreach (Component c in g.components.ToArray())
                        if (c is MonoBehaviour mb && !mb.destroyed) yield return mb;
        }

        /// <summary>Runs one frame of dt seconds.</summary>
        public static void Tick(float dt)
        {
            Time.deltaTime = dt;
            clock += dt;
            Time.time = (float)clock;
            frameCount++;
            MonoBehaviour[] live = Behaviours().ToArray();
            foreach (MonoBehaviour mb in live)
                if (!mb.started && mb.enabled && mb.awoken && !mb.destroyed) { mb.started = true; Call(mb, "Start", null, false); }
            foreach (MonoBehaviour mb in live) if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, "Update", null, false);
            RunCoroutines(false);
            foreach (MonoBehaviour mb in Behaviours().ToArray())
                foreach (var inv in mb.invokes.ToArray())
                    if (Time.time >= inv.Value[0] - 1e-5f && mb.invokes.Contains(inv))
                    {
                        if (inv.Value[1] > 0) inv.Value[0] += inv.Value[1]; else mb.invokes.Remove(inv);
                        Call(mb, inv.Key, null, false);
                    }
            foreach (MonoBehaviour mb in live) if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, "LateUpdate", null, false);
            RunCoroutines(true);
            foreach (var d in toDestroy.ToArray()) if (Time.time >= d.Value - 1e-5f) { toDestroy.Remove(d); DestroyNow(d.Key); }
            if (pendingLevel != null)
            {
                string level = pendingLevel;
                pendingLevel = null;
                foreach (GameObject r in roots.ToArray()) if (!r.keep) DestroyNow(r);
                Application.loadedLevelName = level;
                SceneBuilder?.Invoke(level);
                foreach (MonoBehaviour mb in Behaviours().ToArray()) Call(mb, "OnLevelWasLoaded", Array.IndexOf(Levels, level), false);
            }
        }
        static void RunCoroutines(bool endOfFrame)
        {
            foreach (GameObject g in AllObjects())
                foreach (Component c in g.components.ToArray())
                {
                    if (!(c is MonoBehaviour mb)) continue;
                    if (!g.activeInHierarchy) { mb.coroutines.Clear(); continue; }
                    foreach (Coroutine co in mb.coroutines.ToArray())
                        if (!co.done && (endOfFrame ? co.endOfFrame : Ready(co))) Step(co);
                    mb.coroutines.RemoveAll(x => x.done);
                }
        }

        /// <summary>The text screen: each active object that shows something, with its path and position.</summary>
        public static string Screen()
        {
            var sb = new StringBuilder();
            foreach (GameObject g in AllObjects())
            {
                if (!g.activeInHierarchy) continue;
                Renderer r = g.Has<Renderer>();
                foreach (Component c in g.components)
                {
                    string text = c.ScreenText;
                    if (text == null || c is Behaviour b && !b.enabled || r != null && !r.enabled && !(c is Behaviour)) continue;
                    Vector3 p = g.transform.position;
                    sb.Append(Path(g)).Append(" (").Append(Math.Round(p.x, 1)).Append(", ").Append(Math.Round(p.y, 1)).Append("): ").AppendLine(text.Replace("\n", "\\n"));
                }
            }
            return sb.ToString();
        }
        public static string Path(GameObject g)
        {
            return g.transform.parent == null ? g.name : Path(g.transform.parent.gameObject) + "/" + g.name;
        }

        /// <summary>The active object with a collider under a world point, as a raycast would hit it.</summary>
        internal static GameObject HitAt(Vector3 p, int mask)
        {
            GameObject best = null;
            float bestZ = float.MaxValue;
            foreach (GameObject g in AllObjects())
            {
                if (!g.activeInHierarchy || (mask & (1 << g.layer)) == 0) continue;
                Collider c = g.Has<Collider>();
                if (c == null || !c.enabled) continue;
                Bounds b = c.bounds;
                // Unlike a Unity raycast, only x and y are tested against the axis-aligned box,
                // and its rotation is ignored. Of the boxes covering the point, the one with the
                // smallest centre z wins, as the ray runs along +z from z = -1000.
                if (Math.Abs(p.x - b.center.x) <= b.extents.x && Math.Abs(p.y - b.center.y) <= b.extents.y && b.center.z < bestZ)
                { best = g; bestZ = b.center.z; }
            }
            return best;
        }

        /// <summary>The player leaves the game, as on a phone: OnApplicationPause(true), then OnApplicationQuit.</summary>
        public static void Quit()
        {
            foreach (MonoBehaviour mb in Behaviours().ToArray()) Call(mb, "OnApplicationPause", true, false);
            foreach (MonoBehaviour mb in Behaviours().ToArray()) Call(mb, "OnApplicationQuit", null, false);
        }

        /// <summary>Forgets every object and timer (a new run in the same process, e.g. a test).</summary>
        public static void Reset()
        {
            roots.Clear(); toDestroy.Clear(); pendingLevel = null; QuitRequested = false;
            Time.time = 0; clock = 0; frameCount = 0; Application.loadedLevelName = "";
            Resources.cache.Clear();
        }
    }
}
