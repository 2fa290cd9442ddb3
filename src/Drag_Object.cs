/*
 * Drags an object with the mouse at its depth from the main camera, and can freeze one axis.
 * OnMouseDown stores the grab offset that OnMouseDrag reuses on every drag frame.
 */
using UnityEngine;

public class Drag_Object : MonoBehaviour
{
    public enum axis
    {
        None,
        x,
        y,
        z
    }

    public bool canMove;
    public Vector3 returningPos;

    private Vector3 screenSpace;
    private Vector3 offset;

    /// <summary>
    /// Drop_Object activates this when the object enters its trigger.
    /// </summary>
    public GameObject DropObject;

    public axis axisToLock;


    void Start()
    {

    }

    void Update()
    {
    }

    void OnMouseDown()
    {
        if (canMove)
        {
            screenSpace = Camera.main.WorldToScreenPoint(transform.position);
            // Keeps the grabbed point under the cursor instead of snapping the object's pivot to
            // it.
            offset = transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenSpace.z));
        }
    }

    void OnMouseDrag()
    {
        if (canMove)
        {
            Vector3 curScreenSpace = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenSpace.z);
            Vector3 curPosition = Camera.main.ScreenToWorldPoint(curScreenSpace) + offset;

            // Applied as a delta, so the locked axis can be zeroed and keep its current value.
            Vector3 diff = curPosition - transform.position;

            if (axisToLock == axis.x)
                diff.x = 0;
            if (axisToLock == axis.y)
                diff.y = 0;
            if (axisToLock == axis.z)
                diff.z = 0;
            transform.position += diff;
        }
    }
}
