/*
 * Shows a joystick base wherever the pointer goes down and hides it on release. The press stores
 * that point as the center. Each drag turns the offset from the center into input of length at
 * most 1, and pulls the stored center along when the pointer goes past the radius.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class FloatingJoystick : Joystick
{
    Vector2 joystickCenter = Vector2.zero;

    void Start()
    {
        background.gameObject.SetActive(false);   
    }

    public override void OnDrag(PointerEventData eventData)
    {
        Vector2 direction = eventData.position - joystickCenter;

        float joystickRadius = background.sizeDelta.x / 2f;
        inputVector = (direction.magnitude > joystickRadius) ? direction.normalized : direction / joystickRadius;

        float joystickOffset = direction.magnitude - joystickRadius;
        // With radius 100 and the pointer 150 from the center, the center moves 50 toward it, so
        // the pointer sits on the rim and any move back inward lowers the input at once.
        if (joystickOffset > 0) joystickCenter += direction.normalized * joystickOffset;

        ClampJoystick();

        handle.anchoredPosition = (inputVector * background.sizeDelta.x / 2f) * handleLimit;
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        background.gameObject.SetActive(true);
        background.position = eventData.position;
        handle.anchoredPosition = Vector2.zero;

        joystickCenter = eventData.position;
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        background.gameObject.SetActive(false);
        inputVector = Vector2.zero;
    }
}
