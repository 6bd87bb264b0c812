/*
 * Keeps forces and collisions from turning entities tagged FreezeRotationTag by clearing their
 * inverse inertia every update, while leaving their mass and linear motion untouched.
 */
using Unity.Burst;
using Unity.Entities;
using Unity.Mathematics;
using Unity.Physics;

[BurstCompile]
public partial struct FreezeRotation : ISystem
{
    [BurstCompile]
    public void OnUpdate(ref SystemState state)
    {
        foreach (var (_, physicsMass) in SystemAPI
                     .Query<RefRO<FreezeRotationTag>, RefRW<Unity.Physics.PhysicsMass>>())
        {
            // Zero inverse inertia acts as infinite inertia, so impulses and torques add no
            // angular velocity.
            physicsMass.ValueRW.InverseInertia = float3.zero;
        }
    }
}
