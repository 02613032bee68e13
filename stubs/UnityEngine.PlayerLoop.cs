// Stand-in for the Unity engine's player loop (UnityEngine): messages, coroutines, deferred destroys, Time, and the frame the host runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The part of the player that runs the scripts. The host calls RunFrame once a frame; the rest
    /// is internal to the engine.
    /// </summary>
    public static class PlayerLoop
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Component> pendingWake = new List<Component>();
        static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static bool loading;
        static float fixedAccumulator;

        internal static void Register(GameObject go) { objects.Add(go); }

        internal static List<GameObject> Live() { return objects.Where(o => !o.destroyed).ToList(); }

        /// <summary>Runs one frame of the given real seconds: fixed steps with physics, Start, Update, coroutines, tweens, destroys, a pending scene load.</summary>
        public static void RunFrame(float seconds)
        {
            RunStarts();
            float scaled = seconds * Time.timeScale;
            fixedAccumulator += scaled;
            // Runs as many fixed steps as the accumulated time holds, with no cap; Unity stops at
            // Time.maximumDeltaTime worth of steps in one frame. For example, with a
            // fixedDeltaTime of 0.02, a 1-second frame runs 50 FixedUpdate calls here.
            while (fixedAccumulator >= Time.fixedDeltaTime * 0.999f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.inFixedStep = true;
                foreach (var c in Behaviours()) if (c.started) Send(c, "FixedUpdate");
                DG.Tweening.DOTween.Tick(DG.Tweening.UpdateType.Fixed, Time.fixedDeltaTime, Time.fixedDeltaTime);
                Physics.Simulate(Time.fixedDeltaTime);
                Time.inFixedStep = false;
            }
            Time.time += scaled;
            Time.deltaTime = scaled;
            Time.frameCount++;
            RunStarts();
            // No LateUpdate is ever sent, unlike Unity, which calls LateUpdate on enabled
            // behaviours after Update and coroutines each frame.
            foreach (var c in Behaviours()) if (c.started) Send(c, "Update");
            foreach (var co in coroutines.ToList())
                if (coroutines.Contains(co) && co.resumeAt <= Time.time && co.resumeFrame < Time.frameCount) Advance(co);
            DG.Tweening.DOTween.Tick(DG.Tweening.UpdateType.Normal, scaled, seconds);
            foreach (var entry in pendingDestroy.ToList())
            {
                if (entry.Value > Time.time) continue;
                pendingDestroy.Remove(entry);
                DestroyNow(entry.Key);
            }
            SceneManagement.SceneManager.LoadPending();
        }

        /// <summary>Ends every object of the scene at once, as a scene load does.</summary>
        internal static void DestroyAll()
        {
            foreach (var go in Live())
                if (go.transform.parent == null) DestroyNow(go);
            objects.Clear();
            pendingDestroy.Clear();
            coroutines.Clear();
        }

        internal static void BeginLoading() { loading = true; }

        internal static void EndLoading()
        {
            loading = false;
            foreach (var c in pendingWake.ToList()) Wake(c);
            pendingWake.Clear();
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return Live().Where(o => o.activeInHierarchy).SelectMany(o => o.components.ToList())
                .OfType<MonoBehaviour>().Where(b => b.enabled && !b.IsDead).ToList();
        }

        static void RunStarts()
        {
            foreach (var b in Behaviours())
                if (b.awoken && !b.started && b.isActiveAndEnabled && !b.IsDead)
                {
                    b.started = true;
                    Send(b, "Start");
                }
        }

        internal static void Wake(Component c)
        {
            if (loading) { pendingWake.Add(c); return; }
            if (c.IsDead || !c.gameObject.activeInHierarchy) return;
            if (!c.awoken)
            {
                c.awoken = true;
                Send(c, "Awake");
            }
            if (c is Behaviour b && b.enabled && !b.enableSent && b.gameObject.activeInHierarchy) SendEnable(b);
        }

        internal static void WakeTree(GameObject go)
        {
            foreach (var c in go.components.ToList()) Wake(c);
            foreach (var child in go.transform.children.ToList()) WakeTree(child.gameObject);
        }

        internal static void ActivationChanged(GameObject go, bool wasActive)
        {
            if (loading || wasActive == go.activeInHierarchy) return;
            if (go.activeInHierarchy) WakeTree(go);
            else SleepTree(go);
        }

        static void SleepTree(GameObject go)
        {
            foreach (var c in go.components.ToList())
            {
                if (c is Behaviour b && b.enableSent) SendDisable(b);
                if (c is MonoBehaviour m) StopCoroutines(m);
            }
            foreach (var child in go.transform.children.ToList()) SleepTree(child.gameObject);
        }

        internal static void SendEnable(Behaviour b) { b.enableSent = true; Send(b, "OnEnable"); }

        internal static void SendDisable(Behaviour b) { b.enableSent = false; Send(b, "OnDisable"); }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            pendingDestroy.Add(new KeyValuePair<Object, float>(obj, delay > 0 ? Time.time + delay : float.MinValue));
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (var c in go.components.ToList()) EndComponent(c);
                go.destroyed = true;
                go.transform.SetParentRaw(null);
                objects.Remove(go);
            }
            else if (obj is Component c)
            {
                EndComponent(c);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void EndComponent(Component c)
        {
            if (c is Behaviour b && b.enableSent) SendDisable(b);
            if (c.awoken) Send(c, "OnDestroy");
            if (c is MonoBehaviour m) StopCoroutines(m);
            c.destroyed = true;
        }

        internal static void StartCoroutine(Coroutine co)
        {
            coroutines.Add(co);
            Advance(co);
        }

        internal static void StopCoroutines(MonoBehaviour owner) { coroutines.RemoveAll(co => co.owner == (object)owner); }

        static void Advance(Coroutine co)
        {
            while (co.stack.Count > 0)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); more = false; co.stack.Clear(); }
                if (!more) { co.stack.Pop(); continue; }
                object current = top.Current;
                if (current is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.resumeFrame = Time.frameCount;
                co.resumeAt = current is WaitForSeconds wait ? Time.time + wait.seconds : float.MinValue;
                return;
            }
            coroutines.Remove(co);
        }

        /// <summary>Calls a message by name, private ones and overrides included, as Unity does.</summary>
        internal static void Send(Component c, string message, params object[] args)
        {
            if (!(c is MonoBehaviour)) return;
            var key = (c.GetType(), message + args.Length);
            if (!methods.TryGetValue(key, out var method))
            {
                // A method is found only when it has exactly as many parameters as arguments sent,
                // so an OnCollisionEnter declared without its Collision parameter is never called
                // here, whereas Unity calls it.
                for (Type t = c.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
                methods[key] = method;
            }
            if (method == null) return;
            try
            {
                object result = method.Invoke(c, args);
                if (result is IEnumerator routine) ((MonoBehaviour)c).StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }
    }

    public static class Time
    {
        static float _deltaTime;
        internal static bool inFixedStep;

        /// <summary>
        /// Inside a fixed step this still gives the previous frame's time, because it only moves
        /// after the fixed steps; in Unity, Time.time read in FixedUpdate returns Time.fixedTime.
        /// </summary>
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : _deltaTime; } internal set { _deltaTime = value; } }
    }
}
