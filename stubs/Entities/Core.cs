// Stand-in for Unity's Entities: entities, component kinds, attributes, world flags and time.
using System;
using System.Reflection;

namespace Unity.Entities
{
    public struct Entity : IEquatable<Entity>
    {
        public int Index;
        public int Version;

        public static Entity Null => default;

        public static bool operator ==(Entity a, Entity b) => a.Index == b.Index && a.Version == b.Version;
        public static bool operator !=(Entity a, Entity b) => !(a == b);
        public bool Equals(Entity other) => this == other;
        public override bool Equals(object obj) => obj is Entity e && this == e;
        public override int GetHashCode() => Index * 397 ^ Version;
        public override string ToString() => $"Entity({Index}:{Version})";
    }

    public interface IComponentData { }
    public interface IBufferElementData { }
    public interface IQueryTypeParameter { }

    public struct Prefab : IComponentData { }

    public struct LinkedEntityGroup : IBufferElementData
    {
        public Entity Value;
    }

    public struct ComponentType
    {
        internal Type m_Type;

        public static ComponentType ReadWrite<T>() => typeof(T);
        public static implicit operator ComponentType(Type type) => new ComponentType { m_Type = type };

        public Type GetManagedType() => m_Type;
        public bool IsZeroSized => m_Type.IsValueType && !typeof(IBufferElementData).IsAssignableFrom(m_Type)
            && m_Type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Length == 0;
    }

    public readonly struct TimeData
    {
        public readonly double ElapsedTime;
        public readonly float DeltaTime;

        public TimeData(double elapsedTime, float deltaTime)
        {
            ElapsedTime = elapsedTime;
            DeltaTime = deltaTime;
        }
    }

    [Flags]
    public enum WorldFlags
    {
        Game = 1,
        GameServer = 1 << 8 | Game,
        GameClient = 1 << 9 | Game,
        GameThinClient = 1 << 10 | Game,
    }

    [Flags]
    public enum WorldSystemFilterFlags
    {
        LocalSimulation = 1,
        ServerSimulation = 2,
        ClientSimulation = 4,
        ThinClientSimulation = 8,
        Presentation = 16,
        Default = LocalSimulation | ServerSimulation | ClientSimulation,
    }

    public class TypeRegistry { }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
    public sealed class WorldSystemFilterAttribute : Attribute
    {
        public readonly WorldSystemFilterFlags FilterFlags;

        /// <summary>
        /// The childDefaultFlags argument is dropped in this stub, unlike Unity, which keeps it as
        /// ChildDefaultFilterFlags, the filter given by default to the systems of a group.
        /// </summary>
        public WorldSystemFilterAttribute(WorldSystemFilterFlags flags, WorldSystemFilterFlags childDefaultFlags = WorldSystemFilterFlags.Default)
        {
            FilterFlags = flags;
        }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
    public sealed class UpdateInGroupAttribute : Attribute
    {
        public readonly Type GroupType;
        public bool OrderFirst;
        public bool OrderLast;

        public UpdateInGroupAttribute(Type groupType) { GroupType = groupType; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = true)]
    public sealed class UpdateAfterAttribute : Attribute
    {
        public readonly Type SystemType;
        public UpdateAfterAttribute(Type systemType) { SystemType = systemType; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = true)]
    public sealed class UpdateBeforeAttribute : Attribute
    {
        public readonly Type SystemType;
        public UpdateBeforeAttribute(Type systemType) { SystemType = systemType; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = true)]
    public sealed class CreateAfterAttribute : Attribute
    {
        public readonly Type SystemType;
        public CreateAfterAttribute(Type systemType) { SystemType = systemType; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = true)]
    public sealed class CreateBeforeAttribute : Attribute
    {
        /// <summary>
        /// The system type is ignored in this stub, unlike Unity, which keeps it in SystemType and
        /// creates this system before that one; AddSystemsToRootLevelSystemGroups honours only
        /// CreateAfter.
        /// </summary>
        public CreateBeforeAttribute(Type systemType) { }
    }

    public sealed class RequireMatchingQueriesForUpdateAttribute : Attribute { }

    public sealed class BakingVersionAttribute : Attribute
    {
        public BakingVersionAttribute(bool excludeFromBaking) { }
    }

    [AttributeUsage(AttributeTargets.Struct, AllowMultiple = true)]
    public sealed class WithAllAttribute : Attribute
    {
        public readonly Type[] Types;
        public WithAllAttribute(params Type[] types) { Types = types; }
    }

    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class ChunkIndexInQueryAttribute : Attribute { }
}
