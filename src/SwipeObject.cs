/*
 * Pushes the body in the direction the pointer is dragged after a press on it, and hides the
 * tutorial object on each press.
 */
using UnityEngine;

public class SwipeObject : MonoBehaviour {

    public Vector2 firstPressPos;
    public Vector2 secondPressPos;
    public Vector2 currentSwipe;
    public bool pressed;
    public GameObject Toturial;

    [Range(0, 5)]
    public float forcePower = 1;

    void OnMouseDown()
    {
        firstPressPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        Toturial.SetActive(false);
        pressed = true;
    }

    void FixedUpdate()
    {
        if (pressed)
        {
            secondPressPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            currentSwipe = new Vector2(secondPressPos.x - firstPressPos.x, secondPressPos.y - firstPressPos.y);
            // Normalizing makes each held step add an impulse of size forcePower whatever the drag
            // speed. With no movement the vector stays zero and adds nothing.
            currentSwipe.Normalize();

            Rigidbody _rb = gameObject.GetComponent<Rigidbody>();
            _rb.AddForce(currentSwipe.x* forcePower, 0, currentSwipe.y* forcePower, ForceMode.Impulse);
            // Each step measures from the last sample, so the push follows the latest drag
            // direction.
            firstPressPos = secondPressPos;
        }
    }

    void OnMouseUp()
    {
        pressed = false;
    }
}
