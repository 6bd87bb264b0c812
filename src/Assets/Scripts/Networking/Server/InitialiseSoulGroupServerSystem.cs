/*
 * Turns pending soul-group initialisations into client spawn requests and timed destruction, and
 * turns spawner entities into new soul groups. Both loops record into one command buffer that is
 * applied at the end of the update. A group created from a spawner is therefore only handled by
 * the first loop on a later update.
 */
using Unity.Burst;
using Unity.Entities;
using Unity.Mathematics;
using Unity.NetCode;
using Unity.Transforms;
using UnityEngine;

/// <summary>
/// Server system that processes entities with SoulGroupInitialise.
/// For soul groups it sends an RPC to clients to spawn the souls and schedules their destruction;
/// for spawners it instantiates a soul group prefab at the spawner's position.
/// </summary>
[BurstCompile]
[WorldSystemFilter(WorldSystemFilterFlags.ServerSimulation)]
public partial class InitialiseSoulGroupServerSystem : SystemBase
{
    [BurstCompile]
    protected override void OnCreate()
    {
        RequireForUpdate<SoulGroupInitialise>();
    }

    [BurstCompile]
    protected override void OnUpdate()
    {
        // Structural changes can't be made while iterating queries, so they are recorded here and
        // applied after both loops.
        var ecb = new EntityCommandBuffer(Unity.Collections.Allocator.Temp);

        foreach (var (soulGroupInit, localTransform, entity) in SystemAPI.Query<RefRO<SoulGroupInitialise>, RefRO<LocalTransform>>().WithAll<SoulGroupTag>().WithEntityAccess())
        {
            var rpcEntity = ecb.CreateEntity();
            // The group entity must have a GhostInstance, whose ghost id identifies the group to
            // clients.
            ecb.AddComponent(rpcEntity, new SpawnSoulsRequestRPC
            {
                GroupID = SystemAPI.GetComponent<GhostInstance>(entity).ghostId,
                Amount = soulGroupInit.ValueRO.SoulAmount,
                Position = localTransform.ValueRO.Position
            });
            ecb.AddComponent(rpcEntity, new SendRpcCommandRequest());

            Debug.Log(soulGroupInit.ValueRO.TimeLastsForSeconds);
            // A lifetime of zero means the group is never scheduled for destruction; for example,
            // ElapsedTime 10 with lifetime 5 gives TimeToDestroyAt 15.
            if (soulGroupInit.ValueRO.TimeLastsForSeconds != 0)
            {
                ecb.AddComponent(entity, new DestroySoulGroup { TimeToDestroyAt = SystemAPI.Time.ElapsedTime + soulGroupInit.ValueRO.TimeLastsForSeconds });
            }

            ecb.RemoveComponent<SoulGroupInitialise>(entity);
        }

        // Entities without SoulGroupTag are treated as spawners.
        foreach (var (soulGroupInit, entity) in SystemAPI.Query<RefRO<SoulGroupInitialise>>().WithNone<SoulGroupTag>().WithEntityAccess())
        {
            var localToWorld = SystemAPI.GetComponent<LocalToWorld>(entity);
            float3 pos = localToWorld.Position;
            var soulGroupEntity = ecb.Instantiate(SystemAPI.GetSingleton<EntitySpawnerPrefabs>().SoulGroupPrefabEntity);
            ecb.SetComponent(soulGroupEntity, new LocalTransform
            {
                Position = pos,
                Scale = 1f,
                Rotation = quaternion.identity
            });
            // Carries the amount and lifetime to the new group so the first loop later sends its
            // request.
            ecb.AddComponent(soulGroupEntity, new SoulGroupInitialise { SoulAmount = soulGroupInit.ValueRO.SoulAmount, TimeLastsForSeconds = soulGroupInit.ValueRO.TimeLastsForSeconds });
            ecb.RemoveComponent<SoulGroupInitialise>(entity);
        }

        ecb.Playback(EntityManager);
        ecb.Dispose();
    }
}
