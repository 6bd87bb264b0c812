// Stand-in for Unity's Netcode for Entities: input components, command buffers, and the command send, receive and input systems.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Unity.Collections;
using Unity.Entities;

namespace Unity.NetCode
{
    public interface IInputComponentData : IComponentData { }

    public interface ICommandData : IBufferElementData
    {
        NetworkTick Tick { get; set; }
    }

    public struct InputBufferData<T> : ICommandData where T : struct, IInputComponentData
    {
        public NetworkTick Tick { get; set; }
        public T InternalInput;
    }

    public interface IInputEventHelper<T> where T : struct, IInputComponentData
    {
        void DecrementEvents(ref T input, in T prevInput);
        void IncrementEvents(ref T input, in T lastInput);
    }

    public interface ICommandDataSerializer<T> where T : struct, ICommandData
    {
        void Serialize(ref DataStreamWriter writer, in RpcSerializerState state, in T data);
        void Deserialize(ref DataStreamReader reader, in RpcDeserializerState state, ref T data);
        void Serialize(ref DataStreamWriter writer, in RpcSerializerState state, in T data, in T baseline, StreamCompressionModel compressionModel);
        void Deserialize(ref DataStreamReader reader, in RpcDeserializerState state, ref T data, in T baseline, StreamCompressionModel compressionModel);
        uint CalculateChangeMask(in T snapshot, in T baseline);
    }

    static class CommandDataUtility
    {
        const int k_CommandDataMaxSize = 64;

        // The element with the latest tick not after `tick`.
        internal static bool GetDataAtTick<T>(this DynamicBuffer<T> buffer, NetworkTick tick, out T data) where T : struct, ICommandData
        {
            data = default;
            bool found = false;
            // Ticks are compared here as plain unsigned indices, so a wrap of the tick counter is
            // not handled; the library compares ticks with wrap-around. The same holds for picking
            // the oldest element in AddCommandData below.
            foreach (var element in buffer)
                if (element.Tick.TickIndexForValidTick <= tick.TickIndexForValidTick && (!found || element.Tick.TickIndexForValidTick > data.Tick.TickIndexForValidTick))
                    (data, found) = (element, true);
            return found;
        }

        // A full buffer drops its oldest element.
        internal static void AddCommandData<T>(this DynamicBuffer<T> buffer, T data) where T : struct, ICommandData
        {
            int oldest = 0;
            for (int i = 0; i < buffer.Length; i++)
            {
                if (buffer[i].Tick.SerializedData == data.Tick.SerializedData)
                {
                    buffer[i] = data;
                    return;
                }
                if (buffer[i].Tick.TickIndexForValidTick < buffer[oldest].Tick.TickIndexForValidTick)
                    oldest = i;
            }
            if (buffer.Length < k_CommandDataMaxSize)
                buffer.Add(data);
            else
                buffer[oldest] = data;
        }
    }

    // The host's hook for commands: a client world's send systems add packets to its Outgoing list; the host moves
    // them to the server world's Incoming list, where the receive systems take those of their type.
    internal struct CommandPacket
    {
        static readonly ConditionalWeakTable<World, List<CommandPacket>> s_Outgoing = new(), s_Incoming = new();

        internal Type Type;
        internal int GhostId;
        internal NativeArray<byte> Data;

        internal static List<CommandPacket> Outgoing(World world) => s_Outgoing.GetOrCreateValue(world);
        internal static List<CommandPacket> Incoming(World world) => s_Incoming.GetOrCreateValue(world);
    }

    // Client: serializes each local ghost's command of the current tick (the tick, then the serializer's fields).
    public struct CommandSendSystem<TCommandDataSerializer, TCommandData>
        where TCommandDataSerializer : struct, ICommandDataSerializer<TCommandData>
        where TCommandData : struct, ICommandData
    {
        EntityQuery m_InGame;

        public EntityQuery Query { get; private set; }

        public void OnCreate(ref SystemState state)
        {
            Query = state.GetEntityQuery(new EntityQueryBuilder(Allocator.Temp).WithAll<TCommandData>().WithAll<GhostInstance>().WithAll<GhostOwnerIsLocal>());
            m_InGame = state.GetEntityQuery(new EntityQueryBuilder(Allocator.Temp).WithAll<NetworkStreamInGame>());
            state.RequireForUpdate<NetworkTime>();
        }

        public bool ShouldRunCommandJob(ref SystemState state) => !m_InGame.IsEmpty;

        public SendJobData InitJobData(ref SystemState state) => new SendJobData
        {
            m_Tick = SystemAPI.GetSingleton<NetworkTime>().ServerTick, m_Packets = CommandPacket.Outgoing(state.World), };

        public struct SendJobData
        {
            internal NetworkTick m_Tick;
            internal List<CommandPacket> m_Packets;

            public void Execute(ArchetypeChunk chunk, int orderIndex)
            {
                foreach (var entity in chunk.m_Entities)
                {
                    if (!chunk.m_EntityManager.GetBuffer<TCommandData>(entity).GetDataAtTick(m_Tick, out var data))
                        continue;
                    // Each packet carries one command, uncompressed and with a default serializer
                    // state, and goes into an in-process list. The library instead writes commands
                    // to the connection's stream and also resends the last few ticks,
                    // delta-compressed.
                    var writer = new DataStreamWriter(64, Allocator.Temp);
                    writer.WriteUInt(data.Tick.SerializedData);
                    default(TCommandDataSerializer).Serialize(ref writer, default, data);
                    m_Packets.Add(new CommandPacket
                    {
                        Type = typeof(TCommandData), GhostId = chunk.m_EntityManager.GetComponentData<GhostInstance>(entity).ghostId, Data = writer.AsNativeArray(),
                    });
                }
            }
        }
    }

