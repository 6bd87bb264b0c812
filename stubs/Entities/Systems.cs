// Stand-in for Unity's Entities: systems, their groups and update rules, and SystemAPI.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Unity.Collections;
using Unity.Jobs;

namespace Unity.Entities
{
    public interface ISystem
    {
        void OnCreate(ref SystemState state) { }
        void OnUpdate(ref SystemState state) { }
        void OnDestroy(ref SystemState state) { }
    }

    // One per system, SystemBase or ISystem (kept boxed, so its fields persist between updates).
    public sealed class SystemState
    {
        static readonly Stack<SystemState> s_Current = new Stack<SystemState>();

        internal static SystemState Current => s_Current.Count > 0 ? s_Current.Peek()
            : throw new InvalidOperationException("SystemAPI is only valid while a system is created or updated.");

        internal readonly World m_World;
        internal readonly Type m_Type;
        internal SystemBase m_Managed;
        internal ISystem m_Unmanaged;
        readonly List<EntityQuery> m_Required = new List<EntityQuery>();
        readonly List<EntityQuery[]> m_RequiredAny = new List<EntityQuery[]>();
        readonly Dictionary<string, EntityQuery> m_Queries = new Dictionary<string, EntityQuery>();

        internal SystemState(World world, Type type)
        {
            m_World = world;
            m_Type = type;
        }

        public bool Enabled { get; set; } = true;
        public JobHandle Dependency { get; set; }
        public World World => m_World;
        public EntityManager EntityManager => m_World.EntityManager;
        public WorldUnmanaged WorldUnmanaged => m_World.Unmanaged;

        public void CompleteDependency() => Dependency.Complete();

        internal EntityQuery Register(EntityQuery query)
        {
            m_Queries.TryAdd(query.Key, query);
            return query;
        }

        public void RequireForUpdate<T>() => RequireForUpdate(EntityManager.CreateEntityQuery(typeof(T)));
        public void RequireForUpdate(EntityQuery query) => m_Required.Add(Register(query));
        public void RequireAnyForUpdate(params EntityQuery[] queries) => m_RequiredAny.Add(queries.Select(Register).ToArray());

        public EntityQuery GetEntityQuery(EntityQueryBuilder builder) => builder.Build(this);
        /// <summary>
        /// This stub always returns a default handle that reaches no buffer data, unlike Unity,
        /// which returns a handle to the chunks' buffers of type T.
        /// </summary>
        public BufferTypeHandle<T> GetBufferTypeHandle<T>(bool isReadOnly = false) => default;

        // Required queries decide alone when there are any; otherwise [RequireMatchingQueriesForUpdate] asks
        // that one of the queries the system has used so far match.
        bool ShouldRun()
        {
            if (m_Required.Count > 0 || m_RequiredAny.Count > 0)
                return m_Required.All(q => !q.IsEmpty) && m_RequiredAny.All(set => set.Any(q => !q.IsEmpty));
            if (m_Queries.Count > 0 && DefaultWorldInitialization.AttributesOf<RequireMatchingQueriesForUpdateAttribute>(m_Type).Any())
                return m_Queries.Values.Any(q => !q.IsEmpty);
            return true;
        }

        internal void Update()
        {
            if (Enabled && ShouldRun())
                Invoke(1);
        }

        // 0: OnCreate, 1: OnUpdate, 2: OnDestroy.
        internal void Invoke(int phase)
        {
            s_Current.Push(this);
            try
            {
                var self = this;
                if (m_Managed != null)
                    m_Managed.Invoke(phase);
                else if (phase == 0)
                    m_Unmanaged.OnCreate(ref self);
                else if (phase == 1)
                    m_Unmanaged.OnUpdate(ref self);
                else
                    m_Unmanaged.OnDestroy(ref self);
            }
            finally
            {
                s_Current.Pop();
            }
        }
    }

    public abstract class SystemBase
    {
        SystemState m_State;

        internal void Attach(SystemState state)
        {
            m_State = state;
            state.m_Managed = this;
        }

        internal void Invoke(int phase)
        {
            if (phase == 0)
                OnCreate();
            else if (phase == 1)
                OnUpdate();
            else
                OnDestroy();
        }

        protected virtual void OnCreate() { }
        protected abstract void OnUpdate();
        protected virtual void OnDestroy() { }

        public bool Enabled
        {
            get => m_State.Enabled;
            set => m_State.Enabled = value;
        }

