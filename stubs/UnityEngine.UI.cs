// Stand-in for Unity's UI, events and pointer input (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>
    /// Listeners a scene or prefab holds are copied with it by Instantiate, each pointing at the
    /// copy of its target, as Unity's persistent listeners do.
    /// </summary>
    public abstract class UnityEventBase
    {
        internal abstract UnityEventBase CopyFor(Func<object, object> remap);

        internal static List<T> Copy<T>(List<T> calls, Func<object, object> remap) where T : Delegate
        {
            return calls.ConvertAll(call => (T)Delegate.CreateDelegate(typeof(T), remap(call.Target), call.Method));
        }
    }

    /// <summary>Listeners run in the order added; an Invoke runs the listeners it started with.</summary>
    public class UnityEvent : UnityEventBase
    {
        List<UnityAction> calls = new List<UnityAction>();

        internal override UnityEventBase CopyFor(Func<object, object> remap)
        {
            var copy = (UnityEvent)Activator.CreateInstance(GetType());
            copy.calls = Copy(calls, remap);
            return copy;
        }

        public void AddListener(UnityAction call) { calls.Add(call); }
        public void RemoveListener(UnityAction call) { calls.Remove(call); }
        public void RemoveAllListeners() { calls.Clear(); }
        public void Invoke() { foreach (var call in calls.ToArray()) call(); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

        internal override UnityEventBase CopyFor(Func<object, object> remap)
        {
            var copy = (UnityEvent<T0>)Activator.CreateInstance(GetType());
            copy.calls = Copy(calls, remap);
            return copy;
        }

        public void AddListener(UnityAction<T0> call) { calls.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { calls.Remove(call); }
        public void RemoveAllListeners() { calls.Clear(); }
        public void Invoke(T0 arg0) { foreach (var call in calls.ToArray()) call(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour { }

    public class PointerEventData
    {
        /// <summary>
        /// The event system argument is ignored here, whereas Unity keeps it on the event data.
        /// </summary>
        public PointerEventData(EventSystem eventSystem) { }
        public Vector2 position { get; set; }
    }

    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class Image : Graphic
    {
        float _fillAmount = 1f;

        public Sprite sprite;
        public float fillAmount { get { return _fillAmount; } set { _fillAmount = Mathf.Clamp01(value); } }
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    /// <summary>
    /// Nothing here invokes onClick, unlike Unity's Button, which fires it on a pointer click or
    /// submit while interactable.
    /// </summary>
    public class Button : Selectable
    {
        public class ButtonClickedEvent : Events.UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }
}
