// Stand-in for the Invector character controller's v3rdPersonCamera: keeps the camera its set distance from the player.
using System;
using UnityEngine;

[Serializable]
public class vThirdPersonCameraState
{
    public float defaultDistance = 5f;
    public float height = 1.5f;
}

public class v3rdPersonCamera : MonoBehaviour
{
    public Transform target;
    public vThirdPersonCameraState lerpState = new vThirdPersonCameraState();

    void Start()
    {
        if (!target)
        {
            GameObject player = GameObject.FindGameObjectWithTag("Player");
            if (player) target = player.transform;
        }
    }

    // the camera keeps its own rotation and sits defaultDistance back from the point above the target
    void LateUpdate()
    {
        if (!target) return;
        Vector3 lookPoint = target.position + Vector3.up * lerpState.height;
        transform.position = lookPoint - transform.forward * lerpState.defaultDistance;
    }
}
