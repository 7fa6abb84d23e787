// Stand-in for the Unity 4 engine (UnityEngine): MonoBehaviour, coroutines and Invoke.
// Messages, coroutines and invokes named by string are found by reflection, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float s) { seconds = s; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string method;
        internal IEnumerator routine;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal double resumeAt;
        internal object waitFor;
        internal bool endOfFrame, done;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal List<Coroutine> coroutines = new List<Coroutine>();
        internal List<KeyValuePair<string, float[]>> invokes = new List<KeyValuePair<string, float[]>>();
        public bool useGUILayout = true;
        internal void ResetRuntime() { awoken = started = false; coroutines = new List<Coroutine>(); invokes = new List<KeyValuePair<string, float[]>>(); }

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
        public Coroutine StartCoroutine(string method) { return StartCoroutine(method, null); }
        public Coroutine StartCoroutine(string method, object value)
        {
            object r = Engine.Invoke(this, method, value, out bool found);
            if (!found) { Debug.LogError("Coroutine '" + method + "' couldn't be started: no such method on " + GetType().Name); return null; }
            return r is IEnumerator e ? Engine.StartCoroutine(this, e, method) : null;
        }
        public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }
        public void StopCoroutine(string method) { foreach (Coroutine c in coroutines) if (c.method == method) c.done = true; }
        public void StopCoroutine(IEnumerator routine) { foreach (Coroutine c in coroutines) if (c.routine == routine) c.done = true; }
        public void StopCoroutine(Coroutine co) { if (co != null) co.done = true; }
        public void StopAllCoroutines() { foreach (Coroutine c in coroutines) c.done = true; }

        public void Invoke(string method, float time) { InvokeRepeating(method, time, -1f); }
        public void InvokeRepeating(string method, float time, float repeat)
        {
            if (Engine.FindMethod(GetType(), method, 0) == null) Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + method + " couldn't be called.");
            else invokes.Add(new KeyValuePair<string, float[]>(method, new[] { Time.time + time, repeat }));
        }
        public void CancelInvoke() { invokes.Clear(); }
        public void CancelInvoke(string method) { invokes.RemoveAll(i => i.Key == method); }
        public bool IsInvoking(string method) { return invokes.Exists(i => i.Key == method); }
        public bool IsInvoking() { return invokes.Count > 0; }

        public static void print(object message) { Debug.Log(message); }
    }
}
