// Stand-in for Unity's Entities: IJobEntity and IJobChunk, run at once when scheduled.
using System.Linq;
using System.Reflection;
using Unity.Burst.Intrinsics;
using Unity.Jobs;

namespace Unity.Entities
{
    public interface IJobEntity { }

    public interface IJobChunk
    {
        void Execute(in ArchetypeChunk chunk, int unfilteredChunkIndex, bool useEnabledMask, in v128 chunkEnabledMask);
    }

    // All the entities a job's query matches, as one chunk.
    public struct ArchetypeChunk
    {
        internal EntityManager m_EntityManager;
        internal Entity[] m_Entities;

        public int Count => m_Entities.Length;

        public BufferAccessor<T> GetBufferAccessor<T>(ref BufferTypeHandle<T> bufferTypeHandle) =>
            new BufferAccessor<T> { m_EntityManager = m_EntityManager, m_Entities = m_Entities };
    }

    public struct BufferAccessor<T>
    {
        internal EntityManager m_EntityManager;
        internal Entity[] m_Entities;

        public DynamicBuffer<T> this[int index] => m_EntityManager.GetBuffer<T>(m_Entities[index]);
    }

    public struct BufferTypeHandle<T>
    {
        public void Update(ref SystemState state) { }
    }

    public static class JobChunkExtensions
    {
        /// <summary>
        /// Unlike Unity, which queues the job for worker threads after dependsOn, this stub runs
        /// Execute at once on the calling thread and ignores dependsOn; Schedule and
        /// ScheduleParallel act alike.
        /// </summary>
        public static JobHandle Schedule<T>(this T jobData, EntityQuery query, JobHandle dependsOn) where T : struct, IJobChunk =>
            ScheduleParallel(jobData, query, dependsOn);

        public static JobHandle ScheduleParallel<T>(this T jobData, EntityQuery query, JobHandle dependsOn) where T : struct, IJobChunk
        {
            // All matched entities share one chunk with index 0, whereas Unity calls Execute once
            // per chunk.
            var entities = query.Entities().ToArray();
            if (entities.Length > 0)
                jobData.Execute(new ArchetypeChunk { m_EntityManager = query.m_EntityManager, m_Entities = entities }, 0, false, default);
            return default;
        }
    }

    public static class IJobEntityExtensions
    {
        // Execute runs for every entity with the components its parameters take and the job's [WithAll] types:
        // `in Entity` gets the entity, [ChunkIndexInQuery] the chunk's index (0), `ref` components are written back.
        public static JobHandle ScheduleParallel<T>(this T jobData, JobHandle dependsOn) where T : struct, IJobEntity
        {
            var state = SystemState.Current;
            var execute = typeof(T).GetMethod("Execute", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            var parameters = execute.GetParameters();
            var types = parameters.Select(p => p.ParameterType.IsByRef ? p.ParameterType.GetElementType() : p.ParameterType).ToArray();
            var query = new EntityQuery(state.EntityManager);
            query.All.AddRange(types.Where((t, i) => t != typeof(Entity) && !parameters[i].IsDefined(typeof(ChunkIndexInQueryAttribute))));
            query.All.AddRange(typeof(T).GetCustomAttributes<WithAllAttribute>().SelectMany(a => a.Types));
            state.Register(query);
            object job = jobData;
            var args = new object[parameters.Length];
            foreach (var entity in query.Entities().Where(query.Matches))
            {
                for (int i = 0; i < args.Length; i++)
                    args[i] = types[i] == typeof(Entity) ? entity
                        : parameters[i].IsDefined(typeof(ChunkIndexInQueryAttribute)) ? 0
                        : state.EntityManager.GetBoxed(entity, types[i]);
                execute.Invoke(job, args);
                for (int i = 0; i < args.Length; i++)
                    if (parameters[i].ParameterType.IsByRef && !parameters[i].IsIn && types[i] != typeof(Entity))
                        state.EntityManager.SetBoxed(entity, types[i], args[i]);
            }
            return default;
        }
    }
}
