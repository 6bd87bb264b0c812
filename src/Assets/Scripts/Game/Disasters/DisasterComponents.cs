/*
 * Disaster kinds, their run state and the prefab singleton systems spawn them from; MeteorData is
 * the per-meteor motion and impact data.
 */
using Unity.Entities;
using Unity.Mathematics;

public enum DisasterType
{
    LightningStorm,
    MeteorShower,
    LavaFlood,
    Tornado
}

public enum DisasterState
{
    Evolved,
    Terminated
}

public struct DisasterData : IComponentData
{
    public DisasterType MyDisasterType;
    public float TimeLastsForSeconds;
    public bool IsActive;
    public DisasterState State;
}

public struct DisasterPrefabs : IComponentData
{
    public Entity LightningStormDisasterPrefabEntity;
    public Entity MeteorShowerDisasterPrefabEntity;
    public Entity LavaFloodDisasterPrefabEntity;
    public Entity TornadoDisasterPrefabEntity;
    public Entity MeteorPrefabEntity;
}

/// <summary>
/// The scene seeds each disaster prefab with its DisasterType value plus one, so LavaFlood (2) gets
/// seed 3 and no seed is zero.
/// </summary>
public struct EventSeed : IComponentData
{
    public uint Seed;
}

public struct PlayFightMusicAt : IComponentData
{
    public float3 Position;
}

public struct MeteorData : IComponentData
{
    public float3 MovementDirection;
    public float MovementSpeed;
    public float KnockbackStrength;
    public float ImpactRadius;
    public int SoulsOrphanedOnImpact;
}
