using System;
using Unity.Burst;
using Unity.Collections;
using Unity.Entities;
using Unity.NetCode;
using UnityEngine;
using Random = Unity.Mathematics.Random;

[BurstCompile]
[WorldSystemFilter(WorldSystemFilterFlags.ClientSimulation)]
public partial class TriggerDisasterClientSystem : SystemBase
{
    private Entity GetDisasterPrefab(DisasterType disasterType)
    {
        switch (disasterType)
        {
            case DisasterType.LightningStorm:
                return SystemAPI.GetSingleton<DisasterPrefabs>().LightningStormDisasterPrefabEntity;
            case DisasterType.MeteorShower:
                return SystemAPI.GetSingleton<DisasterPrefabs>().MeteorShowerDisasterPrefabEntity;
            case DisasterType.LavaFlood:
                return SystemAPI.GetSingleton<DisasterPrefabs>().LavaFloodDisasterPrefabEntity;
            case DisasterType.Tornado:
                return SystemAPI.GetSingleton<DisasterPrefabs>().TornadoDisasterPrefabEntity;
            default:
                return Entity.Null;
        }
    }
    
    private string GetDisasterAnnouncement(DisasterType disasterType)
    {
        switch (disasterType)
        {
            case DisasterType.LightningStorm:
                return "A Storm Brews...";
            case DisasterType.MeteorShower:
                return "Incoming Meteor Shower OF DOOOOM!";
            case DisasterType.LavaFlood:
                return "The Floor is LAVA!";
            case DisasterType.Tornado:
                return "Beware the Tornado of Terror!";
            default:
                return "Undefined disaster announcement";
        }
    }

    protected override void OnUpdate()
    {
        EntityCommandBuffer ecb = new EntityCommandBuffer(Allocator.Temp);
        foreach (var (receiveRpcCommandRequestSrc, startDisasterRequestRpcCommand, rpcEntity) in
                 SystemAPI.Query<RefRO<ReceiveRpcCommandRequest>, RefRO<StartDisasterRequestRPC>>().WithEntityAccess())
        {
            Entity disasterPrefab = GetDisasterPrefab(startDisasterRequestRpcCommand.ValueRO.DisasterType);

            if (disasterPrefab == Entity.Null)
            {
                Debug.LogError("Disaster prefab is null can't spawn Disaster");
                ecb.DestroyEntity(rpcEntity);
                continue;
            }

            if (SystemAPI.GetComponentLookup<DisasterData>(true).TryGetComponent(disasterPrefab, out DisasterData disasterData))
            {
                disasterData.IsActive = true;
            }

            Entity spawnedDisaster = ecb.Instantiate(disasterPrefab);
            ecb.SetComponent(spawnedDisaster, new DisasterData
            {
                MyDisasterType = startDisasterRequestRpcCommand.ValueRO.DisasterType,
                TimeLastsForSeconds = startDisasterRequestRpcCommand.ValueRO.DisasterDurationSeconds,
                IsActive = true
            });

#if !UNITY_SERVER || UNITY_EDITOR
            if (World.IsClient())
            {
                var announcementMessage = GetDisasterAnnouncement(startDisasterRequestRpcCommand.ValueRO.DisasterType);
                Debug.Log(announcementMessage);                
            }
#endif

            Debug.Log("Disaster started");
            ecb.DestroyEntity(rpcEntity);
        }

        foreach (var (playFightMusicAt, entity) in SystemAPI.Query<RefRO<PlayFightMusicAt>>().WithEntityAccess())
        {
            Debug.Log($"PlayFightMusicAt called at {playFightMusicAt.ValueRO.Position}");
            ecb.DestroyEntity(entity);
        }

        ecb.Playback(EntityManager);
        ecb.Dispose();
    }
}
