// Stand-in for the game engine's built-in components: physics, animation, audio, rendering,
// camera and navigation. They keep what is set so it can be read back; nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>
        /// Any camera tagged MainCamera that has a Camera component is returned here, even a
        /// disabled one, unlike Unity, which only returns an enabled camera with that tag.
        /// </summary>
        public static Camera main
        {
            get
            {
                var go = GameObject.FindGameObjectsWithTag("MainCamera").FirstOrDefault(g => g.GetComponent<Camera>() != null);
                return go != null ? go.GetComponent<Camera>() : null;
            }
        }
        // a plain pinhole: the screen centre looks along the camera's forward, one unit of depth spans the screen height
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 local = transform.InverseTransformPoint(p);
            float z = local.z == 0f ? 1f : local.z;
            return new Vector3(Screen.width / 2f + local.x / z * Screen.height, Screen.height / 2f + local.y / z * Screen.height, local.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            var local = new Vector3((s.x - Screen.width / 2f) / Screen.height * s.z, (s.y - Screen.height / 2f) / Screen.height * s.z, s.z);
            return transform.TransformPoint(local);
        }
    }

    public class AudioListener : Behaviour { }
    public class Light : Behaviour { }

    public class Collider : Component
    {
        internal bool enabledValue = true;
        public bool enabled { get { return enabledValue; } set { enabledValue = value; } }
        public bool isTrigger { get; set; }
    }
    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
        public Vector3 center { get; set; }
    }
    public class SphereCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
        public Vector3 center { get; set; }
    }
    public class CapsuleCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public Vector3 center { get; set; }
    }

    public class Collision
    {
        public Collider collider { get; }
        public Collision(Collider other) { collider = other; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
        public string name { get { return gameObject.name; } }
        public string tag { get { return gameObject.tag; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public enum ForceMode { Force = 0, Impulse = 1 }

    /// <summary>
    /// Velocity and angular velocity change only through the Add calls below: nothing moves the
    /// transform or applies gravity or drag, unlike Unity's physics, which does all three each
    /// fixed step.
    /// </summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public bool isKinematic { get; set; }

        // an impulse changes the velocity at once, a force over this step
        Vector3 Change(Vector3 force, ForceMode mode) { return mode == ForceMode.Impulse ? force / mass : force / mass * Time.deltaTime; }
        public void AddForce(Vector3 force, ForceMode mode) { if (!isKinematic) velocity += Change(force, mode); }
        public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z), ForceMode.Force); }
        public void AddForce(float x, float y, float z, ForceMode mode) { AddForce(new Vector3(x, y, z), mode); }
        public void AddRelativeForce(float x, float y, float z) { AddForce(transform.TransformDirection(new Vector3(x, y, z)), ForceMode.Force); }
        public void AddForceAtPosition(Vector3 force, Vector3 position)
        {
            AddForce(force, ForceMode.Force);
            AddTorque(Vector3.Cross(position - transform.position, force));
        }
        public void AddRelativeTorque(float x, float y, float z) { AddTorque(transform.TransformDirection(new Vector3(x, y, z))); }
        /// <summary>
        /// Torque is divided by mass here, unlike Unity, which uses the body's inertia tensor.
        /// </summary>
        void AddTorque(Vector3 torque) { if (!isKinematic) angularVelocity += Change(torque, ForceMode.Force); }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public static class Physics
    {
        public static Vector3 gravity { get { return new Vector3(0f, -9.81f, 0f); } }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit) { return Cast(origin, direction, 0f, Mathf.Infinity, out hit); }
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hit) { return Cast(start, end - start, 0f, (end - start).magnitude, out hit); }
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hit, float maxDistance) { return Cast(origin, direction, radius, maxDistance, out hit); }

        // colliders are boxes (BoxCollider: its size times scale) or spheres (the others) around their centres;
        // as in the engine, a ray that starts inside a collider does not hit it
        static bool Cast(Vector3 origin, Vector3 direction, float radius, float maxDistance, out RaycastHit hit)
        {
            hit = default(RaycastHit);
            if (direction.sqrMagnitude == 0f) return false;
            Vector3 dir = direction.normalized;
            float best = float.MaxValue;
            foreach (var go in Engine.objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (var c in go.GetComponents<Collider>())
                {
                    if (!c.enabled) continue;
                    float d;
                    if (!Hits(c, origin, dir, radius, out d) || d > maxDistance || d >= best) continue;
                    best = d;
                    hit = new RaycastHit { collider = c, distance = d, point = origin + dir * d };
                }
            }
            return hit.collider != null;
        }

        static bool Hits(Collider c, Vector3 origin, Vector3 dir, float radius, out float distance)
        {
            Transform t = c.transform;
            Vector3 scale = t.lossyScale;
            if (c is BoxCollider box)
            {
                Vector3 centre = t.TransformPoint(box.center);
                Vector3 half = Vector3.Scale(box.size, scale) * 0.5f + Vector3.one * radius;
                Vector3 o = Quaternion.Inverse(t.rotation) * (origin - centre);
                Vector3 d = Quaternion.Inverse(t.rotation) * dir;
                float near = float.MinValue, far = float.MaxValue;
                distance = 0f;
                for (int i = 0; i < 3; i++)
                {
                    float oi = o[i], di = d[i], hi = Mathf.Abs(half[i]);
                    if (Mathf.Abs(di) < 1e-6f) { if (oi < -hi || oi > hi) return false; continue; }
                    float a = (-hi - oi) / di, b = (hi - oi) / di;
                    if (a > b) { float s = a; a = b; b = s; }
                    near = Math.Max(near, a); far = Math.Min(far, b);
                    if (near > far) return false;
                }
                if (near < 0f) return false;
                distance = near;
                return true;
            }
            Vector3 ctr = t.position;
            float r = 0.5f;
            if (c is SphereCollider s1) { ctr = t.TransformPoint(s1.center); r = s1.radius; }
            else if (c is CapsuleCollider c1) { ctr = t.TransformPoint(c1.center); r = Math.Max(c1.radius, c1.height / 2f); }
            r = r * Math.Max(Math.Abs(scale.x), Math.Max(Math.Abs(scale.y), Math.Abs(scale.z))) + radius;
            Vector3 oc = origin - ctr;
            float bq = Vector3.Dot(oc, dir), cq = oc.sqrMagnitude - r * r;
            float disc = bq * bq - cq;
            distance = 0f;
            if (disc < 0f) return false;
            float sq = (float)Math.Sqrt(disc);
            float t0 = -bq - sq;
            if (t0 < 0f) return false;
            distance = t0;
            return true;
        }
    }

    public enum HumanBodyBones { Hips = 0, Spine = 7, Chest = 8, Neck = 9, Head = 10 }

    public struct AnimatorStateInfo
    {
        internal string stateName;
        public float normalizedTime { get; set; }
        public bool IsName(string name) { return stateName == name || (stateName != null && stateName.EndsWith("." + name)); }
        /// <summary>The host builds the info it hands to a state script's callback.</summary>
        public AnimatorStateInfo(string name, float normalizedTime) { stateName = name; this.normalizedTime = normalizedTime; }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        readonly Dictionary<HumanBodyBones, Transform> bones = new Dictionary<HumanBodyBones, Transform>();
        public string currentState { get; private set; }
        public float normalizedTime { get; set; }
        public float speed { get; set; } = 1f;
        public bool applyRootMotion { get; set; }

        /// <summary>
        /// Any parameter name is stored, and an unknown one reads as false or zero, unlike Unity,
        /// which only knows the parameters of its controller and warns about others.
        /// </summary>
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out var v) && v is bool b && b; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public int GetInteger(string name) { return parameters.TryGetValue(name, out var v) && v is int i ? i : 0; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public float GetFloat(string name) { return parameters.TryGetValue(name, out var v) && v is float f ? f : 0f; }
        public void SetTrigger(string name) { parameters[name] = "trigger"; }
        public void ResetTrigger(string name) { parameters.Remove(name); }
        /// <summary>Whether a trigger is set and not yet used or reset.</summary>
        public bool IsTriggerSet(string name) { return parameters.TryGetValue(name, out var v) && "trigger".Equals(v); }

        /// <summary>
        /// Nothing advances normalizedTime or leaves the state here, unlike Unity, where the state
        /// plays on and its transitions fire.
        /// </summary>
        public void Play(string stateName) { currentState = stateName; normalizedTime = 0f; }
        /// <summary>
        /// The state changes at once and transitionDuration is ignored, unlike Unity, which blends
        /// over that time.
        /// </summary>
        public void CrossFade(string stateName, float transitionDuration) { Play(stateName); }
        /// <summary>
        /// The layer argument is ignored, so every layer reports the one current state.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo(currentState, normalizedTime); }

        /// <summary>
        /// A missing bone is looked up by name among the children or made as a new child, unlike
        /// Unity, which returns null when the avatar lacks that bone or is not humanoid.
        /// </summary>
        public Transform GetBoneTransform(HumanBodyBones bone)
        {
            if (!bones.TryGetValue(bone, out var t) || t == null)
            {
                t = transform.Find(bone.ToString());
                if (t == null) { t = new GameObject(bone.ToString()).transform; t.SetParent(transform, false); }
                bones[bone] = t;
            }
            return t;
        }
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            var o = (T)Activator.CreateInstance(typeof(T), true);
            Serializer.FillDefaults(o);
            return o;
        }
    }

    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }
        public string clip { get; private set; }
        public bool Play() { isPlaying = true; return true; }
        public bool Play(string animation) { clip = animation; isPlaying = true; return true; }
        public void Stop() { isPlaying = false; }
    }

    public class AudioClip : Object
    {
        public float length { get; set; } = 1f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        bool playing;
        // a one-shot plays on in real time until its clip's length has passed
        float oneShotEnd;
        public bool isPlaying { get { return playing || Time.realtimeSinceStartup < oneShotEnd; } }
        public readonly List<AudioClip> oneShots = new List<AudioClip>();
        /// <summary>
        /// Playing lasts until Stop whatever the clip's length, unlike Unity, where a clip that
        /// does not loop stops at its end.
        /// </summary>
        public void Play() { playing = true; }
        public void Stop() { playing = false; }
        public void PlayOneShot(AudioClip clip)
        {
            oneShots.Add(clip);
            if (clip != null) oneShotEnd = Mathf.Max(oneShotEnd, Time.realtimeSinceStartup + clip.length);
        }
    }

    public class Material : Object
    {
        public Color color { get; set; } = Color.white;
    }

    public class Renderer : Component
    {
        internal bool enabledValue = true;
        Material materialValue;
        public bool enabled { get { return enabledValue; } set { enabledValue = value; } }
        public Material material { get { return materialValue ?? (materialValue = new Material()); } set { materialValue = value; } }
        public Material[] materials { get; set; } = new Material[0];
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class Sprite : Object { }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }
    public class TrailRenderer : Renderer { }
    public class LineRenderer : Renderer
    {
        readonly List<Vector3> positions = new List<Vector3>();
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public void SetVertexCount(int count)
        {
            while (positions.Count < count) positions.Add(Vector3.zero);
            while (positions.Count > count) positions.RemoveAt(positions.Count - 1);
        }
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
        public Vector3 GetPosition(int index) { return positions[index]; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class GUISkin : ScriptableObject { }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        Vector3 destinationValue;
        bool hasPath;
        public float speed { get; set; } = 3.5f;
        public float stoppingDistance { get; set; }
        public bool SetDestination(Vector3 target) { destinationValue = target; hasPath = true; return true; }
        public float remainingDistance { get { return hasPath ? Vector3.Distance(transform.position, destinationValue) : 0f; } }
        // walks straight toward the destination at its speed, stopping within its stopping distance
        void Update()
        {
            if (!hasPath || remainingDistance <= stoppingDistance) return;
            transform.position = Vector3.MoveTowards(transform.position, destinationValue, speed * Time.deltaTime);
        }
    }
}
