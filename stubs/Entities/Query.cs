// Stand-in for Unity's Entities: queries, their builders and the handles that reach component data.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Unity.Collections;

namespace Unity.Entities
{
    // Evaluated at each use over the entities in creation order; prefabs are left out.
    public sealed class EntityQuery : IDisposable
    {
        internal readonly EntityManager m_EntityManager;
        internal readonly List<Type> All = new List<Type>(), Any = new List<Type>(), None = new List<Type>();

        internal EntityQuery(EntityManager entityManager) { m_EntityManager = entityManager; }

        internal EntityQuery Copy(EntityManager entityManager)
        {
            var query = new EntityQuery(entityManager);
            query.All.AddRange(All);
            query.Any.AddRange(Any);
            query.None.AddRange(None);
            return query;
        }

        internal string Key => string.Join(",", All) + "|" + string.Join(",", Any) + "|" + string.Join(",", None);

        internal bool Matches(Entity entity)
        {
            var data = m_EntityManager.Data(entity);
            if (data == null || data.Components.ContainsKey(typeof(Prefab)))
                return false;
            var c = data.Components;
            return All.All(c.ContainsKey) && (Any.Count == 0 || Any.Any(c.ContainsKey)) && !None.Any(c.ContainsKey);
        }

        internal List<Entity> Entities() => m_EntityManager.AllEntities(true).Where(Matches).ToList();

        public bool IsEmpty => !m_EntityManager.AllEntities(true).Any(Matches);
        public NativeArray<Entity> ToEntityArray(Allocator allocator) => new NativeArray<Entity>(Entities().ToArray(), allocator);

        public NativeArray<T> ToComponentDataArray<T>(Allocator allocator) =>
            new NativeArray<T>(Entities().Select(m_EntityManager.GetComponentData<T>).ToArray(), allocator);

        public Entity GetSingletonEntity()
        {
            var entities = Entities();
            return entities.Count == 1 ? entities[0]
                : throw new InvalidOperationException($"GetSingleton needs exactly one entity matching {Key}, found {entities.Count}.");
        }

        public T GetSingleton<T>() => m_EntityManager.GetComponentData<T>(GetSingletonEntity());
        public RefRW<T> GetSingletonRW<T>() => new RefRW<T>(m_EntityManager, GetSingletonEntity());

        /// <summary>
        /// This stub's Dispose does nothing, so the query stays usable afterwards, unlike Unity,
        /// where a disposed query can no longer be used.
        /// </summary>
        public void Dispose() { }
    }

    // Methods change the builder itself and return it, so calls may be chained or not.
    public sealed class EntityQueryBuilder : IDisposable
    {
        internal readonly EntityQuery m_Desc = new EntityQuery(null);

        public EntityQueryBuilder(Allocator allocator) { }

        EntityQueryBuilder Add(List<Type> list, params Type[] types)
        {
            list.AddRange(types);
            return this;
        }

        public EntityQueryBuilder WithAll<T1>() => Add(m_Desc.All, typeof(T1));
        public EntityQueryBuilder WithAllRW<T1>() => Add(m_Desc.All, typeof(T1));
        public EntityQueryBuilder WithNone<T1>() => Add(m_Desc.None, typeof(T1));
        public EntityQueryBuilder WithPresent<T1>() => Add(m_Desc.All, typeof(T1));
        public EntityQueryBuilder WithAny<T1, T2>() => Add(m_Desc.Any, typeof(T1), typeof(T2));

        public void Reset()
        {
            m_Desc.All.Clear();
            m_Desc.Any.Clear();
            m_Desc.None.Clear();
        }

        public EntityQuery Build() => Build(SystemState.Current);
        public EntityQuery Build(ref SystemState state) => Build(state);
        internal EntityQuery Build(SystemState state) => state.Register(m_Desc.Copy(state.EntityManager));

        public void Dispose() { }
    }

    internal interface IQueryItem
    {
        object Create(EntityManager entityManager, Entity entity);
    }

