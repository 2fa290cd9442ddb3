// Stand-in for the on-screen joystick package's TouchController: the stick's deflection from the player's touch
// (the host sends OnMouseDown/OnMouseDrag/OnMouseUp with the mouse position set).
using UnityEngine;

public class TouchController : MonoBehaviour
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
