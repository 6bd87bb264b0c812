// Stand-in for Unity's Netcode for Entities: the host's part - a server world and client worlds in one process, their
// connections, the tick, RPC delivery, ghost ids, ghosts mirrored into the clients and input commands moved to the server.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Unity.Collections;
using Unity.Entities;
using Unity.NetCode.LowLevel.Unsafe;

namespace Unity.NetCode
{
    public static class ClientServerBootstrap
    {
        const float k_DeltaTime = 1f / 60f;

        // Per connected client world: its connection entity on its side and on the server's, and its NetworkId.
        static readonly Dictionary<World, (Entity Client, Entity Server, int Id)> s_Connections = new();
        static readonly Dictionary<Type, Type> s_RpcSerializers = new();
        static int s_Tick, s_LastGhostId;

        public static World ServerWorld { get; private set; }
        public static List<World> ClientWorlds { get; } = new List<World>();

        // A new server starts a new session: the clients and connections of the last one are dropped.
        public static World CreateServerWorld(string name)
        {
            ClientWorlds.Clear();
            s_Connections.Clear();
            s_Tick = s_LastGhostId = 0;
            return ServerWorld = CreateWorld(name, WorldFlags.GameServer);
        }

        public static World CreateClientWorld(string name)
        {
            var world = CreateWorld(name, WorldFlags.GameClient);
            ClientWorlds.Add(world);
            return world;
        }

        // The world's systems and its NetworkTime, then the input systems of each input component that its
        // registration system names.
        static World CreateWorld(string name, WorldFlags flags)
        {
            var world = new World(name, flags);
            DefaultWorldInitialization.AddSystemsToRootLevelSystemGroups(world, DefaultWorldInitialization.GetAllSystems(world.FilterFlags));
            var em = world.EntityManager;
            em.AddComponentData(em.CreateEntity(), new NetworkTime());
            var systems = new List<Type>();
            foreach (var pair in em.CreateEntityQuery(typeof(GhostComponentSerializerCollectionData))
                         .GetSingleton<GhostComponentSerializerCollectionData>().InputComponentBufferMap)
            {
                var input = pair.Key.GetManagedType();
                var helper = Implementing(typeof(IInputEventHelper<>), input);
                systems.Add(typeof(CopyInputToCommandBufferSystem<,>).MakeGenericType(input, helper));
                systems.Add(typeof(ApplyCurrentInputBufferElementToInputDataSystem<,>).MakeGenericType(input, helper));
            }
            DefaultWorldInitialization.AddSystemsToRootLevelSystemGroups(world, systems);
            return world;
        }

        // A connection entity on each side (NetworkId 1, 2, ... in the order of connecting) whose LinkedEntityGroup
        // starts with itself.
        public static void Connect(World client)
        {
            int id = s_Connections.Count + 1;
            s_Connections[client] = (NewConnection(client, id), NewConnection(ServerWorld, id), id);
        }

        static Entity NewConnection(World world, int id)
        {
            var em = world.EntityManager;
            var connection = em.CreateEntity();
            em.AddComponentData(connection, new NetworkId { Value = id });
            em.AddBuffer<LinkedEntityGroup>(connection).Add(new LinkedEntityGroup { Value = connection });
            return connection;
        }

