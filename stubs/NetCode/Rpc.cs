// Stand-in for Unity's Netcode for Entities: RPC interfaces, serializer states, RpcExecutor and PortableFunctionPointer.
using System;
using Unity.Collections;
using Unity.Entities;

namespace Unity.NetCode
{
    public interface IRpcCommand : IComponentData { }

    public interface IRpcCommandSerializer<T> where T : struct, IRpcCommand
    {
        void Serialize(ref DataStreamWriter writer, in RpcSerializerState state, in T data);
        void Deserialize(ref DataStreamReader reader, in RpcDeserializerState state, ref T data);
        PortableFunctionPointer<RpcExecutor.ExecuteDelegate> CompileExecute();
    }

    public struct RpcSerializerState { }
    public struct RpcDeserializerState { }

    // A plain delegate: the host calls it as `pointer.Invoke(...)`.
    public readonly struct PortableFunctionPointer<T> where T : Delegate
    {
        /// <summary>
        /// This stub keeps the delegate and calls it as it is, unlike Netcode, which compiles it
        /// into a Burst function pointer when Burst is enabled.
        /// </summary>
        public PortableFunctionPointer(T executeDelegate) { Invoke = executeDelegate; }

        internal T Invoke { get; }
    }

    public static class RpcExecutor
    {
        public delegate void ExecuteDelegate(ref Parameters parameters);

        // The host fills these per RPC, then plays the command buffer back in the receiving world.
        public struct Parameters
        {
            public DataStreamReader Reader;
            public RpcDeserializerState DeserializerState;
            public Entity Connection;
            public EntityCommandBuffer CommandBuffer;
        }

        public static void ExecuteCreateRequestComponent<TActionSerializer, TActionRequest>(ref Parameters parameters)
            where TActionSerializer : struct, IRpcCommandSerializer<TActionRequest>
            where TActionRequest : struct, IRpcCommand
        {
            var rpcData = default(TActionRequest);
            default(TActionSerializer).Deserialize(ref parameters.Reader, parameters.DeserializerState, ref rpcData);
            var entity = parameters.CommandBuffer.CreateEntity();
            parameters.CommandBuffer.AddComponent(entity, new ReceiveRpcCommandRequest { SourceConnection = parameters.Connection });
            parameters.CommandBuffer.AddComponent(entity, rpcData);
        }
    }
}