        public World World => m_State.World;
        public EntityManager EntityManager => m_State.EntityManager;
        public ref SystemState CheckedStateRef => ref m_State;
        /// <summary>
        /// This stub gives Allocator.Temp, unlike Unity, which gives the world's update allocator,
        /// whose memory is freed some updates later.
        /// </summary>
        public Allocator WorldUpdateAllocator => Allocator.Temp;

        protected JobHandle Dependency
        {
            get => m_State.Dependency;
            set => m_State.Dependency = value;
        }

        protected void CompleteDependency() => m_State.CompleteDependency();
        public void RequireForUpdate<T>() => m_State.RequireForUpdate<T>();
        public void RequireAnyForUpdate(params EntityQuery[] queries) => m_State.RequireAnyForUpdate(queries);

        protected T GetComponent<T>(Entity entity) => EntityManager.GetComponentData<T>(entity);
        protected void SetComponent<T>(Entity entity, T component) => EntityManager.SetComponentData(entity, component);
        protected bool HasComponent<T>(Entity entity) => EntityManager.HasComponent<T>(entity);
        protected DynamicBuffer<T> GetBuffer<T>(Entity entity) => EntityManager.GetBuffer<T>(entity);
        protected bool HasBuffer<T>(Entity entity) => EntityManager.HasBuffer<T>(entity);
        protected BufferLookup<T> GetBufferLookup<T>(bool isReadOnly = false) => new BufferLookup<T> { m_EntityManager = EntityManager };
    }

    // Updates its children in order: OrderFirst, the rest, OrderLast; UpdateBefore/UpdateAfter among siblings;
    // otherwise by type name. As in Unity, a system's exception is logged and the next system still updates.
    public abstract class ComponentSystemGroup : SystemBase
    {
        internal readonly List<SystemState> m_Children = new List<SystemState>();

        protected override void OnUpdate()
        {
            foreach (var child in m_Children)
            {
                try
                {
                    child.Update();
                }
                catch (Exception e)
                {
                    UnityEngine.Debug.LogError(e);
                }
            }
        }

        internal void SortSystems()
        {
            static int Bucket(Type t)
            {
                var a = DefaultWorldInitialization.AttributesOf<UpdateInGroupAttribute>(t).FirstOrDefault();
                return a == null ? 1 : a.OrderFirst ? 0 : a.OrderLast ? 2 : 1;
            }
            var pending = m_Children.OrderBy(c => Bucket(c.m_Type)).ThenBy(c => c.m_Type.FullName, StringComparer.Ordinal).ToList();
            var after = pending.ToDictionary(c => c, c => pending.Where(o => Bucket(o.m_Type) == Bucket(c.m_Type)
                && (DefaultWorldInitialization.AttributesOf<UpdateAfterAttribute>(c.m_Type).Any(a => a.SystemType == o.m_Type)
                    || DefaultWorldInitialization.AttributesOf<UpdateBeforeAttribute>(o.m_Type).Any(a => a.SystemType == c.m_Type))).ToList());
            m_Children.Clear();
            while (pending.Count > 0)
            {
                // When every pending system still waits on another, the UpdateBefore/UpdateAfter
                // constraints form a cycle, and this stub just takes the first pending system in
                // bucket-then-name order; Unity instead reports the cycle as an error.
                var next = pending.FirstOrDefault(c => !after[c].Any(pending.Contains)) ?? pending[0];
                pending.Remove(next);
                m_Children.Add(next);
            }
        }
    }

    public class InitializationSystemGroup : ComponentSystemGroup { }
    public class SimulationSystemGroup : ComponentSystemGroup { }

    [WorldSystemFilter(WorldSystemFilterFlags.Presentation)]
    public class PresentationSystemGroup : ComponentSystemGroup { }

    // Runs once per world update, with the world's delta time.
    [UpdateInGroup(typeof(SimulationSystemGroup), OrderLast = true)]
    public class FixedStepSimulationSystemGroup : ComponentSystemGroup { }

    public struct WorldUnmanaged
    {
        internal World m_World;

        public TimeData Time => m_World.Time;
        public WorldFlags Flags => m_World.Flags;
        public EntityManager EntityManager => m_World.EntityManager;
    }

    public class World : IDisposable
    {
        internal static readonly Type[] s_RootGroups = { typeof(InitializationSystemGroup), typeof(SimulationSystemGroup), typeof(PresentationSystemGroup) };

        internal readonly List<SystemState> m_Systems = new List<SystemState>();
        internal readonly Dictionary<Type, SystemState> m_ByType = new Dictionary<Type, SystemState>();

