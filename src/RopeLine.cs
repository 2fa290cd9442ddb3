/*
 * Draws a two-point line between two objects, updated each physics step, and sets the global time
 * scale on start.
 */
using UnityEngine;

public class RopeLine : MonoBehaviour {

    public GameObject gameObject1;
    public GameObject gameObject2;
    public Material _materialOfRope;
    LineRenderer line;
    public float _f_TimeScale;

	void Start () {
        line = gameObject.AddComponent<LineRenderer>();
        line.SetWidth(0.05f, 0.05f);
        line.SetVertexCount(2);
        line.material = _materialOfRope;
        // Time.timeScale is global, so it speeds up or slows down the whole game, and 0 stops
        // FixedUpdate calls.
        Time.timeScale = _f_TimeScale;
	}
	
	// Update is called once per frame
	void FixedUpdate () {
        if (gameObject1 != null && gameObject2 != null)
        {
            line.SetPosition(0, gameObject1.transform.position);
            line.SetPosition(1, gameObject2.transform.position);
        }
    }
}
