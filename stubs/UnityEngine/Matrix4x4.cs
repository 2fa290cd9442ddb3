// Stand-in for the game engine's Matrix4x4: the placement (translation, rotation, scale) that gizmos are drawn under.
namespace UnityEngine
{
    public struct Matrix4x4
    {
        Vector3 translation, scale;
        Quaternion rotation;

        public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s) { return new Matrix4x4 { translation = pos, rotation = q, scale = s }; }
        public Vector3 MultiplyPoint(Vector3 point) { return translation + rotation * Vector3.Scale(scale, point); }
    }
}