        public World(string name, WorldFlags flags = WorldFlags.Game)
        {
            Name = name;
            Flags = flags;
        }

        public string Name { get; }
        public WorldFlags Flags { get; }
        public EntityManager EntityManager { get; } = new EntityManager();
        public WorldUnmanaged Unmanaged => new WorldUnmanaged { m_World = this };
        public TimeData Time { get; private set; }

        // The side a world runs, in WorldSystemFilter terms.
        internal WorldSystemFilterFlags FilterFlags =>
            (Flags & WorldFlags.GameServer) == WorldFlags.GameServer ? WorldSystemFilterFlags.ServerSimulation
            : (Flags & WorldFlags.GameClient) == WorldFlags.GameClient ? WorldSystemFilterFlags.ClientSimulation | WorldSystemFilterFlags.Presentation
            : (Flags & WorldFlags.GameThinClient) == WorldFlags.GameThinClient ? WorldSystemFilterFlags.ThinClientSimulation
            : WorldSystemFilterFlags.LocalSimulation | WorldSystemFilterFlags.Presentation;

        public void SetTime(TimeData newTimeData) => Time = newTimeData;

        public void Update()
        {
            foreach (var group in s_RootGroups)
                if (m_ByType.TryGetValue(group, out var state))
                    state.Update();
        }

        public T GetExistingSystemManaged<T>() where T : SystemBase => m_ByType.TryGetValue(typeof(T), out var state) ? (T)state.m_Managed : null;

        internal void CreateSystem(Type type)
        {
            var state = new SystemState(this, type);
            var system = DefaultWorldInitialization.CreateSystem(type);
            if (system is SystemBase managed)
                managed.Attach(state);
            else
                state.m_Unmanaged = (ISystem)system;
            m_Systems.Add(state);
            m_ByType[type] = state;
            state.Invoke(0);
        }

        public void Dispose()
        {
            for (int i = m_Systems.Count - 1; i >= 0; i--)
                m_Systems[i].Invoke(2);
            m_Systems.Clear();
            m_ByType.Clear();
        }
    }

    public static class DefaultWorldInitialization
    {
        const string k_Registry = "Unity.Entities.CodeGeneratedRegistry.AssemblyTypeRegistry";
        static readonly Dictionary<Type, Attribute[]> s_Attributes = new Dictionary<Type, Attribute[]>();

        // A system's attributes as the type manager has them: its assembly's generated AssemblyTypeRegistry gives
        // them when that assembly holds one; otherwise they are read by reflection.
        internal static IEnumerable<T> AttributesOf<T>(Type type)
        {
            if (!s_Attributes.TryGetValue(type, out var attributes))
                s_Attributes[type] = attributes = (Attribute[])type.Assembly.GetType(k_Registry)?.GetMethod("GetSystemAttributes")
                    .Invoke(null, new object[] { type }) ?? Attribute.GetCustomAttributes(type, true);
            return attributes.OfType<T>();
        }

        // A class system is created by its assembly's generated AssemblyTypeRegistry when that holds one.
        internal static object CreateSystem(Type type) => !type.IsValueType && type.Assembly.GetType(k_Registry) is { } registry
            ? registry.GetMethod("CreateSystem").Invoke(null, new object[] { type })
            : Activator.CreateInstance(type, true);

        static WorldSystemFilterFlags FilterOf(Type type) =>
            AttributesOf<WorldSystemFilterAttribute>(type).FirstOrDefault()?.FilterFlags ?? WorldSystemFilterFlags.Default;

        static Type GroupOf(Type type) => World.s_RootGroups.Contains(type) ? null
            : AttributesOf<UpdateInGroupAttribute>(type).FirstOrDefault()?.GroupType ?? typeof(SimulationSystemGroup);

        // Every concrete, non-generic system in the stand-in and the assemblies that use it, whose filter fits.
        public static IReadOnlyList<Type> GetAllSystems(WorldSystemFilterFlags filterFlags)
        {
            try { Assembly.Load("Assembly-CSharp"); } catch (Exception) { }
            var standIn = typeof(World).Assembly;
            return AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => a == standIn || a.GetReferencedAssemblies().Any(n => n.Name == standIn.GetName().Name))
                .SelectMany(a => a.GetTypes())
                .Where(t => !t.IsAbstract && !t.ContainsGenericParameters
                    && (typeof(SystemBase).IsAssignableFrom(t) || t.IsValueType && typeof(ISystem).IsAssignableFrom(t))
                    && (FilterOf(t) & filterFlags) != 0)
                .ToList();
        }

