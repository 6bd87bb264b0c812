// The disaster jobs through the real systems: starting a disaster, meteor shower, lightning storm, lava flood.
using System;
using System.Collections.Generic;
using System.Linq;
using Unity.Entities;
using Unity.Mathematics;
using Unity.NetCode;
using Unity.Physics;
using Unity.Transforms;
using UnityEngine.VFX;
using Xunit;
using static Worlds;

public class DisasterJobTests
{
    /// <summary>
    /// One tick of a step that runs 60 times a second. Appearing samples only once per tick, so an
    /// event can be seen up to a tick late, and the timing ranges below are widened by this much.
    /// </summary>
    const double Tick = 1f / 60f;

    // The server's StartDisasterRequestRPC to every client (its sender is not in this source tree).
    static void StartDisaster(DisasterType type, float seconds) =>
        Send(Server, new StartDisasterRequestRPC { DisasterType = type, DisasterDurationSeconds = seconds });

    /// <summary>
    /// Counts only whole lines equal to the text. TrimEnd drops a trailing carriage return or
    /// spaces, and a line that merely contains the text does not count.
    /// </summary>
    static int Count(string log, string line) => log.Split('\n').Count(l => l.TrimEnd() == line);

    static void Set<T>(World world, Entity entity, T value) where T : unmanaged, IComponentData =>
        world.EntityManager.SetComponentData(entity, value);

    /// <summary>
    /// Assert.Single fails unless exactly one entity in the client holds DisasterPrefabs.
    /// </summary>
    static DisasterPrefabs Prefabs(World client) => Get<DisasterPrefabs>(client, Assert.Single(With(client, typeof(DisasterPrefabs))));

    static Entity Lava(World client) => Assert.Single(With(client, typeof(LavaFloodDisasterData)));

    // The scene's lava prefab in each client, changed.
    static void EditLava(Func<LavaFloodDisasterData, LavaFloodDisasterData> edit)
    {
        // Each client gets the same edit of its own prefab, so the lava it spawns afterwards
        // starts from the edited values. It has to run before StartDisaster, as the rising test
        // calls it.
        foreach (var client in Clients)
        {
            var prefab = Prefabs(client).LavaFloodDisasterPrefabEntity;
            Set(client, prefab, edit(Get<LavaFloodDisasterData>(client, prefab)));
        }
    }

    // Sends the disaster after a tornado that stays (nothing here ends it) and runs until each client has consumed
    // it, the tornado left; returns the time it was scheduled at.
    static double Started(DisasterType type, float seconds)
    {
        // The tornado goes first and stays, so the single DisasterData checked below shows whether
        // the disaster under test spawned one of its own.
        StartDisaster(DisasterType.Tornado, 30f);
        Run(1);
        StartDisaster(type, seconds);
        Run(2);
        foreach (var client in Clients)
            Assert.Equal(DisasterType.Tornado, Get<DisasterData>(client, Assert.Single(With(client, typeof(DisasterData)))).MyDisasterType);
        // Appearing measures its times from this value, read from client 0's clock, and the meteor
        // test's equal lists assume the clients report the same elapsed times.
        return Clients[0].Time.ElapsedTime;
    }

    // Runs tick by tick; each entity with T (passing the filter) that appears in each client, with when (since `from`) and where it appeared.
    static List<(double At, float3 Point)>[] Appearing<T>(int ticks, double from, Func<World, Entity, bool> filter = null)
    {
        var seen = Clients.Select(_ => new List<(double, float3)>()).ToArray();
        // Entities that already hold T before the first tick are marked known, so only new ones
        // are reported. Each pair carries the client index because entity handles from different
        // worlds can be equal.
        var known = Clients.SelectMany((w, c) => With(w, typeof(T)).Select(e => (c, e))).ToHashSet();
        for (int i = 0; i < ticks; i++)
        {
            Run(1);
            for (int c = 0; c < Clients.Length; c++)
                foreach (var e in With(Clients[c], typeof(T)).Where(e => (filter == null || filter(Clients[c], e)) && known.Add((c, e))))
                    seen[c].Add((Clients[c].Time.ElapsedTime - from, Get<LocalTransform>(Clients[c], e).Position));
        }
        return seen;
    }

