// Stand-in for Unity: colliders, rigidbodies, the character controller and plain physics queries on
// world axis-aligned bounds. Contacts are sent by the host with SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;

        protected virtual Vector3 Taille
        {
            get { return Vector3.one; }
        }

        public Bounds bounds
        {
            // The box ignores the object's rotation in this stub, and a capsule is treated as a
            // box; Unity's bounds enclose the rotated collider's actual shape.
            get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(Taille, transform.lossyScale)); }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        protected override Vector3 Taille
        {
            get { return size; }
        }
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f;
        public float height = 2;

        protected override Vector3 Taille
        {
            get { return new Vector3(radius * 2, height, radius * 2); }
        }
    }

    public class CharacterController : CapsuleCollider
    {
        public void Move(Vector3 motion)
        {
            Vector3 arrivee = transform.position + motion;
            float bas = bounds.min.y;
            // This stub stops only downward motion, by landing on top of other colliders' boxes,
            // so sideways and upward moves pass through; Unity's controller collides and slides in
            // every direction.
            if (motion.y < 0)
            {
                foreach (Collider c in Physics.Colliders(~0).Where(c => !c.isTrigger && c.gameObject != gameObject))
                {
                    Bounds b = c.bounds;
                    if (MathF.Abs(arrivee.x - b.center.x) <= b.extents.x && MathF.Abs(arrivee.z - b.center.z) <= b.extents.z
                        && bas >= b.max.y - 1e-4f && bas + motion.y < b.max.y)
                    {
                        arrivee.y = MathF.Max(arrivee.y, transform.position.y + b.max.y - bas);
                    }
                }
            }
            transform.position = arrivee;
        }
    }

    public enum ForceMode
    {
        Force = 0,
        Impulse = 1
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        public bool isKinematic;
        public bool useGravity = true;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            velocity += mode == ForceMode.Impulse ? force / mass : force * Time.deltaTime / mass;
        }
    }

    public class Collision
    {
        public Collider collider { get; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;

        public Collision(Collider other)
        {
            collider = other;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Transform transform => collider?.transform;
    }

    public struct LayerMask
    {
        private static readonly List<string> _noms = new List<string> { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };

        public static int NameToLayer(string layerName)
        {
            // In this stub an unknown name is added as a new layer, whereas Unity returns -1 for a
            // layer name not defined in the project.
            if (!_noms.Contains(layerName) && _noms.Count < 32)
            {
                _noms.Add(layerName);
            }
            return _noms.IndexOf(layerName);
        }

        public static int GetMask(params string[] layerNames)
        {
            return layerNames.Aggregate(0, (m, n) => m | 1 << NameToLayer(n));
        }
    }

    public static class Physics
    {
        internal static IEnumerable<Collider> Colliders(int layerMask)
        {
            return Moteur.Objets.Where(go => go.activeInHierarchy && (layerMask & 1 << go.layer) != 0)
                .SelectMany(go => go._composants.OfType<Collider>()).Where(c => c.enabled && !c._detruit).ToList();
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = ~4)
        {
            hitInfo = default;
            hitInfo.distance = float.PositiveInfinity;
            foreach (Collider c in Colliders(layerMask))
            {
                Bounds b = c.bounds;
                float entree = float.NegativeInfinity, sortie = float.PositiveInfinity;
                float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
                float[] min = { b.min.x, b.min.y, b.min.z }, max = { b.max.x, b.max.y, b.max.z };
                for (int i = 0; i < 3; i++)
                {
                    if (d[i] == 0)
                    {
                        if (o[i] < min[i] || o[i] > max[i])
                        {
                            sortie = float.NegativeInfinity;
                        }
                        continue;
                    }
                    float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
                    entree = MathF.Max(entree, MathF.Min(t1, t2));
                    sortie = MathF.Min(sortie, MathF.Max(t1, t2));
                }
                if (entree >= 0 && entree <= sortie && entree <= maxDistance && entree < hitInfo.distance)
                {
                    hitInfo = new RaycastHit { point = ray.GetPoint(entree), distance = entree, collider = c };
                }
            }
            return hitInfo.collider != null;
        }

        public static bool CheckSphere(Vector3 position, float radius, int layerMask)
        {
            return Colliders(layerMask).Any(c =>
            {
                Bounds b = c.bounds;
                Vector3 proche = new Vector3(Math.Clamp(position.x, b.min.x, b.max.x), Math.Clamp(position.y, b.min.y, b.max.y), Math.Clamp(position.z, b.min.z, b.max.z));
                return Vector3.Distance(proche, position) <= radius;
            });
        }
    }

    public class Collider2D : Behaviour
    {
    }

    public class PolygonCollider2D : Collider2D
    {
    }

    public class CircleCollider2D : Collider2D
    {
    }
}
