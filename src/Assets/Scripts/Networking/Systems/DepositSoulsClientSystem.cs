/*
 * Handles soul-deposit requests received on the client. For each received request, players whose
 * PlayerNumber matches have their soul entities destroyed and their soul buffer emptied. The
 * client that owns the player also sends a score request, starts a deposit cooldown and updates
 * the UI. All entity changes are queued in one command buffer and played back after the loop.
 */
using Unity.Burst;
using Unity.Collections;
using Unity.Entities;
using Unity.NetCode;
using UnityEngine;

[BurstCompile]
[WorldSystemFilter(WorldSystemFilterFlags.ClientSimulation)]
public partial class DepositSoulsClientSystem : SystemBase
{
    protected override void OnCreate()
    {
        // Requiring both components means the update runs only once a received deposit request
        // exists.
        RequireForUpdate<DepositSoulsRequestRPC>();
        RequireForUpdate<ReceiveRpcCommandRequest>();
    }

    [BurstCompile]
    protected override void OnUpdate()
    {
        var ecb = new EntityCommandBuffer(Allocator.TempJob);

        var playerEntities = SystemAPI.QueryBuilder().WithAll<PlayerData>().Build().ToEntityArray(Allocator.Temp);

        foreach (var (receiveRpcCommandRequest, depositRequest, rpcEntity) in SystemAPI
                     .Query<RefRO<ReceiveRpcCommandRequest>, RefRO<DepositSoulsRequestRPC>>()
                     .WithEntityAccess())
        {   
            foreach (var player in playerEntities)
            {
                if (SystemAPI.GetComponent<PlayerData>(player).PlayerNumber == depositRequest.ValueRO.PlayerNumber)
                {
                    DepositSouls(player, depositRequest.ValueRO.PlayerNumber ,ecb);
                }
            }
            // The request is destroyed even when no player matches, so each request is handled
            // once.
            ecb.DestroyEntity(rpcEntity);
        }
        
        playerEntities.Dispose();
        ecb.Playback(EntityManager);
        ecb.Dispose();
    }
    [BurstCompile]
    private void DepositSouls(Entity player, int PlayerNumber, EntityCommandBuffer ecb)
    {
        var soulBuffer = SystemAPI.GetBuffer<SoulBufferElement>(SystemAPI.GetComponent<PlayerSoulGroup>(player).MySoulGroup);
        
        int soulCount = 0;
        foreach (var soul in soulBuffer)
        {
            ecb.DestroyEntity(soul.Soul);
            soulCount++;
        }
        // The buffer empties now, but the soul entities are destroyed only at playback.
        soulBuffer.Clear();

        // Only the owning client sends the score; three destroyed souls send Amount 3.
        if (SystemAPI.HasComponent<GhostOwnerIsLocal>(player) && soulCount > 0)
        {
            var RPCEntity = ecb.CreateEntity();

            ecb.AddComponent(RPCEntity, new AddScoreRequestRPC { PlayerNumber = PlayerNumber, Amount = soulCount});
            ecb.AddComponent<SendRpcCommandRequest>(RPCEntity);
            
            // The cooldown ends 60 seconds of elapsed world time from now.
            ecb.AddComponent(player, new DepositSoulCooldown { CanDepositAt = SystemAPI.Time.ElapsedTime + 60 });

            UIManager.Instance.SetSoulCount(0);
            UIManager.Instance.SetDepositCooldown(60000);
        }
    }
}