    // SystemAPI.Query: WithAll/WithNone in any order; a foreach runs over the entities that matched when it
    // began, skipping those that no longer match, so structural changes inside the loop are safe.
    public abstract class QueryEnumerableBase<TSelf> where TSelf : QueryEnumerableBase<TSelf>
    {
        internal SystemState m_State;
        internal EntityQuery m_Query;

        internal TSelf Init(SystemState state, Type[] items)
        {
            m_State = state;
            m_Query = new EntityQuery(state.EntityManager);
            m_Query.All.AddRange(items.Select(t => t.GetGenericArguments()[0]));
            return (TSelf)this;
        }

        TSelf Add(List<Type> list, params Type[] types)
        {
            list.AddRange(types);
            return (TSelf)this;
        }

        public TSelf WithAll<T1>() => Add(m_Query.All, typeof(T1));
        public TSelf WithNone<T1>() => Add(m_Query.None, typeof(T1));

        internal IEnumerable<Entity> Matching()
        {
            m_State.Register(m_Query);
            return m_Query.Entities().Where(m_Query.Matches);
        }

        internal T I<T>(Entity entity) => (T)((IQueryItem)default(T)).Create(m_State.EntityManager, entity);

        internal TOther With<TOther>() where TOther : QueryEnumerableBase<TOther>, new() => new TOther { m_State = m_State, m_Query = m_Query };
    }

    public sealed class QueryEnumerable<T1> : QueryEnumerableBase<QueryEnumerable<T1>>
    {
        public QueryEnumerableWithEntity<T1> WithEntityAccess() => With<QueryEnumerableWithEntity<T1>>();
    }

    public sealed class QueryEnumerableWithEntity<T1> : QueryEnumerableBase<QueryEnumerableWithEntity<T1>>
    {
        public IEnumerator<(T1, Entity)> GetEnumerator() => Matching().Select(e => (I<T1>(e), e)).GetEnumerator();
    }

    public sealed class QueryEnumerable<T1, T2> : QueryEnumerableBase<QueryEnumerable<T1, T2>>
    {
        public QueryEnumerableWithEntity<T1, T2> WithEntityAccess() => With<QueryEnumerableWithEntity<T1, T2>>();
        public IEnumerator<(T1, T2)> GetEnumerator() => Matching().Select(e => (I<T1>(e), I<T2>(e))).GetEnumerator();
    }

    public sealed class QueryEnumerableWithEntity<T1, T2> : QueryEnumerableBase<QueryEnumerableWithEntity<T1, T2>>
    {
        public IEnumerator<(T1, T2, Entity)> GetEnumerator() => Matching().Select(e => (I<T1>(e), I<T2>(e), e)).GetEnumerator();
    }

    public sealed class QueryEnumerable<T1, T2, T3> : QueryEnumerableBase<QueryEnumerable<T1, T2, T3>>
    {
        public QueryEnumerableWithEntity<T1, T2, T3> WithEntityAccess() => With<QueryEnumerableWithEntity<T1, T2, T3>>();
    }

    public sealed class QueryEnumerableWithEntity<T1, T2, T3> : QueryEnumerableBase<QueryEnumerableWithEntity<T1, T2, T3>>
    {
        public IEnumerator<(T1, T2, T3, Entity)> GetEnumerator() =>
            Matching().Select(e => (I<T1>(e), I<T2>(e), I<T3>(e), e)).GetEnumerator();
    }

    public sealed class QueryEnumerable<T1, T2, T3, T4> : QueryEnumerableBase<QueryEnumerable<T1, T2, T3, T4>>
    {
        public IEnumerator<(T1, T2, T3, T4)> GetEnumerator() =>
            Matching().Select(e => (I<T1>(e), I<T2>(e), I<T3>(e), I<T4>(e))).GetEnumerator();
    }

