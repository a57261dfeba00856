// Plain stand-in for Unity's physics, animation and camera components: they keep what the scripts
// set, and nothing simulates them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public class Rigidbody : Component {
        public Vector3 velocity, angularVelocity;
        public float maxAngularVelocity = 7, mass = 1;
        public RigidbodyConstraints constraints;
        public bool isKinematic;
        public CollisionDetectionMode collisionDetectionMode;
        public RigidbodyInterpolation interpolation;

        /// <summary>
        /// AddForce here ignores constraints, unlike Unity, where a frozen position axis takes no
        /// motion.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) {
            if (!isKinematic) {
                velocity += force / mass * (mode == ForceMode.Impulse ? 1 : Time.fixedDeltaTime);
            }
        }
    }

    [Flags]
    public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64 }
    public enum CollisionDetectionMode { Discrete, ContinuousSpeculative }
    public enum RigidbodyInterpolation { None, Interpolate }
    public enum ForceMode { Force, Impulse }

    public class Collider : Component {
        public bool enabled = true, isTrigger;

        internal virtual bool Crosses(Vector3 start, Vector3 end) => false;
    }

    public class SphereCollider : Collider {
        public Vector3 center;
        public float radius = 0.5f;

        internal override bool Crosses(Vector3 start, Vector3 end) {
            var middle = transform.TransformPoint(center);
            var line = end - start;
            var t = Math.Clamp(Vector3.Dot(middle - start, line) / Vector3.Dot(line, line), 0, 1);
            return (start - middle).magnitude > radius && (start + line * t - middle).magnitude <= radius;
        }
    }

    public class BoxCollider : Collider {
        public Vector3 center, size = new Vector3(1, 1, 1);

        internal override bool Crosses(Vector3 start, Vector3 end) {
            var inverse = Quaternion.Inverse(transform.rotation);
            var origin = transform.TransformPoint(center);
            var a = inverse * (start - origin);
            var line = inverse * (end - origin) - a;
            float enter = 0, leave = 1;
            var startsInside = true;
            for (var i = 0; i < 3; i++) {
                var half = size[i] / 2;
                startsInside &= Math.Abs(a[i]) <= half;
                if (line[i] == 0) {
                    if (Math.Abs(a[i]) > half) {
                        return false;
                    }
                    continue;
                }
                float u = (-half - a[i]) / line[i], v = (half - a[i]) / line[i];
                enter = Math.Max(enter, Math.Min(u, v));
                leave = Math.Min(leave, Math.Max(u, v));
            }
            return !startsInside && enter <= leave;
        }
    }

    public class Collision {
        public readonly GameObject gameObject;
        public Transform transform => gameObject.transform;

        public Collision(GameObject gameObject) => this.gameObject = gameObject;
    }

    public class Joint : Component {
    }

    public class HingeJoint : Joint {
        public bool useLimits;
    }

    public class CharacterJoint : Joint {
    }

    public static class Physics {
        internal static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();

        public static void IgnoreCollision(Collider collider1, Collider collider2) => ignored.Add((collider1, collider2));

        public static bool GetIgnoreCollision(Collider collider1, Collider collider2) =>
            ignored.Contains((collider1, collider2)) || ignored.Contains((collider2, collider1));

        public static bool Linecast(Vector3 start, Vector3 end) => Engine.objects.Where(o => o.activeInHierarchy)
            .SelectMany(o => o.GetComponents<Collider>()).Any(c => c.enabled && c.Crosses(start, end));
    }

    public enum AvatarIKGoal { LeftFoot, RightFoot, LeftHand, RightHand }

    public class Animator : Behaviour {
        static readonly List<string> names = new List<string>();
        public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public readonly Dictionary<AvatarIKGoal, Vector3> ikPositions = new Dictionary<AvatarIKGoal, Vector3>();
        public readonly Dictionary<AvatarIKGoal, float> ikPositionWeights = new Dictionary<AvatarIKGoal, float>();
        public readonly Dictionary<AvatarIKGoal, float> ikRotationWeights = new Dictionary<AvatarIKGoal, float>();

        /// <summary>
        /// Ids here are positions in one shared list in first-use order, so the first name gets 0
        /// and the next new one 1, unlike Unity, which hashes the name.
        /// </summary>
        public static int StringToHash(string name) {
            if (!names.Contains(name)) {
                names.Add(name);
            }
            return names.IndexOf(name);
        }

        public void SetBool(int id, bool value) => bools[names[id]] = value;
        public bool GetBool(int id) => bools.GetValueOrDefault(names[id]);
        public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) => ikPositions[goal] = goalPosition;
        public Vector3 GetIKPosition(AvatarIKGoal goal) => ikPositions.GetValueOrDefault(goal);
        public void SetIKPositionWeight(AvatarIKGoal goal, float value) => ikPositionWeights[goal] = value;
        public float GetIKPositionWeight(AvatarIKGoal goal) => ikPositionWeights.GetValueOrDefault(goal);
        public void SetIKRotationWeight(AvatarIKGoal goal, float value) => ikRotationWeights[goal] = value;
    }

    public class Camera : Behaviour {
        public static Camera main => Engine.objects.Where(o => o.CompareTag("MainCamera") && o.activeInHierarchy)
            .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
    }

    public class ParticleSystem : Component {
    }

    public class Sprite : Object {
    }

    public class WaitForSeconds {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class HeaderAttribute : Attribute {
        public HeaderAttribute(string header) {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute {
        public readonly Type type;

        public RequireComponent(Type type) => this.type = type;
    }
}
