// Stand-in for Unity's Physics: bodies, collision filters, colliders and the queries over them.
using System;
using System.Collections.Generic;
using Unity.Collections;
using Unity.Entities;
using Unity.Mathematics;
using Unity.Transforms;

namespace Unity.Physics
{
    public struct PhysicsVelocity : IComponentData
    {
        public float3 Linear;
    }

    public struct PhysicsMass : IComponentData
    {
        public float InverseMass;
        public float3 InverseInertia;
    }

    public struct CollisionFilter
    {
        public uint BelongsTo;
        public uint CollidesWith;
        public int GroupIndex;

        public static bool IsCollisionEnabled(CollisionFilter a, CollisionFilter b) =>
            a.GroupIndex != 0 && a.GroupIndex == b.GroupIndex ? a.GroupIndex > 0
                : (a.BelongsTo & b.CollidesWith) != 0 && (b.BelongsTo & a.CollidesWith) != 0;
    }

    public enum ColliderType { Sphere, Box }

    // A sphere around the body's position or a box aligned to the axes; sizes are scaled by LocalTransform.Scale.
    public struct Collider
    {
        public ColliderType Type;
        public float Radius;
        public float3 HalfExtents;
        public CollisionFilter Filter;

        /// <summary>
        /// Unity Physics builds a sphere from a geometry with its own center offset, and a box with
        /// a center and an orientation. Here neither exists, so every shape sits on the body's
        /// position.
        /// </summary>
        public static Collider CreateSphere(float radius, CollisionFilter filter) =>
            new Collider { Type = ColliderType.Sphere, Radius = radius, Filter = filter };

        public static Collider CreateBox(float3 halfExtents, CollisionFilter filter) =>
            new Collider { Type = ColliderType.Box, HalfExtents = halfExtents, Filter = filter };
    }

    public struct PhysicsCollider : IComponentData
    {
        public Collider Value;
    }

    public struct RaycastInput
    {
        public float3 Start;
        public float3 End;
        public CollisionFilter Filter;
    }

    public struct RaycastHit
    {
        public Entity Entity;
        public float3 Position;
    }

    public struct DistanceHit
    {
        public Entity Entity;
    }

    public enum QueryInteraction { Default }

    // Queries read the world's entities at call time.
    public struct PhysicsWorldSingleton : IComponentData
    {
        /// <summary>
        /// Unlike Unity Physics, whose queries run against the collision world built at the physics
        /// step, entities moved, spawned or given new colliders after that step are already seen
        /// here.
        /// </summary>
        internal EntityManager EntityManager;

        public bool CastRay(RaycastInput input, out RaycastHit closestHit)
        {
            closestHit = default;
            float best = float.MaxValue;
            float3 d = input.End - input.Start;
            foreach (var (entity, center, collider) in Bodies(input.Filter))
            {
                float t0 = 0f, t1 = 1f;
                bool hit;
                if (collider.Type == ColliderType.Box)
                {
                    float3 lo = center - collider.HalfExtents, hi = center + collider.HalfExtents;
                    hit = Slab(input.Start.x, d.x, lo.x, hi.x, ref t0, ref t1) && Slab(input.Start.y, d.y, lo.y, hi.y, ref t0, ref t1)
                        && Slab(input.Start.z, d.z, lo.z, hi.z, ref t0, ref t1);
                }
                else
                {
                    float3 m = input.Start - center;
                    float a = Dot(d, d), b = Dot(m, d), c = Dot(m, m) - collider.Radius * collider.Radius, disc = b * b - a * c;
                    hit = c <= 0f;
                    if (!hit && b < 0f && disc >= 0f)
                    {
                        t0 = (-b - MathF.Sqrt(disc)) / a;
                        hit = t0 <= 1f;
                    }
                }
                if (hit && t0 < best)
                {
                    best = t0;
                    closestHit = new RaycastHit { Entity = entity, Position = input.Start + d * t0 };
                }
            }
            return best <= 1f;
        }

        public bool OverlapSphere(float3 position, float radius, ref NativeList<DistanceHit> outHits, CollisionFilter filter,
            QueryInteraction queryInteraction = QueryInteraction.Default)
        {
            return Overlap(position, position, radius, ref outHits, filter);
        }

        public bool OverlapCapsule(float3 point1, float3 point2, float radius, ref NativeList<DistanceHit> outHits, CollisionFilter filter)
        {
            return Overlap(point1, point2, radius, ref outHits, filter);
        }

        // Bodies within radius of segment a-b.
        bool Overlap(float3 a, float3 b, float radius, ref NativeList<DistanceHit> outHits, CollisionFilter filter)
        {
            bool any = false;
            foreach (var (entity, center, collider) in Bodies(filter))
            {
                // The signed distance is convex along the segment: ternary search for its minimum.
                float lo = 0f, hi = 1f;
                for (int i = 0; i < 40; i++)
                {
                    float m1 = lo + (hi - lo) / 3f, m2 = hi - (hi - lo) / 3f;
                    if (Sdf(a + (b - a) * m1, center, collider) < Sdf(a + (b - a) * m2, center, collider))
                        hi = m2;
                    else
                        lo = m1;
                }
                if (Sdf(a + (b - a) * lo, center, collider) <= radius)
                {
                    outHits.Add(new DistanceHit { Entity = entity });
                    any = true;
                }
            }
            return any;
        }

        IEnumerable<(Entity, float3, Collider)> Bodies(CollisionFilter filter)
        {
            var em = EntityManager;
            foreach (var entity in em.AllEntities(false))
            {
                if (!em.HasComponent<PhysicsCollider>(entity) || !em.HasComponent<LocalTransform>(entity))
                    continue;
                var collider = em.GetComponentData<PhysicsCollider>(entity).Value;
                if (!CollisionFilter.IsCollisionEnabled(collider.Filter, filter))
                    continue;
                // Only Position and Scale are read, never Rotation. In Unity Physics, a box
                // collider turns with its body.
                var transform = em.GetComponentData<LocalTransform>(entity);
                collider.Radius *= transform.Scale;
                collider.HalfExtents *= transform.Scale;
                yield return (entity, transform.Position, collider);
            }
        }

        static float Sdf(float3 p, float3 center, Collider collider)
        {
            if (collider.Type == ColliderType.Sphere)
                return math.distance(p, center) - collider.Radius;
            float x = MathF.Abs(p.x - center.x) - collider.HalfExtents.x;
            float y = MathF.Abs(p.y - center.y) - collider.HalfExtents.y;
            float z = MathF.Abs(p.z - center.z) - collider.HalfExtents.z;
            float ox = MathF.Max(x, 0f), oy = MathF.Max(y, 0f), oz = MathF.Max(z, 0f);
            return MathF.Sqrt(ox * ox + oy * oy + oz * oz) + MathF.Min(MathF.Max(x, MathF.Max(y, z)), 0f);
        }

        static bool Slab(float start, float delta, float lo, float hi, ref float t0, ref float t1)
        {
            if (delta == 0f)
                return start >= lo && start <= hi;
            float a = (lo - start) / delta, b = (hi - start) / delta;
            t0 = MathF.Max(t0, MathF.Min(a, b));
            t1 = MathF.Min(t1, MathF.Max(a, b));
            return t0 <= t1;
        }

        static float Dot(float3 a, float3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
    }
}
