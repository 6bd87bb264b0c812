/*
 * Once the client has a NetworkId and lobby data, each connection not yet in game is marked in
 * game and sends a go-in-game RPC carrying the lobby ability. It then destroys the lobby data
 * entity and queues a start announcement. All changes go through a temporary command buffer that
 * is played back after the loop.
 */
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
        // Destroying this singleton after the request is queued stops the system from updating
        // again.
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
            // Once played back, this tag excludes the connection from the WithNone query, so each
            // connection sends only one request.
            ecb.AddComponent<NetworkStreamInGame>(entity);
            Entity rpcEntity = ecb.CreateEntity();
            ecb.AddComponent(rpcEntity, new GoInGameRequestRPC
            {
                PlayerAbility = SystemAPI.GetSingleton<PlayerDataFromLobby>().PlayerAbility
            });
            ecb.AddComponent<SendRpcCommandRequest>(rpcEntity);

            ecb.DestroyEntity(SystemAPI.GetSingletonEntity<PlayerDataFromLobby>());

            // start battle handling
            Entity announcement = ecb.CreateEntity();

            ecb.AddComponent(announcement, new PlayAnnouncementAt
            {
                AnnouncementToPlay = "It's time to RUMBLE!",
                TimeToPlayAt = 8
            });
        }

        ecb.Playback(state.EntityManager);
        ecb.Dispose();
    }
}