    [Fact]
    public void TriggerDisaster_SpawnsTheTypesPrefabWithItsData_AnnouncesIt_AndConsumesTheRpcAndFightMusic()
    {
        Start(2);
        StartDisaster(DisasterType.Tornado, 30f);
        // Only client 0 gets a PlayFightMusicAt, so its message is expected once, while the
        // announcement, logged by each of the two clients, is expected twice.
        var music = Clients[0].EntityManager.CreateEntity();
        Clients[0].EntityManager.AddComponentData(music, new PlayFightMusicAt { Position = new float3(1, 2, 3) });
        var (log, _) = Logged(1);
        Assert.Equal(2, Count(log, "Beware the Tornado of Terror!"));
        Assert.Equal(1, Count(log, $"PlayFightMusicAt called at {new float3(1, 2, 3)}"));
        // The music request's entity is destroyed once it has been handled.
        Assert.False(Clients[0].EntityManager.Exists(music));
        foreach (var client in Clients)
        {
            var prefab = Prefabs(client).TornadoDisasterPrefabEntity;
            var disaster = Assert.Single(With(client, typeof(DisasterData)));
            // The spawned disaster carries the same EventSeed value as its prefab.
            Assert.Equal(Get<EventSeed>(client, prefab).Seed, Get<EventSeed>(client, disaster).Seed);
            var data = Get<DisasterData>(client, disaster);
            Assert.Equal((DisasterType.Tornado, 30f, true), (data.MyDisasterType, data.TimeLastsForSeconds, data.IsActive));
            // No RPC entity is left on any client after the one logged tick.
            Assert.Empty(With(client, typeof(StartDisasterRequestRPC)));
        }
    }

    [Fact]
    public void TriggerDisaster_WithoutAPrefabForTheType_LogsAnErrorOnceAndSpawnsNothing_ThenGoesOn()
    {
        Start(2);
        foreach (var client in Clients)
        {
            var holder = Assert.Single(With(client, typeof(DisasterPrefabs)));
            var prefabs = Get<DisasterPrefabs>(client, holder);
            // With the tornado prefab cleared on each client, the tornado's spawn fails, but the
            // lava flood sent right after must still spawn and be announced.
            prefabs.TornadoDisasterPrefabEntity = Entity.Null;
            Set(client, holder, prefabs);
        }
        StartDisaster(DisasterType.Tornado, 30f);
        StartDisaster(DisasterType.LavaFlood, 30f);
        var music = Clients[0].EntityManager.CreateEntity();
        Clients[0].EntityManager.AddComponentData(music, new PlayFightMusicAt());
        var (log, errors) = Logged(2);
        // One error and one lava announcement per client, both within the two ticks.
        Assert.Equal(2, Count(errors, "Disaster prefab is null can't spawn Disaster"));
        Assert.Equal(2, Count(log, "The Floor is LAVA!"));
        // A failed spawn does not stop the music request from being consumed.
        Assert.False(Clients[0].EntityManager.Exists(music));
        foreach (var client in Clients)
        {
            // The only DisasterData is the lava flood's, since nothing of the tornado was spawned.
            Assert.Equal(DisasterType.LavaFlood, Get<DisasterData>(client, Assert.Single(With(client, typeof(DisasterData)))).MyDisasterType);
            Assert.Empty(With(client, typeof(StartDisasterRequestRPC)));
        }
    }

    [Fact]
    public void MeteorShower_SchedulesMeteorsOnTheGroundFrom6sEvery1To1_5sUntilItsEnd_TheSameOnBothClients()
    {
        Start(1);
        double start = Started(DisasterType.MeteorShower, 7.5f);
        // 540 ticks is 9 s, past the 7.5 s duration. Meteors start at 6 s and follow every 1 to
        // 1.5 s. The second therefore comes between 7 and 7.5 s, and a third could come no sooner
        // than 8 s, after the end, so exactly two are expected.
        var meteors = Appearing<MeteorData>(540, start);
        var angle = math.normalize(new float3(15, 35, 0));
        // Both clients report the same times and positions for every meteor.
        Assert.Equal(meteors[0], meteors[1]);
        Assert.Equal(2, meteors[0].Count);
        Assert.Equal(6, meteors[0][0].At, 6);
        Assert.InRange(meteors[0][1].At - meteors[0][0].At, 1 - Tick, 1.5 + Tick);
        foreach (var (_, point) in meteors[0])
        {
            // Each meteor is first seen at its spawn point. Stepping 25 units back along the
            // normalised (15, 35, 0) direction gives its impact point, which must lie at height
            // 0.5, within x ±48 and z ±39.
            var impact = point - angle * 25;
            Assert.Equal(0.5f, impact.y, 4);
            Assert.InRange(impact.x, -48, 48);
            Assert.InRange(impact.z, -39, 39);
        }
        foreach (var meteor in With(Clients[0], typeof(MeteorData)))
        {
            var data = Get<MeteorData>(Clients[0], meteor);
            Assert.Equal((-angle, 2.5f, 55f, 10f), (data.MovementDirection, data.MovementSpeed, data.KnockbackStrength, data.ImpactRadius));
            // A meteor moves opposite to that direction at speed 2.5, so its physics velocity is
            // -angle times 2.5.
            Assert.Equal(-angle * 2.5f, Get<PhysicsVelocity>(Clients[0], meteor).Linear);
        }
    }

