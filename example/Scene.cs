// The example's scene, made in code: the prefabs and singletons the game's systems read, a ground box and a soul group spawner.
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
        var lavaFlood = Disaster(em, DisasterType.LavaFlood);
        em.AddComponentData(lavaFlood, new LavaFloodDisasterData { RisingSpeed = 1f, EndPointZ = 10f, ForceValue = 10, SoulPrefab = soul });
        Singleton(em, new DisasterPrefabs
        {
            LightningStormDisasterPrefabEntity = Disaster(em, DisasterType.LightningStorm),
            MeteorShowerDisasterPrefabEntity = Disaster(em, DisasterType.MeteorShower),
            LavaFloodDisasterPrefabEntity = lavaFlood, TornadoDisasterPrefabEntity = Disaster(em, DisasterType.Tornado), MeteorPrefabEntity = meteor,
        });
        Singleton(em, new VFXPrefabs
        {
            HitVFXPrefabEntity = Prefab(em, 0), SixShooterTracerVFXPrefabEntity = Prefab(em, 0),
            LightningStrikeVFXPrefabEntity = Prefab(em, 0), LightningStrikeIncomingVFXPrefabEntity = Prefab(em, 0),
        });

        // The ground, on layer 2, under the whole arena that meteors and lightning aim at.
        var ground = em.CreateEntity();
        em.AddComponentData(ground, LocalTransform.FromPosition(float3.zero));
        var groundFilter = new CollisionFilter { BelongsTo = 4u, CollidesWith = ~0u };
        em.AddComponentData(ground, new PhysicsCollider { Value = Unity.Physics.Collider.CreateBox(new float3(50f, 0.5f, 40f), groundFilter) });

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
