/*
 * Carries the LookSensitivity float of ClientPlayerInputSettings input buffer entries across the
 * network, in both a full form and a delta form against a baseline. The serializer is shared as a
 * type argument by a send system, which writes commands out, and a receive system, which reads
 * them in. A third system schedules a parallel chunk job over every entity holding this input
 * buffer, with write access to the singleton UniqueInputTickMap. Each system builds its helper or
 * queries in OnCreate, which must run before OnUpdate can schedule a job. The event helper does
 * nothing to either input it is given.
 */
using System.Runtime.CompilerServices;
using Unity.Burst;
using Unity.Collections;
using Unity.Entities;
using Unity.NetCode;


namespace Assembly_CSharp_Generated
{
    /// Implementation of <see cref="Unity.NetCode.IInputEventHelper{T}"/> interface for the <see cref="ClientPlayerInputSettings"/> data type.
    internal struct Assembly_CSharp_Generated_ClientPlayerInputSettingsEventHelper : Unity.NetCode.IInputEventHelper<ClientPlayerInputSettings>
    {
        /// <summary>
        /// The body is empty, so the input is returned unchanged and no event counts are adjusted
        /// when stepping back.
        /// </summary>
        public void DecrementEvents(ref ClientPlayerInputSettings input, in ClientPlayerInputSettings prevInput)
        {
        }

        /// <summary>
        /// Like DecrementEvents, this is a no-op, so stepping forward leaves the input untouched.
        /// </summary>
        public void IncrementEvents(ref ClientPlayerInputSettings input, in ClientPlayerInputSettings lastInput)
        {
        }
    }

    #region ISnapshotData Implementation
    /// <summary>
    /// LookSensitivity is the only value written or read, so both directions stay symmetric only
    /// while each Serialize/Deserialize pair handles the same fields in the same order.
    /// </summary>
    internal struct Assembly_CSharp_Generated_ClientPlayerInputSettingsClientPlayerInputSettingsInputBufferDataSerializer : ICommandDataSerializer<Unity.NetCode.InputBufferData<ClientPlayerInputSettings>>
    {
        /// <see cref="Unity.NetCode.ICommandDataSerializer{T}.Serialize"/>
        public void Serialize(ref DataStreamWriter writer, in RpcSerializerState state, in InputBufferData<ClientPlayerInputSettings> data)
        {
            // The float is written uncompressed, and the ReadFloat in the matching Deserialize
            // must consume it from the same stream position.
            writer.WriteFloat(data.InternalInput.LookSensitivity);
        }

        /// <see cref="Unity.NetCode.ICommandDataSerializer{T}.Deserialize"/>
        public void Deserialize(ref DataStreamReader reader, in RpcDeserializerState state, ref InputBufferData<ClientPlayerInputSettings> data)
        {
            // This overwrites the field in place, so whatever the buffer held before is discarded.
            data.InternalInput.LookSensitivity = reader.ReadFloat();
        }

        /// <see cref="Unity.NetCode.ICommandDataSerializer{T}.Serialize"/>
        public void Serialize(ref DataStreamWriter writer, in RpcSerializerState state, in InputBufferData<ClientPlayerInputSettings> data, in InputBufferData<ClientPlayerInputSettings> baseline, StreamCompressionModel compressionModel)
        {
            // The value is encoded relative to the baseline's LookSensitivity using
            // compressionModel, so the reader must pass the identical baseline and model to
            // ReadPackedFloatDelta or it will decode a wrong value.
            writer.WritePackedFloatDelta(data.InternalInput.LookSensitivity, baseline.InternalInput.LookSensitivity, compressionModel);
        }

        /// <see cref="Unity.NetCode.ICommandDataSerializer{T}.Deserialize"/>
        public void Deserialize(ref DataStreamReader reader, in RpcDeserializerState state, ref InputBufferData<ClientPlayerInputSettings> data, in InputBufferData<ClientPlayerInputSettings> baseline, StreamCompressionModel compressionModel)
        {
            // This mirrors the delta Serialize, rebuilding the value from the same baseline and
            // compression model.
            data.InternalInput.LookSensitivity = reader.ReadPackedFloatDelta(baseline.InternalInput.LookSensitivity, compressionModel);
        }

        /// <see cref="Unity.NetCode.ICommandDataSerializer{T}.CalculateChangeMask"/>
        public uint CalculateChangeMask(in InputBufferData<ClientPlayerInputSettings> snapshot, in InputBufferData<ClientPlayerInputSettings> baseline)
        {
            // Bit 0 stands for LookSensitivity, the only tracked field, so the mask is either 0 or
            // 1.
            uint changeMask = 0;
            // The comparison is an exact float equality: a snapshot of 1.5 against a baseline of
            // 1.5 gives 0, while 2.0 against 1.5, or even 1.5000001 against 1.5, gives 1.
            changeMask |= (snapshot.InternalInput.LookSensitivity == baseline.InternalInput.LookSensitivity) ? 0u : 1u;

            return changeMask;
        }