        // One fixed step: the server updates, its new ghosts get ids, its RPCs reach the clients and its ghosts those in
        // game; then each client updates and its RPCs and commands reach the server.
        public static void Tick()
        {
            s_Tick++;
            foreach (var world in ClientWorlds.Prepend(ServerWorld))
            {
                world.SetTime(new TimeData(s_Tick * (double)k_DeltaTime, k_DeltaTime));
                var em = world.EntityManager;
                var time = em.CreateEntityQuery(typeof(NetworkTime)).GetSingletonEntity();
                em.SetComponentData(time, new NetworkTime { ServerTick = new NetworkTick((uint)s_Tick) });
            }
            ServerWorld.Update();
            var server = ServerWorld.EntityManager;
            foreach (var (ghost, entity) in Ghosts(server, false).Where(g => g.Item1.ghostId == 0).ToList())
                server.SetComponentData(entity, new GhostInstance { ghostId = ++s_LastGhostId, ghostType = ghost.ghostType });
            var rpcs = TakeRpcs(ServerWorld);
            var sources = Ghosts(server, false).ToDictionary(g => g.Item1.ghostId, g => g.Item2);
            var serializers = Serializers(server);
            foreach (var client in ClientWorlds)
            {
                if (!s_Connections.TryGetValue(client, out var connection))
                    continue;
                if (server.HasComponent<NetworkStreamInGame>(connection.Server))
                    Mirror(client.EntityManager, connection.Id, sources, serializers);
                foreach (var (type, rpc, _) in rpcs.Where(r => r.Target == Entity.Null || r.Target == connection.Server))
                    Deliver(client.EntityManager, type, rpc, connection.Client);
            }
            foreach (var client in ClientWorlds)
            {
                client.Update();
                if (!s_Connections.TryGetValue(client, out var connection))
                    continue;
                foreach (var (type, rpc, _) in TakeRpcs(client))
                    Deliver(server, type, rpc, connection.Server);
                CommandPacket.Incoming(ServerWorld).AddRange(CommandPacket.Outgoing(client));
                CommandPacket.Outgoing(client).Clear();
            }
        }

        static IEnumerable<(GhostInstance, Entity)> Ghosts(EntityManager em, bool prefabs) => em.AllEntities(prefabs)
            .Where(e => em.Has(e, typeof(GhostInstance)) && em.Has(e, typeof(Prefab)) == prefabs)
            .Select(e => (em.GetComponentData<GhostInstance>(e), e));

        // The server's ghosts in a client world: spawned from the client's own prefab of the same ghostType, then each
        // component or buffer that the client entity still has (at spawn: all) goes from the server's: through its
        // registered serializer when that has its snapshot functions and sends to this client (owner or not), else a
        // struct component is copied, its Entity fields naming the client's ghosts. Input components are not copied:
        // they come from their input buffers. Ghosts gone are destroyed.
        static void Mirror(EntityManager em, int networkId, Dictionary<int, Entity> sources, Dictionary<Type, GhostComponentSerializer.State> sent)
        {
            var server = ServerWorld.EntityManager;
            var received = Serializers(em);
            var ghosts = Ghosts(em, false).Where(g => g.Item1.ghostId != 0).ToDictionary(g => g.Item1.ghostId, g => g.Item2);
            foreach (var id in ghosts.Keys.Except(sources.Keys).ToList())
            {
                em.DestroyEntity(ghosts[id]);
                ghosts.Remove(id);
            }
            var prefabs = Ghosts(em, true).ToDictionary(g => g.Item1.ghostType, g => g.Item2);
            var spawned = sources.Keys.Except(ghosts.Keys).ToList();
            foreach (var id in spawned)
                ghosts[id] = em.Instantiate(prefabs[server.GetComponentData<GhostInstance>(sources[id]).ghostType]);
            Entity Map(Entity e) => server.Has(e, typeof(GhostInstance))
                && ghosts.TryGetValue(server.GetComponentData<GhostInstance>(e).ghostId, out var c) ? c : Entity.Null;
            foreach (var (id, source) in sources)
            {
                var ghost = ghosts[id];
                bool owned = server.HasComponent<GhostOwner>(source) && server.GetComponentData<GhostOwner>(source).NetworkId == networkId;
                foreach (var type in server.ComponentTypesOf(source).Where(t => em.Has(ghost, t) || spawned.Contains(id)))
                {
                    if (sent.TryGetValue(type, out var state))
                    {
                        if (state.SendToOwner.HasFlag(owned ? SendToOwnerType.SendToOwner : SendToOwnerType.SendToNonOwner))
                            Call(typeof(IBufferElementData).IsAssignableFrom(type) ? nameof(ReplicateBuffer) : nameof(Replicate), new[] { type },
                                state, received[type], server, source, em, ghost);
                    }
                    else if (type.IsValueType && typeof(IComponentData).IsAssignableFrom(type) && !typeof(IInputComponentData).IsAssignableFrom(type))
                        em.SetBoxed(ghost, type, EntityRemap.Remap(server.GetBoxed(source, type), Map));
                }
                if (owned)
                    em.AddComponent<GhostOwnerIsLocal>(ghost);
            }
        }

