/*
 * Three systems send, receive and compare buffered player input in the NetCode system groups named
 * by their UpdateInGroup attributes, each working on entities that carry an
 * InputBufferData<ClientPlayerInput> buffer. The send and receive systems hand all of their work
 * to NetCode's CommandSendSystem and CommandReceiveSystem helpers, typed with a shared serializer,
 * and wrap each helper's job data in a chunk job. The compare system reads the input buffers
 * read-only and writes through a parallel writer to the hash map held by the UniqueInputTickMap
 * singleton. Each system chains its job onto state.Dependency so that later systems wait for it.
 */
using Unity.Entities;
using UnityEngine;
using Unity.Mathematics;
using Unity.Collections;
using Unity.NetCode;
using Unity.Collections.LowLevel.Unsafe;
using Unity.Burst;
using Unity.Transforms;
using Unity.Burst.Intrinsics;

namespace Assembly_CSharp_Generated
{
    [global::Unity.Entities.UpdateInGroup(typeof(global::Unity.NetCode.CommandSendSystemGroup))]
    [global::Unity.Burst.BurstCompile]
    internal struct Assembly_CSharp_Generated_ClientPlayerInputClientPlayerInputInputBufferDataSendCommandSystem : global::Unity.Entities.ISystem
    {
        /// <summary>
        /// The helper's OnCreate must run before its Query or InitJobData are used in OnUpdate.
        /// </summary>
        global::Unity.NetCode.CommandSendSystem<global::Assembly_CSharp_Generated.Assembly_CSharp_Generated_ClientPlayerInputClientPlayerInputInputBufferDataSerializer, global::Unity.NetCode.InputBufferData<ClientPlayerInput>> m_CommandSend;
        
        [global::Unity.Burst.BurstCompile]
        public void OnCreate(ref global::Unity.Entities.SystemState state)
        {
            m_CommandSend.OnCreate(ref state);
        }
        [global::Unity.Burst.BurstCompile]
        public void OnUpdate(ref global::Unity.Entities.SystemState state)
        {
            // When this returns false, no job is scheduled and state.Dependency is left as it was
            // for this update.
            if (!m_CommandSend.ShouldRunCommandJob(ref state))
            {
                return;
            }
            var job = new SendJob
            {
                data = m_CommandSend.InitJobData(ref state)
            };
            // Schedule runs the chunks one after another on a worker thread, not in parallel, and
            // the returned handle becomes the system's dependency.
            state.Dependency = job.Schedule(m_CommandSend.Query, state.Dependency);
        }
        
        [BurstCompile]
        private struct SendJob : IJobChunk
        {
            public global::Unity.NetCode.CommandSendSystem<global::Assembly_CSharp_Generated.Assembly_CSharp_Generated_ClientPlayerInputClientPlayerInputInputBufferDataSerializer, global::Unity.NetCode.InputBufferData<ClientPlayerInput>>.SendJobData data;
            /// <summary>
            /// The enabled-mask arguments are dropped, so only the chunk and its unfiltered index
            /// reach data.Execute.
            /// </summary>
            public void Execute(in global::Unity.Entities.ArchetypeChunk chunk, int unfilteredChunkIndex, bool useEnabledMask, in v128 chunkEnabledMask)
            {
                data.Execute(chunk, unfilteredChunkIndex);
            }
            /// <summary>
            /// The explicit interface method only forwards to the public Execute above.
            /// </summary>
            void IJobChunk.Execute(in global::Unity.Entities.ArchetypeChunk chunk, int unfilteredChunkIndex, bool useEnabledMask, in v128 chunkEnabledMask)
            { Execute(chunk, unfilteredChunkIndex, useEnabledMask, chunkEnabledMask); }
        }
    }
}
namespace Assembly_CSharp_Generated
{
    [global::Unity.Entities.UpdateInGroup(typeof(global::Unity.NetCode.CommandReceiveSystemGroup))]
    [global::Unity.Burst.BurstCompile]
    internal struct Assembly_CSharp_Generated_ClientPlayerInputClientPlayerInputInputBufferDataReceiveCommandSystem : global::Unity.Entities.ISystem
    {
        /// <summary>
        /// The receive counterpart of m_CommandSend, set up in OnCreate and used for both the job
        /// data and the query.
        /// </summary>
        global::Unity.NetCode.CommandReceiveSystem<global::Assembly_CSharp_Generated.Assembly_CSharp_Generated_ClientPlayerInputClientPlayerInputInputBufferDataSerializer, global::Unity.NetCode.InputBufferData<ClientPlayerInput>> m_CommandRecv;
        
        [global::Unity.Burst.BurstCompile]
        public void OnCreate(ref global::Unity.Entities.SystemState state)
        {
            m_CommandRecv.OnCreate(ref state);
        }
        [global::Unity.Burst.BurstCompile]
        public void OnUpdate(ref global::Unity.Entities.SystemState state)
        {
            // Unlike the send system, there is no early check, so a job is scheduled on every
            // update that this system runs.
            var job = new ReceiveJob
            {
                data = m_CommandRecv.InitJobData(ref state)
            };
            state.Dependency = job.Schedule(m_CommandRecv.Query, state.Dependency);
        }
        
