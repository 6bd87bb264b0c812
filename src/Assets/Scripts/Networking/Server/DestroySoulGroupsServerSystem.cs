using Unity.Burst;
using Unity.Entities;
using Unity.NetCode;
using UnityEngine;

[WorldSystemFilter(WorldSystemFilterFlags.ServerSimulation)]
[BurstCompile]
public partial class DestroySoulGroupsServerSystem : SystemBase
{
    protected override void OnCreate()
    {
        RequireAnyForUpdate(
            SystemAPI.QueryBuilder()
            .WithAny<DestroySoulGroupRequestRPC, DestroySoulGroup>()
            .Build()
        );
    }


    [BurstCompile]
    protected override void OnUpdate()
    {
        // Adding components and destroying entities while the queries iterate would invalidate
        // them, so structural changes are recorded here and applied at Playback after both loops.
        EntityCommandBuffer entityCommandBuffer = new EntityCommandBuffer(Unity.Collections.Allocator.Temp);
        double CurrentTime = SystemAPI.Time.ElapsedTime;

        // Two steps one second apart. With TimeToDestroyAt = 10, the RPC goes out on the first
        // update at 10 or later, and the entity is destroyed at 11 or later.
        foreach ((RefRW<DestroySoulGroup> destroySoulGroup, RefRO<GhostInstance> GhostInstance, Entity entity) in SystemAPI.Query<RefRW<DestroySoulGroup>, RefRO<GhostInstance>>().WithEntityAccess())
        {
            //Destroy soul group first since server may have set all connections to null
            if (CurrentTime >= destroySoulGroup.ValueRO.TimeToDestroyAt + 1 && destroySoulGroup.ValueRO.SoulsDestroyed)
            {
                entityCommandBuffer.DestroyEntity(entity);
            }
            //Check after a delay if server didnt destroy event already
            else if (CurrentTime >= destroySoulGroup.ValueRO.TimeToDestroyAt && !destroySoulGroup.ValueRO.SoulsDestroyed)
            {
                Entity rpcEntity = entityCommandBuffer.CreateEntity();
                // The ghost id names the group, since Entity values differ between worlds.
                entityCommandBuffer.AddComponent<DestroySoulGroupRequestRPC>(rpcEntity, new DestroySoulGroupRequestRPC { GroupToDestroyID = GhostInstance.ValueRO.ghostId });
                entityCommandBuffer.AddComponent<SendRpcCommandRequest>(rpcEntity);
                // Set so the RPC is sent only once rather than every frame until removal.
                destroySoulGroup.ValueRW.SoulsDestroyed = true;
            }

        }

        //Create a soul destroy event for players that do not have a connection to the server
        foreach ((RefRO<DestroySoulGroupRequestRPC> DestroySoulGroupRequestRPC, RefRO<ReceiveRpcCommandRequest> ReceiveRpcCommandRequest, Entity entity) in SystemAPI.Query<RefRO<DestroySoulGroupRequestRPC>, RefRO<ReceiveRpcCommandRequest>>().WithEntityAccess())
        {

                foreach ((RefRO<GhostInstance> GhostInstance, RefRO<SoulGroupTag> SoulGroupTag, Entity soulgroup) in SystemAPI.Query<RefRO<GhostInstance>, RefRO<SoulGroupTag>>().WithEntityAccess())
            {
                //Check if client is destroying a soul group and support the event if bound to a soul group
                if (GhostInstance.ValueRO.ghostId == DestroySoulGroupRequestRPC.ValueRO.GroupToDestroyID)
                {
                    // Every matched group must have SoulGroupTarget. Only groups with no target
                    // get a destroy event.
                    if (GetComponent<SoulGroupTarget>(soulgroup).MyTarget == Entity.Null)
                    {
                        //Create destroy event
                        entityCommandBuffer.AddComponent<DestroySoulGroup>(soulgroup, new DestroySoulGroup { 
                            TimeToDestroyAt = CurrentTime,
                            SoulsDestroyed = false });
                    }
                }
            }
            // The request is consumed even when no group matched, so each request is handled once.
            entityCommandBuffer.DestroyEntity(entity);
        }
        entityCommandBuffer.Playback(EntityManager);
        entityCommandBuffer.Dispose();
    }
}
