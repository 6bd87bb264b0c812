// Stand-in for Unity's Netcode for Entities: its system groups (input, command, simulation, fixed step: physics, predicted, after physics) and RpcSystem.
using Unity.Collections;
using Unity.Entities;
using Unity.Physics.Systems;

namespace Unity.NetCode
{
    [UpdateInGroup(typeof(SimulationSystemGroup), OrderFirst = true)]
    [WorldSystemFilter(WorldSystemFilterFlags.ClientSimulation | WorldSystemFilterFlags.ThinClientSimulation)]
    public partial class GhostInputSystemGroup : ComponentSystemGroup { }

    [UpdateInGroup(typeof(GhostInputSystemGroup), OrderLast = true)]
    public partial class CopyInputToCommandBufferSystemGroup : ComponentSystemGroup { }

    [UpdateInGroup(typeof(SimulationSystemGroup), OrderFirst = true)]
    [UpdateAfter(typeof(GhostInputSystemGroup))]
    [WorldSystemFilter(WorldSystemFilterFlags.ClientSimulation | WorldSystemFilterFlags.ThinClientSimulation)]
    public partial class CommandSendSystemGroup : ComponentSystemGroup { }

    [UpdateInGroup(typeof(SimulationSystemGroup), OrderFirst = true)]
    [UpdateAfter(typeof(GhostInputSystemGroup))]
    [WorldSystemFilter(WorldSystemFilterFlags.ServerSimulation)]
    public partial class CommandReceiveSystemGroup : ComponentSystemGroup { }

    // Holds the UniqueInputTickMap singleton its compare systems write to.
    [UpdateInGroup(typeof(SimulationSystemGroup), OrderFirst = true)]
    [UpdateAfter(typeof(CommandSendSystemGroup))]
    [WorldSystemFilter(WorldSystemFilterFlags.ClientSimulation)]
    public partial class CompareCommandSystemGroup : ComponentSystemGroup
    {
        protected override void OnCreate()
        {
            var map = new NativeParallelHashMap<NetworkTick, NetworkTick>(128, Allocator.Persistent);
            EntityManager.AddComponentData(EntityManager.CreateEntity(), new UniqueInputTickMap { Value = map.AsParallelWriter() });
        }
    }

    // In the fixed step: after the physics step, before AfterPhysicsSystemGroup.
    [UpdateInGroup(typeof(FixedStepSimulationSystemGroup))]
    [UpdateAfter(typeof(PhysicsSystemGroup))]
    [UpdateBefore(typeof(AfterPhysicsSystemGroup))]
    public partial class PredictedSimulationSystemGroup : ComponentSystemGroup { }

    [UpdateInGroup(typeof(PredictedSimulationSystemGroup), OrderFirst = true)]
    public partial class CopyCommandBufferToInputSystemGroup : ComponentSystemGroup { }

    [UpdateInGroup(typeof(PredictedSimulationSystemGroup))]
    public partial class PredictedFixedStepSimulationSystemGroup : ComponentSystemGroup { }

    // Creates the GhostComponentSerializerCollectionData singleton before the registration system is created.
    [UpdateInGroup(typeof(InitializationSystemGroup))]
    public partial class GhostComponentSerializerCollectionSystemGroup : ComponentSystemGroup
    {
        protected override void OnCreate()
        {
            EntityManager.AddComponentData(EntityManager.CreateEntity(), new GhostComponentSerializerCollectionData
            {
                SerializationStrategies = new NativeList<ComponentTypeSerializationStrategy>(Allocator.Persistent),
                Serializers = new NativeList<LowLevel.Unsafe.GhostComponentSerializer.State>(Allocator.Persistent),
                InputComponentBufferMap = new NativeHashMap<ComponentType, ComponentType>(4, Allocator.Persistent),
            });
        }
    }

    [UpdateInGroup(typeof(GhostComponentSerializerCollectionSystemGroup))]
    public partial class DefaultVariantSystemGroup : ComponentSystemGroup { }

    [UpdateInGroup(typeof(SimulationSystemGroup), OrderLast = true)]
    public partial class RpcCommandRequestSystemGroup : ComponentSystemGroup { }

    // Named by the generated registry (CreateAfter); the host delivers RPCs after each world's update.
    [UpdateInGroup(typeof(SimulationSystemGroup), OrderLast = true)]
    [UpdateAfter(typeof(RpcCommandRequestSystemGroup))]
    public struct RpcSystem : ISystem { }
}
