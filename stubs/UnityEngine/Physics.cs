// A plain stand-in for the Unity engine's physics (box colliders, rigidbodies, rays, contacts and
// layers) and its NavMesh agent, so the game's scripts can run here. Not Unity's code; it simulates
// no motion but what the scripts ask for.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
    }

    /// <summary>
    /// An axis-aligned box of that size around the object's position.
    /// </summary>
    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);
        public bool isTrigger;

        internal float Min(int axis) => transform.position[axis] - size[axis] / 2;
        internal float Max(int axis) => transform.position[axis] + size[axis] / 2;
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
    }

    public enum ForceMode { Impulse }

    /// <summary>
    /// Mass 1, so an impulse adds itself to the velocity; nothing moves the body by its velocity.
    /// </summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;

        public void AddForce(Vector3 force, ForceMode mode) { velocity = velocity + force; }

        public void MovePosition(Vector3 position) { transform.position = position; }
    }

    public struct LayerMask
    {
        private static readonly string[] layerNames = new string[32];
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };

        /// <summary>
        /// Host side: names a layer, as Unity's project settings would.
        /// </summary>
        public static void NameLayer(int layer, string layerName) { layerNames[layer] = layerName; }

        public static int GetMask(params string[] names)
        {
            int mask = 0;
            foreach (string layerName in names)
            {
                int layer = Array.IndexOf(layerNames, layerName);
                if (layer >= 0) { mask |= 1 << layer; }
            }
            return mask;
        }
    }

    public struct RaycastHit
    {
        public Transform transform { get; internal set; }
    }

    public static class Physics
    {
        private static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance)
        {
            return Raycast(origin, direction, out _, maxDistance, ~0);
        }

        /// <summary>
        /// The nearest box within maxDistance on a layer in the mask; a box holding the origin is not hit.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            float nearest = maxDistance;
            bool found = false;
            direction = direction.normalized;
            foreach (BoxCollider box in Engine.Active<BoxCollider>())
            {
                float? distance = Distance(box, origin, direction);
                if ((layerMask & (1 << box.gameObject.layer)) != 0 && distance <= nearest)
                {
                    nearest = distance.Value;
                    hitInfo.transform = box.transform;
                    found = true;
                }
            }
            return found;
        }

        private static float? Distance(BoxCollider box, Vector3 origin, Vector3 direction)
        {
            float near = 0f, far = float.PositiveInfinity;
            bool inside = true;
            for (int axis = 0; axis < 3; axis++)
            {
                float min = box.Min(axis), max = box.Max(axis);
                inside &= origin[axis] >= min && origin[axis] <= max;
                if (direction[axis] == 0)
                {
                    if (origin[axis] < min || origin[axis] > max) { return null; }
                    continue;
                }
                float first = (min - origin[axis]) / direction[axis], second = (max - origin[axis]) / direction[axis];
                near = Math.Max(near, Math.Min(first, second));
                far = Math.Min(far, Math.Max(first, second));
            }
            return inside || near > far ? null : near;
        }

        /// <summary>
        /// One contact step: Enter where two boxes begin to overlap, Stay while they go on (not for
        /// triggers), and Exit where a trigger overlap ends.
        /// </summary>
        internal static void Contacts()
        {
            BoxCollider[] boxes = Engine.Active<BoxCollider>().ToArray();
            HashSet<(BoxCollider, BoxCollider)> now = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < boxes.Length; i++)
            {
                for (int j = i + 1; j < boxes.Length; j++)
                {
                    if (Enumerable.Range(0, 3).All(axis => boxes[i].Min(axis) < boxes[j].Max(axis) && boxes[j].Min(axis) < boxes[i].Max(axis)))
                    {
                        now.Add((boxes[i], boxes[j]));
                    }
                }
            }
            foreach ((BoxCollider a, BoxCollider b) in now)
            {
                bool trigger = a.isTrigger || b.isTrigger;
                if (!touching.Contains((a, b))) { Notify(a, b, trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger); }
                else if (!trigger) { Notify(a, b, "OnCollisionStay", trigger); }
            }
            foreach ((BoxCollider a, BoxCollider b) in touching)
            {
                if ((a.isTrigger || b.isTrigger) && !now.Contains((a, b)) && boxes.Contains(a) && boxes.Contains(b))
                {
                    Notify(a, b, "OnTriggerExit", true);
                }
            }
            touching = now;
        }

        private static void Notify(BoxCollider a, BoxCollider b, string message, bool trigger)
        {
            foreach ((BoxCollider self, BoxCollider other) in new[] { (a, b), (b, a) })
            {
                object argument = trigger ? other : new Collision { gameObject = other.gameObject };
                foreach (MonoBehaviour behaviour in self.gameObject.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (self.gameObject.activeInHierarchy) { behaviour.Send(message, argument); }
                }
            }
        }
    }
}

namespace UnityEngine.AI
{
    /// <summary>
    /// While enabled, walks its object straight toward destination at speed, stopping there.
    /// </summary>
    public class NavMeshAgent : Behaviour
    {
        public Vector3 destination;
        public float speed = 3.5f;

        internal void Move(float deltaTime)
        {
            Vector3 toGo = destination - transform.position;
            float step = speed * deltaTime;
            transform.position = toGo.magnitude <= step ? destination : transform.position + toGo.normalized * step;
        }
    }
}