        // Creates the systems that fit the world and whose group is there (groups first, CreateAfter honoured),
        // puts each in its group and sorts the groups.
        public static void AddSystemsToRootLevelSystemGroups(World world, IEnumerable<Type> systemTypes)
        {
            var types = systemTypes.Distinct().Where(t => (FilterOf(t) & world.FilterFlags) != 0 && !world.m_ByType.ContainsKey(t)).ToList();
            bool Placed(Type t) => GroupOf(t) is not { } g || (types.Contains(g) || world.m_ByType.ContainsKey(g)) && Placed(g);
            var chosen = types.Where(Placed).OrderBy(t => typeof(ComponentSystemGroup).IsAssignableFrom(t) ? 0 : 1).ToList();
            void Create(Type t)
            {
                if (world.m_ByType.ContainsKey(t))
                    return;
                foreach (var after in AttributesOf<CreateAfterAttribute>(t))
                    if (chosen.Contains(after.SystemType))
                        Create(after.SystemType);
                world.CreateSystem(t);
            }
            foreach (var type in chosen)
                Create(type);
            var groups = new HashSet<ComponentSystemGroup>();
            foreach (var type in chosen.Where(t => GroupOf(t) != null))
            {
                var group = (ComponentSystemGroup)world.m_ByType[GroupOf(type)].m_Managed;
                group.m_Children.Add(world.m_ByType[type]);
                groups.Add(group);
            }
            foreach (var group in groups)
                group.SortSystems();
        }
    }

    // Acts on the system being created or updated.
    public static class SystemAPI
    {
        static EntityManager EM => SystemState.Current.EntityManager;

        public static TimeData Time => SystemState.Current.World.Time;

        static TQuery Q<TQuery>(params Type[] items) where TQuery : QueryEnumerableBase<TQuery>, new() =>
            new TQuery().Init(SystemState.Current, items);

        public static QueryEnumerable<T1> Query<T1>() => Q<QueryEnumerable<T1>>(typeof(T1));
        public static QueryEnumerable<T1, T2> Query<T1, T2>() => Q<QueryEnumerable<T1, T2>>(typeof(T1), typeof(T2));

        public static QueryEnumerable<T1, T2, T3> Query<T1, T2, T3>() =>
            Q<QueryEnumerable<T1, T2, T3>>(typeof(T1), typeof(T2), typeof(T3));

        public static QueryEnumerable<T1, T2, T3, T4> Query<T1, T2, T3, T4>() =>
            Q<QueryEnumerable<T1, T2, T3, T4>>(typeof(T1), typeof(T2), typeof(T3), typeof(T4));

        public static QueryEnumerable<T1, T2, T3, T4, T5, T6> Query<T1, T2, T3, T4, T5, T6>() =>
            Q<QueryEnumerable<T1, T2, T3, T4, T5, T6>>(typeof(T1), typeof(T2), typeof(T3), typeof(T4), typeof(T5), typeof(T6));

        public static EntityQueryBuilder QueryBuilder() => new EntityQueryBuilder(Allocator.Temp);

        /// <summary>
        /// A fresh query is built at each call and is not registered with the system, so
        /// ShouldRun's RequireMatchingQueriesForUpdate check never counts it; in Unity the query
        /// behind a SystemAPI singleton call belongs to the system and is counted.
        /// </summary>
        public static Entity GetSingletonEntity<T>() => EM.CreateEntityQuery(typeof(T)).GetSingletonEntity();
        public static T GetSingleton<T>() => EM.CreateEntityQuery(typeof(T)).GetSingleton<T>();

        public static T GetComponent<T>(Entity entity) => EM.GetComponentData<T>(entity);
        public static RefRO<T> GetComponentRO<T>(Entity entity) => new RefRO<T>(EM, entity);
        public static bool HasComponent<T>(Entity entity) => EM.HasComponent<T>(entity);
        public static DynamicBuffer<T> GetBuffer<T>(Entity entity) => EM.GetBuffer<T>(entity);
        public static bool HasBuffer<T>(Entity entity) => EM.HasBuffer<T>(entity);

        public static ComponentLookup<T> GetComponentLookup<T>(bool isReadOnly = false) => new ComponentLookup<T> { m_EntityManager = EM };
        public static BufferLookup<T> GetBufferLookup<T>(bool isReadOnly = false) => new BufferLookup<T> { m_EntityManager = EM };
    }
}