    // Server: deserializes the delivered commands of its type into the buffer of the ghost they name.
    public struct CommandReceiveSystem<TCommandDataSerializer, TCommandData>
        where TCommandDataSerializer : struct, ICommandDataSerializer<TCommandData>
        where TCommandData : struct, ICommandData
    {
        public EntityQuery Query { get; private set; }

        public void OnCreate(ref SystemState state)
        {
            Query = state.GetEntityQuery(new EntityQueryBuilder(Allocator.Temp).WithAll<TCommandData>().WithAll<GhostInstance>());
        }

        public ReceiveJobData InitJobData(ref SystemState state)
        {
            var incoming = CommandPacket.Incoming(state.World);
            var packets = new ReceiveJobData { m_Packets = incoming.FindAll(p => p.Type == typeof(TCommandData)) };
            incoming.RemoveAll(p => p.Type == typeof(TCommandData));
            return packets;
        }

        public struct ReceiveJobData
        {
            internal List<CommandPacket> m_Packets;

            public void Execute(ArchetypeChunk chunk, int orderIndex)
            {
                foreach (var entity in chunk.m_Entities)
                {
                    int ghostId = chunk.m_EntityManager.GetComponentData<GhostInstance>(entity).ghostId;
                    // Packets are matched to ghosts by ghost id alone, whichever world sent them.
                    // The library reads commands from each connection's own incoming command
                    // stream.
                    foreach (var packet in m_Packets)
                    {
                        if (packet.GhostId != ghostId)
                            continue;
                        var reader = new DataStreamReader(packet.Data);
                        var data = default(TCommandData);
                        data.Tick = new NetworkTick { SerializedData = reader.ReadUInt() };
                        default(TCommandDataSerializer).Deserialize(ref reader, default, ref data);
                        chunk.m_EntityManager.GetBuffer<TCommandData>(entity).AddCommandData(data);
                    }
                }
            }
        }
    }

    // Client: each local ghost's input component goes into its input buffer at the current tick.
    [UpdateInGroup(typeof(CopyInputToCommandBufferSystemGroup))]
    [WorldSystemFilter(WorldSystemFilterFlags.ClientSimulation | WorldSystemFilterFlags.ThinClientSimulation)]
    public struct CopyInputToCommandBufferSystem<TInputComponentData, TInputHelper> : ISystem
        where TInputComponentData : struct, IInputComponentData
        where TInputHelper : struct, IInputEventHelper<TInputComponentData>
    {
        EntityQuery m_Query;

        public void OnCreate(ref SystemState state)
        {
            m_Query = state.GetEntityQuery(new EntityQueryBuilder(Allocator.Temp).WithAll<TInputComponentData>()
                .WithAllRW<InputBufferData<TInputComponentData>>().WithAll<GhostOwnerIsLocal>());
            state.RequireForUpdate(m_Query);
            state.RequireForUpdate<NetworkTime>();
        }

        public void OnUpdate(ref SystemState state)
        {
            var tick = SystemAPI.GetSingleton<NetworkTime>().ServerTick;
            foreach (var entity in m_Query.ToEntityArray(Allocator.Temp))
            {
                var buffer = state.EntityManager.GetBuffer<InputBufferData<TInputComponentData>>(entity);
                var input = new InputBufferData<TInputComponentData> { Tick = tick, InternalInput = state.EntityManager.GetComponentData<TInputComponentData>(entity) };
                buffer.GetDataAtTick(new NetworkTick(tick.TickIndexForValidTick - 1), out var last);
                default(TInputHelper).IncrementEvents(ref input.InternalInput, last.InternalInput);
                buffer.AddCommandData(input);
            }
        }
    }

    // The input buffer's element of the current tick goes into the input component: on the server, and on a client for
    // the ghosts of other players (their buffers replicated); a client's own ghosts keep the input it gives them.
    [UpdateInGroup(typeof(CopyCommandBufferToInputSystemGroup), OrderFirst = true)]
    [WorldSystemFilter(WorldSystemFilterFlags.ServerSimulation | WorldSystemFilterFlags.ClientSimulation)]
    [UpdateBefore(typeof(PredictedFixedStepSimulationSystemGroup))]
    public struct ApplyCurrentInputBufferElementToInputDataSystem<TInputComponentData, TInputHelper> : ISystem
        where TInputComponentData : struct, IInputComponentData
        where TInputHelper : struct, IInputEventHelper<TInputComponentData>
    {
        EntityQuery m_Query;

        public void OnCreate(ref SystemState state)
        {
            m_Query = state.GetEntityQuery(new EntityQueryBuilder(Allocator.Temp).WithAllRW<TInputComponentData>()
                .WithAll<InputBufferData<TInputComponentData>>().WithNone<GhostOwnerIsLocal>());
            state.RequireForUpdate(m_Query);
            state.RequireForUpdate<NetworkTime>();
        }

        public void OnUpdate(ref SystemState state)
        {
            var tick = SystemAPI.GetSingleton<NetworkTime>().ServerTick;
            foreach (var entity in m_Query.ToEntityArray(Allocator.Temp))
            {
                var buffer = state.EntityManager.GetBuffer<InputBufferData<TInputComponentData>>(entity);
                if (!buffer.GetDataAtTick(tick, out var current))
                    continue;
                buffer.GetDataAtTick(new NetworkTick(tick.TickIndexForValidTick - 1), out var previous);
                var input = current.InternalInput;
                default(TInputHelper).DecrementEvents(ref input, previous.InternalInput);
                state.EntityManager.SetComponentData(entity, input);
            }
        }
    }
}
