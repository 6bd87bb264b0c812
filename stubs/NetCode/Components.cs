// Stand-in for Unity's Netcode for Entities: connection and ghost components, ticks, the send and prefab enums, IsClient.
using System;
using Unity.Collections;
using Unity.Entities;

namespace Unity.NetCode
{
    public struct NetworkId : IComponentData
    {
        public int Value;
    }

    public struct NetworkStreamInGame : IComponentData { }

    public struct GhostOwner : IComponentData
    {
        public int NetworkId;
    }

    public struct GhostOwnerIsLocal : IComponentData { }

    // ghostType: which prefab the ghost is an instance of, the same in every world.
    public struct GhostInstance : IComponentData
    {
        public int ghostId;
        public int ghostType;
    }

    public struct SendRpcCommandRequest : IComponentData
    {
        public Entity TargetConnection;
    }

    public struct ReceiveRpcCommandRequest : IComponentData
    {
        public Entity SourceConnection;
    }

    // Bit 0 marks a valid tick; the tick index is in the bits above it.
    public struct NetworkTick
    {
        public uint SerializedData;

        public NetworkTick(uint tickIndex) { SerializedData = tickIndex << 1 | 1; }

        public uint TickIndexForValidTick => SerializedData >> 1;
    }

    // The host creates it in each world and sets the tick before each update.
    public struct NetworkTime : IComponentData
    {
        public NetworkTick ServerTick;
    }

    public struct UniqueInputTickMap : IComponentData
    {
        public NativeParallelHashMap<NetworkTick, NetworkTick>.ParallelWriter Value;
    }

    [Flags]
    public enum GhostSendType
    {
        OnlyInterpolatedClients = 1,
        AllClients = 3,
    }

    [Flags]
    public enum SendToOwnerType
    {
        SendToOwner = 1,
        SendToNonOwner = 2,
        All = 3,
    }

    [Flags]
    public enum GhostPrefabType
    {
        All = 7,
    }

    public static class ClientServerWorldExtensions
    {
        public static bool IsClient(this World world) => (world.Flags & WorldFlags.GameClient) == WorldFlags.GameClient;
    }
}
