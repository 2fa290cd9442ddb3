// Stand-in for the UI tween package's TweenRotation: while enabled, turns its object to the end rotation.
using UnityEngine;

public class TweenRotation : MonoBehaviour
{
    // end rotation, in local euler angles
    public Vector3 to;
    public float duration = 1f;

    Quaternion from;
    float elapsed;

    void OnEnable()
    {
        from = transform.localRotation;
        elapsed = 0f;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float t = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
        transform.localRotation = Quaternion.Slerp(from, Quaternion.Euler(to), t);
    }
}
