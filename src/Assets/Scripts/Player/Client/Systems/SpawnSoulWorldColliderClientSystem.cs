/*
 * Gives the locally owned player on this client a separate collider entity spawned from the shared
 * prefab, linking the player and collider to each other through SoulWorldCollider and
 * PlayerCollider.
 */
using System.Diagnostics.CodeAnalysis;
using Unity.Burst;
using Unity.Collections;
using Unity.Entities;
using Unity.NetCode;
using Unity.Transforms;
using UnityEngine;

[BurstCompile]
[WorldSystemFilter(WorldSystemFilterFlags.ClientSimulation)]
public partial class SpawnSoulWorldColliderClientSystem : SystemBase {
  [UnityEngine.Scripting.Preserve]
  protected override void OnCreate() {
    RequireForUpdate<Player>();
  }

  [BurstCompile]
  [UnityEngine.Scripting.Preserve]
  protected override void OnUpdate() {
    // Changes are recorded and played back after the loop, since adding components would alter the
    // queried entities mid-iteration.
    var ecb = new EntityCommandBuffer(Allocator.TempJob);

    var playerColliderPrefab = SystemAPI.GetSingleton<EntitySpawnerPrefabs>().PlayerColliderPrefabEntity;

    foreach ((var playerRO, var playerEntity) in SystemAPI
               .Query<RefRO<Player>>()
               .WithEntityAccess()
               .WithAll<GhostOwnerIsLocal>()
               .WithNone<SoulWorldCollider>()) {
      var colliderEntity = ecb.Instantiate(playerColliderPrefab);
      ecb.SetName(colliderEntity, "Player Collider");

      // This component also excludes the player from the query next time, so it never gets a
      // second collider.
      ecb.AddComponent(playerEntity, new SoulWorldCollider{
        ColliderEntity = colliderEntity,
      });
      ecb.AddComponent(colliderEntity, new PlayerCollider {
        FollowTarget = playerEntity,
      });

      // The system stops updating on later frames, though this frame's loop still finishes.
      Enabled = false;
    }

    ecb.Playback(EntityManager);
    ecb.Dispose();
  }
}