        // The world's registered ghost component serializers that have their snapshot functions, by component type.
        static Dictionary<Type, GhostComponentSerializer.State> Serializers(EntityManager em)
        {
            var serializers = new Dictionary<Type, GhostComponentSerializer.State>();
            foreach (var state in em.CreateEntityQuery(typeof(GhostComponentSerializerCollectionData)).GetSingleton<GhostComponentSerializerCollectionData>().Serializers)
                if (state.CopyToSnapshot.Invoke != null)
                    serializers[state.ComponentType.GetManagedType()] = state;
            return serializers;
        }

        // A component through the serializers, against a zero baseline: the server's Serialize (its CopyToSnapshot, then
        // the change mask and the changed fields) into a stream, then the client's Deserialize and CopyFromSnapshot.
        static unsafe void Replicate<T>(GhostComponentSerializer.State sent, GhostComponentSerializer.State received,
            EntityManager server, Entity source, EntityManager client, Entity ghost) where T : unmanaged
        {
            int maskSize = (sent.ChangeMaskBits + 31) / 32 * 4, stride = maskSize + sent.SnapshotSize;
            byte* snapshot = stackalloc byte[stride], zero = stackalloc byte[stride], receivedSnapshot = stackalloc byte[received.SnapshotSize];
            var (component, baseline, serializerState) = (server.GetComponentData<T>(source), (IntPtr)zero, default(GhostSerializerState));
            var writer = new DataStreamWriter(64, Allocator.Temp);
            var model = StreamCompressionModel.Default;
            sent.Serialize.Invoke((IntPtr)(&serializerState), (IntPtr)snapshot, maskSize, stride, 0, (IntPtr)(&component), 1, (IntPtr)(&baseline),
                ref writer, ref model, IntPtr.Zero);
            var reader = new DataStreamReader(writer.AsNativeArray());
            uint mask = reader.ReadPackedUInt(model);
            received.Deserialize.Invoke((IntPtr)receivedSnapshot, (IntPtr)(zero + maskSize), ref reader, ref model, (IntPtr)(&mask), 0);
            var value = client.Has(ghost, typeof(T)) ? client.GetComponentData<T>(ghost) : default;
            var deserializerState = default(GhostDeserializerState);
            received.CopyFromSnapshot.Invoke((IntPtr)(&deserializerState), (IntPtr)receivedSnapshot, 0, received.SnapshotSize, (IntPtr)(&value),
                received.ComponentSize, 1);
            client.SetBoxed(ghost, typeof(T), value);
        }

        // A buffer whole, through the serializers: the server's SerializeBuffer (its elements' snapshots, then the length
        // and each element's mask and fields against zero), then per element the client's Deserialize, then CopyFromSnapshot.
        static unsafe void ReplicateBuffer<T>(GhostComponentSerializer.State sent, GhostComponentSerializer.State received,
            EntityManager server, Entity source, EntityManager client, Entity ghost) where T : unmanaged
        {
            var elements = server.GetBuffer<T>(source).ToNativeArray(Allocator.Temp).m_Array;
            int length = elements.Length, dynamicOffset = 0, dynamicSize = 0;
            var (dynamicData, zero) = (new byte[length * sent.SnapshotSize], new byte[received.SnapshotSize]);
            uint* slot = stackalloc uint[2];
            var writer = new DataStreamWriter(64, Allocator.Temp);
            var model = StreamCompressionModel.Default;
            var serializerState = default(GhostSerializerState);
            fixed (T* data = elements)
            fixed (byte* dynamic = dynamicData)
            {
                var pointer = (IntPtr)data;
                sent.SerializeBuffer.Invoke((IntPtr)(&serializerState), (IntPtr)slot, 0, 2 * sizeof(uint), 0, sent.ChangeMaskBits, (IntPtr)(&pointer),
                    (IntPtr)(&length), 1, IntPtr.Zero, ref writer, ref model, IntPtr.Zero, (IntPtr)dynamic, ref dynamicOffset, (IntPtr)(&dynamicSize),
                    dynamicData.Length);
            }
            var reader = new DataStreamReader(writer.AsNativeArray());
            var values = new T[reader.ReadPackedUInt(model)];
            var snapshots = new byte[values.Length * received.SnapshotSize];
            var deserializerState = default(GhostDeserializerState);
            fixed (byte* snapshot = snapshots, baseline = zero)
            fixed (T* value = values)
            {
                for (int i = 0; i < values.Length; i++)
                {
                    uint mask = reader.ReadPackedUInt(model);
                    received.Deserialize.Invoke((IntPtr)(snapshot + i * received.SnapshotSize), (IntPtr)baseline, ref reader, ref model, (IntPtr)(&mask), 0);
                }
                received.CopyFromSnapshot.Invoke((IntPtr)(&deserializerState), (IntPtr)snapshot, 0, received.SnapshotSize, (IntPtr)value,
                    received.ComponentSize, values.Length);
            }
            var buffer = client.AddBuffer<T>(ghost);
            buffer.Clear();
            foreach (var value in values)
                buffer.Add(value);
        }

