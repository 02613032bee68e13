// Stand-in for the Unity engine's object model (UnityEngine): Object, GameObject, Component, Behaviour, MonoBehaviour, Transform, RectTransform.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string _name = "";

        public virtual string name { get { return _name; } set { _name = value; } }

        internal virtual bool IsDead { get { return destroyed; } }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.IsDead;
            bool bNull = (object)b == null || b.IsDead;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsDead; }

        public override int GetHashCode() { return base.GetHashCode(); }

        public override string ToString() { return name; }

        /// <summary>Removes the object at the end of the frame, or after the delay in game seconds.</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if ((object)obj != null) PlayerLoop.ScheduleDestroy(obj, t);
        }

        public static T FindObjectOfType<T>() where T : class
        {
            foreach (var go in PlayerLoop.Live())
                if (go.activeInHierarchy)
                    foreach (var c in go.components)
                        if (c is T t) return t;
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : class
        {
            var found = new List<T>();
            foreach (var go in PlayerLoop.Live())
                if (go.activeInHierarchy)
                    foreach (var c in go.components)
                        if (c is T t) found.Add(t);
            return found.ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Clone(original, null, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Clone(original, parent, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Clone(original, null, true, position, rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return Clone(original, parent, true, position, rotation);
        }

        static T Clone<T>(T original, Transform parent, bool placed, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(source, map);
            foreach (var pair in map)
                if (pair.Value is Component c && !(c is Transform)) RemapFields(c, map);
            copy.name = source.name + "(Clone)";
            if (parent != null) copy.transform.SetParent(parent, false);
            if (placed)
            {
                copy.transform.position = position;
                copy.transform.rotation = rotation;
            }
            PlayerLoop.WakeTree(copy);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, source.transform.CopyAlone(), source.activeSelf);
            copy.tag = source.tag;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var c in source.components)
            {
                if (c is Transform) continue;
                Component clone = c.CopyAlone();
                clone.Attach(copy);
                map[c] = clone;
            }
            foreach (var child in source.transform.children)
                CloneTree(child.gameObject, map).transform.SetParentRaw(copy.transform);
            return copy;
        }

        /// <summary>References into the copied hierarchy point at the copies, as Unity's serializer does.</summary>
        static void RemapFields(Component c, Dictionary<Object, Object> map)
        {
            // Only fields holding Object references, events and arrays are redirected to the
            // copies; a List of objects keeps pointing at the originals, where Unity remaps
            // serialized lists as well.
            for (Type t = c.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(c);
                    if (value is Object o && map.TryGetValue(o, out var mapped)) f.SetValue(c, mapped);
                    else if (value is Events.UnityEventBase events) f.SetValue(c, events.CopyFor(target => target is Object t && map.TryGetValue(t, out var copied) ? copied : target));
                    else if (value is Array array && !(value is string))
                    {
                        var copy = (Array)array.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy.GetValue(i) is Object e && map.TryGetValue(e, out var m)) copy.SetValue(m, i);
                        f.SetValue(c, copy);
                    }
                }
            }
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active;

        public Transform transform { get; private set; }
        public string tag = "Untagged";
        public GameObject gameObject { get { return this; } }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] types)
            : this(name, Array.IndexOf(types, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform(), true)
        {
            foreach (var type in types)
                if (type != typeof(RectTransform) && type != typeof(Transform)) AddComponent(type);
        }

        internal GameObject(string name, Transform transform, bool active)
        {
            this.name = name;
            this.active = active;
            this.transform = transform;
            transform.Attach(this);
            PlayerLoop.Register(this);
        }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            PlayerLoop.ActivationChanged(this, was);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            Serialize(c);
            c.Attach(this);
            PlayerLoop.Wake(c);
            return c;
        }

        /// <summary>As Unity's serializer leaves them: public events and arrays are never null.</summary>
        static void Serialize(Component c)
        {
            foreach (var f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (f.GetValue(c) != null) continue;
                if (typeof(Events.UnityEventBase).IsAssignableFrom(f.FieldType)) f.SetValue(c, Activator.CreateInstance(f.FieldType));
                else if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
            }
        }

        public T GetComponent<T>() where T : class { return transform.GetComponent<T>(); }
        public T[] GetComponents<T>() where T : class { return transform.GetComponents<T>(); }
        public T GetComponentInChildren<T>() where T : class { return transform.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() where T : class { return transform.GetComponentsInChildren<T>(); }
        public T GetComponentInParent<T>() where T : class { return transform.GetComponentInParent<T>(); }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (var go in PlayerLoop.Live())
                if (go.activeInHierarchy && go.tag == tag) return go;
            return null;
        }
    }

    public class Component : Object
    {
        internal bool awoken, started, enableSent;

        public GameObject gameObject { get; private set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        internal override bool IsDead { get { return destroyed || gameObject == null || gameObject.destroyed; } }

        internal void Attach(GameObject owner)
        {
            gameObject = owner;
            owner.components.Add(this);
        }

        internal Component CopyAlone()
        {
            // MemberwiseClone copies every field, private and non-serialized ones too, and shares
            // any List or other referenced object, where Unity's Instantiate copies only
            // serialized fields and gives the rest their initial values.
            var copy = (Component)MemberwiseClone();
            copy.awoken = copy.started = copy.enableSent = false;
            copy.OnCopied();
            return copy;
        }

        internal virtual void OnCopied() { }

        public T GetComponent<T>() where T : class
        {
            foreach (var c in gameObject.components)
                if (c is T t && !c.destroyed) return t;
            return null;
        }

        public T[] GetComponents<T>() where T : class
        {
            var found = new List<T>();
            foreach (var c in gameObject.components)
                if (c is T t && !c.destroyed) found.Add(t);
            return found.ToArray();
        }

        public T GetComponentInChildren<T>() where T : class
        {
            var all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : null;
        }

        /// <summary>Active objects only, this one first, depth first.</summary>
        public T[] GetComponentsInChildren<T>() where T : class
        {
            var found = new List<T>();
            Collect(transform, found);
            return found.ToArray();
        }

        static void Collect<T>(Transform t, List<T> found) where T : class
        {
            if (!t.gameObject.activeInHierarchy) return;
            foreach (var c in t.gameObject.components)
                if (c is T match && !c.destroyed) found.Add(match);
            foreach (var child in t.children) Collect(child, found);
        }

        public T GetComponentInParent<T>() where T : class
        {
            // Every ancestor is searched, active or not, where Unity's GetComponentInParent by
            // default skips inactive GameObjects.
            for (Transform t = transform; t != null; t = t.parent)
            {
                var c = t.GetComponent<T>();
                if (c != null) return c;
            }
            return null;
        }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (!awoken || !gameObject.activeInHierarchy) return;
                if (value) PlayerLoop.SendEnable(this);
                else PlayerLoop.SendDisable(this);
            }
        }

        public bool isActiveAndEnabled { get { return _enabled && gameObject.activeInHierarchy; } }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal float resumeAt;
        internal int resumeFrame;
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // Unity logs an error and starts nothing when the GameObject is inactive; this method
            // makes no such check before handing the routine to PlayerLoop.
            var co = new Coroutine { owner = this };
            co.stack.Push(routine);
            PlayerLoop.StartCoroutine(co);
            return co;
        }
    }

    public class Transform : Component, IEnumerable
    {
        Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        internal Transform CopyAlone()
        {
            var copy = (Transform)Activator.CreateInstance(GetType(), true);
            copy.localPosition = localPosition;
            copy.localRotation = localRotation;
            copy.localScale = localScale;
            CopyLayout(copy);
            return copy;
        }

        internal virtual void CopyLayout(Transform copy) { }

        public Transform parent { get { return _parent; } set { SetParent(value); } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }

        /// <summary>
        /// Scales are multiplied axis by axis with no rotation between them, so for a rotated child
        /// under a non-uniformly scaled parent this and TransformPoint differ from Unity, which
        /// carries the resulting skew.
        /// </summary>
        public Vector3 lossyScale { get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); } }

        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
            set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
            set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

        public Vector3 TransformPoint(Vector3 point) { return position + rotation * Vector3.Scale(lossyScale, point); }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (point - position);
            Vector3 s = lossyScale;
            return new Vector3(s.x == 0 ? 0 : local.x / s.x, s.y == 0 ? 0 : local.y / s.y, s.z == 0 ? 0 : local.z / s.z);
        }

        public void SetParent(Transform newParent) { SetParent(newParent, true); }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            bool was = gameObject.activeInHierarchy;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            SetParentRaw(newParent);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = newParent == null ? Vector3.one : newParent.lossyScale;
                localScale = new Vector3(ps.x == 0 ? 0 : scale.x / ps.x, ps.y == 0 ? 0 : scale.y / ps.y, ps.z == 0 ? 0 : scale.z / ps.z);
            }
            PlayerLoop.ActivationChanged(gameObject, was);
        }

        internal void SetParentRaw(Transform newParent)
        {
            if (_parent != null) _parent.children.Remove(this);
            _parent = newParent;
            if (newParent != null) newParent.children.Add(this);
        }

        public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }

        public void Rotate(Vector3 axis, float angle) { localRotation = localRotation * Quaternion.AngleAxis(angle, axis); }

        public void LookAt(Transform target)
        {
            Vector3 dir = target.position - position;
            if (dir != Vector3.zero) rotation = Quaternion.LookRotation(dir);
        }
    }

    /// <summary>A UI transform; anchoredPosition is the local x and y, as with centred anchors.</summary>
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        /// <summary>
        /// The anchors are stored and copied but never used: anchoredPosition stays the local x and
        /// y whatever they are, where in Unity it is measured from the anchor reference point.
        /// </summary>
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);

        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        internal override void CopyLayout(Transform copy)
        {
            var rect = (RectTransform)copy;
            rect.sizeDelta = sizeDelta;
            rect.anchorMin = anchorMin;
            rect.anchorMax = anchorMax;
        }
    }
}
