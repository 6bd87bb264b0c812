using System.Diagnostics.CodeAnalysis;
using Unity.Burst;
using Unity.Burst.Intrinsics;
using Unity.Entities;
using Unity.Jobs;
using Unity.NetCode;
using UnityEngine;

[BurstCompile]
[WorldSystemFilter(WorldSystemFilterFlags.ClientSimulation)]
public partial class SetupPlayerClientSystem : SystemBase {
  private Entity _cameraPrefabEntity = Entity.Null;

  [UnityEngine.Scripting.Preserve]
  protected override void OnCreate() {
    RequireForUpdate<PlayerSetupRequired>();
  }

  [UnityEngine.Scripting.Preserve]
  protected override void OnUpdate() {
    var ecb = new EntityCommandBuffer(WorldUpdateAllocator);

    if (_cameraPrefabEntity == Entity.Null) {
      // If we already found the camera prefab, don't look for another one.
      _cameraPrefabEntity = SystemAPI.GetSingleton<EntitySpawnerPrefabs>().CameraPrefabEntity;
    }

    var soulBufferLookup = SystemAPI.GetBufferLookup<SoulBufferElement>(true);

    // For my client, create the camera owned by me
    foreach ((var playerSetupRequired, var soulGroup, var entity) in SystemAPI
               .Query<RefRO<PlayerSetupRequired>, RefRO<PlayerSoulGroup>>()
               .WithEntityAccess()
               .WithAll<GhostOwnerIsLocal>()) {
      // If the prefab entry is Entity.Null, no camera is created.
      if (_cameraPrefabEntity != Entity.Null) {
        var cameraEntity = ecb.Instantiate(_cameraPrefabEntity);
        ecb.SetName(cameraEntity, "Spectator Camera");

        // Note that we track ownership using the player's ghost entity, so this makes the camera ours
        ecb.AddComponent(cameraEntity, new PlayerCameraFollowTarget {
          Target = entity,
        });
      }
    }

    // Runs after the camera loop. The removal below is only recorded, so both loops match the same
    // players in this update.
    foreach ((var playerSetupRequired, var soulGroup, var entity) in SystemAPI
               .Query<RefRO<PlayerSetupRequired>, RefRO<PlayerSoulGroup>>()
               .WithEntityAccess()) {
      // Every player ghost, mine included: its replicated setup becomes its PlayerData, once
      ecb.AddComponent(entity, new PlayerData {
        PlayerNumber = playerSetupRequired.ValueRO.PlayerNumber,
        MyAbility = playerSetupRequired.ValueRO.PlayerAbility,
        MyColour = playerSetupRequired.ValueRO.PlayerColor,
      });
      // Removing the marker makes setup happen once per ghost. The system stops updating when no
      // marker remains.
      ecb.RemoveComponent<PlayerSetupRequired>(entity);
    }

    // Under the default single-playback policy, ShouldPlayback turns false after playback, so the
    // buffer is never played twice. Its memory comes from WorldUpdateAllocator.
    if (ecb.ShouldPlayback) {
      ecb.Playback(EntityManager);
      ecb.Dispose();
    }
  }
}
