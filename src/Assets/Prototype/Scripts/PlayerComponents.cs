/*
 * Data for players and the lobby-to-game handoff: a client world holds a PlayerDataFromLobby
 * entity with its ability choice, GoInGameRequestRPC carries the same PlayerAbility to the server,
 * and the player, its soul group, camera and collider entities point at one another through the
 * Entity fields below. EntitySpawnerPrefabs and VFXPrefabs are singletons that a scene fills once
 * per world and systems read to instantiate prefabs.
 */
using Unity.Collections;
using Unity.Entities;
using Unity.Mathematics;
using Unity.NetCode;
using UnityEngine;

/// <summary>
/// Stored and sent as its int value, so adding a member anywhere but the end renumbers every later
/// choice.
/// </summary>
public enum PlayerAbility
{
    SixShooter,
    PoisonVial
}

public enum RRVFX
{
    ScytheSlash
}

/// <summary>
/// An IInputComponentData: NetCode records it per tick into the
/// InputBufferData&lt;ClientPlayerInput&gt; buffer the player prefab carries, so these fields
/// travel from the owning client to the server each tick.
/// </summary>
public struct ClientPlayerInput : IInputComponentData
{
    public float2 ClientInput;
    public bool IsJumping;
    public bool IsUsingAbility;
    public double LastUsedAbilityAt;
    public double LastAttackedAt;
    public bool IsAttacking;
    public float3 ClientPlayerRotationEuler;
    public quaternion ClientCameraRotation;
    public float3 ClientCameraRotationEuler;
}

public struct ClientPlayerInputSettings : IInputComponentData
{
    public float LookSensitivity;
}

public struct Player : IComponentData
{
    public float AttackCooldownSeconds;
    public int Hp;
    public int Cancer;
    public float AttackSoulProgress;
    public float CancerSoulProgress;
    public int TotalDayCount;
    public int DayCount;
    public int DayPalstageCount;
    public int ControllID;
    public int Reputation;
    public int Intimacy;
    public float ImmortalityTimer;
    public int SoulGroup;
    public int SoulGroupSplitNumber;
    public int WorldIndex;
    public int IsDamageBleedFlow;
    public int BleedFlowDamageForm;
    public int BleedFlowDamage;
    public float BleedFlowLateTimer;
    public float BleedFlowTimer;
    public int CancerAddiationNumber;
    public int IsBleedFlowStack;
    public int PropagationConsumptionAmount;
    public int StrengthenConsumptionAmount;
    public int BuffList;
    public float3 BeginPoint;
    public float Constantlydamagetimer;
}

public struct PlayerData : IComponentData
{
    public int PlayerNumber;
    public PlayerAbility MyAbility;
    public Vector4 MyColour;
}

public struct PlayerSetupRequired : IComponentData
{
    public int PlayerNumber;
    public PlayerAbility PlayerAbility;
    public Color PlayerColor;
}

public struct PlayerSoulGroup : IComponentData
{
    public Entity MySoulGroup;
}

public struct PlayerDataFromLobby : IComponentData
{
    public PlayerAbility PlayerAbility;
}

public struct PlayerCameraFollowTarget : IComponentData
{
    public Entity Target;
}

public struct SoulWorldCollider : IComponentData
{
    public Entity ColliderEntity;
}

public struct PlayerCollider : IComponentData
{
    public Entity FollowTarget;
}

public struct FreezeRotationTag : IComponentData
{
}

public struct DepositSoulCooldown : IComponentData
{
    public double CanDepositAt;
}

public struct PlayAnnouncementAt : IComponentData
{
    /// <summary>
    /// FixedString32Bytes holds at most 29 UTF-8 bytes, so announcement names must fit in that.
    /// </summary>
    public FixedString32Bytes AnnouncementToPlay;
    public double TimeToPlayAt;
}

/// <summary>
/// Read as a singleton, so a world must hold exactly one entity with it; each field is a prefab
/// entity to instantiate.
/// </summary>
public struct EntitySpawnerPrefabs : IComponentData
{
    public Entity PlayerPrefabEntity;
    public Entity SoulGroupPrefabEntity;
    public Entity SoulPrefabEntity;
    public Entity CameraPrefabEntity;
    public Entity PlayerColliderPrefabEntity;
}

public struct VFXPrefabs : IComponentData
{
    public Entity HitVFXPrefabEntity;
    public Entity SixShooterTracerVFXPrefabEntity;
    public Entity LightningStrikeVFXPrefabEntity;
    public Entity LightningStrikeIncomingVFXPrefabEntity;
}
