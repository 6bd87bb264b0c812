// Stand-in for Unity's Physics: the physics step (bodies move by PhysicsVelocity.Linear) and its groups.
using Unity.Entities;
using Unity.Transforms;

namespace Unity.Physics.Systems
{
    [UpdateInGroup(typeof(FixedStepSimulationSystemGroup), OrderFirst = true)]
    public partial class PhysicsSystemGroup : ComponentSystemGroup
    {
    }

    [UpdateInGroup(typeof(FixedStepSimulationSystemGroup))]
    [UpdateAfter(typeof(PhysicsSystemGroup))]
    public partial class AfterPhysicsSystemGroup : ComponentSystemGroup
    {
    }

    // No gravity, no contacts; kinematic bodies move too.
    [UpdateInGroup(typeof(PhysicsSystemGroup))]
    public partial class StepPhysicsWorld : SystemBase
    {
        protected override void OnCreate()
        {
            var entity = EntityManager.CreateEntity();
            // This singleton carries only the EntityManager, unlike Unity Physics, whose
            // PhysicsWorldSingleton holds the built PhysicsWorld used for queries.
            EntityManager.AddComponentData(entity, new PhysicsWorldSingleton { EntityManager = EntityManager });
        }

        protected override void OnUpdate()
        {
            float deltaTime = SystemAPI.Time.DeltaTime;
            foreach (var (transform, velocity) in SystemAPI.Query<RefRW<LocalTransform>, RefRO<PhysicsVelocity>>())
                transform.ValueRW.Position += velocity.ValueRO.Linear * deltaTime;
        }
    }
}
