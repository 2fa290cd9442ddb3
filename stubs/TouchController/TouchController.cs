// Stand-in for the on-screen joystick package's TouchController: the stick's deflection from the player's touch.
using UnityEngine;
using UnityEngine.EventSystems;

public class TouchController : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    // screen distance from the stick's centre (its position) that gives a full deflection
    public float radius = 100f;

    Vector2 axis;

    public float GetAxis(string axisName)
    {
        if (axisName == "Horizontal") return axis.x;
        if (axisName == "Vertical") return axis.y;
        return 0f;
    }

    public void OnPointerDown(PointerEventData eventData) { Touch(eventData.position); }
    public void OnDrag(PointerEventData eventData) { Touch(eventData.position); }
    public void OnPointerUp(PointerEventData eventData) { Release(); }

    void OnMouseDown() { Touch(Input.mousePosition); }
    void OnMouseDrag() { Touch(Input.mousePosition); }
    void OnMouseUp() { Release(); }

    void Touch(Vector2 screenPoint)
    {
        Vector2 centre = transform.position;
        Vector2 offset = (screenPoint - centre) / radius;
        axis = new Vector2(Mathf.Clamp(offset.x, -1f, 1f), Mathf.Clamp(offset.y, -1f, 1f));
    }

    void Release()
    {
        axis = Vector2.zero;
    }
}
