/*
 * Tells NetCode how SoulGroupInitialise, its SoulAmount and TimeLastsForSeconds, is replicated: to
 * all clients, owner and others alike, on every ghost prefab type.
 */
using Unity.Entities;
using Unity.Collections.LowLevel.Unsafe;
using Unity.NetCode;
using Unity.NetCode.LowLevel.Unsafe;

namespace Assembly_CSharp_Generated
{
    [global::Unity.Burst.BurstCompile]
    public struct Assembly_CSharp_Generated_SoulGroupInitialiseGhostComponentSerializer
    {
        internal static GhostComponentSerializer.State GetState(ref SystemState state)
        {
            // SerializesEnabledBit 0 means no enabled state is sent with the component.
            return new GhostComponentSerializer.State
            {
                ComponentType = ComponentType.ReadWrite<SoulGroupInitialise>(),
                ComponentSize = UnsafeUtility.SizeOf<SoulGroupInitialise>(),
                SendMask = GhostSendType.AllClients,
                SendToOwner = SendToOwnerType.All,
                PrefabType = GhostPrefabType.All,
                VariantHash = 9930070216436779402,
                SerializationStrategyIndex = -1,
                SerializesEnabledBit = 0,
            };
        }
    }
}
