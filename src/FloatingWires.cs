/*
 * Applies a spring-like buoyancy force at an offset point on the body each physics step, lifting
 * the body while that point is below waterLevel plus floatHeight.
 */
using UnityEngine;

public class FloatingWires : MonoBehaviour {

    public float waterLevel;
    public float floatHeight;
    public Vector3 buoyancyCentreOffset;
    public float bounceDamp;

    public GameObject jetskiMesh;

    public Transform _transformCache;
    public Transform _meshTransformCache;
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
        // forceFactor is 1 at the water line and 0 at floatHeight above it; e.g. waterLevel 0,
        // floatHeight 2 and the point at y 1 give 0.5.
        float forceFactor = 1f - ((actionPoint.y - waterLevel) / floatHeight);

        if (forceFactor > 0f)
        {
            // Subtracting velocity.y times bounceDamp weakens the lift while rising and
            // strengthens it while sinking, which damps the bobbing.
            Vector3 uplift = -Physics.gravity * (forceFactor - GetComponent<Rigidbody>().velocity.y * bounceDamp);
            _rb.AddForceAtPosition(uplift, actionPoint);
        }
    }

    void Update()
    {
        float x = _meshTransformCache.localEulerAngles.x;
        x = x > 180 ? x - 360 : x;
    }
}
