// Stand-in for Unity's Entities: the EntityManager, its component storage and entity remapping.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Unity.Collections;

namespace Unity.Entities
{
    // A struct component lives in a Box<T>, a buffer in a BufferStore<T>; managed objects are stored as they are.
    internal interface IStore
    {
        object Get();
        void Set(object value);
        IStore Clone();
        void Remap(Func<Entity, Entity> map);
    }

    internal sealed class Box<T> : IStore
    {
        public T Value;

        public object Get() => Value;
        public void Set(object value) => Value = (T)value;
        public IStore Clone() => new Box<T> { Value = Value };
        public void Remap(Func<Entity, Entity> map) => Value = (T)EntityRemap.Remap(Value, map);
    }

    internal sealed class BufferStore<T> : List<T>, IStore
    {
        public object Get() => ToArray();

        public void Set(object value)
        {
            Clear();
            foreach (T element in (IEnumerable)value)
                Add(element);
        }

        public IStore Clone()
        {
            var copy = new BufferStore<T>();
            copy.AddRange(this);
            return copy;
        }

        public void Remap(Func<Entity, Entity> map)
        {
            for (int i = 0; i < Count; i++)
                this[i] = (T)EntityRemap.Remap(this[i], map);
        }
    }

    // Rewrites every Entity field of a (boxed) value, nested structs included.
    internal static class EntityRemap
    {
        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        static FieldInfo[] EntityFields(Type type)
        {
            if (!s_Fields.TryGetValue(type, out var fields))
            {
                fields = type.IsValueType && !type.IsPrimitive && !type.IsEnum && type != typeof(Entity)
                    ? type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                        .Where(f => f.FieldType == typeof(Entity) || EntityFields(f.FieldType).Length > 0).ToArray()
                    : Array.Empty<FieldInfo>();
                s_Fields[type] = fields;
            }
            return fields;
        }

        public static object Remap(object value, Func<Entity, Entity> map)
        {
            if (value is Entity entity)
                return map(entity);
            if (value != null)
                foreach (var field in EntityFields(value.GetType()))
                    field.SetValue(value, Remap(field.GetValue(value), map));
            return value;
        }
    }

    public sealed class EntityManager
    {
        internal sealed class EntityData
        {
            public readonly Dictionary<Type, object> Components = new Dictionary<Type, object>();
            public string Name;
        }

        // Slot i holds the entity with Index i (never reused); null once destroyed.
        readonly List<EntityData> m_Entities = new List<EntityData> { null };

        internal EntityData Data(Entity entity) => Exists(entity) ? m_Entities[entity.Index] : null;

        EntityData Get(Entity entity) => Data(entity) ?? throw new ArgumentException($"{entity} does not exist.");

        object Get(Entity entity, Type type) => Get(entity).Components.TryGetValue(type, out var o) ? o
            : throw new ArgumentException($"{entity} has no component {type.Name}.");

        Entity Add(EntityData data)
        {
            m_Entities.Add(data);
            // Each new entity takes a fresh index and always Version 1, since slots are never
            // reused; Unity instead recycles the indices of destroyed entities with a raised
            // Version, so Exists here also rejects any entity whose Version is not 1.
            return new Entity { Index = m_Entities.Count - 1, Version = 1 };
        }

        static object NewStore(Type type) => Activator.CreateInstance(
            (typeof(IBufferElementData).IsAssignableFrom(type) ? typeof(BufferStore<>) : typeof(Box<>)).MakeGenericType(type));

        public bool Exists(Entity entity) =>
            entity.Index > 0 && entity.Index < m_Entities.Count && entity.Version == 1 && m_Entities[entity.Index] != null;

        public Entity CreateEntity(params ComponentType[] types)
        {
            var data = new EntityData();
            foreach (var type in types)
                data.Components[type.m_Type] = NewStore(type.m_Type);
            return Add(data);
        }

        public void AddComponent<T>(Entity entity) => Get(entity).Components.TryAdd(typeof(T), NewStore(typeof(T)));

        public void AddComponentData<T>(Entity entity, T value)
        {
            var components = Get(entity).Components;
            if (components.TryGetValue(typeof(T), out var o))
                ((Box<T>)o).Value = value;
            else
                components[typeof(T)] = new Box<T> { Value = value };
        }

        internal Box<T> GetBox<T>(Entity entity) => (Box<T>)Get(entity, typeof(T));

        internal Box<T> TryGetBox<T>(Entity entity) =>
            Data(entity) is EntityData data && data.Components.TryGetValue(typeof(T), out var o) ? o as Box<T> : null;