        /// <summary>
        /// The 25-character label fits within the capacity of FixedString64Bytes.
        /// </summary>
        public Unity.Collections.FixedString64Bytes ToFixedString()
        {
            return "ClientPlayerInputSettings";
        }
    }
    #endregion
}

#region InputComponent Send and Receive System Code Generation
namespace Assembly_CSharp_Generated
{
    /// The command send system for the <see cref="ClientPlayerInputSettings"/> input.
    [UpdateInGroup(typeof(Unity.NetCode.CommandSendSystemGroup))]
    [BurstCompile]
    internal partial struct Assembly_CSharp_Generated_ClientPlayerInputSettingsClientPlayerInputSettingsInputBufferDataSendCommandSystem : ISystem
    {
        /// <summary>
        /// Holds the query and setup used by OnUpdate, so m_CommandSend.OnCreate must have run
        /// before InitJobData or Query are used.
        /// </summary>
        private Unity.NetCode.CommandSendSystem<Assembly_CSharp_Generated_ClientPlayerInputSettingsClientPlayerInputSettingsInputBufferDataSerializer, Unity.NetCode.InputBufferData<ClientPlayerInputSettings>> m_CommandSend;

        ///<inheritdoc cref="Unity.Entities.ISystem.OnCreate"/>
        [BurstCompile]
        public void OnCreate(ref Unity.Entities.SystemState state)
        {
           m_CommandSend.OnCreate(ref state);
        }

        ///<inheritdoc cref="Unity.Entities.ISystem.OnUpdate"/>
        [BurstCompile]
        public void OnUpdate(ref Unity.Entities.SystemState state)
        {
            // When no command job should run this update, it returns without scheduling and
            // state.Dependency is left unchanged.
            if (!m_CommandSend.ShouldRunCommandJob(ref state))
                return;

            // The job is chained after the current dependency and stored back, so later systems
            // wait for the serialization to finish.
            state.Dependency = new SendJob
            {
                data = m_CommandSend.InitJobData(ref state)
            }.Schedule(m_CommandSend.Query, state.Dependency);
        }

        /// <summary>
        /// Serialize a batch of commands into a data stream.
        /// </summary>
        [BurstCompile]
        private partial struct SendJob : IJobChunk
        {

            /// <summary>
            /// Filled fresh from InitJobData on each update, so the job sees that update's state.
            /// </summary>
            public Unity.NetCode.CommandSendSystem<Assembly_CSharp_Generated_ClientPlayerInputSettingsClientPlayerInputSettingsInputBufferDataSerializer, Unity.NetCode.InputBufferData<ClientPlayerInputSettings>>.SendJobData data;

            ///<inheritdoc cref="Unity.Entities.IJobChunk.Execute"/>
            public void Execute(in ArchetypeChunk chunk, int unfilteredChunkIndex, bool useEnabledMask, in Unity.Burst.Intrinsics.v128 chunkEnabledMask)
            {
                // All per-chunk work is delegated to SendJobData.Execute with the chunk and its
                // index.
                data.Execute(chunk, unfilteredChunkIndex);
            }
        }
    }
}

namespace Assembly_CSharp_Generated
{
    /// The command receive system for the <see cref="ClientPlayerInputSettings"/> input.
    [UpdateInGroup(typeof(Unity.NetCode.CommandReceiveSystemGroup))]
    [BurstCompile]
    internal partial struct Assembly_CSharp_Generated_ClientPlayerInputSettingsClientPlayerInputSettingsInputBufferDataReceiveCommandSystem : ISystem
    {
        private Unity.NetCode.CommandReceiveSystem<Assembly_CSharp_Generated_ClientPlayerInputSettingsClientPlayerInputSettingsInputBufferDataSerializer, Unity.NetCode.InputBufferData<ClientPlayerInputSettings>> m_CommandRecv;

        ///<inheritdoc cref="Unity.Entities.ISystem.OnCreate"/>
        [BurstCompile]
        public void OnCreate(ref Unity.Entities.SystemState state)
        {
            m_CommandRecv.OnCreate(ref state);
        }

        ///<inheritdoc cref="Unity.Entities.ISystem.OnUpdate"/>
        [BurstCompile]
        public void OnUpdate(ref Unity.Entities.SystemState state)
        {
            // Unlike the send system, it schedules on every update without a run check.
            state.Dependency = new ReceiveJob()
            {
                data = m_CommandRecv.InitJobData(ref state)
            }.Schedule(m_CommandRecv.Query, state.Dependency);
        }

