// Plain stand-in for the Unity engine (UnityEngine) on this machine, which cannot run Unity: box triggers and overlap queries (no dynamics).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum QueryTriggerInteraction { Collide = 2 }

    public abstract class Collider : Component
    {
        public bool isTrigger;

        // World box (min, max), rotation ignored.
        internal abstract (Vector3 min, Vector3 max) Box { get; }

        internal bool IsLive => IsAlive && gameObject.m_inScene && gameObject.activeInHierarchy;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override (Vector3 min, Vector3 max) Box
        {
            get
            {
                Vector3 s = transform.lossyScale, sz = Vector3.Scale(size, s);
                Vector3 c = transform.position + Vector3.Scale(center, s), e = new Vector3(Math.Abs(sz.x), Math.Abs(sz.y), Math.Abs(sz.z)) * 0.5f;
                return (c - e, c + e);
            }
        }
    }

    public static class Physics
    {
        static HashSet<(int, int)> s_pairs = new HashSet<(int, int)>();

        internal static void Clear() => s_pairs = new HashSet<(int, int)>();

        static List<Collider> LiveColliders() => new List<Collider>(Engine.LiveBehaviours<Collider>()).FindAll(c => c.IsLive);

        // A pair that starts to overlap, one side a trigger: OnTriggerEnter(other) to every script on both sides.
        internal static void StepTriggers()
        {
            List<Collider> cols = LiveColliders();
            var boxes = cols.ConvertAll(c => c.Box);
            var now = new HashSet<(int, int)>();
            var entered = new List<(Collider, Collider)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider a = cols[i], b = cols[j];
                    var (p, q) = (boxes[i], boxes[j]);
                    // Any pair with a trigger side counts here, unlike Unity, which also needs a
                    // Rigidbody on at least one of the two and checks the layer collision matrix.
                    if (!a.isTrigger && !b.isTrigger || SameBody(a.transform, b.transform)) continue;
                    if (!(p.min.x < q.max.x && q.min.x < p.max.x && p.min.y < q.max.y && q.min.y < p.max.y && p.min.z < q.max.z && q.min.z < p.max.z)) continue;
                    var key = (Math.Min(a.GetInstanceID(), b.GetInstanceID()), Math.Max(a.GetInstanceID(), b.GetInstanceID()));
                    now.Add(key);
                    if (!s_pairs.Contains(key)) entered.Add((a, b));
                }
            // Pairs that stop overlapping are just dropped: only OnTriggerEnter is sent, unlike
            // Unity, which also sends OnTriggerStay and OnTriggerExit.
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

        // Triggers included.
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask, QueryTriggerInteraction queryTriggerInteraction) =>
            LiveColliders().FindAll(c =>
            {
                var (min, max) = c.Box;
                Vector3 p = new Vector3(Math.Clamp(position.x, min.x, max.x), Math.Clamp(position.y, min.y, max.y), Math.Clamp(position.z, min.z, max.z));
                return (layerMask & (1 << c.gameObject.layer)) != 0 && (p - position).sqrMagnitude <= radius * radius;
            }).ToArray();
    }
}
