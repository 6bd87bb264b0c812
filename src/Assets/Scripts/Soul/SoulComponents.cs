/*
 * Soul and soul group data: each soul entity names its group in SoulGroupMember, and a group
 * entity carries SoulGroupTag, SoulGroupTarget and a SoulBufferElement buffer.
 */
using Unity.Collections;
using Unity.Entities;
using Unity.Mathematics;

public struct Soul : IComponentData
{
    public float Speed;
    public float SeparationForce;
}

public struct SoulGroupMember : IComponentData
{
    public Entity MyGroup;
}

public struct SoulFacingDirection : IComponentData
{
    public float3 FacingDirection;
}

public struct SoulGroupTag : IComponentData
{
}

public struct SoulGroupTarget : IComponentData
{
    public Entity MyTarget;
}

public struct SoulPart
{
    public Entity SoulEntity;
    public Entity PoolEntity;
    public Entity RootEntity;
}

public struct SoulBufferElement : IBufferElementData
{
    public Entity Soul;
    public NativeList<SoulPart> Part;
}

/// <summary>
/// The scene's spawner has SoulAmount 5 and a LocalToWorld whose translation column c3 places it at
/// (0, 1, 0).
/// </summary>
public struct SoulGroupInitialise : IComponentData
{
    public int SoulAmount;
    public float TimeLastsForSeconds;
}

public struct DestroySoulGroup : IComponentData
{
    public double TimeToDestroyAt;
    public bool SoulsDestroyed;
}

public struct ChangeSoulGroup : IComponentData
{
    public Entity SoulGroupToMoveTo;
}

public struct EventDestroyAt : IComponentData
{
    public double TimeToDestroyAt;
}
