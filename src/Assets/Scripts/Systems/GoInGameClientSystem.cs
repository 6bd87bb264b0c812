using Unity.Burst;
using Unity.Collections;
using Unity.Entities;
using Unity.NetCode;

[BurstCompile]
[WorldSystemFilter(WorldSystemFilterFlags.ClientSimulation)]
partial struct GoInGameClientSystem : ISystem
{
    public void OnCreate(ref SystemState state)
    {
        state.RequireForUpdate<NetworkId>();
        state.RequireForUpdate<PlayerDataFromLobby>();
    }

    [BurstCompile]
    public void OnUpdate(ref SystemState state)
    {
        EntityCommandBuffer ecb = new EntityCommandBuffer(Allocator.Temp);

        foreach ((RefRO<NetworkId> netId, Entity entity) in SystemAPI.Query<RefRO<NetworkId>>()
                .WithNone<NetworkStreamInGame>()
                .WithEntityAccess())
        {
            ecb.AddComponent<NetworkStreamInGame>(entity);
            Entity rpcEntity = ecb.CreateEntity();
            var goInGameRequestRPCs = new GoInGameRequestRPC
            {
                PlayerAbility = SystemAPI.GetSingleton<PlayerDataFromLobby>().PlayerAbility
            };

            ecb.AddComponent(rpcEntity, goInGameRequestRPCs);
            ecb.AddComponent<SendRpcCommandRequest>(rpcEntity);

            ecb.DestroyEntity(SystemAPI.GetSingletonEntity<PlayerDataFromLobby>());

            // start battle handling
            Entity announcement = ecb.CreateEntity();

            PlayAnnouncementAt playAnnouncementAt = new PlayAnnouncementAt
            {
                AnnouncementToPlay = (FixedString32Bytes)"It's time to RUMBLE!",
                TimeToPlayAt = 8
            };

            ecb.AddComponent(announcement, playAnnouncementAt);
        }

        ecb.Playback(state.EntityManager);
        ecb.Dispose();
    }
}
