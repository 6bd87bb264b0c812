/*
 * Server handling of go-in-game RPCs. For each request, the sender's NetworkId selects a slot, and
 * a player and a soul group are spawned from the prefab singleton. The two are linked to each
 * other, given the sender as ghost owner, and placed at the slot's spawn position with its color.
 * The request entity is then destroyed. Requests whose slot falls outside the four entries filled
 * in the constructor are dropped without spawning anything.
 */
using Unity.Burst;
using Unity.Collections;
using Unity.Entities;
using Unity.Mathematics;
using Unity.NetCode;
using Unity.Transforms;
using UnityEngine;
using UnityEngine.Scripting;

[BurstCompile]
[WorldSystemFilter(WorldSystemFilterFlags.ServerSimulation)]
public partial class GoInGameServerSystem : SystemBase
{
    private NativeArray<Entity> _connectedPlayers;
    private NativeList<float3> _spawnPositions;
    private NativeList<Color> _playerColors;

    [Preserve]
    protected override void OnCreate()
    {
        RequireForUpdate<NetworkId>();
    }

    [BurstCompile]
    [Preserve]
    protected override void OnUpdate()
    {
        EntityCommandBuffer ecb = new EntityCommandBuffer(Allocator.Temp);

        foreach ((
            RefRO<ReceiveRpcCommandRequest> receiveRpcCommandRequest,
            RefRO<GoInGameRequestRPC> goInGameRequestRPC,
                Entity entity)
            in SystemAPI.Query<RefRO<ReceiveRpcCommandRequest>, RefRO<GoInGameRequestRPC>>().WithEntityAccess())
        {
            Entity source = receiveRpcCommandRequest.ValueRO.SourceConnection;
            int playerNetworkId = SystemAPI.GetComponent<NetworkId>(source).Value;
            // NetworkId 1 maps to index 0; for example, id 3 gets index 2, spawn position (46.25,
            // 9, -36.5) and cyan.
            int playerIndex = playerNetworkId - 1;

            // A fifth connection (id 5, index 4) fails here, so its request is consumed and no
            // player is created.
            if (playerIndex < 0
                || playerIndex >= _connectedPlayers.Length
                || playerIndex >= _spawnPositions.Length
                || playerIndex >= _playerColors.Length)
            {
                ecb.DestroyEntity(entity);
                continue;
            }

            ecb.AddComponent<NetworkStreamInGame>(source);

            Entity playerEntity = ecb.Instantiate(SystemAPI.GetSingleton<EntitySpawnerPrefabs>().PlayerPrefabEntity);
            Entity playerSoulGroupEntity = ecb.Instantiate(SystemAPI.GetSingleton<EntitySpawnerPrefabs>().SoulGroupPrefabEntity);

            ecb.SetName(playerEntity, $"Player {playerNetworkId}");
            ecb.SetName(playerSoulGroupEntity, $"Player {playerNetworkId}'s soul group");

            // The player and the group reference each other; SetComponent on the group requires
            // the prefab to already carry SoulGroupTarget.
            ecb.AddComponent(playerEntity, new PlayerSoulGroup
            {
                MySoulGroup = playerSoulGroupEntity
            });

            ecb.SetComponent(playerSoulGroupEntity, new SoulGroupTarget
            {
                MyTarget = playerEntity
            });

            ecb.AddComponent(playerEntity, new GhostOwner
            {
                NetworkId = playerNetworkId
            });

            ecb.AddComponent(playerSoulGroupEntity, new GhostOwner
            {
                NetworkId = playerNetworkId
            });

            // Adding the player to the connection's LinkedEntityGroup destroys it together with
            // the connection entity; the soul group is not added.
            ecb.AppendToBuffer(source, new LinkedEntityGroup { Value = playerEntity });

            _connectedPlayers[playerIndex] = playerEntity;
            
            ecb.SetComponent(playerEntity, LocalTransform.FromPosition(_spawnPositions[playerIndex]));
            
            // Carries the ability chosen in the lobby together with the slot's color, for setup
            // after spawning.
            ecb.AddComponent(playerEntity, new PlayerSetupRequired
            {
                PlayerNumber = playerNetworkId,
                PlayerAbility = goInGameRequestRPC.ValueRO.PlayerAbility,
                PlayerColor = _playerColors[playerIndex]
            });

            ecb.DestroyEntity(entity);
        }

        ecb.Playback(EntityManager);
        ecb.Dispose();
    }

    [PreserveAttribute]
    public GoInGameServerSystem()
    {
        // All three collections are sized for four players and are indexed by the same slot
        // number.
        _connectedPlayers = new NativeArray<Entity>(4, Allocator.Persistent);
        _spawnPositions = new NativeList<float3>(4, Allocator.Persistent);
        _spawnPositions.Add(new float3(-46.25f, 9, -36.5f));
        _spawnPositions.Add(new float3(46.25f, 9, 36.5f));
        _spawnPositions.Add(new float3(46.25f, 9, -36.5f));
        _spawnPositions.Add(new float3(-46.25f, 9, 36.5f));
        _playerColors = new NativeList<Color>(4, Allocator.Persistent);
        _playerColors.Add(Color.red);
        _playerColors.Add(new Color(1f, 1f, 0f, 1f));
        _playerColors.Add(Color.cyan);
        _playerColors.Add(Color.magenta);
    }
}
