/*
 * Runs on clients only. It turns each lightning-storm disaster entity into a timed schedule of
 * strike positions, then on each later frame spawns warning and strike effects once their times
 * pass. For each player a strike reaches, it sends knockback and soul-dropping requests as RPCs.
 * The two persistent maps carry the schedule from the frame a disaster is read to the frames its
 * strikes fire. All entity creation and destruction is queued in one command buffer that is played
 * back at the end of the update.
 */
using Unity.Burst;
using Unity.Collections;
using Unity.Entities;
using Unity.Mathematics;
using Unity.NetCode;
using Unity.Physics;
using Unity.Transforms;

// Lightning storm disaster system
[BurstCompile]
[WorldSystemFilter(WorldSystemFilterFlags.ClientSimulation)]
public partial class LightningStormDisasterSystem : SystemBase
{
    public LightningStormDisasterSystem()
    { }
#region Fields

    /// <summary>
    /// The prefab entities are cached here on first update from the VFXPrefabs singleton.
    /// </summary>
    private Entity _lightningStrikeVFXPrefab = Entity.Null;
    private Entity _incomingLightningStrikeVFXPrefab = Entity.Null;
    
	/// <summary>
	/// Keyed by the elapsed time at which an entry becomes due, with the ground hit position as the
	/// value. Entries stay until their time passes and the update removes them.
	/// </summary>
	NativeHashMap<double, float3> _upcomingLightningStrikes = new NativeHashMap<double, float3>(500, Allocator.Persistent);
	NativeHashMap<double, float3> _upcomingIncomingVFX = new NativeHashMap<double, float3>(500, Allocator.Persistent);

	readonly private double _firstStrikeDelaySeconds = 8d;
	readonly private double _minTimeBetweenStrikesSeconds = 0.1;
	readonly private double _maxTimeBetweenStrikesSeconds = 0.4;

	/// <summary>
	/// The delay between a strike's warning effect and its strike, so a warning at 108.0 is
	/// followed by the strike at 109.6.
	/// </summary>
	readonly private double _incomingTime = 1.6;
	readonly private float _strikeRadius = 4f;
	readonly private float _strikeKnockbackStrength = 45f;

	/// <summary>
	/// Strike positions are drawn from -48..48 on X and -39..39 on Z around the origin. The Y range
	/// is replaced before use.
	/// </summary>
	readonly private AABB _strikeBounds = new AABB
	{
		Center = float3.zero,
		Extents = new float3(48, 15, 39)
	};

#endregion

    protected override void OnCreate()
    {
        // Prevents OnUpdate from running until the VFXPrefabs singleton exists, so the
        // GetSingleton call below can find it.
        RequireForUpdate<VFXPrefabs>();
    }

