/*
 * Registers network serialization details for a fixed set of ghost and input component types with
 * the NetCode library, which does not find them on its own. OnCreate takes a writable reference to
 * the single GhostComponentSerializerCollectionData entity and adds eight serialization
 * strategies, then five serializer states, then two links between an input component and its input
 * buffer. The attributes order creation so the collection exists before OnCreate reads it, and so
 * registration is finished before the default variant systems are created. OnUpdate only switches
 * the system off, so all of the work happens in OnCreate.
 */
namespace Assembly_CSharp.Generated
{
    /// <summary> This system needs to create the serializer information for all the ghost component types you use in your project.
    /// The NetCode library is not setup to identify the generated ghost serializers in your project. You'll need to insert a little bit of additional logic to tell it about
    /// the generated serializers in your project. This system does that.</summary>
    [global::Unity.Burst.BurstCompile]
    [global::Unity.Entities.UpdateInGroup(typeof(global::Unity.NetCode.GhostComponentSerializerCollectionSystemGroup))]
    [global::Unity.Entities.CreateAfter(typeof(global::Unity.NetCode.GhostComponentSerializerCollectionSystemGroup))]
    [global::Unity.Entities.CreateBefore(typeof(global::Unity.NetCode.DefaultVariantSystemGroup))]
    [global::Unity.Entities.BakingVersion(true)]
    public struct GhostComponentSerializerRegistrationSystem : global::Unity.Entities.ISystem, global::Unity.NetCode.IGhostComponentSerializerRegistration
    {
        /// <summary>
        /// Runs once, when the system is created. GetSingletonRW needs exactly one entity with
        /// GhostComponentSerializerCollectionData and throws otherwise, which is why the
        /// CreateAfter attribute on the struct matters.
        /// </summary>
        public void OnCreate(ref global::Unity.Entities.SystemState state)
        {
            // The builder uses Temp memory and is disposed by the using declaration when OnCreate
            // returns. WithAllRW is used because every call below writes into the collection.
            using var builder = new global::Unity.Entities.EntityQueryBuilder(global::Unity.Collections.Allocator.Temp)
                .WithAllRW<global::Unity.NetCode.GhostComponentSerializerCollectionData>();
            using var query = state.EntityManager.CreateEntityQuery(builder);
            // A ref local, so each Add call below acts on the singleton's stored value and not on
            // a copy of the struct.
            ref var componentTypes = ref query.GetSingletonRW<global::Unity.NetCode.GhostComponentSerializerCollectionData>().ValueRW;
            // First strategy: ClientPlayerInput as an input component (IsInputComponent 1,
            // IsInputBuffer 0). Every entry in this method uses PrefabType All, AllClients send
            // optimization, no sending for child entities, IsDefaultSerializer 1 and -1 for both
            // SelfIndex and SerializerIndex; only the name, component, hash and the input and
            // prefab-override flags change.
            var serializer = new global::Unity.NetCode.ComponentTypeSerializationStrategy
            {
                DisplayName = "ClientPlayerInput",
                Component = global::Unity.Entities.ComponentType.ReadWrite<global::ClientPlayerInput>(),
                Hash = 10261270297822288228ul,
                SelfIndex = -1,
                SerializerIndex = -1,
                PrefabType = global::Unity.NetCode.GhostPrefabType.All,
                SendTypeOptimization = global::Unity.NetCode.GhostSendType.AllClients,
                SendForChildEntities = 0,
                IsDefaultSerializer = 1,
                IsInputComponent = 1,
                IsInputBuffer = 0,
                IsTestVariant = 0,
                HasDontSupportPrefabOverridesAttribute = 0
            };
            // The strategy is passed by ref, and the same variable is reused for every entry. Each
            // block below assigns a complete new initializer, so no field value carries over from
            // the previous entry.
            componentTypes.AddSerializationStrategy(ref serializer);
            // The buffer counterpart of ClientPlayerInput: IsInputBuffer is 1 and IsInputComponent
            // is 0. HasDontSupportPrefabOverridesAttribute is 1 here and on the other buffer
            // entry, and 0 on the other six.
            serializer = new global::Unity.NetCode.ComponentTypeSerializationStrategy
            {
                DisplayName = "Unity.NetCode.InputBufferData<ClientPlayerInput>",
                Component = global::Unity.Entities.ComponentType.ReadWrite<global::Unity.NetCode.InputBufferData<global::ClientPlayerInput>>(),
                Hash = 352435482128504444ul,
                SelfIndex = -1,
                SerializerIndex = -1,
                PrefabType = global::Unity.NetCode.GhostPrefabType.All,
                SendTypeOptimization = global::Unity.NetCode.GhostSendType.AllClients,
                SendForChildEntities = 0,
                IsDefaultSerializer = 1,
                IsInputComponent = 0,
                IsInputBuffer = 1,
                IsTestVariant = 0,
                HasDontSupportPrefabOverridesAttribute = 1
            };
            componentTypes.AddSerializationStrategy(ref serializer);
            // ClientPlayerInputSettings follows the same pattern as ClientPlayerInput: an input
            // component entry, then its InputBufferData entry.
            serializer = new global::Unity.NetCode.ComponentTypeSerializationStrategy
            {
                DisplayName = "ClientPlayerInputSettings",
                Component = global::Unity.Entities.ComponentType.ReadWrite<global::ClientPlayerInputSettings>(),
                Hash = 17507807560012225278ul,
                SelfIndex = -1,
                SerializerIndex = -1,
                PrefabType = global::Unity.NetCode.GhostPrefabType.All,
                SendTypeOptimization = global::Unity.NetCode.GhostSendType.AllClients,
                SendForChildEntities = 0,
                IsDefaultSerializer = 1,
                IsInputComponent = 1,
                IsInputBuffer = 0,
                IsTestVariant = 0,
                HasDontSupportPrefabOverridesAttribute = 0
            };
            componentTypes.AddSerializationStrategy(ref serializer);
            serializer = new global::Unity.NetCode.ComponentTypeSerializationStrategy
            {
                DisplayName = "Unity.NetCode.InputBufferData<ClientPlayerInputSettings>",
                Component = global::Unity.Entities.ComponentType.ReadWrite<global::Unity.NetCode.InputBufferData<global::ClientPlayerInputSettings>>(),
                Hash = 8568203783714827006ul,
                SelfIndex = -1,
                SerializerIndex = -1,
                PrefabType = global::Unity.NetCode.GhostPrefabType.All,
                SendTypeOptimization = global::Unity.NetCode.GhostSendType.AllClients,
                SendForChildEntities = 0,
                IsDefaultSerializer = 1,
                IsInputComponent = 0,
                IsInputBuffer = 1,
                IsTestVariant = 0,
                HasDontSupportPrefabOverridesAttribute = 1
            };
            componentTypes.AddSerializationStrategy(ref serializer);
            // PlayerSoulGroup is the first of four plain component entries. In these,
            // IsInputComponent, IsInputBuffer, IsTestVariant and the prefab-override flag are all
            // 0.
            serializer = new global::Unity.NetCode.ComponentTypeSerializationStrategy
            {
                DisplayName = "PlayerSoulGroup",
                Component = global::Unity.Entities.ComponentType.ReadWrite<global::PlayerSoulGroup>(),
                Hash = 16501544811603605998ul,
                SelfIndex = -1,
                SerializerIndex = -1,
                PrefabType = global::Unity.NetCode.GhostPrefabType.All,
                SendTypeOptimization = global::Unity.NetCode.GhostSendType.AllClients,
                SendForChildEntities = 0,
                IsDefaultSerializer = 1,
                IsInputComponent = 0,
                IsInputBuffer = 0,
                IsTestVariant = 0,
                HasDontSupportPrefabOverridesAttribute = 0
            };
            componentTypes.AddSerializationStrategy(ref serializer);
            serializer = new global::Unity.NetCode.ComponentTypeSerializationStrategy
            {
                DisplayName = "SoulGroupTarget",
                Component = global::Unity.Entities.ComponentType.ReadWrite<global::SoulGroupTarget>(),
                Hash = 159673826827285018ul,
                SelfIndex = -1,
                SerializerIndex = -1,
                PrefabType = global::Unity.NetCode.GhostPrefabType.All,
                SendTypeOptimization = global::Unity.NetCode.GhostSendType.AllClients,
                SendForChildEntities = 0,
                IsDefaultSerializer = 1,
                IsInputComponent = 0,
                IsInputBuffer = 0,
                IsTestVariant = 0,
                HasDontSupportPrefabOverridesAttribute = 0
            };
            componentTypes.AddSerializationStrategy(ref serializer);
            serializer = new global::Unity.NetCode.ComponentTypeSerializationStrategy
            {
                DisplayName = "SoulGroupInitialise",
                Component = global::Unity.Entities.ComponentType.ReadWrite<global::SoulGroupInitialise>(),
                Hash = 9930070216436779402ul,
                SelfIndex = -1,
                SerializerIndex = -1,
                PrefabType = global::Unity.NetCode.GhostPrefabType.All,
                SendTypeOptimization = global::Unity.NetCode.GhostSendType.AllClients,
                SendForChildEntities = 0,
                IsDefaultSerializer = 1,
                IsInputComponent = 0,
                IsInputBuffer = 0,
                IsTestVariant = 0,
                HasDontSupportPrefabOverridesAttribute = 0
            };
            componentTypes.AddSerializationStrategy(ref serializer);
            serializer = new global::Unity.NetCode.ComponentTypeSerializationStrategy
            {
                DisplayName = "PlayerSetupRequired",
                Component = global::Unity.Entities.ComponentType.ReadWrite<global::PlayerSetupRequired>(),
                Hash = 13653581848750377646ul,
                SelfIndex = -1,
                SerializerIndex = -1,
                PrefabType = global::Unity.NetCode.GhostPrefabType.All,
                SendTypeOptimization = global::Unity.NetCode.GhostSendType.AllClients,
                SendForChildEntities = 0,
                IsDefaultSerializer = 1,
                IsInputComponent = 0,
                IsInputBuffer = 0,
                IsTestVariant = 0,
                HasDontSupportPrefabOverridesAttribute = 0
            };
            componentTypes.AddSerializationStrategy(ref serializer);

            // Serializer states are added after all eight strategies. The five added here are one
            // for the ClientPlayerInput input buffer and one for each of the four plain
            // components; each GetState is given this system's state.
            componentTypes.AddSerializer(global::Assembly_CSharp_Generated.Assembly_CSharp_Generated_ClientPlayerInputClientPlayerInputInputBufferDataGhostComponentSerializer.GetState(ref state));
            componentTypes.AddSerializer(global::Assembly_CSharp_Generated.Assembly_CSharp_Generated_PlayerSoulGroupGhostComponentSerializer.GetState(ref state));
            componentTypes.AddSerializer(global::Assembly_CSharp_Generated.Assembly_CSharp_Generated_SoulGroupTargetGhostComponentSerializer.GetState(ref state));
            componentTypes.AddSerializer(global::Assembly_CSharp_Generated.Assembly_CSharp_Generated_SoulGroupInitialiseGhostComponentSerializer.GetState(ref state));
            componentTypes.AddSerializer(global::Assembly_CSharp_Generated.Assembly_CSharp_Generated_PlayerSetupRequiredGhostComponentSerializer.GetState(ref state));
            // Pairs each input component with its InputBufferData type. There are two pairs,
            // matching the two strategies above that set IsInputComponent to 1.
            componentTypes.AddInputComponent(global::Unity.Entities.ComponentType.ReadWrite<global::ClientPlayerInput>(), global::Unity.Entities.ComponentType.ReadWrite<global::Unity.NetCode.InputBufferData<global::ClientPlayerInput>>());
            componentTypes.AddInputComponent(global::Unity.Entities.ComponentType.ReadWrite<global::ClientPlayerInputSettings>(), global::Unity.Entities.ComponentType.ReadWrite<global::Unity.NetCode.InputBufferData<global::ClientPlayerInputSettings>>());
        }

        [global::Unity.Burst.BurstCompile]
        public void OnUpdate(ref global::Unity.Entities.SystemState state)
        {
            // Turning the system off on its first update means OnUpdate is not called again.
            // Registration has already been done once in OnCreate, so no further work is needed.
            state.Enabled = false;
        }
    }
}
