// Stand-in for Edy's Vehicle Physics' VehicleCameraController: the car camera that follows its target.
using UnityEngine;

namespace EVP
{
    public class VehicleCameraController : MonoBehaviour
    {
        public Transform target;
        public float distance = 6f;
        public float height = 2f;

        // behind the target along its heading, looking at it
        void LateUpdate()
        {
            if (!target) return;
            Vector3 back = Quaternion.Euler(0f, target.eulerAngles.y, 0f) * Vector3.back;
            transform.position = target.position + back * distance + Vector3.up * height;
            transform.LookAt(target);
        }
    }
}
