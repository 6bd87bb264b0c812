/*
 * Turns soul-spawn RPCs that arrive on the client into soul entities linked to a group. Each
 * update first spawns at most one queued batch. It then matches each request's GroupID against
 * ghost ids to find the group entity, gives that entity a soul buffer if it lacks one, queues a
 * batch and destroys the request. One command buffer, played back at the end, carries the changes,
 * so a batch queued now spawns in a later update.
 */
using System;
using Unity.Burst;
using Unity.Burst.Intrinsics;
using Unity.Collections;
using Unity.Entities;
using Unity.Mathematics;
using Unity.NetCode;
using Unity.Transforms;
using UnityEngine;
using UnityEngine.Scripting;
using Random = UnityEngine.Random;

[BurstCompile]
[WorldSystemFilter(WorldSystemFilterFlags.ClientSimulation)]
public partial class SpawnSoulsClientSystem : SystemBase
{
    /// <summary>
    /// Persistent queue that holds batches between updates; only one batch leaves it per update.
    /// </summary>
    private NativeQueue<SoulSpawnData> _soulsToSpawn =
        new NativeQueue<SoulSpawnData>(Allocator.Persistent);

    /// <summary>
    /// Half-width of the per-axis jitter, so each coordinate moves by a value between -0.5 and 0.5.
    /// </summary>
    private readonly float _spawnPosRandomisation = 0.5f;

    [Preserve]
    protected override void OnCreate()
    {
    }

    [BurstCompile, Preserve]
    protected override void OnUpdate()
    {
        EntityCommandBuffer ecb = new EntityCommandBuffer(Allocator.TempJob);


        if (_soulsToSpawn.Count > 0)
        {
            SoulSpawnData soulSpawnData = _soulsToSpawn.Dequeue();

            for (int j = 0; j < soulSpawnData.AmountOfSoulsToSpawn; j++)
            {
                float3 position = SystemAPI.GetComponent<LocalTransform>(soulSpawnData.SoulGroupToSpawnTo).Position;
                position += new float3(Random.Range(-_spawnPosRandomisation, _spawnPosRandomisation),
                    Random.Range(-_spawnPosRandomisation, _spawnPosRandomisation),
                    Random.Range(-_spawnPosRandomisation, _spawnPosRandomisation));
                // Instantiated at once through EntityManager, so the command-buffer calls below
                // refer to a real entity.
                var soul = EntityManager.Instantiate(
                
                    SystemAPI.GetSingleton<EntitySpawnerPrefabs>()
                        .SoulPrefabEntity

                );

                ecb.SetName(soul, "Soul");
                ecb.SetComponent(soul, new LocalTransform
                {
                    Position = position,
                    Scale = 1,
                    Rotation = quaternion.identity
                });


                ecb.AddComponent(soul,
                    new SoulGroupMember
                    {
                        MyGroup = soulSpawnData.SoulGroupToSpawnTo
                    });

                // The group's buffer already exists here, because the buffer added when the batch
                // was queued was played back in an earlier update.
                ecb.AppendToBuffer(soulSpawnData.SoulGroupToSpawnTo,
                    new SoulBufferElement { Soul = soul });
            }
        }


        foreach (var (receiveRpcRequest, request, reqEntity) in
                 SystemAPI.Query<RefRO<ReceiveRpcCommandRequest>, RefRO<SpawnSoulsRequestRPC>>()
                     .WithEntityAccess())
        {
            foreach (var (ghost, groupInQuestion) in SystemAPI.Query<RefRO<GhostInstance>>().WithEntityAccess())
            {
                if (ghost.ValueRO.ghostId == request.ValueRO.GroupID)
                {
                    if (!EntityManager.HasBuffer<SoulBufferElement>(groupInQuestion))
                    {
                        ecb.AddBuffer<SoulBufferElement>(groupInQuestion);
                    }

                    _soulsToSpawn.Enqueue(new SoulSpawnData
                    {
                        SoulGroupToSpawnTo = groupInQuestion,
                        AmountOfSoulsToSpawn = request.ValueRO.Amount
                    });


                    // A request is destroyed only when a ghost matches it; an unmatched request
                    // stays and is retried next update.
                    ecb.DestroyEntity(reqEntity);
                }
            }
        }

        ecb.Playback(EntityManager);
        ecb.Dispose();
    }

    struct SoulSpawnData
    {
        public Entity SoulGroupToSpawnTo;
        public int AmountOfSoulsToSpawn;
    }
}
