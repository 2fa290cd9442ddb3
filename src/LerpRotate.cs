/*
 * Rotates local Euler angles from start values to end values over lerpDuration seconds, starting
 * from Start or StartLerp, then fires lerpEndEvent once.
 */
using UnityEngine;

public class LerpRotate : MonoBehaviour
{
	public Vector3 initialEulerAngles;
	public Vector3 finalEulerAngles;
	public float lerpDuration;
	private float lerpStartTime;
	private bool isLerping;

	public CustomEvents lerpEndEvent;

	void Start()
	{
		StartLerp();
	}

	public void StartLerp()
	{
		lerpStartTime = Time.time;
		isLerping = true;
	}

	void Update()
	{
		if (isLerping)
		{
			float timePassed = Time.time - lerpStartTime;
			float lerpRatio = timePassed / lerpDuration;
			// Vector3.Lerp clamps the ratio, so the angles stop at the final value.
			transform.localEulerAngles = Vector3.Lerp(initialEulerAngles,finalEulerAngles, lerpRatio);

			if (lerpRatio >= 1f)
			{
				isLerping = false;
				lerpEndEvent.Invoke();
			}
		}
	}
}
