/*
 * Floats and steers a jetski body. Each physics step applies the same offset-point buoyancy
 * formula as FloatingWires. Each frame reads keys, a touch stick and UI hold flags to push the
 * body forward or back and to turn it. The _b_bMove methods set those flags, so a UI button keeps
 * a movement active while it is held.
 */
using UnityEngine;

public class JetskiController : MonoBehaviour {

    public float waterLevel;
    public float floatHeight;
    public Vector3 buoyancyCentreOffset;
    public float bounceDamp;
    public float rotationFactor;
    public float jetSkiSpeed;
    public float jetSkiReverseSpeed;

    public GameObject jetskiMesh;

    public TouchController leftController;
    public TouchController rightController;

    public Transform _transformCache;
    public Transform _meshTransformCache;

    public bool _b_MoveLeft;
    public bool _b_MoveRight;
    public bool _b_MoveAhead;
    public bool _b_MoveBack;

    public Rigidbody _rb;

    // Use this for initialization
    void Awake () {
        _transformCache = transform;
        _meshTransformCache = jetskiMesh.transform;
    }

    void Start()
    {
        _rb = GetComponent<Rigidbody>();
    }
	
	// Update is called once per frame
	void FixedUpdate ()
    {
        Vector3 actionPoint = _transformCache.position + _transformCache.TransformDirection(buoyancyCentreOffset);
        float forceFactor = 1f - ((actionPoint.y - waterLevel) / floatHeight);

        if (forceFactor > 0f)
        {
            // The damping term takes away lift while the body rises and adds lift while it sinks.
            Vector3 uplift = -Physics.gravity * (forceFactor - GetComponent<Rigidbody>().velocity.y * bounceDamp);
            _rb.AddForceAtPosition(uplift, actionPoint);
        }
    }

    void Update()
    {
        // Each direction is checked on its own, so holding forward and back together applies both
        // forces in one frame.
        if(Input.GetKey(KeyCode.W) || _b_MoveAhead)
        {
            MoveAhead();
        }
        if (Input.GetKey(KeyCode.S) || _b_MoveBack)
        {
            MoveBack();
        }
        // Stick values within ±0.3 are ignored as a dead zone. Keys and hold flags turn at the
        // same rate as the stick.
        if (leftController.GetAxis("Horizontal") < -0.3f || Input.GetKey(KeyCode.A) || _b_MoveLeft)
        {
            MoveLeft();
        }
        if (leftController.GetAxis("Horizontal") > 0.3f || Input.GetKey(KeyCode.D) || _b_MoveRight)
        {
            MoveRight();
        }
    }

    void MoveAhead()
    {
        // Force is along the local z axis and scaled by deltaTime; e.g. speed 50 at 60 fps gives
        // 10 × 50 / 60 ≈ 8.3 per frame.
        _rb.AddRelativeForce(0f, 0f, 10f * jetSkiSpeed * Time.deltaTime);
    }

    void MoveBack()
    {
        _rb.AddRelativeForce(0f, 0f, -10f * jetSkiReverseSpeed * Time.deltaTime);
    }

    void MoveLeft()
    {
        // Turning goes through the transform, not the Rigidbody, at rotationFactor degrees per
        // second.
        _transformCache.Rotate(0, -rotationFactor * Time.deltaTime, 0);
    }

    void MoveRight()
    {
        _transformCache.Rotate(0f, rotationFactor * Time.deltaTime, 0);
    }

    public void _b_bMoveAhead(bool pressed)
    {
        _b_MoveAhead = pressed;
    }
    public void _b_bMoveBack(bool pressed)
    {
        _b_MoveBack = pressed;
    }
    public void _b_bMoveLeft(bool pressed)
    {
        _b_MoveLeft = pressed;
    }
    public void _b_bMoveRight(bool pressed)
    {
        _b_MoveRight = pressed;
    }
}
