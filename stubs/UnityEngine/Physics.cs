// A plain stand-in for the Unity engine, which is not rebuilt: a simple physics of axis-aligned boxes.
using System;
using System.Linq;

namespace UnityEngine
{
    /// <summary>A box of the given size, centred on its transform's position.</summary>
    public class Collider : Component
    {
        public bool enabled = true;
        public Vector3 size = new Vector3(1f, 1f, 1f);

        public Rigidbody attachedRigidbody => GetComponent<Rigidbody>();

        internal Vector3 min => transform.position - size * 0.5f;
        internal Vector3 max => transform.position + size * 0.5f;

        internal static Collider[] all => PlayerLoop.Active<Collider>().Where(c => c.enabled).ToArray();
    }

    public class CharacterController : Collider
    {
        /// <summary>Moves, then leaves each box it overlaps along the shallowest axis and tells its own
        /// behaviours of that hit.</summary>
        public void Move(Vector3 motion)
        {
            if (!enabled)
            {
                return;
            }
            transform.position += motion;
            foreach (Collider other in all.Where(c => c != this))
            {
                bool overlaps = true;
                float depth = float.MaxValue;
                Vector3 shift = Vector3.zero;
                for (int axis = 0; axis < 3; axis++)
                {
                    float up = other.max[axis] - min[axis], down = max[axis] - other.min[axis];
                    overlaps &= up > 0f && down > 0f;
                    if (Math.Min(up, down) < depth)
                    {
                        depth = Math.Min(up, down);
                        shift = Vector3.zero;
                        shift[axis] = up < down ? up : -down;
                    }
                }
                if (overlaps)
                {
                    transform.position += shift;
                    ControllerColliderHit hit = new ControllerColliderHit { collider = other };
                    foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().ToList())
                    {
                        PlayerLoop.Send(behaviour, "OnControllerColliderHit", hit);
                    }
                }
            }
        }
    }

    public class ControllerColliderHit
    {
        public Collider collider;
        public GameObject gameObject => collider.gameObject;
    }

    public enum ForceMode
    {
        Impulse
    }

    public class Rigidbody : Component
    {
        public float mass = 1f;
        public Vector3 velocity;

        /// <summary>An impulse changes the velocity by force / mass; this stand-in gives the body no spin.</summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode) => velocity += force * (1f / mass);
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
    }

    public static class Physics
    {
        public static bool CheckSphere(Vector3 position, float radius, int layerMask) =>
            Collider.all.Any(box => (layerMask & (1 << box.gameObject.layer)) != 0 && Distance(box, position) <= radius);

        static float Distance(Collider box, Vector3 point)
        {
            Vector3 gap = Vector3.zero;
            for (int axis = 0; axis < 3; axis++)
            {
                gap[axis] = point[axis] - Mathf.Clamp(point[axis], box.min[axis], box.max[axis]);
            }
            return gap.magnitude;
        }

        /// <summary>The nearest box ahead within maxDistance, passing over any box that holds the origin.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            foreach (Collider box in Collider.all)
            {
                bool inside = true;
                float near = 0f, far = maxDistance;
                for (int axis = 0; axis < 3; axis++)
                {
                    inside &= origin[axis] > box.min[axis] && origin[axis] < box.max[axis];
                    float t1 = (box.min[axis] - origin[axis]) / direction[axis];
                    float t2 = (box.max[axis] - origin[axis]) / direction[axis];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (!inside && near <= far && (hitInfo.collider == null || near < hitInfo.distance))
                {
                    hitInfo = new RaycastHit { collider = box, distance = near };
                }
            }
            return hitInfo.collider != null;
        }
    }
}
