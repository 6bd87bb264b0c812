/*
 * Component types for the lava flood disaster: its settings on each disaster entity, a request to
 * spawn souls into a target pool with a start transform and path settings, and empty marker
 * components.
 */
using Unity.Collections;
using Unity.Entities;
using Unity.Mathematics;

public struct LavaFloodDisasterData : IComponentData
{
    public float LavaHeightYZ;
    public float RisingSpeed;
    public float StartPointZ;
    public float EndPointZ;
    public float Duration;
    public float RandomRangeY;
    public float RisingStep;
    public float SplitTimer;
    public int SwapEntitySwitch;
    public int ForceValue;
    public int SoulNumber;
    public int DropAmount;
    public Entity SwapEntityPrefab;
    public Entity SoulPrefab;
    public float2 RandomRangeYZ;
    public float3 BeginPoint;
    public float SpiralData;
}

/// <summary>
/// Has no fields, so StringList only counts entries.
/// </summary>
public struct ControllPoint
{
}

public struct SoulTransform
{
    public float3 Position;
    public quaternion Rotation;
    public float Scale;
}

public struct SoulController
{
    /// <summary>
    /// Copies of a SoulController share this list's storage, since a NativeList is a handle to it.
    /// </summary>
    public NativeList<ControllPoint> StringList;
    public float IterStep;
    public float2 RandomRangeYZ;
    public float RandomRangeY;
    public float SpiralData_SinConfig;
    public float RisingStep;
}

public struct SoulRequest : IComponentData
{
    public Entity TargetPool;
    public int DropAmount;
    public SoulTransform StartTransform;
    public SoulController Controller;
}

public struct ContinuesExtraction : IComponentData
{
}

public struct Chaos : IComponentData
{
    public float Value;
    public float Duration;
    public float ActualDuration;
    public float SpiralData;
    public Random Random;
}

/// <summary>
/// In the example scene, client worlds hang a three-entry SoulBufferElement buffer on this
/// singleton.
/// </summary>
public struct TotalPlayerCount : IComponentData
{
}