        public T GetComponentData<T>(Entity entity) => GetBox<T>(entity).Value;
        public void SetComponentData<T>(Entity entity, T value) => GetBox<T>(entity).Value = value;
        public bool HasComponent<T>(Entity entity) => Has(entity, typeof(T));
        public bool RemoveComponent<T>(Entity entity) => Get(entity).Components.Remove(typeof(T));

        public DynamicBuffer<T> AddBuffer<T>(Entity entity)
        {
            var components = Get(entity).Components;
            if (!components.TryGetValue(typeof(T), out var o))
                components[typeof(T)] = o = new BufferStore<T>();
            return new DynamicBuffer<T>((BufferStore<T>)o);
        }

        public DynamicBuffer<T> GetBuffer<T>(Entity entity) =>
            new DynamicBuffer<T>((BufferStore<T>)Get(entity, typeof(T)));

        public bool HasBuffer<T>(Entity entity) => Has(entity, typeof(T));

        public void AddComponentObject(Entity entity, object componentData) => Get(entity).Components[componentData.GetType()] = componentData;
        public T GetComponentObject<T>(Entity entity) => (T)Get(entity, typeof(T));

        public void SetName(Entity entity, FixedString64Bytes name) => Get(entity).Name = name.ToString();

        // Copies every component, buffer and (cloned) managed object but Prefab; with a LinkedEntityGroup the
        // whole group is copied and Entity fields naming its members are pointed at the copies.
        public Entity Instantiate(Entity srcEntity)
        {
            var members = new List<Entity> { srcEntity };
            if (Get(srcEntity).Components.TryGetValue(typeof(LinkedEntityGroup), out var group))
                members.AddRange(((BufferStore<LinkedEntityGroup>)group).Select(l => l.Value).Where(e => e != srcEntity && Exists(e)));
            var copies = new Dictionary<Entity, Entity>();
            foreach (var member in members)
            {
                var copy = new EntityData();
                foreach (var pair in Get(member).Components)
                    if (pair.Key != typeof(Prefab))
                        copy.Components[pair.Key] = pair.Value is IStore store ? store.Clone() : pair.Value is ICloneable c ? c.Clone() : pair.Value;
                copies[member] = Add(copy);
            }
            if (members.Count > 1)
                foreach (var copy in copies.Values)
                    foreach (var store in m_Entities[copy.Index].Components.Values.OfType<IStore>())
                        store.Remap(e => copies.TryGetValue(e, out var c) ? c : e);
            return copies[srcEntity];
        }

        public void DestroyEntity(Entity entity)
        {
            var data = Data(entity);
            if (data == null)
                return;
            m_Entities[entity.Index] = null;
            if (data.Components.TryGetValue(typeof(LinkedEntityGroup), out var group))
                foreach (var linked in (BufferStore<LinkedEntityGroup>)group)
                    DestroyEntity(linked.Value);
        }

        public EntityQuery CreateEntityQuery(params ComponentType[] requiredComponents)
        {
            var query = new EntityQuery(this);
            query.All.AddRange(requiredComponents.Select(c => c.m_Type));
            return query;
        }

        public EntityQuery CreateEntityQuery(EntityQueryBuilder builder) => builder.m_Desc.Copy(this);

        // For the stand-in's Netcode host and Physics.
        internal IEnumerable<Entity> AllEntities(bool includePrefabs)
        {
            for (int i = 1; i < m_Entities.Count; i++)
                if (m_Entities[i] != null && (includePrefabs || !m_Entities[i].Components.ContainsKey(typeof(Prefab))))
                    yield return new Entity { Index = i, Version = 1 };
        }

        internal IEnumerable<Type> ComponentTypesOf(Entity entity) => Get(entity).Components.Keys.ToArray();

        // A struct component's value boxed, a buffer's elements as an array, a managed object itself.
        internal object GetBoxed(Entity entity, Type type) => Get(entity, type) is IStore store ? store.Get() : Get(entity, type);

        internal void SetBoxed(Entity entity, Type type, object value)
        {
            var components = Get(entity).Components;
            if (!type.IsValueType)
                components[type] = value;
            else
            {
                if (!components.TryGetValue(type, out var o))
                    components[type] = o = NewStore(type);
                ((IStore)o).Set(value);
            }
        }

        internal bool Has(Entity entity, Type type) => Data(entity)?.Components.ContainsKey(type) == true;
    }
}
