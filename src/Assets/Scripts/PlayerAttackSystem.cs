/*
 * Turns a pending attack flag on the locally owned player into a capsule overlap just ahead of it
 * and a set of queued requests. Each attack queues one slash-effect RPC. For each hit entity other
 * than the attacker, it queues a soul-spill RPC when that entity's soul group has souls, a
 * knockback RPC and a local hit effect. All entity creation goes through one command buffer that
 * is played back after the query loop. The flag is then cleared and the attack time stored.
 */
using Unity.Entities;
using Unity.Mathematics;
using UnityEngine;
using Unity.NetCode;
using Unity.Burst;
using Unity.Transforms;
using Unity.Physics;
using Unity.Collections;

//Defines all the systems that only operate on the client/ own instance of the game and let
//the server get the most up to date info
[BurstCompile]
[WorldSystemFilter(WorldSystemFilterFlags.ClientSimulation)]
internal partial struct PlayerAttackSystem : ISystem
{
    public void OnCreate(ref SystemState state)
    {
        //Only the local inputs
        state.RequireForUpdate<ClientPlayerInput>();
    }

    [BurstCompile]
    public void OnUpdate(ref SystemState state)
    {
        // Entities cannot be created while the query is being iterated, so creation is deferred
        // into this buffer.
        var ecb = new EntityCommandBuffer(Allocator.Temp);
        foreach (var (input, localTransform, playerEntity) in SystemAPI.Query<RefRW<ClientPlayerInput>, RefRO<LocalTransform>>().WithAll<GhostOwnerIsLocal>().WithEntityAccess())
        {
            if (input.ValueRO.IsAttacking)
            {
                var forward = localTransform.ValueRO.Forward();
                // The capsule sits one unit in front and spans one unit to each side. At the
                // origin facing +Z, its ends are (1,0,1) and (-1,0,1), with a radius of 2.
                var capsuleStart = localTransform.ValueRO.Position + forward + localTransform.ValueRO.Right();
                var capsuleEnd = localTransform.ValueRO.Position + forward - localTransform.ValueRO.Right();
                var hits = new NativeList<DistanceHit>(Allocator.Temp);
                var physicsWorld = SystemAPI.GetSingleton<PhysicsWorldSingleton>();
                // Only bodies whose BelongsTo includes bit 0 can be returned, which is the player
                // layer according to the comment below.
                physicsWorld.OverlapCapsule(capsuleStart, capsuleEnd, 2f, ref hits, new CollisionFilter()
                {
                    BelongsTo = uint.MaxValue,
                    CollidesWith = 1u, // The players are put on collider layer 1
                    GroupIndex = 0,
                });

                // The slash effect is requested even when nothing is hit.
                var spawnVFXEntity = ecb.CreateEntity();
                ecb.AddComponent<SpawnVFXRequest>(spawnVFXEntity, new SpawnVFXRequest
                {
                    Effect = RRVFX.ScytheSlash,
                    Location = localTransform.ValueRO.Position,
                    Rotation = localTransform.ValueRO.Rotation,
                });
                // Tagging the entity with SendRpcCommandRequest makes NetCode send its RPC
                // component and then consume the entity.
                ecb.AddComponent<SendRpcCommandRequest>(spawnVFXEntity);


                foreach (var hit in hits)
                {
                    // The attacker's own collider lies inside the capsule, so it must be skipped.
                    if (hit.Entity == playerEntity)
                    {
                        continue;
                    }
                    //Add the soul spill thing that creates orphan souls to the players
                    //Get the hit players Soulgroup entity
                    Entity hitPlayerSouls = SystemAPI.GetComponent<PlayerSoulGroup>(hit.Entity).MySoulGroup;
                    var souls = SystemAPI.GetBuffer<SoulBufferElement>(hitPlayerSouls);
                    // An empty soul group sends no spill request, but the knockback below still
                    // applies.
                    if (!souls.IsEmpty)
                    {
                        //spill souls from this players soul group :O
                        var soulsEntity = ecb.CreateEntity();
                        ecb.AddComponent<OrphanSoulsRequestRPC>(soulsEntity, new OrphanSoulsRequestRPC
                        {
                            GroupID = SystemAPI.GetComponent<GhostInstance>(hitPlayerSouls).ghostId,
                            Amount = math.min(SystemAPI.GetBuffer<SoulBufferElement>(hitPlayerSouls).Length, 3),
                            Position = SystemAPI.GetComponent<LocalTransform>(hitPlayerSouls).Position//the entitys position
                        });
                        ecb.AddComponent<SendRpcCommandRequest>(soulsEntity);
                    }


                    //Knockback
                    var knockBackEntity = ecb.CreateEntity();
                    // This points from the attacker to the victim. normalizesafe yields zero
                    // instead of NaN when both positions coincide.
                    var hitToAttackDirection = math.normalizesafe(SystemAPI.GetComponent<LocalTransform>(hit.Entity).Position - localTransform.ValueRO.Position);
                    ecb.AddComponent<ApplyKnockbackToPlayerRequestRPC>(knockBackEntity, new ApplyKnockbackToPlayerRequestRPC
                    {
                        PlayerGhostID = SystemAPI.GetComponent<GhostInstance>(hit.Entity).ghostId,
                        KnockbackDirection = hitToAttackDirection,
                        Strength = 22f
                    });
                    ecb.AddComponent<SendRpcCommandRequest>(knockBackEntity);


                    //Hit impact effect on victim
                    var vfxEntity = ecb.Instantiate(SystemAPI.GetSingleton<VFXPrefabs>().HitVFXPrefabEntity);
                    // This places the spawned hit effect at the victim, with no rotation and unit
                    // scale.
                    ecb.SetComponent(vfxEntity, new LocalTransform
                    {
                        Position = SystemAPI.GetComponent<LocalTransform>(hit.Entity).Position,
                        Rotation = quaternion.identity,
                        Scale = 1
                    });


                }

                hits.Dispose();

                // Clearing IsAttacking stops the next update from repeating the same attack.
                input.ValueRW.LastAttackedAt = state.WorldUnmanaged.Time.ElapsedTime;
                input.ValueRW.IsAttacking = false;
            }
        }
        // Playback creates all queued RPC and effect entities at once.
        ecb.Playback(state.EntityManager);
        ecb.Dispose();
    }


}
