// The game's start through the real systems, in worlds started as the example starts them.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using Unity.Entities;
using Unity.Mathematics;
using Unity.NetCode;
using Unity.Physics.Systems;
using Unity.Transforms;
using UnityEngine;
using Xunit;
using static Worlds;

public class GameStartTests
{
    // The systems that a group of the world updates.
    static Type[] SystemsIn<TGroup>(World world) where TGroup : ComponentSystemGroup
    {
        // Reads the group's private m_Children and each SystemState's private m_Type. If either
        // field is renamed, GetField returns null and the call throws a NullReferenceException.
        const BindingFlags field = BindingFlags.NonPublic | BindingFlags.Instance;
        var children = (IEnumerable)typeof(ComponentSystemGroup).GetField("m_Children", field).GetValue(world.GetExistingSystemManaged<TGroup>());
        return children.Cast<SystemState>().Select(s => (Type)typeof(SystemState).GetField("m_Type", field).GetValue(s)).ToArray();
    }

    [Fact]
    public void StartingTheWorlds_PutsTheProjectsSystemsOnTheSidesAndInTheGroupsTheRegistryGives()
    {
        Start(0);
        // MoveSoulGroups runs in the server's fixed step and MoveSouls only in the clients'. The
        // destroy system runs on the server and does not exist in client worlds at all.
        Assert.Contains(typeof(MoveSoulGroups), SystemsIn<FixedStepSimulationSystemGroup>(Server));
        Assert.DoesNotContain(typeof(MoveSouls), SystemsIn<FixedStepSimulationSystemGroup>(Server));
        Assert.Contains(typeof(DestroySoulGroupsServerSystem), SystemsIn<SimulationSystemGroup>(Server));
        foreach (var client in Clients)
        {
            Assert.Contains(typeof(MoveSouls), SystemsIn<FixedStepSimulationSystemGroup>(client));
            Assert.DoesNotContain(typeof(MoveSoulGroups), SystemsIn<FixedStepSimulationSystemGroup>(client));
            Assert.Contains(typeof(ChangeSoulGroupClientSystem), SystemsIn<AfterPhysicsSystemGroup>(client));
            Assert.Null(client.GetExistingSystemManaged<DestroySoulGroupsServerSystem>());
        }
    }

    [Fact]
    public void GoingInGame_SendsTheLobbyAbilityAndAnnouncesTheFight()
    {
        Start(1);
        var rpcs = With(Server, typeof(GoInGameRequestRPC), typeof(ReceiveRpcCommandRequest));
        // Each of the two connections sent one GoInGameRequestRPC, still held on the server with
        // its receive request.
        Assert.Equal(2, rpcs.Count);
        foreach (var rpc in rpcs)
        {
            int id = Get<NetworkId>(Server, Get<ReceiveRpcCommandRequest>(Server, rpc).SourceConnection).Value;
            // NetworkId values start at 1, so connection n carries the nth lobby choice.
            Assert.Equal(Program.LobbyChoices[id - 1], Get<GoInGameRequestRPC>(Server, rpc).PlayerAbility);
        }
        foreach (var client in Clients)
        {
            Assert.True(client.EntityManager.HasComponent<NetworkStreamInGame>(Assert.Single(With(client, typeof(NetworkId)))));
            // The lobby data entity is consumed once the client is in game.
            Assert.Empty(With(client, typeof(PlayerDataFromLobby)));
            var announcement = Get<PlayAnnouncementAt>(client, Assert.Single(With(client, typeof(PlayAnnouncementAt))));
            Assert.Equal(("It's time to RUMBLE!", 8d), (announcement.AnnouncementToPlay.ToString(), announcement.TimeToPlayAt));
        }
    }

