/*
 * Moves meteors on each fixed physics step by overwriting their linear velocity with direction
 * times speed. Any change the physics step makes to that velocity is therefore replaced on the
 * next step. The system runs only while some entity has MeteorData.
 */
using Unity.Burst;
using Unity.Burst.Intrinsics;
using Unity.Collections;
using Unity.Entities;
using Unity.Physics;

/// <summary>
/// This system moves existing meteors by setting their linear velocity from their movement direction and speed.
/// </summary>
[WorldSystemFilter(WorldSystemFilterFlags.ClientSimulation)]
[UpdateInGroup(typeof(FixedStepSimulationSystemGroup))]
[BurstCompile]
public partial class MoveMeteors : SystemBase
{
    [UnityEngine.Scripting.Preserve]
    protected override void OnCreate()
    {
        RequireForUpdate<MeteorData>();
    }

    [BurstCompile]
    [UnityEngine.Scripting.Preserve]
    protected override void OnUpdate()
    {
        var ecb = new EntityCommandBuffer(Allocator.Temp);
        foreach (var (meteorData, physicsVelocity) in 
                 SystemAPI.Query<RefRO<MeteorData>, RefRW<PhysicsVelocity>>())
        {
            // Example: a direction of about (-0.39, -0.92, 0) at speed 2.5 gives roughly (-0.98,
            // -2.3, 0).
            physicsVelocity.ValueRW.Linear = meteorData.ValueRO.MovementDirection * meteorData.ValueRO.MovementSpeed;
        }
        ecb.Playback(EntityManager);
    }
}
