// Stand-in for UnityEngine's physics: sphere queries against colliders, and a Rigidbody that keeps
// a velocity and a position. Nothing is simulated.
using System;
using System.Linq;

namespace UnityEngine
{
    public enum QueryTriggerInteraction { Ignore }

    public enum ForceMode { VelocityChange }

    public static class Physics
    {
        public static Vector3 gravity => new Vector3(0, -9.81f, 0);

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask, QueryTriggerInteraction queryTriggerInteraction) =>
            Object.FindObjectsOfType(typeof(Collider)).Cast<Collider>()
                .Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && c.Distance(position) <= radius).ToArray();

        public static bool CheckSphere(Vector3 position, float radius, int layerMask, QueryTriggerInteraction queryTriggerInteraction) =>
            OverlapSphere(position, radius, layerMask, queryTriggerInteraction).Length > 0;
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;

        /// <summary>Distance from the point to this collider's surface (0 inside).</summary>
        internal virtual float Distance(Vector3 point) => (point - this.transform.position).magnitude;
    }

    public class SphereCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
        internal override float Distance(Vector3 point) => Math.Max(0, base.Distance(point) - this.radius);
    }

    public class CapsuleCollider : Collider
    {
    }

    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = new Vector3(1, 1, 1);

        internal override float Distance(Vector3 point)
        {
            Vector3 c = this.transform.position, h = this.size * 0.5f;
            var closest = new Vector3(Math.Clamp(point.x, c.x - h.x, c.x + h.x), Math.Clamp(point.y, c.y - h.y, c.y + h.y), Math.Clamp(point.z, c.z - h.z, c.z + h.z));
            return (point - closest).magnitude;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 position => this.transform.position;

        public void MovePosition(Vector3 position) => this.transform.position = position;

        public void AddForce(Vector3 force, ForceMode mode) => this.velocity += force;
    }
}
