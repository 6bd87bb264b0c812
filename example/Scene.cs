// The example's scene, made in code: the prefabs and singletons the game's systems read, a ground box and a soul group spawner.
using Unity.Collections;
using Unity.Entities;
using Unity.Mathematics;
using Unity.NetCode;
using Unity.Physics;
using Unity.Transforms;
using UnityEngine;
using UnityEngine.VFX;

public static class Scene
{
    const int PlayerGhostType = 1, SoulGroupGhostType = 2;

    // Loads the scene into a world; the Animator and VisualEffect objects only into client worlds.
    public static void Load(World world)
    {
        var em = world.EntityManager;
        bool client = world.IsClient();

        // Players are on collision layer 1.
        var player = Prefab(em, PlayerGhostType);
        em.AddComponentData(player, new Player { Hp = 100, AttackCooldownSeconds = 0.5f });
        em.AddComponentData(player, new ClientPlayerInput());
        em.AddComponentData(player, new ClientPlayerInputSettings { LookSensitivity = 1f });
        em.AddBuffer<InputBufferData<ClientPlayerInput>>(player);
        em.AddBuffer<InputBufferData<ClientPlayerInputSettings>>(player);
        em.AddComponentData(player, new PhysicsVelocity());
        var playerFilter = new CollisionFilter { BelongsTo = 1u, CollidesWith = ~0u };
        em.AddComponentData(player, new PhysicsCollider { Value = Unity.Physics.Collider.CreateSphere(0.5f, playerFilter) });
        if (client)
            em.AddComponentObject(player, new Animator());

        var soulGroup = Prefab(em, SoulGroupGhostType);
        em.AddComponentData(soulGroup, new SoulGroupTag());
        em.AddComponentData(soulGroup, new SoulGroupTarget());
        em.AddBuffer<SoulBufferElement>(soulGroup);

        var soul = Prefab(em, 0);
        em.AddComponentData(soul, new Soul { Speed = 3f, SeparationForce = 0.5f });
        em.AddComponentData(soul, new SoulGroupMember());
        em.AddComponentData(soul, new SoulFacingDirection());
        em.AddComponentData(soul, new PhysicsVelocity());
        if (client)
            em.AddComponentObject(soul, new VisualEffect());

        Singleton(em, new EntitySpawnerPrefabs
        {
            PlayerPrefabEntity = player, SoulGroupPrefabEntity = soulGroup, SoulPrefabEntity = soul,
            CameraPrefabEntity = Prefab(em, 0), PlayerColliderPrefabEntity = Prefab(em, 0),
        });

        var meteor = Prefab(em, 0);
        em.AddComponentData(meteor, new MeteorData());
        em.AddComponentData(meteor, new PhysicsVelocity());
        // The lava rises 30 a second to 60; its box (the swap prefab) replaces it once spawned; its spilled souls are plain requests.
        var lavaBox = Disaster(em, DisasterType.LavaFlood);
        em.AddComponentData(lavaBox, new LavaFloodDisasterData());
        var lavaFlood = Disaster(em, DisasterType.LavaFlood);
        em.AddComponentData(lavaFlood, new LavaFloodDisasterData { RisingSpeed = 30f, EndPointZ = 60f, ForceValue = 10, SoulPrefab = Prefab(em, 0), SwapEntityPrefab = lavaBox });
        Singleton(em, new DisasterPrefabs
        {
            LightningStormDisasterPrefabEntity = Disaster(em, DisasterType.LightningStorm),
            MeteorShowerDisasterPrefabEntity = Disaster(em, DisasterType.MeteorShower),
            LavaFloodDisasterPrefabEntity = lavaFlood, TornadoDisasterPrefabEntity = Disaster(em, DisasterType.Tornado), MeteorPrefabEntity = meteor,
        });
        Singleton(em, new VFXPrefabs
        {
            HitVFXPrefabEntity = Vfx(em, client), SixShooterTracerVFXPrefabEntity = Vfx(em, client),
            LightningStrikeVFXPrefabEntity = Vfx(em, client), LightningStrikeIncomingVFXPrefabEntity = Vfx(em, client),
        });

        // The ground, on layer 2, under the whole arena that meteors and lightning aim at.
        var ground = em.CreateEntity();
        em.AddComponentData(ground, LocalTransform.FromPosition(float3.zero));
        var groundFilter = new CollisionFilter { BelongsTo = 4u, CollidesWith = ~0u };
        em.AddComponentData(ground, new PhysicsCollider { Value = Unity.Physics.Collider.CreateBox(new float3(50f, 0.5f, 40f), groundFilter) });

        // The souls that the lava spills, per soul group (0..2): a client's account of their parts.
        if (client)
        {
            var souls = em.AddBuffer<SoulBufferElement>(Singleton(em, new TotalPlayerCount()));
            for (int i = 0; i < 3; i++)
                souls.Add(new SoulBufferElement { Part = new NativeList<SoulPart>(Allocator.Persistent) });
        }

        var spawner = Singleton(em, new SoulGroupInitialise { SoulAmount = 5 });
        em.AddComponentData(spawner, new LocalToWorld { Value = new float4x4 { c3 = new float4(0f, 1f, 0f, 1f) } });
    }

    // A prefab with a LocalTransform; a ghost when it has a ghostType.
    static Entity Prefab(EntityManager em, int ghostType)
    {
        var entity = em.CreateEntity(typeof(Prefab));
        em.AddComponentData(entity, LocalTransform.FromPosition(float3.zero));
        if (ghostType != 0)
            em.AddComponentData(entity, new GhostInstance { ghostType = ghostType });
        return entity;
    }

    // A visual effect: its VisualEffect object only in client worlds.
    static Entity Vfx(EntityManager em, bool client)
    {
        var entity = Prefab(em, 0);
        if (client)
            em.AddComponentObject(entity, new VisualEffect());
        return entity;
    }

    static Entity Disaster(EntityManager em, DisasterType type)
    {
        var entity = Prefab(em, 0);
        em.AddComponentData(entity, new DisasterData { MyDisasterType = type });
        em.AddComponentData(entity, new EventSeed { Seed = (uint)type + 1 });
        return entity;
    }

    static Entity Singleton<T>(EntityManager em, T component) where T : struct, IComponentData
    {
        var entity = em.CreateEntity();
        em.AddComponentData(entity, component);
        return entity;
    }
}
