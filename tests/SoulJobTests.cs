// The soul jobs through the real systems: soul groups, souls, flocking, orphaning, changing and destroying groups, deposits.
using System;
using System.Linq;
using Unity.Entities;
using Unity.Mathematics;
using Unity.NetCode;
using Unity.Physics;
using Unity.Transforms;
using UnityEngine;
using UnityEngine.VFX;
using Xunit;
using static Worlds;

/// <summary>
/// Client worlds find ghosts by the server's ghost id, so a group is named by one id in every
/// world.
/// </summary>
public class SoulJobTests
{
    /// <summary>
    /// The scene's spawner stands here; its group has no target, so it stays put.
    /// </summary>
    static readonly float3 SpawnerAt = new float3(0f, 1f, 0f);

    static int Id(World w, Entity e) => Get<GhostInstance>(w, e).ghostId;
    /// <summary>
    /// Single throws unless exactly one ghost in the world has that id.
    /// </summary>
    static Entity Ghost(World w, int id) => With(w, typeof(GhostInstance)).Single(e => Id(w, e) == id);
    static float3 At(World w, Entity e) => Get<LocalTransform>(w, e).Position;
    /// <summary>
    /// The colour is read from the soul's VisualEffect property SoulColor.
    /// </summary>
    static Vector4 Colour(World w, Entity soul) => w.EntityManager.GetComponentObject<VisualEffect>(soul).GetVector4("SoulColor");

    // The soul group the scene's spawner made, and player 1's.
    static int Loose() => Id(Server, With(Server, typeof(SoulGroupTarget)).Single(g => Get<SoulGroupTarget>(Server, g).MyTarget == Entity.Null));
    /// <summary>
    /// Player 1's soul group is the one owned by network id 1.
    /// </summary>
    static int Player1sGroup() => Id(Server, Owned<SoulGroupTag>(Server, 1));

    /// <summary>
    /// The group's souls are copied out of its SoulBufferElement buffer in that world.
    /// </summary>
    static Entity[] Souls(World w, int group)
    {
        var buffer = w.EntityManager.GetBuffer<SoulBufferElement>(Ghost(w, group));
        return Enumerable.Range(0, buffer.Length).Select(i => buffer[i].Soul).ToArray();
    }

    /// <summary>
    /// After one tick the spawner is a tagged group at (0, 1, 0) asking for 5 souls with no time
    /// limit; two ticks later every client holds exactly those 5 souls around it.
    /// </summary>
    [Fact]
    public void InitialiseSoulGroup_TurnsTheScenesSpawnerIntoAGroupWhoseSoulsSpawnAroundItOnEveryClient()
    {
        Start(1);
        var group = Assert.Single(With(Server, typeof(SoulGroupInitialise)));
        var init = Get<SoulGroupInitialise>(Server, group);
        Assert.Equal((true, SpawnerAt, 5, 0f), (Server.EntityManager.HasComponent<SoulGroupTag>(group), At(Server, group), init.SoulAmount, init.TimeLastsForSeconds));
        // After two more ticks the request is consumed, and a time of zero schedules no
        // destruction.
        Run(2);
        Assert.Empty(With(Server, typeof(SoulGroupInitialise)));
        Assert.Empty(With(Server, typeof(DestroySoulGroup)));
        foreach (var client in Clients)
        {
            var souls = Souls(client, Id(Server, group));
            Assert.Equal(5, souls.Length);
            // The group's souls are every soul in the client, so none are spawned apart from it.
            Assert.Equal(souls.OrderBy(s => s.Index), With(client, typeof(Soul)).OrderBy(s => s.Index));
            foreach (var soul in souls)
            {
                Assert.Equal(Ghost(client, Id(Server, group)), Get<SoulGroupMember>(client, soul).MyGroup);
                var offset = At(client, soul) - SpawnerAt;
                // Each soul spawns within 0.5 of the spawner on every axis.
                Assert.True(Math.Abs(offset.x) <= 0.5f && Math.Abs(offset.y) <= 0.5f && Math.Abs(offset.z) <= 0.5f, $"{offset}");
            }
        }
    }