        /// <summary>
        /// Deserialize input commands from incoming data streams.
        /// </summary>
        [BurstCompile]
        private partial struct ReceiveJob : IJobChunk
        {
            public Unity.NetCode.CommandReceiveSystem<Assembly_CSharp_Generated_ClientPlayerInputSettingsClientPlayerInputSettingsInputBufferDataSerializer, Unity.NetCode.InputBufferData<ClientPlayerInputSettings>>.ReceiveJobData data;

            ///<inheritdoc cref="Unity.Entities.IJobChunk.Execute"/>
            public void Execute(in ArchetypeChunk chunk, int unfilteredChunkIndex, bool useEnabledMask, in Unity.Burst.Intrinsics.v128 chunkEnabledMask)
            {
                // Deserialization for each chunk is handed to ReceiveJobData.Execute.
                data.Execute(chunk, unfilteredChunkIndex);
            }
        }
    }
}
#endregion

#region InputBuffer Compare System Code Generation
namespace Assembly_CSharp_Generated
{
    /// System responsible to compare the predicted input and the received input.
    [UpdateInGroup(typeof(Unity.NetCode.CompareCommandSystemGroup))]
    [BurstCompile]
    internal partial struct Assembly_CSharp_Generated_ClientPlayerInputSettingsClientPlayerInputSettingsInputBufferDataCompareCommandSystem : ISystem
    {
        /// <summary>
        /// Selects every entity that carries the input buffer, and gates both updating and job
        /// scheduling.
        /// </summary>
        EntityQuery m_Query;
        /// <summary>
        /// Used only to reach the singleton tick map in OnUpdate.
        /// </summary>
        EntityQuery m_TickMapQuery;

        /// <summary>
        /// The handle is requested read-only in OnCreate and must be refreshed each update before
        /// it is passed to the job.
        /// </summary>
        BufferTypeHandle<Unity.NetCode.InputBufferData<ClientPlayerInputSettings>> m_Assembly_CSharp_Generated_ClientPlayerInputSettingsClientPlayerInputSettingsInputBufferDataHandle;

        /// <inheritdoc cref="ISystem"/>
        [BurstCompile]
        public void OnCreate(ref SystemState state)
        {
            m_Query = state.GetEntityQuery(new Unity.Entities.EntityQueryBuilder(Allocator.Temp).WithAllRW<Unity.NetCode.InputBufferData<ClientPlayerInputSettings>>());
            m_TickMapQuery = state.GetEntityQuery(new Unity.Entities.EntityQueryBuilder(Allocator.Temp).WithAllRW<Unity.NetCode.UniqueInputTickMap>());
            m_Assembly_CSharp_Generated_ClientPlayerInputSettingsClientPlayerInputSettingsInputBufferDataHandle = state.GetBufferTypeHandle<Unity.NetCode.InputBufferData<ClientPlayerInputSettings>>(true);

            // Together with the next line, this skips updates unless matching entities exist and a
            // UniqueInputTickMap entity is present, so the singleton lookup in OnUpdate has
            // something to read.
            state.RequireForUpdate(m_Query);
            state.RequireForUpdate<Unity.NetCode.UniqueInputTickMap>();
        }

        /// <inheritdoc cref="ISystem"/>
        [BurstCompile]
        public void OnUpdate(ref SystemState state)
        {
            // Type handles go stale between updates, so it is refreshed before being copied into
            // the job.
            m_Assembly_CSharp_Generated_ClientPlayerInputSettingsClientPlayerInputSettingsInputBufferDataHandle.Update(ref state);

            // The chunks are processed concurrently, which is why the map is handed over as a
            // ParallelWriter rather than the map itself.
            state.Dependency = new CompareJob
            {
                inputTypeHandle = m_Assembly_CSharp_Generated_ClientPlayerInputSettingsClientPlayerInputSettingsInputBufferDataHandle,
                map = m_TickMapQuery.GetSingletonRW<Unity.NetCode.UniqueInputTickMap>().ValueRW.Value
            }.ScheduleParallel(m_Query, state.Dependency);
        }

        [BurstCompile]
        private partial struct CompareJob : IJobChunk
        {
            /// <summary>
            /// Accepts concurrent inserts from several chunk workers, keyed and valued by
            /// NetworkTick.
            /// </summary>
            public NativeParallelHashMap<Unity.NetCode.NetworkTick, Unity.NetCode.NetworkTick>.ParallelWriter map;
            /// <summary>
            /// Marked ReadOnly to match the read-only handle requested in OnCreate, so parallel
            /// chunks can share it.
            /// </summary>
            [ReadOnly]
            public BufferTypeHandle<Unity.NetCode.InputBufferData<ClientPlayerInputSettings>> inputTypeHandle;
        }
    }
}
#endregion
