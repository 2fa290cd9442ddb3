/*
 * Draws an editor gizmo: a half-length ray along the object's forward axis, then a unit cube
 * placed, rotated and scaled by GSize through the gizmo matrix.
 */
using UnityEngine;

public class GizmoObject : MonoBehaviour {

    public Color GColor = Color.white;
    public float GSize = 1.0f;

    void OnDrawGizmos()
    {
        Gizmos.color = GColor;

        Vector3 directionalRay = transform.TransformDirection(Vector3.forward)/2;

        Gizmos.DrawRay(transform.position, directionalRay);

        Matrix4x4 rotationMatrix = Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one * GSize);
        Gizmos.matrix = rotationMatrix;

        Gizmos.DrawCube(Vector3.zero, Vector3.one);
    }
}
