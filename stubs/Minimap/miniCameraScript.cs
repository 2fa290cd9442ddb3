// Stand-in for the minimap package's miniCameraScript: the minimap camera that stays over its target.
using UnityEngine;

public class miniCameraScript : MonoBehaviour
{
    public Transform MiniMapTarget;

    // over the target on the ground plane, at the camera's own height
    void LateUpdate()
    {
        if (!MiniMapTarget) return;
        Vector3 t = MiniMapTarget.position;
        transform.position = new Vector3(t.x, transform.position.y, t.z);
    }
}
