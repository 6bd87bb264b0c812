// Stand-in for Unity's Entities: the EntityCommandBuffer, recorded and played back in order.
using System;
using System.Collections.Generic;
using Unity.Collections;

namespace Unity.Entities
{
    // CreateEntity/Instantiate give placeholders (negative Index) that later commands, and Entity fields of the
    // values and buffer elements they carry, may name: Playback maps them to the entities it made.
    public sealed class EntityCommandBuffer : IDisposable
    {
        readonly List<Action<EntityManager>> m_Commands = new List<Action<EntityManager>>();
        readonly Dictionary<Entity, Entity> m_Made = new Dictionary<Entity, Entity>();
        int m_Placeholders;

        public EntityCommandBuffer(Allocator allocator) { }

        public bool ShouldPlayback { get; set; } = true;

        Entity Real(Entity entity) => entity.Index < 0 && m_Made.TryGetValue(entity, out var made) ? made : entity;
        T Real<T>(T value) => (T)EntityRemap.Remap(value, Real);

        Entity Make(Func<EntityManager, Entity> create)
        {
            var placeholder = new Entity { Index = -++m_Placeholders };
            m_Commands.Add(em => m_Made[placeholder] = create(em));
            return placeholder;
        }

        public Entity CreateEntity() => Make(em => em.CreateEntity());
        public Entity Instantiate(Entity e) => Make(em => em.Instantiate(Real(e)));
        public void DestroyEntity(Entity e) => m_Commands.Add(em => em.DestroyEntity(Real(e)));
        public void AddComponent<T>(Entity e) => m_Commands.Add(em => em.AddComponent<T>(Real(e)));
        public void AddComponent<T>(Entity e, T component) => m_Commands.Add(em => em.AddComponentData(Real(e), Real(component)));
        public void SetComponent<T>(Entity e, T component) => m_Commands.Add(em => em.SetComponentData(Real(e), Real(component)));
        public void RemoveComponent<T>(Entity e) => m_Commands.Add(em => em.RemoveComponent<T>(Real(e)));
        public void AppendToBuffer<T>(Entity e, T element) => m_Commands.Add(em => em.GetBuffer<T>(Real(e)).Add(Real(element)));
        public void SetName(Entity e, FixedString64Bytes name) => m_Commands.Add(em => em.SetName(Real(e), name));

        // The entity's buffer holds, at playback, what was written into the returned one.
        public DynamicBuffer<T> AddBuffer<T>(Entity e)
        {
            var recorded = new BufferStore<T>();
            m_Commands.Add(em =>
            {
                var buffer = em.AddBuffer<T>(Real(e));
                buffer.Clear();
                foreach (var element in recorded)
                    buffer.Add(Real(element));
            });
            return new DynamicBuffer<T>(recorded);
        }

        public void Playback(EntityManager mgr)
        {
            foreach (var command in m_Commands)
                command(mgr);
            m_Made.Clear();
        }

        public void Dispose() => m_Commands.Clear();

        public ParallelWriter AsParallelWriter() => new ParallelWriter { m_Buffer = this };

        // Records into the buffer in call order (jobs run at once, one after another).
        public struct ParallelWriter
        {
            internal EntityCommandBuffer m_Buffer;

            public void SetComponent<T>(int sortKey, Entity e, T component) => m_Buffer.SetComponent(e, component);
        }
    }
}
