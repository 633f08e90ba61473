// Plain stand-in for the Unity engine (UnityEngine) on this machine, which cannot run Unity: box triggers and overlap queries (no dynamics).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

    [System.Serializable]
    public struct Bounds
    {
        public Vector3 center, size;

        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }

        public Vector3 extents => size * 0.5f;
        public Vector3 min => center - extents;
        public Vector3 max => center + extents;

        public bool Intersects(Bounds o) =>
            min.x < o.max.x && o.min.x < max.x && min.y < o.max.y && o.min.y < max.y && min.z < o.max.z && o.min.z < max.z;
    }

    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool isTrigger;

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }

        // World box, rotation ignored; a plain collider is a point at its position.
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);

        internal bool IsLive => m_Enabled && IsAlive && gameObject.m_inScene && gameObject.activeInHierarchy;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                Vector3 sz = Vector3.Scale(size, s);
                return new Bounds(transform.position + Vector3.Scale(center, s),
                    new Vector3(Mathf.Abs(sz.x), Mathf.Abs(sz.y), Mathf.Abs(sz.z)));
            }
        }
    }

    public static class Physics
    {
        public const int AllLayers = -1;
        static HashSet<(int, int)> s_pairs = new HashSet<(int, int)>();

        internal static void Clear() => s_pairs = new HashSet<(int, int)>();

        static List<Collider> LiveColliders()
        {
            var list = new List<Collider>();
            foreach (Collider c in Engine.LiveBehaviours<Collider>())
                if (c.IsLive) list.Add(c);
            return list;
        }

        // A pair that starts to overlap, one side a trigger: OnTriggerEnter(other) to every script on both sides.
        internal static void StepTriggers()
        {
            List<Collider> cols = LiveColliders();
            var boxes = new Bounds[cols.Count];
            for (int i = 0; i < cols.Count; i++) boxes[i] = cols[i].bounds;
            var now = new HashSet<(int, int)>();
            var entered = new List<(Collider, Collider)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider a = cols[i], b = cols[j];
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if (!boxes[i].Intersects(boxes[j]) || SameBody(a.transform, b.transform)) continue;
                    var key = a.GetInstanceID() < b.GetInstanceID() ? (a.GetInstanceID(), b.GetInstanceID()) : (b.GetInstanceID(), a.GetInstanceID());
                    now.Add(key);
                    if (!s_pairs.Contains(key)) entered.Add((a, b));
                }
            s_pairs = now;
            foreach (var (a, b) in entered)
            {
                if (!a.IsLive || !b.IsLive) continue;
                SendEnter(a, b);
                if (a.IsLive && b.IsLive) SendEnter(b, a);
            }
        }

        // A collider does not touch its own object, its ancestors or its descendants.
        static bool SameBody(Transform a, Transform b)
        {
            for (Transform t = a; t != null; t = t.m_parent) if (t == b) return true;
            for (Transform t = b; t != null; t = t.m_parent) if (t == a) return true;
            return false;
        }

        static void SendEnter(Collider self, Collider other)
        {
            foreach (Component c in self.gameObject.m_components.ToArray())
                if (c is MonoBehaviour mb && mb.IsAlive) Engine.Send(mb, "OnTriggerEnter", other);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            var hits = new List<Collider>();
            foreach (Collider c in LiveColliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (c.isTrigger && queryTriggerInteraction == QueryTriggerInteraction.Ignore) continue;
                Bounds b = c.bounds;
                Vector3 min = b.min, max = b.max;
                Vector3 p = new Vector3(Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y), Mathf.Clamp(position.z, min.z, max.z));
                if ((p - position).sqrMagnitude <= radius * radius) hits.Add(c);
            }
            return hits.ToArray();
        }
    }
}
