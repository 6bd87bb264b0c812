/*
 * Moves soul group entities on the server each fixed step toward the entity each group targets.
 * OnUpdate first reads every SoulGroupTarget on the main thread into a map of destinations. A
 * parallel job then reads that map and queues new transforms into a command buffer. The job is
 * completed and the buffer played back within the same update, so the moved positions are applied
 * before the update returns and both temporary containers can be freed.
 */
using Unity.Burst;
using Unity.Collections;
using Unity.Entities;
using Unity.Mathematics;
using Unity.NetCode;
using Unity.Transforms;
using UnityEngine;
using Random = UnityEngine.Random;

[WorldSystemFilter(WorldSystemFilterFlags.ServerSimulation)]
[UpdateInGroup(typeof(FixedStepSimulationSystemGroup))]
[BurstCompile]
public partial struct MoveSoulGroups : ISystem
{
    private EntityQuery _query;
    /// <summary>
    /// Lift added to a target's position so groups settle above it; set to 2 in OnCreate.
    /// </summary>
    private float _groupHeightOffset;

    public void OnCreate(ref SystemState state)
    {
        _query = state.EntityManager.CreateEntityQuery(
            typeof(SoulGroupTarget));

        state.RequireForUpdate(_query);
        
        _groupHeightOffset = 2f;
    }

    public void OnDestroy(ref SystemState state)
    {
        _query.Dispose();
    }

    public void OnUpdate(ref SystemState state)
    {
        // The entity array is taken only to size the map's capacity, then disposed.
        var entityArray = _query.ToEntityArray(Allocator.Temp);
        var soulGroupTargetPositions = new NativeHashMap<Entity, float3>(entityArray.Length, Allocator.TempJob);

        entityArray.Dispose();

        foreach ((RefRO<SoulGroupTarget> soulGroupTarget, Entity soulGroupEntity) in 
                 SystemAPI.Query<RefRO<SoulGroupTarget>>().WithEntityAccess())
        {
            Entity targetEntity = soulGroupTarget.ValueRO.MyTarget;

            // A group with no target is mapped to its own position, which gives a zero direction
            // and so no movement.
            if (targetEntity != Entity.Null)
            {
                float3 targetpos = SystemAPI.GetComponent<LocalTransform>(targetEntity).Position;
                targetpos.y += _groupHeightOffset;
                soulGroupTargetPositions.Add(soulGroupEntity, targetpos);
            }
            else
            {
                soulGroupTargetPositions.Add(soulGroupEntity, SystemAPI.GetComponent<LocalTransform>(soulGroupEntity).Position);
            }
        }

        var ecb = new EntityCommandBuffer(Allocator.TempJob);

        state.Dependency = new MoveSoulGroupJob
            {
                Ecb = ecb.AsParallelWriter(),
                SoulGroupTargetPositions = soulGroupTargetPositions
            }
            .ScheduleParallel(state.Dependency);

        state.CompleteDependency();

        ecb.Playback(state.EntityManager);

        ecb.Dispose();
        
        soulGroupTargetPositions.Dispose();
    }
}

[WithAll(typeof(SoulGroupTarget))]
[BurstCompile]
public partial struct MoveSoulGroupJob : IJobEntity
{
    public EntityCommandBuffer.ParallelWriter Ecb;

    [ReadOnly]
    public NativeHashMap<Entity, float3> SoulGroupTargetPositions;

    [BurstCompile]
    public void Execute([ChunkIndexInQuery] int index, in Entity entity, in LocalTransform localTransform)
    {
        if (SoulGroupTargetPositions.ContainsKey(entity))
        {
            float3 position = localTransform.Position;

            float3 targetPosition = SoulGroupTargetPositions[entity];

            // The main pull is 5% of the distance beyond 9 units, along the full 3D direction: at
            // distance 19 the group moves 0.5 toward the target, and within 9 it does not move.
            position +=
                math.normalizesafe(targetPosition - position) * 
                Mathf.Max(math.distance(position, targetPosition) - 9f, 0) * 0.05f;
            // The height correction uses the already-moved position and adds 2% of the remaining
            // distance, scaled by the direction's vertical part.
            position.y += math.normalizesafe(targetPosition - position).y * math.distance(position, targetPosition) * 0.02f;

            // Scale and rotation are reset to 1 and identity on every write, including for groups
            // that did not move.
            Ecb.SetComponent(index, entity, new LocalTransform
            {
                Position = position,
                Scale = 1f,
                Rotation = quaternion.identity
            });
        }
    }
}
