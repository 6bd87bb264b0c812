/*
 * Tells NetCode how PlayerSoulGroup, a single Entity field, is replicated: to all clients, owner
 * and others alike, on every ghost prefab type, with its size measured from the struct.
 */
using Unity.Entities;
using Unity.Collections.LowLevel.Unsafe;
using Unity.NetCode;
using Unity.NetCode.LowLevel.Unsafe;

namespace Assembly_CSharp_Generated
{
    [global::Unity.Burst.BurstCompile]
    public struct Assembly_CSharp_Generated_PlayerSoulGroupGhostComponentSerializer
    {
        internal static GhostComponentSerializer.State GetState(ref SystemState state)
        {
            // The size comes from UnsafeUtility.SizeOf, so it follows any change to the struct's
            // fields.
            return new GhostComponentSerializer.State
            {
                ComponentType = ComponentType.ReadWrite<PlayerSoulGroup>(),
                ComponentSize = UnsafeUtility.SizeOf<PlayerSoulGroup>(),
                SendMask = GhostSendType.AllClients,
                SendToOwner = SendToOwnerType.All,
                PrefabType = GhostPrefabType.All,
                VariantHash = 16501544811603605998,
                SerializationStrategyIndex = -1,
                SerializesEnabledBit = 0,
            };
        }
    }
}
