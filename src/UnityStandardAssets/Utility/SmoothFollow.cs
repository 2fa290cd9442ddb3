/*
 * Follower that eases after LateUpdate toward a point distance units behind target's yaw, at
 * height units above target's position, then looks at target. Yaw and height are damped separately
 * by rotationDamping and heightDamping, scaled by frame time. The horizontal position is not
 * damped itself, only derived from the damped yaw.
 */
using UnityEngine;

namespace UnityStandardAssets.Utility
{
	public class SmoothFollow : MonoBehaviour
	{
		public Transform target;
		[SerializeField] private float rotationDamping;
		[SerializeField] private float heightDamping;
		[SerializeField] private float distance = 10.0f;
		[SerializeField] private float height = 5.0f;

		private void Start()
		{

		}

	    private void LateUpdate()
	    {
            if (!target)
                return;

	        var wantedRotationAngle = target.eulerAngles.y;
	        var wantedHeight = target.position.y + height;

	        var currentRotationAngle = transform.eulerAngles.y;
	        var currentHeight = transform.position.y;

	        // LerpAngle takes the short way around 360 degrees, so going from 350 toward 10 passes
	        // through 0. A damping of 0 leaves yaw fixed, and a factor at or above 1 jumps
	        // straight to the target value.
	        currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping*Time.deltaTime);

	        currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping*Time.deltaTime);

	        var currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);

	        transform.position = target.position;
	        // Example: distance 10 at yaw 90 puts the follower 10 units along negative x from
	        // target.
	        transform.position -= currentRotation*Vector3.forward*distance;

	        transform.position = new Vector3(transform.position.x,currentHeight,transform.position.z);

	        transform.LookAt(target);
	    }
	}
}
