// Stands in for UnityEngine.Physics, Collider, SphereCollider, BoxCollider, CapsuleCollider, Ray,
// RaycastHit, LayerMask and QueryTriggerInteraction (Unity engine physics module). Queries run over
// the enabled colliders of active GameObjects, by sphere tracing each collider's distance function;
// where no collider exists they answer no hit. No bodies are simulated; each physics step a trigger
// collider and another collider that start or stop overlapping (the other's centre within its
// reach of the trigger, or the other way) get OnTriggerEnter / OnTriggerExit on both objects.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum QueryTriggerInteraction { UseGlobal = 0, Ignore = 1, Collide = 2 }

    public struct Ray
    {
        Vector3 m_Origin, m_Direction;
        public Ray(Vector3 origin, Vector3 direction) { m_Origin = origin; m_Direction = direction.normalized; }
        public Vector3 origin { get => m_Origin; set => m_Origin = value; }
        public Vector3 direction { get => m_Direction; set => m_Direction = value.normalized; }
        public Vector3 GetPoint(float distance) => m_Origin + m_Direction * distance;
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;
    }

    public struct LayerMask
    {
        // Unity's built-in layers; a project layer asked for by name gets a free user layer (31 down).
        static readonly Dictionary<string, int> s_Layers = new Dictionary<string, int>
        { { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 } };
        static int s_NextUserLayer = 31;

        public int value { get; set; }
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int intVal) => new LayerMask { value = intVal };

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            if (!s_Layers.TryGetValue(layerName, out int layer)) s_Layers[layerName] = layer = s_NextUserLayer--;
            return layer;
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        // Signed distance from a world point to the collider's surface (negative inside).
        internal virtual float Distance(Vector3 p) => float.PositiveInfinity;
        // The world centre and how far the collider reaches from it at least.
        internal virtual Vector3 Centre => transform.position;
        internal virtual float Reach => 0f;
        internal bool Live => enabled && !m_Destroyed && gameObject.activeInHierarchy;
        internal bool Overlaps(Collider other) => Distance(other.Centre) <= other.Reach || other.Distance(Centre) <= Reach;

        internal static float MaxScale(Transform t) { var s = t.lossyScale; return Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))); }
        internal static float MinScale(Transform t) { var s = t.lossyScale; return Mathf.Min(Mathf.Abs(s.x), Mathf.Min(Mathf.Abs(s.y), Mathf.Abs(s.z))); }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        internal override float Distance(Vector3 p) => (p - transform.TransformPoint(center)).magnitude - radius * MaxScale(transform);
        internal override Vector3 Centre => transform.TransformPoint(center);
        internal override float Reach => radius * MinScale(transform);
    }

    public class BoxCollider : Collider
    {
        // Serialized as Unity names them, so a prefab description's "values" can size the box.
        [SerializeField] Vector3 m_Center;
        [SerializeField] Vector3 m_Size = Vector3.one;
        public Vector3 center { get => m_Center; set => m_Center = value; }
        public Vector3 size { get => m_Size; set => m_Size = value; }
        internal override Vector3 Centre => transform.TransformPoint(center);
        internal override float Reach => Mathf.Min(size.x, Mathf.Min(size.y, size.z)) / 2f * MinScale(transform);
        internal override float Distance(Vector3 p)
        {
            Vector3 l = transform.InverseTransformPoint(p) - center;
            var q = new Vector3(Mathf.Abs(l.x) - size.x / 2f, Mathf.Abs(l.y) - size.y / 2f, Mathf.Abs(l.z) - size.z / 2f);
            float outside = Vector3.Max(q, Vector3.zero).magnitude;
            float inside = Mathf.Min(Mathf.Max(q.x, Mathf.Max(q.y, q.z)), 0f);
            return (outside + inside) * MinScale(transform);
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int direction { get; set; } = 1;   // 0 = X, 1 = Y, 2 = Z
        internal override Vector3 Centre => transform.TransformPoint(center);
        internal override float Reach => radius * MinScale(transform);
        internal override float Distance(Vector3 p)
        {
            Vector3 l = transform.InverseTransformPoint(p) - center;
            float half = Mathf.Max(height / 2f - radius, 0f);
            Vector3 axis = direction == 0 ? Vector3.right : direction == 2 ? Vector3.forward : Vector3.up;
            float along = Mathf.Clamp(Vector3.Dot(l, axis), -half, half);
            return ((l - axis * along).magnitude - radius) * MinScale(transform);
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;
        public static bool queriesHitTriggers { get; set; } = true;
        static HashSet<(Collider, Collider)> s_Touching = new HashSet<(Collider, Collider)>();

        // One physics step: trigger enter and exit messages for the pairs that started or stopped overlapping.
        internal static void Step()
        {
            var live = new List<Collider>();
            foreach (var c in EngineLoop.s_Components) if (c is Collider col && col.Live) live.Add(col);
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                    if ((live[i].isTrigger || live[j].isTrigger) && live[i].gameObject != live[j].gameObject && live[i].Overlaps(live[j]))
                        now.Add((live[i], live[j]));
            foreach (var (a, b) in now) if (!s_Touching.Contains((a, b))) Send("OnTriggerEnter", a, b);
            foreach (var (a, b) in s_Touching) if (!now.Contains((a, b)) && a.Live && b.Live) Send("OnTriggerExit", a, b);
            s_Touching = now;
        }

        static void Send(string message, Collider a, Collider b)
        {
            Lifecycle.SendMessageTo(a.gameObject, message, b);
            Lifecycle.SendMessageTo(b.gameObject, message, a);
        }

        static IEnumerable<Collider> Colliders(int layerMask, QueryTriggerInteraction q)
        {
            bool triggers = q == QueryTriggerInteraction.Collide || (q == QueryTriggerInteraction.UseGlobal && queriesHitTriggers);
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
                if (c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && (triggers || !c.isTrigger))
                    yield return c;
        }

        // Sphere tracing of one collider along a ray; a collider the cast starts in is not reported.
        static bool Cast(Collider c, Vector3 origin, Vector3 dir, float radius, float maxDistance, out RaycastHit hit)
        {
            hit = default;
            float t = 0f;
            if (c.Distance(origin) - radius <= 0f) return false;
            for (int i = 0; i < 256 && t <= maxDistance && t < 1e6f; i++)
            {
                Vector3 p = origin + dir * t;
                float d = c.Distance(p) - radius;
                if (d < 1e-3f)
                {
                    const float e = 1e-3f;
                    var n = new Vector3(c.Distance(p + Vector3.right * e) - c.Distance(p - Vector3.right * e),
                                        c.Distance(p + Vector3.up * e) - c.Distance(p - Vector3.up * e),
                                        c.Distance(p + Vector3.forward * e) - c.Distance(p - Vector3.forward * e)).normalized;
                    hit = new RaycastHit { point = p - n * radius, normal = n, distance = t, collider = c };
                    return true;
                }
                t += d;
            }
            return false;
        }

        static List<RaycastHit> CastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask, QueryTriggerInteraction q)
        {
            var hits = new List<RaycastHit>();
            Vector3 dir = direction.normalized;
            foreach (var c in Colliders(layerMask, q))
                if (Cast(c, origin, dir, radius, maxDistance, out var h)) hits.Add(h);
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits;
        }

        static bool First(List<RaycastHit> hits, out RaycastHit hit)
        {
            hit = hits.Count > 0 ? hits[0] : default;
            return hits.Count > 0;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction) =>
            CastAll(origin, 0f, direction, maxDistance, layerMask, queryTriggerInteraction).Count > 0;
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) =>
            First(CastAll(origin, 0f, direction, maxDistance, layerMask, QueryTriggerInteraction.UseGlobal), out hitInfo);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) =>
            Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction) =>
            First(CastAll(origin, radius, direction, maxDistance, layerMask, queryTriggerInteraction), out hitInfo);

        public static int SphereCastNonAlloc(Vector3 origin, float radius, Vector3 direction, RaycastHit[] results, float maxDistance, int layerMask)
        {
            var hits = CastAll(origin, radius, direction, maxDistance, layerMask, QueryTriggerInteraction.UseGlobal);
            int n = Mathf.Min(hits.Count, results.Length);
            for (int i = 0; i < n; i++) results[i] = hits[i];
            return n;
        }

        public static bool CheckSphere(Vector3 position, float radius, int layerMask)
        {
            foreach (var c in Colliders(layerMask, QueryTriggerInteraction.UseGlobal))
                if (c.Distance(position) <= radius) return true;
            return false;
        }
    }
}
