/*
 * Steers a falling body from device tilt and arrow keys by adding forces each physics step.
 */
using UnityEngine;
using UnityEngine.UI;

public class ParashuteManager : MonoBehaviour {

    Rigidbody _rb;
    float PushForce = 60f;
    public Text _t_speed;

    // Use this for initialization
    void Start ()
    {
        _rb = GetComponent<Rigidbody>();
    }
	
	// Update is called once per frame
	void FixedUpdate ()
    {

        ParashuteBehaviour();

        // The tilt's x value is applied again here on both x and z. A tilt of 0.5 adds 30 on x and
        // 30 on z, so x gets 60 in total per step with ParashuteBehaviour.
        _rb.AddForce(   ( Input.acceleration.x) * PushForce , 0,
            (Input.acceleration.x) * PushForce);
    }

    void ParashuteBehaviour()
    {
        // All three branches add the same x force, in the direction of the tilt, at 60 per unit of
        // tilt.
        if (Input.acceleration.x > 0)
        {
            _rb.AddForce(Input.acceleration.x * PushForce, 0, 0);

        }
        else if (Input.acceleration.x < 0)
        {
            _rb.AddForce(Input.acceleration.x * PushForce, 0, 0);
        }
        else
        {
            _rb.AddForce(Input.acceleration.x * PushForce, 0, 0);

            
        }
        if (Input.GetKey(KeyCode.LeftArrow))
        {
            // Keys push at a fixed 2 × PushForce = 120 force units for editor testing.
            _rb.AddForce(-2 * PushForce, 0, 0);
        }
        if (Input.GetKey(KeyCode.RightArrow))
        {
            _rb.AddForce( 2 * PushForce, 0, 0);
        }
        if (Input.GetKey(KeyCode.UpArrow))
        {
            _rb.AddForce(0, 0, 2 * PushForce);
        }
        if (Input.GetKey(KeyCode.DownArrow))
        {
            _rb.AddForce( 0, 0, -2 * PushForce);
        }
    }
}
