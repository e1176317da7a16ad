// Stand-in for the Unity engine's 2D physics (bodies, box colliders, contacts) and the 3D body
// the wheel example spins. The steps themselves run in EngineHost.
using System;

namespace UnityEngine
{
    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
    }

    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float gravityScale = 1f;
        public float mass = 1f;
        internal Vector2 force;

        /// <summary>A force acting over the next physics step.</summary>
        public void AddForce(Vector2 f) { force = force + f; }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public Vector2 size = new Vector2(1, 1);

        public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }

        internal bool Overlaps(Collider2D other)
        {
            Vector3 a = transform.position, b = other.transform.position;
            Vector3 sa = transform.lossyScale, sb = other.transform.lossyScale;
            float ax = a.x + offset.x * sa.x, ay = a.y + offset.y * sa.y;
            float bx = b.x + other.offset.x * sb.x, by = b.y + other.offset.y * sb.y;
            return Math.Abs(ax - bx) * 2 < Math.Abs(size.x * sa.x) + Math.Abs(other.size.x * sb.x)
                && Math.Abs(ay - by) * 2 < Math.Abs(size.y * sa.y) + Math.Abs(other.size.y * sb.y);
        }
    }

    public sealed class BoxCollider2D : Collider2D { }

    public sealed class Collision2D
    {
        public Collision2D(Collider2D other) { collider = other; }
        public Collider2D collider { get; private set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Rigidbody2D rigidbody { get { return collider.attachedRigidbody; } }
    }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public sealed class Rigidbody : Component
    {
        public float maxAngularVelocity = 7f;
        public Vector3 angularVelocity;
        internal Vector3 torque;

        /// <summary>Only ForceMode.Acceleration is used: an angular acceleration over the next step.</summary>
        public void AddRelativeTorque(Vector3 t, ForceMode mode) { torque = torque + t; }
    }
}
