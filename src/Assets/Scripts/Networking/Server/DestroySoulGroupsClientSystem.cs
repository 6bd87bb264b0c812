/*
 * Runs only in client simulation worlds and handles each received destroy-group RPC: it finds the
 * soul group ghost whose ghostId matches, queues destruction of every soul whose SoulGroupMember
 * points at that group, empties the group's buffer and queues destruction of the request entity.
 * All destruction is deferred to one playback at the end of the update.
 */
using Unity.Burst;
using Unity.Entities;
using Unity.NetCode;

[WorldSystemFilter(WorldSystemFilterFlags.ClientSimulation)]
[BurstCompile]
public partial class DestroySoulGroupsClientSystem : SystemBase
{
    protected override void OnCreate()
    {
        RequireForUpdate<DestroySoulGroupRequestRPC>();
        // Together these skip the update unless at least one entity of each type exists.
        RequireForUpdate<ReceiveRpcCommandRequest>();
    }


    [BurstCompile]
    protected override void OnUpdate()
    {
        EntityCommandBuffer entityCommandBuffer = new EntityCommandBuffer(Unity.Collections.Allocator.Temp);

        foreach ((RefRO<DestroySoulGroupRequestRPC> DestroySoulGroupRequestRPC, RefRO<ReceiveRpcCommandRequest> ReceiveRpcCommandRequest, Entity entity) in SystemAPI.Query<RefRO<DestroySoulGroupRequestRPC>, RefRO<ReceiveRpcCommandRequest>>().WithEntityAccess())
        {
            foreach ((RefRO<GhostInstance> GhostInstance, RefRO<SoulGroupTag> SoulGroupTag, Entity soulgroup) in SystemAPI.Query<RefRO<GhostInstance>, RefRO<SoulGroupTag>>().WithEntityAccess())
            {
                if (GhostInstance.ValueRO.ghostId == DestroySoulGroupRequestRPC.ValueRO.GroupToDestroyID)
                {
                    //Destroy the souls still in this group, not those its buffer may list that have moved on
                    foreach ((RefRO<SoulGroupMember> SoulGroupMember, Entity soul) in SystemAPI.Query<RefRO<SoulGroupMember>>().WithEntityAccess())
                    {
                        if (SoulGroupMember.ValueRO.MyGroup == soulgroup)
                        {
                            entityCommandBuffer.DestroyEntity(soul);
                        }
                    }
                    // Cleared at once, not through the command buffer; the group entity itself is
                    // kept.
                    GetBuffer<SoulBufferElement>(soulgroup).Clear();
                }
            }
            // Destroyed even when no group matched, so each request is handled exactly once.
            entityCommandBuffer.DestroyEntity(entity);
        }
        entityCommandBuffer.Playback(EntityManager);
        entityCommandBuffer.Dispose();
    }
}