    // A spawner at (4, 1, -4) whose group lasts that long, added to a started game: the group the server makes of it.
    static Entity TimedGroup(int souls, float seconds)
    {
        // Starting with no ticks lets the spawner be added before any system runs.
        Start(0);
        var em = Server.EntityManager;
        var spawner = em.CreateEntity();
        em.AddComponentData(spawner, new SoulGroupInitialise { SoulAmount = souls, TimeLastsForSeconds = seconds });
        // Column c3 of LocalToWorld is the translation, so the group is made at (4, 1, -4).
        em.AddComponentData(spawner, new LocalToWorld { Value = new float4x4 { c3 = new float4(4f, 1f, -4f, 1f) } });
        // Two ticks turn the spawner into a group.
        Run(2);
        return With(Server, typeof(SoulGroupTag)).Single(g => At(Server, g).Equals(new float3(4f, 1f, -4f)));
    }

    [Fact]
    public void InitialiseSoulGroup_AGroupThatLastsIsToldWhenToGo()
    {
        var group = TimedGroup(2, 3f);
        // The group is due to go 3 seconds after the current elapsed time.
        Assert.Equal(Server.Time.ElapsedTime + 3, Get<DestroySoulGroup>(Server, group).TimeToDestroyAt);
        Assert.Empty(With(Server, typeof(SoulGroupInitialise)));
    }

    /// <summary>
    /// A spawn request from the server for unknown ghost id 99 adds none of its 4 souls; each
    /// client keeps the scene's 5.
    /// </summary>
    [Fact]
    public void SpawnSouls_ForAGhostIdTheClientDoesNotHold_SpawnsNothing()
    {
        Start(3);
        Send(Server, new SpawnSoulsRequestRPC { GroupID = 99, Amount = 4, Position = SpawnerAt });
        Run(2);
        foreach (var client in Clients)
            Assert.Equal(5, With(client, typeof(Soul)).Count);
    }

    /// <summary>
    /// Over 300 ticks, souls keep apart and stay near their group, the loose group stays at its
    /// spawner, and player 1's group closes from over 40 away to about 9 from the spot 2 above the
    /// player.
    /// </summary>
    [Fact]
    public void MoveSouls_SoulsFlockAroundTheirGroup_AndMoveSoulGroups_BringsAPlayersGroupWithin9OfIt()
    {
        Start(3);
        var client = Clients[0];
        var souls = With(client, typeof(Soul));
        var spawned = souls.Select(s => At(client, s)).ToArray();
        var group = Owned<SoulGroupTag>(Server, 1);
        var target = At(Server, Owned<Player>(Server, 1)) + new float3(0f, 2f, 0f);
        Assert.True(math.distance(At(Server, group), target) > 40f);
        float closest = float.MaxValue;
        // The first 60 ticks let the souls settle before the closest pair is tracked.
        for (int tick = 0; tick < 300; tick++)
        {
            Run(1);
            var now = souls.Select(s => At(client, s)).ToArray();
            if (tick >= 60)
                closest = Math.Min(closest, now.SelectMany((a, i) => now.Skip(i + 1).Select(b => math.distance(a, b))).Min());
        }
        Assert.True(closest > 0.1f, $"{closest}");
        for (int i = 0; i < souls.Count; i++)
        {
            // The loose group's souls stay within 3 of the spawner.
            Assert.True(math.distance(At(client, souls[i]), SpawnerAt) < 3f);
            Assert.NotEqual(spawned[i], At(client, souls[i]));
        }
        Assert.Equal(SpawnerAt, At(Server, Ghost(Server, Loose())));
        Assert.Equal(SpawnerAt, At(client, Ghost(client, Loose())));
        // The group stops between 8.95 and 9.1 from its target rather than reaching it.
        Assert.InRange(math.distance(At(Server, group), target), 8.95f, 9.1f);
    }

    /// <summary>
    /// Two souls put at one point with zero velocity must not get NaN or infinite velocities from a
    /// distance of zero between them.
    /// </summary>
    [Fact]
    public void MoveSouls_TwoSoulsAtOnePoint_KeepAFiniteVelocity()
    {
        Start(3);
        var client = Clients[0];
        var souls = Souls(client, Loose());
        client.EntityManager.SetComponentData(souls[1], Get<LocalTransform>(client, souls[0]));
        foreach (var soul in souls.Take(2))
            client.EntityManager.SetComponentData(soul, new PhysicsVelocity());
        Run(1);
        foreach (var velocity in souls.Select(soul => Get<PhysicsVelocity>(client, soul).Linear))
            Assert.True(float.IsFinite(velocity.x + velocity.y + velocity.z), $"{velocity}");
    }