        // The world's RPCs (an entity with SendRpcCommandRequest and one IRpcCommand), taken out of it.
        static List<(Type Type, object Rpc, Entity Target)> TakeRpcs(World world)
        {
            var em = world.EntityManager;
            var rpcs = new List<(Type, object, Entity)>();
            foreach (var entity in em.AllEntities(false).Where(e => em.Has(e, typeof(SendRpcCommandRequest))).ToList())
            {
                var type = em.ComponentTypesOf(entity).First(typeof(IRpcCommand).IsAssignableFrom);
                rpcs.Add((type, em.GetBoxed(entity, type), em.GetComponentData<SendRpcCommandRequest>(entity).TargetConnection));
                em.DestroyEntity(entity);
            }
            return rpcs;
        }

        // Through the RPC's generated serializer when it has one, else copied: a new entity with the RPC and
        // ReceiveRpcCommandRequest { SourceConnection = the receiving side's connection }.
        static void Deliver(EntityManager em, Type type, object rpc, Entity connection)
        {
            if (!s_RpcSerializers.TryGetValue(type, out var serializer))
                s_RpcSerializers[type] = serializer = Implementing(typeof(IRpcCommandSerializer<>), type);
            if (serializer != null)
            {
                Call(nameof(Receive), new[] { serializer, type }, em, rpc, connection);
                return;
            }
            var entity = em.CreateEntity();
            em.SetBoxed(entity, type, rpc);
            em.AddComponentData(entity, new ReceiveRpcCommandRequest { SourceConnection = connection });
        }

        static void Receive<TSerializer, TRpc>(EntityManager em, TRpc rpc, Entity connection)
            where TSerializer : struct, IRpcCommandSerializer<TRpc> where TRpc : struct, IRpcCommand
        {
            var writer = new DataStreamWriter(64, Allocator.Temp);
            default(TSerializer).Serialize(ref writer, default, rpc);
            var parameters = new RpcExecutor.Parameters
            {
                Reader = new DataStreamReader(writer.AsNativeArray()), Connection = connection,
                CommandBuffer = new EntityCommandBuffer(Allocator.Temp),
            };
            default(TSerializer).CompileExecute().Invoke(ref parameters);
            parameters.CommandBuffer.Playback(em);
        }

        // One of this class's generic methods, made for those types.
        static void Call(string method, Type[] types, params object[] arguments) =>
            typeof(ClientServerBootstrap).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Static).MakeGenericMethod(types).Invoke(null, arguments);

        // The type in the argument's assembly (where the generated code is) that implements generic<argument>.
        static Type Implementing(Type generic, Type argument)
        {
            var closed = generic.MakeGenericType(argument);
            return argument.Assembly.GetTypes().FirstOrDefault(t => t.GetInterfaces().Contains(closed));
        }
    }
}
