/*
 * Relays each soul-group change request received from a client to every other connected client,
 * copying its from-group, to-group and amount. For each received request it walks the connection
 * entities that have a NetworkId, skips the sender, and queues one outgoing RPC per remaining
 * connection. The queued entities and the removal of the received request are applied together
 * after the loops.
 */
using Unity.Burst;
using Unity.Entities;
using Unity.NetCode;

[WorldSystemFilter(WorldSystemFilterFlags.ServerSimulation)]
[BurstCompile]
public partial struct ChangeSoulGroupServerSystem : ISystem
{
    public void OnCreate(ref SystemState state)
    {
        state.RequireForUpdate<ChangeSoulGroupRequestRPC>();
        state.RequireForUpdate<ReceiveRpcCommandRequest>();
    }
    
    public void OnUpdate(ref SystemState state)
    {
        EntityCommandBuffer ecb = new(Unity.Collections.Allocator.Temp);
        
        foreach ((RefRO<ChangeSoulGroupRequestRPC> 
                      rpc, RefRO<ReceiveRpcCommandRequest> 
                      receiverRpcCommandReceiver, Entity rpcEntity)
                 in SystemAPI.Query<
                     RefRO<ChangeSoulGroupRequestRPC>, 
                     RefRO<ReceiveRpcCommandRequest>>()
                     .WithEntityAccess())
        {
            Entity senderEntity = receiverRpcCommandReceiver.ValueRO.SourceConnection;
            
            foreach ((RefRO<NetworkId> networkId, Entity networkEntity) in SystemAPI.Query<RefRO<NetworkId>>().WithEntityAccess())
            {
                // With connections A, B and C and a request from A, copies go only to B and C.
                if (networkEntity == senderEntity) continue;
                
                Entity sendRpcEntity = ecb.CreateEntity();
                ecb.AddComponent(sendRpcEntity, new ChangeSoulGroupRequestRPC
                {
                    GroupIDFrom = rpc.ValueRO.GroupIDFrom,
                    GroupIDTo = rpc.ValueRO.GroupIDTo,
                    Amount = rpc.ValueRO.Amount,
                });
                ecb.AddComponent(sendRpcEntity, new SendRpcCommandRequest
                {
                    TargetConnection = networkEntity
                });
            }

            // The received request is destroyed so it is relayed only once.
            ecb.DestroyEntity(rpcEntity);
        }
        
        ecb.Playback(state.EntityManager);
        ecb.Dispose();
    }
}
