// Stand-in for Unity's Transforms: an entity's local transform, its world matrix and their system group.
using Unity.Entities;
using Unity.Mathematics;

namespace Unity.Transforms
{
    /// <summary>
    /// Unity's LocalTransform also has Up, ToMatrix and TransformPoint, among others; this stub
    /// keeps only FromPosition, Forward and Right.
    /// </summary>
    public struct LocalTransform : IComponentData
    {
        public float3 Position;
        public float Scale;
        public quaternion Rotation;

        public static LocalTransform FromPosition(float3 position) =>
            new LocalTransform { Position = position, Scale = 1f, Rotation = quaternion.identity };

        public float3 Forward() => math.mul(Rotation, new float3(0f, 0f, 1f));
        public float3 Right() => math.mul(Rotation, new float3(1f, 0f, 0f));
    }

    /// <summary>
    /// Unity's LocalToWorld also derives Rotation, Forward, Right and Up from the matrix; this stub
    /// exposes only Position.
    /// </summary>
    public struct LocalToWorld : IComponentData
    {
        public float4x4 Value;

        public float3 Position => new float3(Value.c3.x, Value.c3.y, Value.c3.z);
    }

    [UpdateInGroup(typeof(SimulationSystemGroup))]
    public class TransformSystemGroup : ComponentSystemGroup { }
}