    [Fact]
    public void LightningStorm_WarnsFrom8sEvery0_1To0_4s_Strikes1_6sLater_KnocksBackPlayersWithin4_AndOrphansUpTo2Souls()
    {
        Start(2);
        var (player1, player2) = (Owned<Player>(Server, 1), Owned<Player>(Server, 2));
        var group = With(Server, typeof(SoulGroupTag)).Single(g => !Server.EntityManager.HasComponent<GhostOwner>(g)); // the spawner's, with souls
        // Player 1 is put in the group that has souls, so a strike on player 1 has souls to
        // orphan.
        Set(Server, player1, new PlayerSoulGroup { MySoulGroup = group });
        double start = Started(DisasterType.LightningStorm, 8.4f);
        // Souls also carry VisualEffect; this filter leaves only the storm's effects.
        Func<World, Entity, bool> vfx = (world, e) => !world.EntityManager.HasComponent<Soul>(e);
        // 480 ticks is 8 s. Exactly one effect, the first warning, must appear in that time, and
        // it must appear at 8 s.
        var first = Appearing<VisualEffect>(480, start, vfx)[0];
        var (at, point) = Assert.Single(first);
        Assert.Equal(8, at, 6);
        // Both players are moved to sqrt(5), about 2.24, from the warned point, inside the strike
        // radius of 4.
        Set(Server, player1, LocalTransform.FromPosition(point + new float3(2, 1, 0)));
        Set(Server, player2, LocalTransform.FromPosition(point + new float3(0, 1, -2)));
        // 95 more ticks reach about 9.58 s, still before the strike at 8 + 1.6 s, so no knockback
        // exists yet. The next tick, at 9.6 s, is the strike.
        var rest = Appearing<VisualEffect>(95, start, vfx)[0];
        Assert.Empty(With(Server, typeof(ApplyKnockbackToPlayerRequestRPC)));
        rest.AddRange(Appearing<VisualEffect>(1, start, vfx)[0]);
        var knockbacks = With(Server, typeof(ApplyKnockbackToPlayerRequestRPC)).Select(e => Get<ApplyKnockbackToPlayerRequestRPC>(Server, e));
        // Each player's knockback points along its normalised offset from the strike point with
        // strength 45. The list is doubled because the server must hold two such requests per
        // player.
        var expected = new[] { (player1, new float3(2, 1, 0)), (player2, new float3(0, 1, -2)) }
            .Select(p => (Get<GhostInstance>(Server, p.Item1).ghostId, math.normalize(p.Item2), 45f));
        Assert.Equal(expected.Concat(expected).OrderBy(k => k.ghostId),
            knockbacks.Select(k => (k.PlayerGhostID, k.KnockbackDirection, k.Strength)).OrderBy(k => k.PlayerGhostID));
        var orphans = With(Server, typeof(OrphanSoulsRequestRPC)).Select(e => Get<OrphanSoulsRequestRPC>(Server, e)).ToList();
        // There are two orphan requests, each for two souls of the struck player's group at the
        // strike point.
        Assert.Equal(2, orphans.Count);
        Assert.All(orphans, o => Assert.Equal((Get<GhostInstance>(Server, group).ghostId, 2, point), (o.GroupID, o.Amount, o.Position)));
        // 24 more ticks bring the window to 600 ticks, 10 s, so a last warning due by 8.4 s has
        // struck within it.
        rest.AddRange(Appearing<VisualEffect>(24, start, vfx)[0]);
        // A warning and its strike appear at the same point, so grouping by point pairs them in
        // order of appearance. s[1] exists only if both fall inside the window.
        var strikes = first.Concat(rest).GroupBy(v => v.Point).Select(g => g.Select(v => v.At).ToList()).ToList();
        Assert.True(strikes.Count > 1);
        Assert.All(strikes, s => Assert.InRange(s[1] - s[0], 1.6 - Tick, 1.6 + Tick));
        // Successive warnings are 0.1 to 0.4 s apart, and the last begins no later than the
        // storm's 8.4 s end.
        for (int i = 1; i < strikes.Count; i++)
            Assert.InRange(strikes[i][0] - strikes[i - 1][0], 0.1 - Tick, 0.4 + Tick);
        Assert.InRange(strikes[^1][0], 8, 8.4 + Tick);
    }

