/*
 * Turns the local player's ability input into client-side effects and server requests each input
 * frame. OnUpdate reads the locally owned player's input, ability, transform and velocity, and
 * sends them to UseSixShooter or UsePoisonVial. Both helpers write into one shared command buffer,
 * which is played back once after the loop. The six-shooter raycasts locally, spawns a tracer, and
 * queues knockback and soul-orphaning RPCs for a hit. The poison vial asks the server to spawn a
 * projectile.
 */
using Unity.Burst;
using Unity.Collections;
using Unity.Entities;
using Unity.Mathematics;
using Unity.NetCode;
using Unity.Physics;
using Unity.Transforms;

[WorldSystemFilter(WorldSystemFilterFlags.ClientSimulation)]
[UpdateInGroup(typeof(GhostInputSystemGroup))]
[UpdateAfter(typeof(HandleClientPlayerInput))]
[BurstCompile]
public partial class TriggerPlayerAbilities : SystemBase
{
    private readonly float _sixShooterRange = 100f;
    private readonly float _sixShooterKnockbackStrength = 25f;
    private readonly float _sixShooterKnockbackDecay = .8f;
    private readonly int _sixShooterSoulsOrphaned = 3;

    protected override void OnCreate()
    {
        // The system only updates while at least one ClientPlayerInput exists.
        RequireForUpdate<ClientPlayerInput>();
    }

    [BurstCompile]
    protected override void OnUpdate()
    {
        // Entities are created and instantiated through this buffer because structural changes are
        // not allowed while a SystemAPI query is being iterated.
        var ecb = new EntityCommandBuffer(Allocator.TempJob);

        foreach (var (input, playerTransform, playerPhysicsVelocity, playerData) in
                 SystemAPI.Query<RefRO<ClientPlayerInput>, RefRO<LocalTransform>, RefRO<PhysicsVelocity>, RefRO<PlayerData>>().WithAll<GhostOwnerIsLocal>())
        {
            if (!input.ValueRO.IsUsingAbility)
            {
                break;
            }

            if (playerData.ValueRO.MyAbility == PlayerAbility.SixShooter)
            {
                // Rotating +Z by the camera rotation gives the camera's forward direction. With a
                // normalized rotation this vector has unit length.
                UseSixShooter(playerTransform.ValueRO.Position,
                    math.mul(input.ValueRO.ClientCameraRotation, new float3(0f, 0f, 1f)), ecb);
            }
            else if (playerData.ValueRO.MyAbility == PlayerAbility.PoisonVial)
            {
                UsePoisonVial(playerTransform.ValueRO.Position,
                    math.mul(input.ValueRO.ClientCameraRotation, new float3(0f, 0f, 1f)),
                    playerPhysicsVelocity.ValueRO.Linear, ecb);
            }
        }

        ecb.Playback(EntityManager);
        ecb.Dispose();
    }

    public void UseSixShooter(float3 playerPosition, float3 playerFacingDirection, EntityCommandBuffer ecb)
    {
        // The ray starts one facing vector ahead of the player and ends at the facing vector times
        // the range. With a unit direction it covers 1 to 100 units out, and it only tests
        // colliders in layer bit 0.
        var raycastInput = new RaycastInput
        {
            Start = playerPosition + playerFacingDirection,
            End = playerPosition + playerFacingDirection * _sixShooterRange,
            Filter = new CollisionFilter
            {
                BelongsTo = uint.MaxValue,
                CollidesWith = 1u
            }
        };

        var raycastHit = new RaycastHit();

        var physicsWorldSingleton = SystemAPI.GetSingleton<PhysicsWorldSingleton>();
        var isHit = physicsWorldSingleton.CastRay(raycastInput, out raycastHit);

        // The tracer is spawned at the player's position with identity rotation, whether or not
        // the ray hits.
        var sixShooterTracerVfxEntity = ecb.Instantiate(SystemAPI.GetSingleton<VFXPrefabs>().SixShooterTracerVFXPrefabEntity);
        
        ecb.SetComponent(sixShooterTracerVfxEntity, new LocalTransform
        {
            Position = playerPosition,
            Rotation = quaternion.identity,
            Scale = 1,
        });

        if (isHit)
        {
            Entity entity = raycastHit.Entity;

            // A new entity carrying both the request component and SendRpcCommandRequest is what
            // makes NetCode send that request as an RPC.
            var commandEntity = ecb.CreateEntity();
            ecb.AddComponent(commandEntity, new ApplyKnockbackToPlayerRequestRPC
            {
                PlayerGhostID = SystemAPI.GetComponent<GhostInstance>(entity).ghostId,
                KnockbackDirection = playerFacingDirection,
                Strength = _sixShooterKnockbackStrength
            });
            ecb.AddComponent<SendRpcCommandRequest>(commandEntity);
            
            // Souls are read from the hit player's soul-group entity, not from the player entity
            // itself.
            var entitySoulGroup = SystemAPI.GetComponent<PlayerSoulGroup>(entity).MySoulGroup;
            var entitySouls = SystemAPI.GetBuffer<SoulBufferElement>(entitySoulGroup);

            // An orphan request is only sent when the group holds souls. It always asks for 3,
            // regardless of how many souls are present.
            if (!entitySouls.IsEmpty)
            {
                var request = ecb.CreateEntity();
                ecb.AddComponent(request, new OrphanSoulsRequestRPC
                {
                    Amount = _sixShooterSoulsOrphaned,
                    GroupID = SystemAPI.GetComponent<GhostInstance>(SystemAPI.GetComponent<PlayerSoulGroup>(entity).MySoulGroup).ghostId,
                    Position = SystemAPI.GetComponent<LocalTransform>(entity).Position
                });
                ecb.AddComponent<SendRpcCommandRequest>(request);
            }
        }
    }

    public void UsePoisonVial(float3 playerPosition, float3 playerFacingDirection, float3 playerVelocity,
        EntityCommandBuffer ecb)
    {
        var commandEntity = ecb.CreateEntity();

        // Launch velocity is the facing direction times 14 plus the player's velocity. For
        // example, facing (0,0,1) while moving at (2,0,0) gives (2,0,14).
        ecb.AddComponent(commandEntity, new SpawnGhostProjectileCommandRequest
        {
            Ability = PlayerAbility.PoisonVial,
            VelocityLinear = playerFacingDirection * 14f + playerVelocity,
            VelocityAngular = new float3(0, 0, 0),
            Position = playerPosition,
            Scale = 0.08f
        });

        ecb.AddComponent(commandEntity, new SendRpcCommandRequest());
    }
}