    [Fact]
    public void SpawningThePlayer_GivesEachNetworkIdAPlayerAndASoulGroup()
    {
        Start(2);
        // Spawn points and colours are indexed by NetworkId: player 1 is red at one corner and
        // player 2 is yellow at the opposite one.
        var spawnPoints = new[] { new float3(-46.25f, 9, -36.5f), new float3(46.25f, 9, 36.5f) };
        var colours = new[] { Color.red, new Color(1f, 1f, 0f, 1f) };
        Assert.Equal(2, With(Server, typeof(Player)).Count);
        foreach (var connection in With(Server, typeof(NetworkId)))
        {
            int id = Get<NetworkId>(Server, connection).Value;
            var player = Owned<Player>(Server, id);
            var group = Owned<SoulGroupTag>(Server, id);
            // The player and its soul group point at each other.
            Assert.Equal(group, Get<PlayerSoulGroup>(Server, player).MySoulGroup);
            Assert.Equal(player, Get<SoulGroupTarget>(Server, group).MyTarget);
            Assert.Equal(spawnPoints[id - 1], Get<LocalTransform>(Server, player).Position);
            bool linked = false;
            // The player is in its connection's LinkedEntityGroup, so Entities destroys it
            // together with the connection.
            foreach (var member in Server.EntityManager.GetBuffer<LinkedEntityGroup>(connection))
                linked |= member.Value == player;
            Assert.True(linked);
            var setup = Get<PlayerSetupRequired>(Server, player);
            Assert.Equal((id, Program.LobbyChoices[id - 1], colours[id - 1]), (setup.PlayerNumber, setup.PlayerAbility, setup.PlayerColor));
        }
    }

    [Fact]
    public void SpawningThePlayer_RefusesAFifthNetworkId()
    {
        // Five connections, each choosing the SixShooter.
        Start(2, Enumerable.Repeat(PlayerAbility.SixShooter, 5).ToArray());
        var owners = With(Server, typeof(Player), typeof(GhostOwner)).Select(p => Get<GhostOwner>(Server, p).NetworkId);
        // Only NetworkIds 1 to 4 get a player; the fifth gets neither a player nor a soul group.
        Assert.Equal(new[] { 1, 2, 3, 4 }, owners.OrderBy(n => n));
        Assert.DoesNotContain(With(Server, typeof(SoulGroupTag), typeof(GhostOwner)), g => Get<GhostOwner>(Server, g).NetworkId == 5);
        // No GoInGameRequestRPC is left on the server, the fifth's included.
        Assert.Empty(With(Server, typeof(GoInGameRequestRPC)));
    }

    [Fact]
    public void PlayerGhosts_ReachBothClients_LocalOnlyOnTheirOwner()
    {
        Start(3);
        // The server's player ghost ids, sorted, must match those each client sees.
        var ids = With(Server, typeof(Player)).Select(p => Get<GhostInstance>(Server, p).ghostId).OrderBy(n => n).ToArray();
        foreach (var client in Clients)
        {
            int own = Get<NetworkId>(client, Assert.Single(With(client, typeof(NetworkId)))).Value;
            var ghosts = With(client, typeof(Player), typeof(GhostInstance));
            Assert.Equal(ids, ghosts.Select(g => Get<GhostInstance>(client, g).ghostId).OrderBy(n => n));
            foreach (var ghost in ghosts)
            {
                // GhostOwnerIsLocal is on exactly the ghosts owned by the client's own NetworkId.
                Assert.Equal(Get<GhostOwner>(client, ghost).NetworkId == own, client.EntityManager.HasComponent<GhostOwnerIsLocal>(ghost));
                // On each client, a ghost's soul group targets that same ghost entity.
                Assert.Equal(ghost, Get<SoulGroupTarget>(client, Get<PlayerSoulGroup>(client, ghost).MySoulGroup).MyTarget);
            }
        }
    }

    [Fact]
    public void InputCommands_ReachTheServerPlayerAndTheOtherClientsGhost()
    {
        Start(3);
        var (client1, client2) = (Clients[0], Clients[1]);
        var local = Assert.Single(With(client1, typeof(ClientPlayerInput), typeof(GhostOwnerIsLocal)));
        var input = Get<ClientPlayerInput>(client1, local);
        input.LastUsedAbilityAt = 42;
        client1.EntityManager.SetComponentData(local, input);
        Run(2);
        // After two ticks the server's player 1 carries the 42, player 2 keeps 0, and client 2's
        // ghost of player 1 also shows 42.
        Assert.Equal(42, Get<ClientPlayerInput>(Server, Owned<Player>(Server, 1)).LastUsedAbilityAt);
        Assert.Equal(0, Get<ClientPlayerInput>(Server, Owned<Player>(Server, 2)).LastUsedAbilityAt);
        Assert.Equal(42, Get<ClientPlayerInput>(client2, Owned<Player>(client2, 1)).LastUsedAbilityAt);
    }
}