    /// <summary>
    /// Client 0 asks to orphan 2 of the loose group's souls at (3, 1, 3): the server makes a group
    /// there with no target, and on every client 2 souls move into it and take the orphan colour.
    /// </summary>
    [Fact]
    public void OrphanSouls_MakeANewGroupAtThePosition_ThatTheNamedGroupsSoulsMoveToOnEveryClient()
    {
        Start(3);
        int loose = Loose();
        var at = new float3(3f, 1f, 3f);
        Send(Clients[0], new OrphanSoulsRequestRPC { GroupID = loose, Amount = 2, Position = at });
        Run(4);
        var orphans = With(Server, typeof(SoulGroupTag)).Single(g => At(Server, g).Equals(at));
        Assert.Equal(Entity.Null, Get<SoulGroupTarget>(Server, orphans).MyTarget);
        foreach (var client in Clients)
        {
            // The loose group keeps 3 of its 5.
            Assert.Equal(3, Souls(client, loose).Length);
            var moved = Souls(client, Id(Server, orphans));
            Assert.Equal(2, moved.Length);
            foreach (var soul in moved)
            {
                Assert.Equal(Ghost(client, Id(Server, orphans)), Get<SoulGroupMember>(client, soul).MyGroup);
                // Orphaned souls take the colour (0.32, 0.2, 0.7, 1).
                Assert.Equal(new Vector4(0.32f, 0.2f, 0.7f, 1f), Colour(client, soul));
            }
        }
    }

    /// <summary>
    /// The sending client moves its souls at once through ChangeSoulGroup; its request then moves
    /// as many on the other client.
    /// </summary>
    [Fact]
    public void ChangeSoulGroup_SoulsMoveOnTheirClientInOneFrame_AndTheirRequestMovesAsManyOnTheOtherClientOnly()
    {
        Start(3);
        int loose = Loose(), mine = Player1sGroup();
        var sender = Clients[0];
        void Move(int from, int to, int amount)
        {
            // The souls are tagged locally before the request goes, as the sender does in play.
            foreach (var soul in Souls(sender, from).Take(amount))
                sender.EntityManager.AddComponentData(soul, new ChangeSoulGroup { SoulGroupToMoveTo = Ghost(sender, to) });
            Send(sender, new ChangeSoulGroupRequestRPC { GroupIDFrom = from, GroupIDTo = to, Amount = amount });
            Run(3);
        }
        // -1 marks the count unset, so the checks below show the move set it.
        UIManager.Instance.SetSoulCount(-1);
        Move(loose, mine, 3);
        // The local player's group now holds 3.
        Assert.Equal(3, UIManager.Instance.SoulCount);
        Move(mine, loose, 1);
        // One soul back to the loose group leaves 2.
        Assert.Equal(2, UIManager.Instance.SoulCount);
        foreach (var client in Clients)
        {
            Assert.Equal(3, Souls(client, loose).Length);
            Assert.All(Souls(client, loose), soul => Assert.Equal(Ghost(client, loose), Get<SoulGroupMember>(client, soul).MyGroup));
            Assert.Equal(2, Souls(client, mine).Length);
            foreach (var soul in Souls(client, mine))
            {
                Assert.Equal(Ghost(client, mine), Get<SoulGroupMember>(client, soul).MyGroup);
                // Souls in player 1's group are coloured red, player 1's colour.
                Assert.Equal((Vector4)Color.red, Colour(client, soul));
            }
        }
        // The loose group still holds 3, so nothing is scheduled for destruction.
        Assert.Empty(With(Server, typeof(DestroySoulGroup)));
    }