    [Fact]
    public void LavaFlood_IsSwappedForItsBox_ThenRisesBySpeed_ScalingAndMovingAlongTheLocalPlayersForward()
    {
        Start(2);
        var player1 = Owned<Player>(Server, 1);
        var turned = Get<LocalTransform>(Server, player1);
        // A quarter turn about Y makes player 1's forward +X; the last line checks that client 1
        // sees this.
        turned.Rotation = quaternion.EulerXYZ(new float3(0, MathF.PI / 2, 0));
        Set(Server, player1, turned);
        EditLava(lava => { (lava.StartPointZ, lava.LavaHeightYZ) = (5, 5); return lava; });
        StartDisaster(DisasterType.LavaFlood, 30f);
        Run(1);
        // After the first tick each client holds its spawned lava entity. The next tick replaces
        // that entity with a different one, its box, which holds the lava data.
        var spawned = Clients.Select(Lava).ToArray();
        Run(1);
        for (int c = 0; c < 2; c++)
        {
            Assert.False(Clients[c].EntityManager.Exists(spawned[c]));
            var data = Get<LavaFloodDisasterData>(Clients[c], Lava(Clients[c]));
            // The swap tick already raised the height by 0.5, from 5 to 5.5, and set
            // SwapEntitySwitch to 1.
            Assert.Equal((1, 5.5f, 5f, 60f, 10), (data.SwapEntitySwitch, data.LavaHeightYZ, data.StartPointZ, data.EndPointZ, data.ForceValue));
        }
        Run(20);
        foreach (var client in Clients)
        {
            var lava = Lava(client);
            // The rise is 0.5 per tick, 30 per 60 ticks. After the swap's 0.5 and 20 more ticks
            // the lava has risen 10.5, so LavaHeightYZ is 15.5 and the scale is 10.5 / 55, about
            // 0.19.
            float height = 0.5f + 20 * 30f / 60;
            Assert.Equal(5 + height, Get<LavaFloodDisasterData>(client, lava).LavaHeightYZ, 4);
            var camera = Get<LocalTransform>(client, Assert.Single(With(client, typeof(PlayerCameraFollowTarget)))).Position;
            var forward = Get<LocalTransform>(client, Assert.Single(With(client, typeof(Player), typeof(GhostOwnerIsLocal)))).Forward();
            var transform = Get<LocalTransform>(client, lava);
            Assert.Equal(height / 55, transform.Scale, 4);
            // The box sits at the camera target's X and Z and at height 5, pushed half the rise
            // along the local player's forward. On client 1, whose player faces +X, that is 5.25
            // along X.
            var expected = new float3(camera.x, 5, camera.z) + forward * height / 2;
            Assert.True(math.distance(expected, transform.Position) < 1e-3f, $"{transform.Position} is not {expected}");
            Assert.Equal(DisasterState.Evolved, Get<DisasterData>(client, lava).State);
        }
        Assert.Equal(1f, Get<LocalTransform>(Clients[0], Owned<Player>(Clients[0], 1)).Forward().x, 3); // client 1's local player turned
    }