        [BurstCompile]
        private struct ReceiveJob : IJobChunk
        {
            public global::Unity.NetCode.CommandReceiveSystem<global::Assembly_CSharp_Generated.Assembly_CSharp_Generated_ClientPlayerInputClientPlayerInputInputBufferDataSerializer, global::Unity.NetCode.InputBufferData<ClientPlayerInput>>.ReceiveJobData data;
            public void Execute(in global::Unity.Entities.ArchetypeChunk chunk, int unfilteredChunkIndex, bool useEnabledMask, in v128 chunkEnabledMask)
            {
                data.Execute(chunk, unfilteredChunkIndex);
            }
            void IJobChunk.Execute(in global::Unity.Entities.ArchetypeChunk chunk, int unfilteredChunkIndex, bool useEnabledMask, in v128 chunkEnabledMask)
            { Execute(chunk, unfilteredChunkIndex, useEnabledMask, chunkEnabledMask); }
        }
    }
}
namespace Assembly_CSharp_Generated
{
[global::Unity.Entities.UpdateInGroup(typeof(global::Unity.NetCode.CompareCommandSystemGroup))]
    [global::Unity.Burst.BurstCompile]
    internal partial struct Assembly_CSharp_Generated_ClientPlayerInputClientPlayerInputInputBufferDataCompareCommandSystem : global::Unity.Entities.ISystem
    {
        /// <summary>
        /// The entities whose input buffers are compared.
        /// </summary>
        EntityQuery m_Query;
        /// <summary>
        /// A query used only to reach the UniqueInputTickMap singleton.
        /// </summary>
        EntityQuery m_TickMapQuery;
        BufferTypeHandle<global::Unity.NetCode.InputBufferData<ClientPlayerInput>> m_Assembly_CSharp_Generated_ClientPlayerInputClientPlayerInputInputBufferDataHandle;
        [BurstCompile]
        public void OnCreate(ref global::Unity.Entities.SystemState state)
        {
            // One Temp builder produces both queries, because Reset clears it between them.
            var query = new global::Unity.Entities.EntityQueryBuilder(Allocator.Temp)
                .WithAllRW<InputBufferData<ClientPlayerInput>>();
            m_Query = state.GetEntityQuery(query);
            // Without Reset, the second query would also require the input buffer and would miss
            // the singleton.
            query.Reset();
            query.WithAllRW<global::Unity.NetCode.UniqueInputTickMap>();
            m_TickMapQuery = state.GetEntityQuery(query);
            // Passing true makes the handle read-only, which matches the ReadOnly attribute on the
            // job field.
            m_Assembly_CSharp_Generated_ClientPlayerInputClientPlayerInputInputBufferDataHandle = state.GetBufferTypeHandle<global::Unity.NetCode.InputBufferData<ClientPlayerInput>>(true);

            // Together, these two calls keep OnUpdate from running unless input entities and a
            // UniqueInputTickMap both exist, so the singleton lookup has a value to find.
            state.RequireForUpdate(m_Query);
            state.RequireForUpdate<global::Unity.NetCode.UniqueInputTickMap>();
        }

        [BurstCompile]
        public void OnUpdate(ref global::Unity.Entities.SystemState state)
        {
            // The handle must be refreshed on every update before it is copied into the job, or it
            // no longer matches the current chunks.
            m_Assembly_CSharp_Generated_ClientPlayerInputClientPlayerInputInputBufferDataHandle.Update(ref state);

            var job = new CompareJob
            {
                inputTypeHandle = m_Assembly_CSharp_Generated_ClientPlayerInputClientPlayerInputInputBufferDataHandle,
                map = m_TickMapQuery.GetSingletonRW<global::Unity.NetCode.UniqueInputTickMap>().ValueRW.Value,
            };
            // The chunks may run at the same time, which is why the map is reached only through a
            // ParallelWriter.
            state.Dependency = job.ScheduleParallel(m_Query, state.Dependency);
        }
        [BurstCompile]
        private partial struct CompareJob : IJobChunk
        {
            [ReadOnly]
            public BufferTypeHandle<InputBufferData<ClientPlayerInput>> inputTypeHandle;
            /// <summary>
            /// The map uses NetworkTick for both keys and values, and the parallel writer lets
            /// several chunks add entries at once.
            /// </summary>
            public NativeParallelHashMap<NetworkTick, NetworkTick>.ParallelWriter map;
            void IJobChunk.Execute(in ArchetypeChunk chunk, int unfilteredChunkIndex, bool useEnabledMask, in v128 chunkEnabledMask)
            { Execute(chunk, unfilteredChunkIndex, useEnabledMask, chunkEnabledMask); }
        }
    }
}
