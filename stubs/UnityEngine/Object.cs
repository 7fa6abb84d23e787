// Stand-in for the Unity 4 engine (UnityEngine): the object model. Objects, GameObjects and
// components live in memory; there are no scenes, art or renderer. See Engine.cs for the frame loop.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string _name;
        public virtual string name { get { return _name; } set { _name = value; } }

        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = ReferenceEquals(a, null) || a.destroyed, bn = ReferenceEquals(b, null) || b.destroyed;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object u ? this == u : (o == null && !this); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }
        /// <summary>
        /// GetInstanceID is the runtime identity hash here, which two live objects can share; Unity
        /// gives each object its own ID.
        /// </summary>
        public int GetInstanceID() { return GetHashCode(); }
        internal Object ShallowCopy() { return (Object)MemberwiseClone(); }

        public static Object Instantiate(Object original) { return Engine.Clone(original, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Clone(original, position, rotation); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original, null, null); }
        public static void Destroy(Object o) { Destroy(o, 0f); }
        public static void Destroy(Object o, float t) { if (o) Engine.Destroy(o, t); }
        public static void DestroyImmediate(Object o) { if (o) Engine.DestroyNow(o); }
        public static void DontDestroyOnLoad(Object o)
        {
            GameObject go = o as GameObject ?? (o as Component)?.gameObject;
            if (go) go.transform.root.gameObject.keep = true;
        }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type t)
        {
            foreach (GameObject go in Engine.AllObjects())
                if (go.activeInHierarchy) foreach (Component c in go.components) if (t.IsInstanceOfType(c)) return c;
            return null;
        }
    }

    /// <summary>A blank asset (sprite, font, sound…): it keeps its name and nothing else.</summary>
    public class Sprite : Object { }
    public class Font : Object { }
    public class Texture : Object { public int width, height; }
    /// <summary>
    /// LoadImage ignores its bytes here, so width and height stay as built; Unity decodes PNG or
    /// JPG data and resizes the texture.
    /// </summary>
    public class Texture2D : Texture { public Texture2D() { } public Texture2D(int w, int h) { width = w; height = h; } public void LoadImage(byte[] b) { } }
    /// <summary>
    /// Shader.Find never gives null here; Unity returns null for a shader it cannot find.
    /// </summary>
    public class Shader : Object { public static Shader Find(string n) { return new Shader { name = n }; } }
    public class Material : Object { public Color color = Color.white; public Shader shader; public Texture mainTexture; public Vector2 mainTextureScale = Vector2.one, mainTextureOffset; public Material() { } public Material(Shader s) { shader = s; } }
    public class AudioClip : Object { public float length; }
    public class AnimationClip : Object { public float length = 1f; }
    public class TextAsset : Object
    {
        public string text { get; internal set; }
        /// <summary>
        /// bytes re-encodes text as UTF-8 here; Unity returns the file's raw bytes.
        /// </summary>
        public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(text); } }
        public override string ToString() { return text; }
    }

    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float a, float b) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public class RequireComponent : Attribute { public RequireComponent(Type t) { } }
    [AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu(string s) { } }
    [AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
}