    [Fact]
    public void ChangeSoulGroup_QueuedRequestsMoveWhatTheGroupHoldsAtTheirTurn_CountingTheLocalPlayersSouls_AndOneForAGroupNotThereWaits()
    {
        Start(3);
        int loose = Loose(), mine = Player1sGroup();
        // A request for unknown group 99 is first in the queue but waits without blocking the
        // requests behind it.
        Send(Server, new ChangeSoulGroupRequestRPC { GroupIDFrom = 99, GroupIDTo = mine, Amount = 1 });
        // Loose holds 5: 3 move to mine (3), 1 moves back (2), and the 9 asked move only the 3
        // loose holds then (5).
        Send(Server, new ChangeSoulGroupRequestRPC { GroupIDFrom = loose, GroupIDTo = mine, Amount = 3 });
        Send(Server, new ChangeSoulGroupRequestRPC { GroupIDFrom = mine, GroupIDTo = loose, Amount = 1 });
        Send(Server, new ChangeSoulGroupRequestRPC { GroupIDFrom = loose, GroupIDTo = mine, Amount = 9 });
        var counts = new int[3];
        // One tick lets the requests reach the clients.
        Run(1);
        // The counts after each of the next three ticks show one request handled per tick, giving
        // 3, 2 and 5.
        for (int i = 0; i < 3; i++)
        {
            Run(1);
            counts[i] = UIManager.Instance.SoulCount;
        }
        Assert.Equal(new[] { 3, 2, 5 }, counts);
        foreach (var client in Clients)
        {
            // Distinct confirms no soul is listed twice in the buffer.
            Assert.Equal(5, Souls(client, mine).Distinct().Count(soul => Get<SoulGroupMember>(client, soul).MyGroup == Ghost(client, mine)));
            // The request for group 99 still waits in each client.
            Assert.Equal(99, Get<ChangeSoulGroupRequestRPC>(client, Assert.Single(With(client, typeof(ChangeSoulGroupRequestRPC)))).GroupIDFrom);
        }
    }

    [Fact]
    public void ChangeSoulGroup_MovesNoMoreThanTheGroupHolds_AndTheEmptiedLooseGroupsDestructionLeavesTheMovedSouls()
    {
        // Both clients ask the server to move 9 souls from the loose group to player 1's; only the
        // 5 it holds move, and its emptied group is scheduled for destruction.
        Start(3);
        int loose = Loose(), mine = Player1sGroup();
        foreach (var client in Clients)
            Send(client, new ChangeSoulGroupRequestRPC { GroupIDFrom = loose, GroupIDTo = mine, Amount = 9 });
        Run(4);
        foreach (var client in Clients)
            Assert.Equal(5, Souls(client, mine).Length);
        // The server marks the emptied loose group for destruction.
        Assert.True(Server.EntityManager.HasComponent<DestroySoulGroup>(Ghost(Server, loose)));
        Run(3);
        foreach (var client in Clients)
            Assert.Equal(Souls(client, mine).OrderBy(s => s.Index), With(client, typeof(Soul)).OrderBy(s => s.Index));
    }

    /// <summary>
    /// Requests to destroy a loose group made from the prefab and player 1's group: only the loose
    /// one gets DestroySoulGroup, due now with souls not yet destroyed.
    /// </summary>
    [Fact]
    public void DestroySoulGroups_ALooseGroupAClientNamesIsAnnouncedThenDestroyedASecondLater_APlayersIsKept()
    {
        Start(3);
        var em = Server.EntityManager;
        // The prefab instance is a group with no owner.
        var group = em.Instantiate(Get<EntitySpawnerPrefabs>(Server, Assert.Single(With(Server, typeof(EntitySpawnerPrefabs)))).SoulGroupPrefabEntity);
        Run(1);
        int id = Id(Server, group);
        Send(Clients[0], new DestroySoulGroupRequestRPC { GroupToDestroyID = id });
        Send(Clients[0], new DestroySoulGroupRequestRPC { GroupToDestroyID = Player1sGroup() });
        Run(2);
        Assert.Equal((Server.Time.ElapsedTime, false), (Get<DestroySoulGroup>(Server, group).TimeToDestroyAt, Get<DestroySoulGroup>(Server, group).SoulsDestroyed));
        Assert.Empty(With(Server, typeof(DestroySoulGroup)).Where(g => g != group));
        // The group still exists 59 ticks after the request's processing began and is gone 3 ticks
        // later.
        Run(57);
        Assert.True(em.Exists(group));
        Run(3);
        Assert.False(em.Exists(group));
        foreach (var client in Clients)
            Assert.DoesNotContain(With(client, typeof(GhostInstance)), g => Id(client, g) == id);
    }

