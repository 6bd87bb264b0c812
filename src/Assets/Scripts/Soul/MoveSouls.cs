/*
 * Steers client-side souls each fixed step. Positions of all tagged groups and all souls are first
 * copied into hash maps on the main thread. A parallel job then turns each soul's facing toward
 * its group's position, pushes it away from its group-mates and sets its linear velocity. The maps
 * and the buffer lookup are only read inside the job. The system waits for the job before playing
 * back the command buffer and freeing the temporary containers.
 */
using Unity.Entities;
using Unity.Transforms;
using UnityEngine;
using Unity.Mathematics;
using Unity.Burst;
using Unity.Physics;
using Unity.Collections;
using static Unity.Mathematics.math;

[UpdateInGroup(typeof(FixedStepSimulationSystemGroup))]
[RequireMatchingQueriesForUpdate]
[WorldSystemFilter(WorldSystemFilterFlags.ClientSimulation)]

public partial class MoveSouls : SystemBase
{
    BufferLookup<SoulBufferElement> _lookup;
    protected override void OnCreate()
    {
        RequireForUpdate<Soul>();
        _lookup = GetBufferLookup<SoulBufferElement>(true);
    }
    [BurstCompile]protected override void OnUpdate()
    {
        NativeArray<Entity> groupEntities = SystemAPI.QueryBuilder().WithAll<SoulGroupTag>().Build().ToEntityArray(Allocator.TempJob);
        NativeHashMap<Entity, float3> groupPositions = new NativeHashMap<Entity, float3>(groupEntities.Length, Allocator.TempJob);
        foreach (var item in groupEntities)
        {
            // Positions are copied up front so the job can look up any group's position by entity.
            groupPositions.Add(item, SystemAPI.GetComponentRO<Unity.Transforms.LocalTransform>(item).ValueRO.Position);
        }

        NativeArray<Entity> soulEntities = SystemAPI.QueryBuilder().WithAll<Soul>().Build().ToEntityArray(Allocator.TempJob);
        NativeHashMap<Entity, float3> soulPositions = new NativeHashMap<Entity, float3>(soulEntities.Length, Allocator.TempJob);
        foreach (var item in soulEntities)
        {
            soulPositions.Add(item, SystemAPI.GetComponentRO<Unity.Transforms.LocalTransform>(item).ValueRO.Position);
        }
        // The lookup is refreshed every update before scheduling so the job reads current buffers.
        _lookup.Update(this);
        EntityCommandBuffer ecb = new EntityCommandBuffer(Allocator.TempJob);
        Dependency = new MoveSoulJob
        {
            Ecb = ecb.AsParallelWriter(),
            SoulBufferLookup = _lookup,
            GroupPositions = groupPositions,
            SoulPositions = soulPositions,
            DeltaTime = SystemAPI.Time.DeltaTime
        }.ScheduleParallel(Dependency);
        // The job must finish here because its containers are disposed later in this same update.
        CompleteDependency();
        ecb.Playback(EntityManager);
        ecb.Dispose();
        groupPositions.Dispose();
        soulPositions.Dispose();
        groupEntities.Dispose();
        soulEntities.Dispose();
    }
}

[BurstCompile]
public partial struct MoveSoulJob : IJobEntity
{
    public EntityCommandBuffer.ParallelWriter Ecb;
    [ReadOnly] public NativeHashMap<Entity, float3> GroupPositions;
    [ReadOnly] public NativeHashMap<Entity, float3> SoulPositions;
    [ReadOnly] public BufferLookup<SoulBufferElement> SoulBufferLookup;
    [ReadOnly] public float DeltaTime;

    [BurstCompile]
    public void Execute([ChunkIndexInQuery] int index, in LocalTransform transform, in Soul soul, in SoulGroupMember soulGroupMember, ref SoulFacingDirection facingComponent, ref PhysicsVelocity physicsVelocity, in Entity entity)
    {
        float3 SeperationDirection = float3.zero;
        Entity groupEntity = soulGroupMember.MyGroup;
        // MyGroup must be an entity with SoulGroupTag, since only those are in the map.
        float3 groupPosition = GroupPositions[groupEntity];

        // Turns at most 0.085 radians per step toward the group; normalizesafe returns zero when
        // the soul sits exactly on the group position.
        facingComponent.FacingDirection = Vector3.RotateTowards(facingComponent.FacingDirection, normalizesafe(groupPosition - transform.Position), 0.085f, 1000);

        SoulBufferLookup.TryGetBuffer(groupEntity, out DynamicBuffer<SoulBufferElement> souls);
        foreach (var item in souls)
        {
            // Skips itself and any mate at the exact same position, where normalize and the
            // division by Distance would break.
            if (item.Soul != entity && !SoulPositions[item.Soul].Equals(transform.Position))
            {
                float3 otherPosition = SoulPositions[item.Soul];

                float3 SoulToSoul = normalize(otherPosition - transform.Position);
                float Distance = distance(transform.Position, otherPosition);

                // The negative max angle turns the facing away from the mate, and the turn shrinks
                // with more mates and more distance: 10 mates at distance 3 gives -0.0007 radians.
                facingComponent.FacingDirection = Vector3.RotateTowards(facingComponent.FacingDirection,SoulToSoul,-(0.007f / souls.Length)/(Distance / 3), 1000);

                // The push grows as mates get closer: SeparationForce 2 at distance 4 adds 0.5
                // along the away direction.
                SeperationDirection -= (SoulToSoul * (soul.SeparationForce / Distance));
            }
        }
        // Speed scales with distance from the group, so at 45 units it doubles and at 0 it is the
        // base Speed; separation is added without that scaling.
        physicsVelocity.Linear = SeperationDirection + facingComponent.FacingDirection * soul.Speed * (1 + distance(transform.Position, groupPosition) / 45);
    }
}
