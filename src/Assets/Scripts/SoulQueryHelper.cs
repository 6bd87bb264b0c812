/*
 * Main-thread lookups that build an EntityQuery through the world's EntityManager on every call
 * and dispose it through using, so each call pays for creating the query.
 */
using Unity.Collections;
using Unity.Entities;
using Unity.Mathematics;
using Unity.NetCode;
using Unity.Transforms;

public static class SoulQueryHelper
{
    // The soul group of the player ghost with that ghostId, Entity.Null when there is none.
    public static Entity FindPoolEntity(int ghostId, ComponentLookup<PlayerSoulGroup> soulGroupLookup, WorldUnmanaged world)
    {
        using var query = world.EntityManager.CreateEntityQuery(typeof(GhostInstance), typeof(PlayerSoulGroup));
        var players = query.ToEntityArray(Allocator.Temp);
        var ghosts = query.ToComponentDataArray<GhostInstance>(Allocator.Temp);
        var pool = Entity.Null;
        // Scans every player ghost; if two share the ghostId the last one wins, and none leaves
        // Entity.Null.
        for (int i = 0; i < players.Length; i++)
        {
            if (ghosts[i].ghostId == ghostId)
            {
                // Reads PlayerSoulGroup through the caller's lookup, which must belong to this
                // world and be up to date.
                pool = soulGroupLookup[players[i]].MySoulGroup;
            }
        }
        players.Dispose();
        ghosts.Dispose();
        return pool;
    }

    // The local player's forward direction, and the position of the camera that follows it.
    public static float3 FindPlayerForwardDirection(out float3 cameraPosition, WorldUnmanaged world)
    {
        var entityManager = world.EntityManager;
        cameraPosition = float3.zero;
        using var playerQuery = entityManager.CreateEntityQuery(typeof(Player), typeof(GhostOwnerIsLocal), typeof(LocalTransform));
        var players = playerQuery.ToEntityArray(Allocator.Temp);
        // With no local player both the direction and cameraPosition stay zero.
        if (players.Length == 0)
        {
            return float3.zero;
        }
        // Only the first local player in the query counts.
        var player = players[0];
        players.Dispose();

        using var cameraQuery = entityManager.CreateEntityQuery(typeof(PlayerCameraFollowTarget), typeof(LocalTransform));
        var cameras = cameraQuery.ToEntityArray(Allocator.Temp);
        // The last camera following this player sets cameraPosition; with none it stays zero.
        foreach (var camera in cameras)
        {
            if (entityManager.GetComponentData<PlayerCameraFollowTarget>(camera).Target == player)
            {
                cameraPosition = entityManager.GetComponentData<LocalTransform>(camera).Position;
            }
        }
        cameras.Dispose();
        // Forward rotates (0, 0, 1) by the player's rotation, so an unrotated player gives (0, 0,
        // 1).
        return entityManager.GetComponentData<LocalTransform>(player).Forward();
    }
}