    [BurstCompile]
    protected override void OnUpdate()
    {
        
        var ecb = new EntityCommandBuffer(Allocator.TempJob);
        if(_lightningStrikeVFXPrefab == Entity.Null || _lightningStrikeVFXPrefab == Entity.Null)
        {
            var vfxPrefabs = SystemAPI.GetSingleton<VFXPrefabs>();
            _incomingLightningStrikeVFXPrefab = vfxPrefabs.LightningStrikeIncomingVFXPrefabEntity;
            _lightningStrikeVFXPrefab = vfxPrefabs.LightningStrikeVFXPrefabEntity;
        }

        // Schedule lightning strikes
        foreach((var disasterData, var eventSeed, var entity) in SystemAPI.Query<RefRO<DisasterData>, RefRO<EventSeed>>().WithEntityAccess())
        {
            if(disasterData.ValueRO.MyDisasterType != DisasterType.LightningStorm)
            {
                continue;
            }

            var randomGenerator = new Random();
            // Strike positions and gaps come only from this seed, so the same seed gives the same
            // pattern of positions and intervals.
            randomGenerator.InitState(eventSeed.ValueRO.Seed);

            double endTime = SystemAPI.Time.ElapsedTime + disasterData.ValueRO.TimeLastsForSeconds;
            // Scheduling starts 8 seconds after now. With a 10 second storm at time 100,
            // candidates fall from 108 to 110, with 0.1 to 0.4 s gaps, giving about 5 to 20
            // strikes.
            double currentTime = SystemAPI.Time.ElapsedTime + _firstStrikeDelaySeconds;

            while(currentTime <= endTime)
            {
                float3 worldPosition = randomGenerator.NextFloat3(_strikeBounds.Min, _strikeBounds.Max);
                // The ray runs from y = 15 down 30 units to y = -15, covering the box's whole
                // vertical extent. Only layer 2 is hit.
                worldPosition.y = 15f; // Start the raycast up high above the world
                var raycastInput = new RaycastInput
                {
                    Start = worldPosition,
                    End = worldPosition + new float3(0, -30, 0),
                    Filter = new CollisionFilter
                    {
                        BelongsTo = ~0u,
                        CollidesWith = 1u << 2, // ground
                        GroupIndex = 0
                    }
                };
                var raycastHit = new RaycastHit();
                var world = SystemAPI.GetSingleton<PhysicsWorldSingleton>();
                // Points whose ray misses the ground are skipped, but time still advances, so the
                // storm leaves a gap there.
                if(world.CastRay(raycastInput, out raycastHit))
                {
                    _upcomingIncomingVFX.Add(currentTime, raycastHit.Position);
                    // Strikes can land up to 1.6 s after the storm's end time, because only
                    // warning times are bounded by endTime.
                    _upcomingLightningStrikes.Add(currentTime + _incomingTime, raycastHit.Position);
                }

                currentTime += randomGenerator.NextDouble(_minTimeBetweenStrikesSeconds, _maxTimeBetweenStrikesSeconds);
            }
            
            // The disaster entity is removed once its schedule is built, so it is never scheduled
            // twice.
            ecb.DestroyEntity(entity);
        }

        // Spawn incoming VFX
        var forRemovalIncomingVFX = new NativeList<double>(Allocator.Temp);
        var forRemovalLightningStrikes = new NativeList<double>(Allocator.Temp);
        // Due keys are collected and removed after both loops rather than while the maps are being
        // enumerated.
        foreach(var upcomingStrike in _upcomingIncomingVFX)
        {
            if(SystemAPI.Time.ElapsedTime >= upcomingStrike.Key)
            {
                var incomingStrikeVFXEntity = ecb.Instantiate(_incomingLightningStrikeVFXPrefab);
                ecb.SetComponent(incomingStrikeVFXEntity, new LocalTransform
                {
                    Position = upcomingStrike.Value,
                    Scale = 1f,
                    Rotation = quaternion.identity
                });
                forRemovalIncomingVFX.Add(upcomingStrike.Key);
            }
        }
        
        // Spawn lightning strikes
        foreach(var upcomingStrike in _upcomingLightningStrikes)
        {
            if(SystemAPI.Time.ElapsedTime >= upcomingStrike.Key)
            {
                var strikeWorldPostion = upcomingStrike.Value;
                var lightningStrikeVFXEntity = ecb.Instantiate(_lightningStrikeVFXPrefab);
                ecb.SetComponent(lightningStrikeVFXEntity, new LocalTransform
                {
                    Position = strikeWorldPostion,
                    Scale = 1f,
                    Rotation = quaternion.identity
                });

                // Every entity found on layer 0 within 4 units must have LocalTransform,
                // GhostInstance and PlayerSoulGroup, because the loop below reads all three.
                var hits = new NativeList<DistanceHit>(Allocator.Temp);

                var world = SystemAPI.GetSingleton<PhysicsWorldSingleton>();
                world.OverlapSphere(
                    strikeWorldPostion,
                    _strikeRadius, 
                    ref hits, 
                    new CollisionFilter
                    {
                        BelongsTo = ~0u,
                        CollidesWith = 1u << 0, // players
                        GroupIndex = 0
                    },
                    QueryInteraction.Default
                );

                foreach (var hitInfo in hits)
                {
                    var requestEntity = ecb.CreateEntity();
                    // The knockback points from the strike centre to the player. A player exactly
                    // at the centre gets a zero direction from normalizesafe.
                    ecb.AddComponent(requestEntity, new ApplyKnockbackToPlayerRequestRPC()
                    {
                        KnockbackDirection = math.normalizesafe(SystemAPI.GetComponent<LocalTransform>(hitInfo.Entity).Position - strikeWorldPostion),
                        Strength = _strikeKnockbackStrength,
                        PlayerGhostID = SystemAPI.GetComponent<GhostInstance>(hitInfo.Entity).ghostId
                    });
                    ecb.AddComponent<SendRpcCommandRequest>(requestEntity);

                    // If the player has any souls, drop up to 2 of them
                    if(SystemAPI.HasBuffer<SoulBufferElement>(SystemAPI.GetComponent<PlayerSoulGroup>(hitInfo.Entity).MySoulGroup))
                    {
                        var soulBuffer = SystemAPI.GetBuffer<SoulBufferElement>(SystemAPI.GetComponent<PlayerSoulGroup>(hitInfo.Entity).MySoulGroup);
                        if(soulBuffer.Length > 0)
                        {
                            // ungroup some souls
                            requestEntity = ecb.CreateEntity();
                            // Asks for min(count, 2) souls to be dropped at the strike point. For
                            // example, 5 souls gives 2 and 1 soul gives 1.
                            ecb.AddComponent(requestEntity, new OrphanSoulsRequestRPC 
                            { 
                                GroupID = SystemAPI.GetComponent<GhostInstance>(
                                              SystemAPI.GetComponent<PlayerSoulGroup>(hitInfo.Entity).MySoulGroup).ghostId, 
                                Amount =  math.min(soulBuffer.Length, 2), 
                                Position = strikeWorldPostion 
                            });
                            ecb.AddComponent<SendRpcCommandRequest>(requestEntity);
                        }
                    }
                }
                
                hits.Dispose();
                forRemovalLightningStrikes.Add(upcomingStrike.Key);
            }
        }
        
        foreach(var time in forRemovalIncomingVFX)
        {
            _upcomingIncomingVFX.Remove(time);
        }
        
        foreach(var time in forRemovalLightningStrikes)
        {
            _upcomingLightningStrikes.Remove(time);
        }
        
        forRemovalIncomingVFX.Dispose();
        forRemovalLightningStrikes.Dispose();
        // Effects, RPC request entities and the destruction of disaster entities all take effect
        // here, after the physics queries have finished.
        ecb.Playback(EntityManager);
        ecb.Dispose();
	}
}
