// Stand-in for the joystick pack's Joystick base class, which FixedJoystick and FloatingJoystick extend.
using UnityEngine;
using UnityEngine.EventSystems;

public abstract class Joystick : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    [Range(0f, 2f)] public float handleLimit = 1f;
    public RectTransform background;
    public RectTransform handle;

    protected Vector2 inputVector = Vector2.zero;

    /// <summary>The input, each axis between -1 and 1.</summary>
    public Vector2 Direction { get { return inputVector; } }

    protected void ClampJoystick()
    {
        inputVector = Vector2.ClampMagnitude(inputVector, 1f);
    }

    public abstract void OnPointerDown(PointerEventData eventData);
    public abstract void OnDrag(PointerEventData eventData);
    public abstract void OnPointerUp(PointerEventData eventData);
}
