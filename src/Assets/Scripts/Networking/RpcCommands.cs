/*
 * Messages between clients and the server, each its own IRpcCommand type; a received one arrives
 * as an entity with the command and a ReceiveRpcCommandRequest, which the handling system destroys
 * so it is not handled again.
 */
using Unity.Mathematics;
using Unity.NetCode;

/// <summary>
/// The lobby ability, sent as its enum value.
/// </summary>
public struct GoInGameRequestRPC : IRpcCommand
{
    public PlayerAbility PlayerAbility;
}

public struct DepositSoulsRequestRPC : IRpcCommand
{
    public int PlayerNumber;
}

public struct SpawnSoulsRequestRPC : IRpcCommand
{
    public int GroupID;
    public int Amount;
    public float3 Position;
}

public struct OrphanSoulsRequestRPC : IRpcCommand
{
    public int GroupID;
    public int Amount;
    public float3 Position;
}

public struct ChangeSoulGroupRequestRPC : IRpcCommand
{
    public int GroupIDFrom;
    public int GroupIDTo;
    public int Amount;
}

/// <summary>
/// Compared with GhostInstance.ghostId of each soul group ghost, so it is the ghost id, not an
/// Entity, which differs between worlds.
/// </summary>
public struct DestroySoulGroupRequestRPC : IRpcCommand
{
    public int GroupToDestroyID;
}

public struct AddScoreRequestRPC : IRpcCommand
{
    public int PlayerNumber;
    public int Amount;
}

public struct ApplyKnockbackToPlayerRequestRPC : IRpcCommand
{
    public int PlayerGhostID;
    public float3 KnockbackDirection;
    public float Strength;
}

public struct SpawnVFXRequest : IRpcCommand
{
    public RRVFX Effect;
    public float3 Location;
    public quaternion Rotation;
}

public struct SpawnGhostProjectileCommandRequest : IRpcCommand
{
    public PlayerAbility Ability;
    public float3 VelocityLinear;
    public float3 VelocityAngular;
    public float3 Position;
    public float Scale;
}

public struct StartDisasterRequestRPC : IRpcCommand
{
    public DisasterType DisasterType;
    public float DisasterDurationSeconds;
}
