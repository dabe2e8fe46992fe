// A plain stand-in for the Unity engine, which is not rebuilt: objects, components, the player loop and a
// simple physics of axis-aligned boxes, with the members the scripts call and what the start needs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Removes only a GameObject, at once; a component passed in removes nothing, and a removed
        /// object's children stay in the list but count as inactive. Unity instead can destroy
        /// components too, takes a GameObject's children with it, and delays destruction until
        /// after the current Update loop.
        /// </summary>
        public static void Destroy(Object obj) => PlayerLoop.objects.Remove(obj as GameObject);

        public override string ToString() => name;
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour { }

    public class Camera : Behaviour { }

    public class SerializeField : Attribute { }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf = true;
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            PlayerLoop.objects.Add(this);
            transform = AddComponent<Transform>();
        }

        public bool activeInHierarchy => activeSelf && PlayerLoop.objects.Contains(this)
            && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    }

    /// <summary>Children follow and turn with the parent; world values are set on root objects only.</summary>
    public class Transform : Component
    {
        /// <summary>
        /// Setting parent here keeps localPosition. In Unity, assigning parent keeps the world
        /// position and changes the local one.
        /// </summary>
        public Transform parent;
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = value;
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = value;
        }

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;

        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);

        public void SetPositionAndRotation(Vector3 position, Quaternion rotation)
        {
            this.position = position;
            this.rotation = rotation;
        }
    }

    /// <summary>The host's side of Unity: the objects of the scene and one call a frame.</summary>
    public static class PlayerLoop
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();

        public static void Reset()
        {
            objects.Clear();
            started.Clear();
            Input.Reset();
        }

        /// <summary>One frame: Start once on each new behaviour, Update on each, then the bodies move.</summary>
        public static void RunFrame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Time.unscaledTimeAsDouble += deltaTime;
            List<MonoBehaviour> behaviours = Active<MonoBehaviour>().Where(b => b.enabled).ToList();
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (started.Add(behaviour))
                {
                    Send(behaviour, "Start");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.gameObject.activeInHierarchy)
                {
                    Send(behaviour, "Update");
                }
            }
            // Bodies keep a constant velocity, with no gravity, drag or collisions. Unity's
            // Rigidbody falls under gravity by default.
            foreach (Rigidbody body in Active<Rigidbody>())
            {
                body.transform.position += body.velocity * deltaTime;
            }
            Input.EndFrame();
        }

        internal static IEnumerable<T> Active<T>() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();

        /// <summary>Messages such as Start are private in the scripts, so they are found by reflection.</summary>
        internal static void Send(MonoBehaviour behaviour, string message, params object[] args) =>
            behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, args, null);
    }

    /// <summary>A box of the given size, centred on its transform's position.</summary>
    public class Collider : Component
    {
        public bool enabled = true;
        public Vector3 size = new Vector3(1f, 1f, 1f);

        public Rigidbody attachedRigidbody => gameObject.GetComponent<Rigidbody>();

        internal Vector3 min => transform.position - size * 0.5f;
        internal Vector3 max => transform.position + size * 0.5f;

        public Vector3 ClosestPoint(Vector3 point)
        {
            for (int axis = 0; axis < 3; axis++)
            {
                point[axis] = Mathf.Clamp(point[axis], min[axis], max[axis]);
            }
            return point;
        }

        internal static Collider[] all => PlayerLoop.Active<Collider>().Where(c => c.enabled).ToArray();
    }

    /// <summary>
    /// The controller here is a box, while Unity's CharacterController is a capsule.
    /// </summary>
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
                    ControllerColliderHit hit = new ControllerColliderHit { collider = other, point = other.ClosestPoint(transform.position) };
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
        public Vector3 point;
        public GameObject gameObject => collider.gameObject;
    }

    public enum ForceMode { Impulse }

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
            Collider.all.Any(box => (layerMask & (1 << box.gameObject.layer)) != 0 && (position - box.ClosestPoint(position)).magnitude <= radius);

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
