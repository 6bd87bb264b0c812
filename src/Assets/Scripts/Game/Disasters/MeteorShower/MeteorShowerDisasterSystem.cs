/*
 * Turns meteor-shower disaster events into timed meteor spawns on the client. Each update, every
 * meteor-type event is expanded at once into a schedule: seeded random points are raycast onto the
 * ground, and the hits are stored in a persistent map keyed by spawn time. The event entity is
 * then destroyed. Entries that are due are created from the cached prefab, placed along the meteor
 * angle above their impact point, and removed from the map. All structural changes go through one
 * command buffer that is played back at the end of the update.
 */
using Unity.Burst;
using Unity.Burst.Intrinsics;
using Unity.Collections;
using Unity.Entities;
using Unity.Mathematics;
using Unity.Physics;
using Unity.Transforms;

[WorldSystemFilter(WorldSystemFilterFlags.ClientSimulation)]
[BurstCompile]
public partial class MeteorShowerDisasterSystem : SystemBase
{
    [UnityEngine.Scripting.Preserve]
    protected override void OnCreate()
    {
        RequireForUpdate<DisasterPrefabs>();
    }

    [BurstCompile]
    [UnityEngine.Scripting.Preserve]
    protected override void OnUpdate()
    {
        var ecb = new EntityCommandBuffer(Allocator.TempJob);
        
        // The prefab is looked up once and cached. OnCreate's RequireForUpdate ensures the
        // DisasterPrefabs singleton exists by the time this runs.
        if (_meteorPrefab == Entity.Null)
        {
            var disasterPrefabs = SystemAPI.GetSingleton<DisasterPrefabs>();
            _meteorPrefab = disasterPrefabs.MeteorPrefabEntity;
        }

        foreach (var (disasterData, eventSeed, entity) in SystemAPI
                     .Query<RefRO<DisasterData>, RefRO<EventSeed>>()
                     .WithEntityAccess())
        {
            // Events of other disaster types are skipped and left untouched here.
            if (disasterData.ValueRO.MyDisasterType != DisasterType.MeteorShower) continue;
            
            var random = new Random();
            // Seeding from the event means the same seed always produces the same spawn times and
            // positions.
            random.InitState(eventSeed.ValueRO.Seed);

            var endMeteorGenerationSpawningTime = SystemAPI.Time.ElapsedTime + disasterData.ValueRO.TimeLastsForSeconds;
            var nextMeteorGenerationSpawningTime = SystemAPI.Time.ElapsedTime + _firstMeteorDelaySeconds;

            // Example: for a 10 s event starting at elapsed time 0, the first meteor comes at 6 s
            // and gaps of 1 to 1.5 s give roughly 6, 7.2, 8.5 and 9.8. If the duration is under 6
            // s, nothing is scheduled.
            while (nextMeteorGenerationSpawningTime <= endMeteorGenerationSpawningTime)
            {
                // The bounds give x in -48..48 and z in -39..39. Y is overwritten, so every ray
                // runs from height 15 down to -15.
                var randomSpawnPosition = random.NextFloat3(_impactBounds.Min, _impactBounds.Max);
                randomSpawnPosition.y = 15;
                
                var raycastInput = new RaycastInput
                {
                    Start = randomSpawnPosition,
                    End = randomSpawnPosition + new float3(0, -30, 0),
                    Filter = new CollisionFilter()
                    {
                        BelongsTo = uint.MaxValue,
                        CollidesWith = 4u
                    }
                };

                var hit = new RaycastHit();
                var collisionWorld = SystemAPI.GetSingleton<PhysicsWorldSingleton>();
                var hitSuccessful = collisionWorld.CastRay(raycastInput, out hit);
                
                // A ray that misses drops that meteor, but the schedule time still advances.
                if (hitSuccessful)
                    _upcomingMeteorSpawns.Add(nextMeteorGenerationSpawningTime, hit.Position);
                
                nextMeteorGenerationSpawningTime += random.NextDouble(_minTimeBetweenMeteorsSeconds, _maxTimeBetweenMeteorsSeconds); 
            }
            
            // Destroying the event guarantees it is expanded exactly once.
            ecb.DestroyEntity(entity);
        }
        
        // Due keys are collected and removed after the loop because the map cannot be changed
        // while it is being enumerated.
        var meteorSpawnPositionKeysToRemove = new NativeList<double>(Allocator.Temp);
        foreach(var meteorSpawn in _upcomingMeteorSpawns)
        {
            // Several entries can become due in the same update.
            if (SystemAPI.Time.ElapsedTime >= meteorSpawn.Key)
            {
                var meteor = ecb.Instantiate(_meteorPrefab);
                
                ecb.AddComponent<MeteorData>(meteor, new MeteorData
                {
                    MovementDirection = -_meteorAngle,
                    MovementSpeed = _meteorSpeed,
                    KnockbackStrength = _impactKnockbackStrength,
                    ImpactRadius = _impactRadius,
                    SoulsOrphanedOnImpact = default
                });
                
                // Example: the angle is about (0.39, 0.92, 0), so the meteor starts about 9.8 to
                // the side of and 23 above its impact point. Moving along the negated angle at
                // speed 2.5, it takes 10 s to arrive.
                var initialPosition = meteorSpawn.Value + _meteorAngle * _spawnDistance; 
                // SetComponent requires the prefab to already have a LocalTransform.
                ecb.SetComponent(meteor, new LocalTransform
                {
                    Position = initialPosition,
                    Scale = 1,
                    Rotation = quaternion.identity
                });
                
                meteorSpawnPositionKeysToRemove.Add(meteorSpawn.Key);
            }
        }
        
        foreach (var meteorSpawnTime in meteorSpawnPositionKeysToRemove)
        {
            _upcomingMeteorSpawns.Remove(meteorSpawnTime);
        }
        
        meteorSpawnPositionKeysToRemove.Dispose();
        
        ecb.Playback(EntityManager);
        ecb.Dispose();
    }

    private Entity _meteorPrefab = Entity.Null;
    /// <summary>
    /// This map persists across updates and maps each scheduled spawn time to its ground hit
    /// position.
    /// </summary>
    private NativeHashMap<double, float3> _upcomingMeteorSpawns = new NativeHashMap<double, float3>(500, Allocator.Persistent);
        
    private readonly float3 _meteorAngle = math.normalize(new float3(15, 35, 0));
    private readonly float _meteorSpeed = 2.5f;
        
    private readonly double _firstMeteorDelaySeconds = 6;
    private readonly double _minTimeBetweenMeteorsSeconds = 1;
    private readonly double _maxTimeBetweenMeteorsSeconds = 1.5f;
    
    private readonly float _spawnDistance = 25;
    private readonly float _impactRadius = 10;
    private readonly float _impactKnockbackStrength = 55;
    
    private readonly AABB _impactBounds = new AABB
    {
        Center = float3.zero, 
        Extents = new  float3(48, 15, 39)
    };
}