    /// <summary>
    /// A 4-soul group set to last 1.5 seconds disappears with its souls, and a request for unknown
    /// group 99 is consumed.
    /// </summary>
    [Fact]
    public void DestroySoulGroups_ATimedGroupsSoulsGoOnEveryClient_AndARequestForNoGroupIsConsumed()
    {
        var group = TimedGroup(4, 1.5f);
        Run(2);
        int id = Id(Server, group);
        foreach (var client in Clients)
            Assert.Equal(4, Souls(client, id).Length);
        Send(Server, new DestroySoulGroupRequestRPC { GroupToDestroyID = 99 });
        // The 160 ticks cover the group's destruction with nothing written to the error log.
        var (_, errors) = Logged(160);
        Assert.Equal("", errors);
        foreach (var client in Clients)
        {
            Assert.DoesNotContain(With(client, typeof(GhostInstance)), g => Id(client, g) == id);
            // Only the loose group's souls are left.
            Assert.Equal(Souls(client, Loose()).OrderBy(s => s.Index), With(client, typeof(Soul)).OrderBy(s => s.Index));
            Assert.Empty(With(client, typeof(DestroySoulGroupRequestRPC)));
        }
    }

    /// <summary>
    /// An entity due 0.5 seconds on survives 29 ticks and is gone after 31.
    /// </summary>
    [Fact]
    public void DestroyEvents_AnEntityGoesOnceItsTimeHasCome()
    {
        Start(1);
        var em = Server.EntityManager;
        var entity = em.CreateEntity();
        em.AddComponentData(entity, new EventDestroyAt { TimeToDestroyAt = Server.Time.ElapsedTime + 0.5 });
        Run(29);
        Assert.True(em.Exists(entity));
        Run(2);
        Assert.False(em.Exists(entity));
    }

    /// <summary>
    /// Player 1 deposits 3 souls: its group empties on every client and the server gets one score
    /// request.
    /// </summary>
    [Fact]
    public void DepositSouls_EmptiesThePlayersGroupOnEveryClient_ScoresAndCoolsDownOnlyOnItsOwn()
    {
        Start(3);
        int loose = Loose(), mine = Player1sGroup();
        foreach (var client in Clients)
            Send(client, new ChangeSoulGroupRequestRPC { GroupIDFrom = loose, GroupIDTo = mine, Amount = 3 });
        Run(3);
        // Unset values mark the UI so the checks show the deposit set them.
        UIManager.Instance.SetSoulCount(-1);
        UIManager.Instance.SetDepositCooldown(0);
        Send(Clients[0], new DepositSoulsRequestRPC { PlayerNumber = 1 });
        // Player 2's group is empty, so its deposit adds no score or cooldown.
        Send(Clients[1], new DepositSoulsRequestRPC { PlayerNumber = 2 });
        Run(2);
        var score = Assert.Single(With(Server, typeof(AddScoreRequestRPC)));
        Assert.Equal((1, 3), (Get<AddScoreRequestRPC>(Server, score).PlayerNumber, Get<AddScoreRequestRPC>(Server, score).Amount));
        // The score request came from connection 1.
        Assert.Equal(1, Get<NetworkId>(Server, Get<ReceiveRpcCommandRequest>(Server, score).SourceConnection).Value);
        foreach (var client in Clients)
            Assert.Equal((0, 2), (Souls(client, mine).Length, With(client, typeof(Soul)).Count));
        // Client 0's own player cannot deposit again for 60 seconds.
        Assert.Equal(Clients[0].Time.ElapsedTime + 60, Get<DepositSoulCooldown>(Clients[0], Owned<Player>(Clients[0], 1)).CanDepositAt);
        Assert.False(Clients[1].EntityManager.HasComponent<DepositSoulCooldown>(Owned<Player>(Clients[1], 2)));
        // The UI shows 0 souls and a cooldown of 60000 milliseconds.
        Assert.Equal((0, 60000), (UIManager.Instance.SoulCount, UIManager.Instance.DepositCooldownMilliseconds));
    }
}