    public sealed class QueryEnumerable<T1, T2, T3, T4, T5, T6> : QueryEnumerableBase<QueryEnumerable<T1, T2, T3, T4, T5, T6>>
    {
        public IEnumerator<(T1, T2, T3, T4, T5, T6)> GetEnumerator() =>
            Matching().Select(e => (I<T1>(e), I<T2>(e), I<T3>(e), I<T4>(e), I<T5>(e), I<T6>(e))).GetEnumerator();
    }

    // Reaches the stored value at each access; after its entity is gone, the value it last had.
    public readonly struct RefRW<T> : IQueryTypeParameter, IQueryItem
    {
        readonly EntityManager m_EntityManager;
        readonly Entity m_Entity;
        readonly Box<T> m_Box;

        internal RefRW(EntityManager entityManager, Entity entity)
        {
            m_EntityManager = entityManager;
            m_Entity = entity;
            m_Box = entityManager.GetBox<T>(entity);
        }

        public ref T ValueRW => ref (m_EntityManager.TryGetBox<T>(m_Entity) ?? m_Box).Value;
        public ref readonly T ValueRO => ref ValueRW;

        object IQueryItem.Create(EntityManager entityManager, Entity entity) => new RefRW<T>(entityManager, entity);
    }

    public readonly struct RefRO<T> : IQueryTypeParameter, IQueryItem
    {
        readonly RefRW<T> m_Ref;

        internal RefRO(EntityManager entityManager, Entity entity) { m_Ref = new RefRW<T>(entityManager, entity); }

        public ref readonly T ValueRO => ref m_Ref.ValueRW;

        object IQueryItem.Create(EntityManager entityManager, Entity entity) => new RefRO<T>(entityManager, entity);
    }

    public readonly struct UnityEngineComponent<T> : IQueryTypeParameter, IQueryItem where T : class
    {
        public readonly T Value;

        UnityEngineComponent(T value) { Value = value; }

        object IQueryItem.Create(EntityManager entityManager, Entity entity) =>
            new UnityEngineComponent<T>(entityManager.GetComponentObject<T>(entity));
    }

    // A view of an entity's buffer: copies share the elements.
    public readonly struct DynamicBuffer<T> : IQueryTypeParameter, IQueryItem
    {
        readonly BufferStore<T> m_Store;

        internal DynamicBuffer(BufferStore<T> store) { m_Store = store; }

        public int Length => m_Store.Count;
        public bool IsEmpty => m_Store.Count == 0;

        public T this[int index]
        {
            get => m_Store[index];
            set => m_Store[index] = value;
        }

        public ref T ElementAt(int index) => ref CollectionsMarshal.AsSpan(m_Store)[index];

        public int Add(T element)
        {
            m_Store.Add(element);
            return m_Store.Count - 1;
        }

        public void Clear() => m_Store.Clear();
        public NativeArray<T> ToNativeArray(Allocator allocator) => new NativeArray<T>(m_Store.ToArray(), allocator);
        public List<T>.Enumerator GetEnumerator() => m_Store.GetEnumerator();

        object IQueryItem.Create(EntityManager entityManager, Entity entity) => entityManager.GetBuffer<T>(entity);
    }

    public struct ComponentLookup<T>
    {
        internal EntityManager m_EntityManager;

        public T this[Entity entity] => m_EntityManager.GetComponentData<T>(entity);

        public bool TryGetComponent(Entity entity, out T componentData)
        {
            var box = m_EntityManager.TryGetBox<T>(entity);
            componentData = box != null ? box.Value : default;
            return box != null;
        }
    }

    public struct BufferLookup<T>
    {
        internal EntityManager m_EntityManager;

        public bool TryGetBuffer(Entity entity, out DynamicBuffer<T> bufferData)
        {
            bool has = m_EntityManager.HasBuffer<T>(entity);
            bufferData = has ? m_EntityManager.GetBuffer<T>(entity) : default;
            return has;
        }

        public void Update(SystemBase system) => m_EntityManager = system.EntityManager;
    }
}
