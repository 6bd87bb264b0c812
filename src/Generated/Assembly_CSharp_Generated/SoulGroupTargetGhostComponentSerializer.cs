/*
 * Tells NetCode how SoulGroupTarget, a single Entity field, is replicated: to all clients, owner
 * and others alike, with its size measured from the struct.
 */
using Unity.Entities;
using Unity.Collections.LowLevel.Unsafe;
using Unity.NetCode;
using Unity.NetCode.LowLevel.Unsafe;

namespace Assembly_CSharp_Generated
{
    [global::Unity.Burst.BurstCompile]
    public struct Assembly_CSharp_Generated_SoulGroupTargetGhostComponentSerializer
    {
        internal static GhostComponentSerializer.State GetState(ref SystemState state)
        {
            // PrefabType All keeps the component on server, interpolated and predicted prefabs
            // alike.
            return new GhostComponentSerializer.State
            {
                ComponentType = ComponentType.ReadWrite<SoulGroupTarget>(),
                ComponentSize = UnsafeUtility.SizeOf<SoulGroupTarget>(),
                SendMask = GhostSendType.AllClients,
                SendToOwner = SendToOwnerType.All,
                PrefabType = GhostPrefabType.All,
                VariantHash = 159673826827285018,
                SerializationStrategyIndex = -1,
                SerializesEnabledBit = 0,
            };
        }
    }
}
