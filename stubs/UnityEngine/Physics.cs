// Stand-in for the Unity engine's physics: rigidbodies and colliders hold their values; with no physics world
// nothing collides and every ray cast misses. After each FixedUpdate step a non-kinematic body of an active
// object moves by its velocity (no ground to stand on, so no gravity pulls it); then, as the engine does, a box,
// sphere or capsule collider of a body that starts or stops overlapping another collider, one of the two a
// trigger, sends OnTriggerEnter / OnTriggerExit (with the other collider) to both objects and their bodies'
// objects (overlap of the colliders' world bounding boxes).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Acceleration = 5,
        Impulse = 1,
        VelocityChange = 2
    }

    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64,
        FreezePosition = 14,
        FreezeRotation = 112,
        FreezeAll = 126
    }

    public enum RigidbodyInterpolation
    {
        None = 0,
        Interpolate = 1,
        Extrapolate = 2
    }

    public enum CollisionDetectionMode
    {
        Discrete = 0,
        Continuous = 1,
        ContinuousDynamic = 2
    }

    public class PhysicMaterial : Object
    {
        public float dynamicFriction = 0.6f;
        public float staticFriction = 0.6f;
        public float bounciness;
    }

    public sealed class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float mass = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public bool useGravity = true;
        public bool isKinematic;
        public bool freezeRotation;
        public bool detectCollisions = true;
        public RigidbodyConstraints constraints;
        public RigidbodyInterpolation interpolation;
        public CollisionDetectionMode collisionDetectionMode;
        public Vector3 centerOfMass;
        public float maxAngularVelocity = 7f;
        public float sleepVelocity = 0.005f;
        bool m_Sleeping;

        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public Quaternion rotation
        {
            get { return transform.rotation; }
            set { transform.rotation = value; }
        }

        public void MovePosition(Vector3 position) { transform.position = position; }
        public void MoveRotation(Quaternion rot) { transform.rotation = rot; }

        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
        public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z), ForceMode.Force); }

        // Changes the velocity as the force would over one physics step.
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (isKinematic)
            {
                return;
            }
            switch (mode)
            {
                case ForceMode.Force: velocity += force * (Time.fixedDeltaTime / (mass == 0f ? 1f : mass)); break;
                case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: velocity += force / (mass == 0f ? 1f : mass); break;
                case ForceMode.VelocityChange: velocity += force; break;
            }
        }

        public void AddRelativeForce(Vector3 force) { AddForce(transform.TransformDirection(force), ForceMode.Force); }
        public void AddRelativeForce(Vector3 force, ForceMode mode) { AddForce(transform.TransformDirection(force), mode); }
        public void AddTorque(Vector3 torque) { }
        public void AddTorque(Vector3 torque, ForceMode mode) { }
        public void AddRelativeTorque(Vector3 torque) { }
        public void AddRelativeTorque(Vector3 torque, ForceMode mode) { }
        public void AddForceAtPosition(Vector3 force, Vector3 position) { AddForce(force); }
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode) { AddForce(force, mode); }
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius) { }
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier) { }
        public Vector3 GetPointVelocity(Vector3 worldPoint) { return velocity; }
        public Vector3 GetRelativePointVelocity(Vector3 relativePoint) { return velocity; }
        public void Sleep() { m_Sleeping = true; }
        public void WakeUp() { m_Sleeping = false; }
        public bool IsSleeping() { return m_Sleeping; }
        public void SetDensity(float density) { }
        public bool SweepTest(Vector3 direction, out RaycastHit hitInfo) { hitInfo = new RaycastHit(); return false; }
        public bool SweepTest(Vector3 direction, out RaycastHit hitInfo, float maxDistance) { hitInfo = new RaycastHit(); return false; }
    }

    public class Collider : Component
    {
        [SerializeField]
        bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public bool isTrigger;
        public PhysicMaterial material;
        public PhysicMaterial sharedMaterial;

        public Rigidbody attachedRigidbody
        {
            get { return GetComponentInParent<Rigidbody>(); }
        }

        public Bounds bounds
        {
            get
            {
                Vector3 center;
                Vector3 size;
                if (!Shape(out center, out size))
                {
                    return new Bounds(transform.position, Vector3.zero);
                }
                // The world box around the shape's eight corners.
                Bounds world = new Bounds(transform.TransformPoint(center), Vector3.zero);
                for (int i = 0; i < 8; i++)
                {
                    Vector3 corner = new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f);
                    world.Encapsulate(transform.TransformPoint(center + Vector3.Scale(corner, size)));
                }
                return world;
            }
        }

        // The local box of a box, sphere or capsule; false for a shape the stand-in has no volume for.
        internal bool Shape(out Vector3 center, out Vector3 size)
        {
            center = Vector3.zero;
            size = Vector3.zero;
            if (this is BoxCollider)
            {
                center = ((BoxCollider)this).center;
                size = ((BoxCollider)this).size;
            }
            else if (this is SphereCollider)
            {
                center = ((SphereCollider)this).center;
                size = Vector3.one * (2f * ((SphereCollider)this).radius);
            }
            else if (this is CapsuleCollider)
            {
                CapsuleCollider capsule = (CapsuleCollider)this;
                center = capsule.center;
                size = Vector3.one * (2f * capsule.radius);
                size[capsule.direction] = Mathf.Max(capsule.height, 2f * capsule.radius);
            }
            return size != Vector3.zero;
        }

        public Vector3 ClosestPointOnBounds(Vector3 position)
        {
            return transform.position;
        }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            return false;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
        public int direction = 1;
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;
        public bool convex;
        public bool smoothSphereCollisions;
    }

    public class WheelCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float suspensionDistance = 0.3f;
        public float motorTorque;
        public float brakeTorque;
        public float steerAngle;
        public float mass = 1f;
        public bool isGrounded { get { return false; } }
        public float rpm { get { return 0f; } }
    }

    public class CharacterController : Collider
    {
        public float radius = 0.5f;
        public float height = 2f;
        public Vector3 center;
        public float slopeLimit = 45f;
        public float stepOffset = 0.3f;
        public bool isGrounded { get { return false; } }
        public Vector3 velocity { get; private set; }

        public CollisionFlags Move(Vector3 motion)
        {
            transform.position += motion;
            velocity = Time.deltaTime > 0f ? motion / Time.deltaTime : Vector3.zero;
            return CollisionFlags.None;
        }

        public bool SimpleMove(Vector3 speed)
        {
            Move(speed * Time.deltaTime);
            return false;
        }
    }

    [Flags]
    public enum CollisionFlags
    {
        None = 0,
        Sides = 1,
        Above = 2,
        Below = 4
    }

    public struct ContactPoint
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public Collider thisCollider { get; set; }
        public Collider otherCollider { get; set; }
    }

    public class Collision
    {
        public Vector3 relativeVelocity { get; set; }
        public Rigidbody rigidbody { get; set; }
        public Collider collider { get; set; }
        public ContactPoint[] contacts { get; set; } = new ContactPoint[0];

        public Transform transform
        {
            get { return (object)collider != null ? collider.transform : null; }
        }

        public GameObject gameObject
        {
            get { return (object)collider != null ? collider.gameObject : null; }
        }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Vector3 barycentricCoordinate { get; set; }
        public int triangleIndex { get { return -1; } }
        public Vector2 textureCoord { get { return Vector2.zero; } }
        public Vector2 lightmapCoord { get { return Vector2.zero; } }
        public Collider collider { get; set; }

        public Transform transform
        {
            get { return (object)collider != null ? collider.transform : null; }
        }

        public Rigidbody rigidbody
        {
            get { return (object)collider != null ? collider.attachedRigidbody : null; }
        }
    }

    public class Physics
    {
        public const int IgnoreRaycastLayer = 4;
        public const int DefaultRaycastLayers = -5;
        public const int AllLayers = -1;

        // Pairs (a body's collider, the other collider) that overlapped after the last step.
        static HashSet<KeyValuePair<Collider, Collider>> s_Touching = new HashSet<KeyValuePair<Collider, Collider>>();

        // The physics step after FixedUpdate: bodies move by their velocity over the step, then triggers fire.
        internal static void Simulate(float step)
        {
            List<Collider> colliders = new List<Collider>();
            foreach (GameObject go in Scene.LiveObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                Rigidbody body = go.GetComponent<Rigidbody>();
                if ((object)body != null && !body.isKinematic && body.velocity != Vector3.zero)
                {
                    go.transform.position += body.velocity * step;
                }
                foreach (Collider collider in go.GetComponents<Collider>())
                {
                    Vector3 center;
                    Vector3 size;
                    if (collider.enabled && collider.Shape(out center, out size))
                    {
                        colliders.Add(collider);
                    }
                }
            }
            UpdateTriggers(colliders);
        }

        static void UpdateTriggers(List<Collider> colliders)
        {
            Dictionary<Collider, Bounds> bounds = new Dictionary<Collider, Bounds>();
            HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();
            foreach (Collider moving in colliders)
            {
                Rigidbody body = moving.attachedRigidbody;
                if ((object)body == null)
                {
                    continue;
                }
                foreach (Collider other in colliders)
                {
                    Rigidbody otherBody = other.attachedRigidbody;
                    // One of the two a trigger, not both on one body, each pair of two bodies once.
                    if ((!moving.isTrigger && !other.isTrigger) || (object)otherBody == body
                        || ((object)otherBody != null && other.GetInstanceID() < moving.GetInstanceID()))
                    {
                        continue;
                    }
                    if (BoundsOf(moving, bounds).Intersects(BoundsOf(other, bounds)))
                    {
                        touching.Add(new KeyValuePair<Collider, Collider>(moving, other));
                    }
                }
            }
            foreach (KeyValuePair<Collider, Collider> pair in touching)
            {
                if (!s_Touching.Contains(pair))
                {
                    SendTrigger("OnTriggerEnter", pair.Key, pair.Value);
                }
            }
            foreach (KeyValuePair<Collider, Collider> pair in s_Touching)
            {
                if (!touching.Contains(pair) && !pair.Key.m_Destroyed && !pair.Value.m_Destroyed)
                {
                    SendTrigger("OnTriggerExit", pair.Key, pair.Value);
                }
            }
            s_Touching = touching;
        }

        static Bounds BoundsOf(Collider collider, Dictionary<Collider, Bounds> cache)
        {
            Bounds box;
            if (!cache.TryGetValue(collider, out box))
            {
                box = collider.bounds;
                cache[collider] = box;
            }
            return box;
        }

        // Each collider's object hears of the other collider, and so does its body's object.
        static void SendTrigger(string message, Collider a, Collider b)
        {
            SendTriggerTo(message, a, b);
            SendTriggerTo(message, b, a);
        }

        static void SendTriggerTo(string message, Collider to, Collider other)
        {
            if (to.m_Destroyed || !to.gameObject.activeInHierarchy)
            {
                return;
            }
            Messages.Send(to.gameObject, message, other, true);
            Rigidbody body = to.attachedRigidbody;
            if ((object)body != null && body.gameObject != to.gameObject)
            {
                Messages.Send(body.gameObject, message, other, true);
            }
        }

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
        public static float bounceThreshold { get; set; } = 2f;
        public static int solverIterationCount { get; set; } = 6;

        public static bool Raycast(Vector3 origin, Vector3 direction) { return false; }
        public static bool Raycast(Vector3 origin, Vector3 direction, float distance) { return false; }
        public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask) { return false; }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { hitInfo = new RaycastHit(); return false; }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance) { hitInfo = new RaycastHit(); return false; }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask) { hitInfo = new RaycastHit(); return false; }
        public static bool Raycast(Ray ray) { return false; }
        public static bool Raycast(Ray ray, float distance) { return false; }
        public static bool Raycast(Ray ray, float distance, int layerMask) { return false; }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { hitInfo = new RaycastHit(); return false; }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { hitInfo = new RaycastHit(); return false; }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask) { hitInfo = new RaycastHit(); return false; }
        public static RaycastHit[] RaycastAll(Ray ray) { return new RaycastHit[0]; }
        public static RaycastHit[] RaycastAll(Ray ray, float distance) { return new RaycastHit[0]; }
        public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask) { return new RaycastHit[0]; }
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance, int layermask) { return new RaycastHit[0]; }
        public static bool Linecast(Vector3 start, Vector3 end) { return false; }
        public static bool Linecast(Vector3 start, Vector3 end, int layerMask) { return false; }
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo) { hitInfo = new RaycastHit(); return false; }
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask) { hitInfo = new RaycastHit(); return false; }
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo) { hitInfo = new RaycastHit(); return false; }
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float distance) { hitInfo = new RaycastHit(); return false; }
        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float distance) { hitInfo = new RaycastHit(); return false; }
        public static Collider[] OverlapSphere(Vector3 position, float radius) { return new Collider[0]; }
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) { return new Collider[0]; }
        public static bool CheckSphere(Vector3 position, float radius) { return false; }
        public static bool CheckSphere(Vector3 position, float radius, int layerMask) { return false; }
        public static void IgnoreCollision(Collider collider1, Collider collider2) { }
        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore) { }
        public static void IgnoreLayerCollision(int layer1, int layer2) { }
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore) { }
        public static bool GetIgnoreLayerCollision(int layer1, int layer2) { return false; }
    }
}
