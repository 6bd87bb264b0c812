// The generated Netcode code, called as the stand-in's Netcode calls it.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using Assembly_CSharp.Generated;
using Assembly_CSharp_Generated;
using Unity.Collections;
using Unity.Entities;
using Unity.Entities.CodeGeneratedRegistry;
using Unity.Mathematics;
using Unity.NetCode;
using Unity.NetCode.LowLevel.Unsafe;
using UnityEngine;
using Xunit;
using InputBuffer = Unity.NetCode.InputBufferData<ClientPlayerInput>;
using SettingsBuffer = Unity.NetCode.InputBufferData<ClientPlayerInputSettings>;

public unsafe class GeneratedCodeTests
{
    // The delegate behind a function pointer, as the host invokes it.
    static T Fn<T>(PortableFunctionPointer<T> pointer) where T : Delegate =>
        (T)pointer.GetType().GetProperty("Invoke", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(pointer);

    /// <summary>
    /// Returned by ref so the group's SystemState is passed to GetState without being copied.
    /// </summary>
    static ref SystemState StateIn(World world) => ref world.GetExistingSystemManaged<SimulationSystemGroup>().CheckedStateRef;

    [Fact]
    public void SpawnSoulsRpc_ExecutePointerCreatesTheRequestItsSerializerWrote()
    {
        var rpc = new SpawnSoulsRequestRPC { GroupID = 2, Amount = 7, Position = new float3(1.5f, -2f, 30f) };
        var serializer = default(Assembly_CSharp_Generated_SpawnSoulsRequestRPCSerializer);
        var writer = new DataStreamWriter(8, Allocator.Temp);
        serializer.Serialize(ref writer, default, rpc);
        using var world = new World("Receiver");
        var em = world.EntityManager;
        var connection = em.CreateEntity();
        var parameters = new RpcExecutor.Parameters
        {
            Reader = new DataStreamReader(writer.AsNativeArray()), Connection = connection, CommandBuffer = new EntityCommandBuffer(Allocator.Temp),
        };
        // The execute pointer reads the RPC from Reader and records its entity in the command
        // buffer; nothing exists in the world until Playback.
        Fn(serializer.CompileExecute())(ref parameters);
        parameters.CommandBuffer.Playback(em);
        // GetSingletonEntity throws unless exactly one entity holds the RPC.
        var received = em.CreateEntityQuery(typeof(SpawnSoulsRequestRPC)).GetSingletonEntity();
        Assert.Equal(rpc, em.GetComponentData<SpawnSoulsRequestRPC>(received));
        // The created entity also names the connection it came from.
        Assert.Equal(connection, em.GetComponentData<ReceiveRpcCommandRequest>(received).SourceConnection);
    }

    // A snapshot: a change mask word, then the component's; the stream: the mask, then the changed fields.
    [Fact]
    public void PlayerSetupRequiredSerializer_RoundTripsAgainstABaseline()
    {
        using var server = ClientServerBootstrap.CreateServerWorld("Server");
        var state = Assembly_CSharp_Generated_PlayerSetupRequiredGhostComponentSerializer.GetState(ref StateIn(server));
        var baseline = new PlayerSetupRequired { PlayerNumber = 1, PlayerAbility = PlayerAbility.PoisonVial, PlayerColor = new Color(1f, 0f, 0f, 1f) };
        var sent = baseline;
        sent.PlayerNumber = 4;
        sent.PlayerColor.g = 0.5f;
        // Each snapshot slot is the 4-byte change-mask word followed by SnapshotSize bytes of
        // component data. The received snapshot has no mask word, so it is only SnapshotSize long.
        int stride = 4 + state.SnapshotSize;
        byte* baselineSnapshot = stackalloc byte[stride];
        byte* snapshot = stackalloc byte[stride];
        byte* receivedSnapshot = stackalloc byte[state.SnapshotSize];
        var st = default(GhostSerializerState);
        // Writes the baseline for one entity into its slot, starting at offset 4, after the mask
        // word.
        Fn(state.CopyToSnapshot)((IntPtr)(&st), (IntPtr)baselineSnapshot, 4, stride, (IntPtr)(&baseline), state.ComponentSize, 1);
        // Serialize takes a pointer to an array of baseline pointers; its single entry here is the
        // baseline slot.
        var baselines = (IntPtr)baselineSnapshot;
        var writer = new DataStreamWriter(8, Allocator.Temp);
        var model = StreamCompressionModel.Default;
        // Serializes one entity, `sent`, into `snapshot` and the stream against the baseline.
        // PlayerNumber and the colour's green channel differ from it.
        Fn(state.Serialize)((IntPtr)(&st), (IntPtr)snapshot, 4, stride, 0, (IntPtr)(&sent), 1, (IntPtr)(&baselines), ref writer, ref model, IntPtr.Zero);
        var reader = new DataStreamReader(writer.AsNativeArray());
        uint mask = reader.ReadPackedUInt(model);
        // Exactly two bits are set, as two values changed from the baseline.
        Assert.Equal(0b1001u, mask);
        // Rebuilds the snapshot from the stream and the mask, taking unchanged fields from the
        // baseline's data that starts after its mask word.
        Fn(state.Deserialize)((IntPtr)receivedSnapshot, (IntPtr)(baselineSnapshot + 4), ref reader, ref model, (IntPtr)(&mask), 0);
        var received = default(PlayerSetupRequired);
        // Offset 0 here because receivedSnapshot holds no mask word.
        Fn(state.CopyFromSnapshot)((IntPtr)(&st), (IntPtr)receivedSnapshot, 0, state.SnapshotSize, (IntPtr)(&received), state.ComponentSize, 1);
        Assert.Equal(sent, received);
    }

    static void AssertCommandRoundTrip<TSerializer, T>(T input, T baselineInput)
        where TSerializer : struct, ICommandDataSerializer<InputBufferData<T>> where T : struct, IInputComponentData
    {
        var serializer = default(TSerializer);
        var data = new InputBufferData<T> { InternalInput = input };
        var baseline = new InputBufferData<T> { InternalInput = baselineInput };
        var writer = new DataStreamWriter(8, Allocator.Temp);
        // Three encodings go into one stream: full, delta against the baseline, and delta against
        // the value itself. They are read back in the same order, each with the baseline it was
        // written against.
        serializer.Serialize(ref writer, default, data);
        serializer.Serialize(ref writer, default, data, baseline, StreamCompressionModel.Default);
        serializer.Serialize(ref writer, default, data, data, StreamCompressionModel.Default);
        var reader = new DataStreamReader(writer.AsNativeArray());
        InputBufferData<T> full = default, delta = default, unchanged = default;
        serializer.Deserialize(ref reader, default, ref full);
        serializer.Deserialize(ref reader, default, ref delta, baseline, StreamCompressionModel.Default);
        serializer.Deserialize(ref reader, default, ref unchanged, data, StreamCompressionModel.Default);
        Assert.Equal(new[] { input, input, input }, new[] { full.InternalInput, delta.InternalInput, unchanged.InternalInput });
        // Equal values give an empty change mask, while a differing baseline sets at least one
        // bit.
        Assert.Equal(0u, serializer.CalculateChangeMask(data, data));
        Assert.NotEqual(0u, serializer.CalculateChangeMask(data, baseline));
    }

    [Fact]
    public void CommandSerializers_RoundTripFullAndDeltaAndMaskChanges()
    {
        var baseline = new ClientPlayerInput { ClientInput = new float2(0f, 1f), LastUsedAbilityAt = 3.0, ClientCameraRotation = quaternion.identity };
        var input = baseline;
        // Three fields differ from the baseline: ClientInput.x, IsUsingAbility and
        // ClientCameraRotationEuler.
        input.ClientInput.x = -1f;
        input.IsUsingAbility = true;
        input.ClientCameraRotationEuler = new float3(10f, 20f, 30f);
        AssertCommandRoundTrip<Assembly_CSharp_Generated_ClientPlayerInputClientPlayerInputInputBufferDataSerializer, ClientPlayerInput>(input, baseline);
        AssertCommandRoundTrip<Assembly_CSharp_Generated_ClientPlayerInputSettingsClientPlayerInputSettingsInputBufferDataSerializer, ClientPlayerInputSettings>(
            new ClientPlayerInputSettings { LookSensitivity = 2.5f }, new ClientPlayerInputSettings { LookSensitivity = 1f });
    }

    [Fact]
    public void RegistrationSystem_FillsTheCollectionAndDisablesItself()
    {
        using var server = ClientServerBootstrap.CreateServerWorld("Server");
        // One update runs the registration system.
        server.Update();
        var data = server.EntityManager.CreateEntityQuery(typeof(GhostComponentSerializerCollectionData)).GetSingleton<GhostComponentSerializerCollectionData>();
        // Eight serialization strategies and five serializers are registered.
        Assert.Equal(8, data.SerializationStrategies.Length);
        Assert.Equal(5, data.Serializers.Length);
        for (int i = 0; i < data.SerializationStrategies.Length; i++)
        {
            var strategy = data.SerializationStrategies[i];
            var type = strategy.Component.GetManagedType();
            // Both input buffers are flagged as input buffers rather than input components, and as
            // not supporting prefab overrides.
            if (type == typeof(InputBuffer) || type == typeof(SettingsBuffer))
                Assert.Equal((0, 1, 1), ((int)strategy.IsInputComponent, (int)strategy.IsInputBuffer, (int)strategy.HasDontSupportPrefabOverridesAttribute));
        }
        for (int i = 0; i < data.Serializers.Length; i++)
        {
            // Each serializer's strategy index and that strategy's SerializerIndex must point back
            // at each other.
            var strategy = data.SerializationStrategies[data.Serializers[i].SerializationStrategyIndex];
            Assert.Equal(data.Serializers[i].ComponentType.GetManagedType(), strategy.Component.GetManagedType());
            Assert.Equal(i, (int)strategy.SerializerIndex);
        }
        // Each input component maps to its InputBufferData buffer type.
        Assert.Equal(typeof(InputBuffer), data.InputComponentBufferMap[typeof(ClientPlayerInput)].GetManagedType());
        Assert.Equal(typeof(SettingsBuffer), data.InputComponentBufferMap[typeof(ClientPlayerInputSettings)].GetManagedType());
        // World's private m_ByType dictionary yields the registration system's state, which has
        // disabled itself after filling the collection.
        var systems = (IDictionary)typeof(World).GetField("m_ByType", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(server);
        Assert.False(((SystemState)systems[typeof(GhostComponentSerializerRegistrationSystem)]).Enabled);
    }

    [Fact]
    public void CompareSystems_RecordTheTicksAtWhichAnInputBufferChanged()
    {
        using var client = ClientServerBootstrap.CreateClientWorld("Client");
        var em = client.EntityManager;
        var entity = em.CreateEntity();
        var inputs = em.AddBuffer<InputBuffer>(entity);
        // The player input changes only at tick 12, when IsJumping turns true; the settings change
        // only at tick 22.
        foreach (var (tick, jumping) in new[] { (10u, false), (11u, false), (12u, true) })
            inputs.Add(new InputBuffer { Tick = new NetworkTick(tick), InternalInput = { IsJumping = jumping } });
        var settings = em.AddBuffer<SettingsBuffer>(entity);
        foreach (var (tick, sensitivity) in new[] { (20u, 1f), (21u, 1f), (22u, 2f) })
            settings.Add(new SettingsBuffer { Tick = new NetworkTick(tick), InternalInput = { LookSensitivity = sensitivity } });
        client.Update();
        // TryAdd fails on a tick the map holds.
        var map = em.CreateEntityQuery(typeof(UniqueInputTickMap)).GetSingleton<UniqueInputTickMap>().Value;
        // The update recorded ticks 12 and 22, so TryAdd fails there and succeeds at 11 and 21.
        // Those calls also add 11 and 21, and Assert.Equal enumerates the sequence once, in order.
        Assert.Equal(new[] { false, true, false, true }, new uint[] { 12, 11, 22, 21 }.Select(t => map.TryAdd(new NetworkTick(t), default)));
    }

    [Fact]
    public void AssemblyTypeRegistry_ConstructsComponents_AndRefusesUnknownTypes()
    {
        var setup = new PlayerSetupRequired { PlayerNumber = 3, PlayerAbility = PlayerAbility.PoisonVial, PlayerColor = new Color(0.1f, 0.2f, 0.3f, 1f) };
        // Index 95 rebuilds an equal PlayerSetupRequired from the struct's bytes.
        Assert.Equal(setup, AssemblyTypeRegistry.ConstructComponentFromBuffer(&setup, 95));
        // An unknown index throws NotSupportedException; a type that is not a registered system,
        // or MoveSoulGroups, throws ArgumentException below.
        Assert.Throws<NotSupportedException>(() => AssemblyTypeRegistry.ConstructComponentFromBuffer(null, 9999));
        Assert.Throws<ArgumentException>(() => AssemblyTypeRegistry.GetSystemAttributes(typeof(string)));
        Assert.Throws<ArgumentException>(() => AssemblyTypeRegistry.CreateSystem(typeof(MoveSoulGroups)));
    }
}
