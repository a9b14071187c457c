// Stand-in for the Unity engine: the perspective camera, ray casts against collider boxes, rigid bodies. No physics engine:
// collisions and triggers are delivered by the host (Host.Collide, Host.Trigger).
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public RenderTexture targetTexture;
        public static Camera current;
        public static Camera main
        {
            get { return Host.AllObjects.Where(g => g.tag == "MainCamera" && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c && c.enabled); }
        }
        public float aspect { get { return Screen.width / (float)Screen.height; } }
        /// <summary>
        /// Does nothing in this stub; Unity's Render draws the camera's view, into targetTexture
        /// when one is set.
        /// </summary>
        public void Render() { }

        float TanHalf { get { return Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 c = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            return new Vector3(0.5f + c.x / (c.z * TanHalf * aspect) * 0.5f, 0.5f + c.y / (c.z * TanHalf) * 0.5f, c.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = WorldToViewportPoint(p);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector3 c = new Vector3((v.x - 0.5f) * 2 * TanHalf * aspect * v.z, (v.y - 0.5f) * 2 * TanHalf * v.z, v.z);
            return transform.position + transform.rotation * c;
        }
        public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z)); }
        public Ray ViewportPointToRay(Vector3 v)
        {
            Vector3 far = ViewportToWorldPoint(new Vector3(v.x, v.y, 1f));
            return new Ray(transform.position, far - transform.position);
        }
        public Ray ScreenPointToRay(Vector3 s) { return ViewportPointToRay(new Vector3(s.x / Screen.width, s.y / Screen.height, 0)); }
    }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public bool isKinematic, useGravity = true;
        public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            float dt = Host.FrameStep;
            // Mass is ignored here. Unity divides Force and Impulse by the body's mass, while this
            // stub treats Force like Acceleration and Impulse like VelocityChange.
            velocity += mode == ForceMode.Force || mode == ForceMode.Acceleration ? f * dt : f;
        }
        public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) { AddForce(new Vector3(x, y, z), mode); }
        internal void Step(float dt)
        {
            if (isKinematic) return;
            if (useGravity) velocity += Physics.gravity * dt;
            transform.position += velocity * dt;
        }
    }

    public class Collider : Component
    {
        bool enabledValue = true;
        public bool enabled { get { return enabledValue; } set { enabledValue = value; } }
        public bool isTrigger;
        public PhysicMaterial material;
        internal virtual Vector3 Center { get { return Vector3.zero; } }
        internal virtual Vector3 Size { get { return Vector3.one; } }
    }
    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero, size = Vector3.one;
        internal override Vector3 Center { get { return center; } }
        internal override Vector3 Size { get { return size; } }
    }
    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        internal override Vector3 Center { get { return center; } }
        /// <summary>
        /// Ray casts test this sphere as its bounding box, whose sides are 2 × radius, unlike
        /// Unity, which tests the sphere itself.
        /// </summary>
        internal override Vector3 Size { get { return Vector3.one * radius * 2; } }
    }

    public class CharacterController : Collider
    {
        public bool isGrounded { get; private set; }
        // Moves the body; the ground is the parent's plane (local y = 0), the only thing it can stand on here.
        public void Move(Vector3 motion)
        {
            transform.position += motion;
            Vector3 p = transform.localPosition;
            isGrounded = p.y <= 0f;
            if (isGrounded) transform.localPosition = new Vector3(p.x, 0f, p.z);
        }
    }

    public class Collision
    {
        public GameObject gameObject { get; private set; }
        public Collision(GameObject other) { gameObject = other; }
    }

    public struct RaycastHit
    {
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider ? collider.transform : null; } }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        public const int DefaultRaycastLayers = ~4;

        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hit = new RaycastHit { distance = Mathf.Infinity };
            foreach (GameObject go in Host.AllObjects.Where(g => g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0).ToArray())
                foreach (Collider c in go.GetComponents<Collider>())
                {
                    float d;
                    if (c.enabled && HitBox(ray, c, out d) && d <= maxDistance && d < hit.distance)
                        hit = new RaycastHit { collider = c, distance = d };
                }
            return hit.collider != null;
        }
        public static bool Raycast(Ray ray, float maxDistance, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit hit;
            return Raycast(ray, out hit, maxDistance, layerMask);
        }

        // Slab test in the collider's local space against its box.
        static bool HitBox(Ray ray, Collider c, out float distance)
        {
            Matrix4x4 toLocal = c.transform.worldToLocalMatrix;
            Vector3 o = toLocal.MultiplyPoint3x4(ray.origin), d = toLocal.MultiplyVector(ray.direction);
            Vector3 min = c.Center - c.Size * 0.5f, max = c.Center + c.Size * 0.5f;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(d[i]) < 1e-9f) { if (o[i] < min[i] || o[i] > max[i]) { distance = 0; return false; } continue; }
                float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
                near = Mathf.Max(near, Mathf.Min(t1, t2)); far = Mathf.Min(far, Mathf.Max(t1, t2));
            }
            distance = Vector3.Distance(ray.origin, c.transform.localToWorldMatrix.MultiplyPoint3x4(o + d * Mathf.Max(near, 0)));
            // A ray that starts inside the box counts here as a hit at distance 0, while Unity's
            // Raycast does not detect a collider whose volume holds the ray's origin.
            return near <= far && far >= 0;
        }
    }
}
