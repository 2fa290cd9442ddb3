/*
 * Moves and rotates the object in local space from a given pose to the Offset transform's pose
 * over lerpDuration seconds, raising lerpEndEvent on arrival. StartReverseLerp targets the
 * previous start pose, which returns the object to where the last StartLerp began.
 */
using UnityEngine;
using UnityEngine.UI;

public class LerpPosition : MonoBehaviour {

    public Vector3 initialEulerAngles;
    public Vector3 finalEulerAngles;
    public Vector3 initialPosittion;
    public Vector3 finalPosition;
    public Transform Offset;
    public float lerpDuration;
    private float lerpStartTime;
    private bool isLerping;

    public CustomEvents lerpEndEvent;

    public void StartLerp(Vector3 Pos, Vector3 Rot)
    {
        initialPosittion = Pos;
        // Final position is the Offset's world position in the parent's space, as it is applied as
        // localPosition below.
        finalPosition = transform.parent ? transform.parent.InverseTransformPoint(Offset.position) : Offset.position;

        initialEulerAngles = Rot;
        // Euler angles are lerped per component, so going from 350 to 10 turns 340 degrees the
        // long way rather than 20.
        finalEulerAngles = Offset.localEulerAngles;

        lerpStartTime = Time.time;
        isLerping = true;
    }
    public void StartReverseLerp(Vector3 Pos, Vector3 Rot)
    {
        // The old start becomes the target before the given pose overwrites the start.
        finalPosition = initialPosittion;
        initialPosittion = Pos;

        finalEulerAngles = initialEulerAngles;
        initialEulerAngles = Rot;
        lerpStartTime = Time.time;
        isLerping = true;
    }

    void Update()
    {
        if (isLerping)
        {
            float TimeFromLerpStart = Time.time - lerpStartTime;
            float percentageCompleteOfLerp = TimeFromLerpStart / lerpDuration;

            transform.localPosition = Vector3.Lerp(initialPosittion, finalPosition, percentageCompleteOfLerp);
            transform.localEulerAngles = Vector3.Lerp(initialEulerAngles, finalEulerAngles, percentageCompleteOfLerp);

            if (percentageCompleteOfLerp >= 1)
            {
                isLerping = false;

                lerpEndEvent.Invoke();
            }
        }
    }
}