    [Fact]
    public void LavaFlood_From50Damages_SoulGroups0And2_BelowIt_SpillingTheirSouls_UpToItsEnd()
    {
        Start(2);
        var (player1, player2) = (Owned<Player>(Server, 1), Owned<Player>(Server, 2));
        void SetPlayer(Entity player, int hp, int soulGroup, float y)
        {
            var (data, transform) = (Get<Player>(Server, player), Get<LocalTransform>(Server, player));
            (data.Hp, data.SoulGroup, transform.Position.y) = (hp, soulGroup, y);
            Set(Server, player, data);
            Set(Server, player, transform);
        }
        // Player 2, at height 9 in soul group 1, is expected to keep 5 HP because soul group 1 is
        // not damaged.
        SetPlayer(player2, 5, 1, 9);
        var em = Clients[0].EntityManager;
        // Client 0's soul account is the buffer on its TotalPlayerCount entity; its first element
        // gets three Chaos souls.
        var account = em.GetBuffer<SoulBufferElement>(Assert.Single(With(Clients[0], typeof(TotalPlayerCount))));
        var souls = new Entity[3];
        for (int i = 0; i < 3; i++)
        {
            em.AddComponentData(souls[i] = em.CreateEntity(), new Chaos());
            account[0].Part.Add(new SoulPart { SoulEntity = souls[i] });
        }
        StartDisaster(DisasterType.LavaFlood, 30f);
        // After 100 ticks neither player has been hurt; the 101st tick is the first that damages.
        Run(100);
        int[] Hps(World client) => new[] { Get<Player>(client, Owned<Player>(client, 1)).Hp, Get<Player>(client, Owned<Player>(client, 2)).Hp };
        Assert.All(Clients, client => Assert.Equal(new[] { 100, 5 }, Hps(client)));
        Run(1);
        foreach (var client in Clients)
        {
            // Player 1 loses 10 HP, and the lava spills one SoulRequest into player 1's soul
            // group, its entity placed at the request's start position.
            Assert.Equal(new[] { 90, 5 }, Hps(client));
            var spill = Assert.Single(With(client, typeof(SoulRequest)));
            var request = Get<SoulRequest>(client, spill);
            Assert.Equal(Get<PlayerSoulGroup>(client, Owned<Player>(client, 1)).MySoulGroup, request.TargetPool);
            Assert.Equal(request.StartTransform.Position, Get<LocalTransform>(client, spill).Position);
        }
        // Of the three souls, only the first stays in the account. The other two are cleared from
        // it and marked ContinuesExtraction.
        Assert.Equal(new[] { souls[0], Entity.Null, Entity.Null }, Enumerable.Range(0, 3).Select(i => account[0].Part[i].SoulEntity));
        Assert.Equal(new[] { false, true, true }, souls.Select(s => em.HasComponent<ContinuesExtraction>(s)));
        // Player 1 is lifted to 200, above the lava, and player 2 is moved into soul group 2 at
        // height 9.
        SetPlayer(player1, 100, 0, 200);
        SetPlayer(player2, 5, 2, 9);
        Run(1);
        // Player 2 drops from 5 HP to 0, not below it, while player 1, above the lava, keeps 100.
        Assert.All(Clients, client => Assert.Equal(new[] { 100, 0 }, Hps(client)));
        Run(20);
        // Twenty ticks later the height has stopped at EndPointZ, 60, without going past it.
        Assert.All(Clients, client => Assert.Equal(60f, Get<LavaFloodDisasterData>(client, Lava(client)).LavaHeightYZ));
    }

    [Fact]
    public void LavaFlood_IsTerminated_WhenItHasRisenToEndPointZ()
    {
        Start(2);
        StartDisaster(DisasterType.LavaFlood, 30f);
        Run(120);
        // After 120 ticks the flood is still rising; on the 121st it reaches 60 and is Terminated.
        Assert.All(Clients, client => Assert.Equal(DisasterState.Evolved, Get<DisasterData>(client, Lava(client)).State));
        Run(1);
        foreach (var client in Clients)
        {
            var lava = Lava(client);
            Assert.Equal(60f, Get<LavaFloodDisasterData>(client, lava).LavaHeightYZ);
            Assert.Equal(DisasterState.Terminated, Get<DisasterData>(client, lava).State);
        }
    }

    [Fact]
    public void LavaFlood_WithNoSoulAccount_StillDamagesThePlayerItReaches()
    {
        Start(2);
        // Destroying the TotalPlayerCount entity removes the soul account on each client.
        foreach (var client in Clients)
            client.EntityManager.DestroyEntity(Assert.Single(With(client, typeof(TotalPlayerCount))));
        StartDisaster(DisasterType.LavaFlood, 30f);
        Run(101);
        // Damage still lands on tick 101 even though there is no account to spill souls from.
        Assert.All(Clients, client => Assert.Equal(90, Get<Player>(client, Owned<Player>(client, 1)).Hp));
    }
}
