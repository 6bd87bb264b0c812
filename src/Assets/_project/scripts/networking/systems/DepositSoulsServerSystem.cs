/*
 * Re-sends each deposit request received from a client as a new RPC with the same player number,
 * then removes the received one. Both steps are queued in a command buffer and applied after the
 * loop.
 */
using Unity.Burst;
using Unity.Entities;
using Unity.NetCode;

[WorldSystemFilter(WorldSystemFilterFlags.ServerSimulation)]
[BurstCompile]
public partial class DepositSoulsServerSystem : SystemBase
{
    protected override void OnCreate()
    {
        RequireForUpdate<DepositSoulsRequestRPC>();
    }
    
    [BurstCompile]
    protected override void OnUpdate()
    {
        EntityCommandBuffer ecb = new(Unity.Collections.Allocator.TempJob);
        
        foreach ((RefRO<ReceiveRpcCommandRequest> 
                      receiverRpcCommandReceiver,
                      RefRO<DepositSoulsRequestRPC> rpc,
                      Entity rpcEntity)
                 in SystemAPI.Query<
                     RefRO<ReceiveRpcCommandRequest>, 
                     RefRO<DepositSoulsRequestRPC>>()
                     .WithEntityAccess())
        {

            Entity entity = ecb.CreateEntity();
            ecb.AddComponent(entity, new DepositSoulsRequestRPC
            {
                PlayerNumber = rpc.ValueRO.PlayerNumber
            });
            // TargetConnection is left at its default, so Netcode broadcasts the RPC to all
            // connections, including the sender.
            ecb.AddComponent<SendRpcCommandRequest>(entity);
            ecb.DestroyEntity(rpcEntity);
        }
        
        ecb.Playback(EntityManager);
        ecb.Dispose();
    }
}
