/*
 * Serializes the SpawnSoulsRequestRPC command, writing GroupID, Amount and the three position
 * components unpacked in a fixed order (five 4-byte values, 20 bytes). Deserialize reads them back
 * in that same order. It also supplies a Burst-compiled execute entry point that hands each
 * received RPC to RpcExecutor.ExecuteCreateRequestComponent.
 */
using Unity.Collections;
using Unity.Entities;
using Unity.NetCode;

namespace Assembly_CSharp_Generated
{
    [Unity.Burst.BurstCompile]
    internal struct Assembly_CSharp_Generated_SpawnSoulsRequestRPCSerializer : IComponentData, IQueryTypeParameter, IRpcCommandSerializer<SpawnSoulsRequestRPC>
    {

        /// <summary>
        /// The write order here must match the read order in Deserialize exactly, since the stream
        /// carries no field tags.
        /// </summary>
        public void Serialize(ref DataStreamWriter writer, in RpcSerializerState state, in SpawnSoulsRequestRPC data)
        {
            writer.WriteInt(data.GroupID);

            writer.WriteInt(data.Amount);

            // Position is sent as three separate floats, x, y and z, in that order.
            writer.WriteFloat(data.Position.x);
            writer.WriteFloat(data.Position.y);
            writer.WriteFloat(data.Position.z);
        }

        public void Deserialize(ref DataStreamReader reader, in RpcDeserializerState state, ref SpawnSoulsRequestRPC data)
        {
            data.GroupID = reader.ReadInt();

            data.Amount = reader.ReadInt();

            // The components are read in the same x, y, z order they were written.
            data.Position.x = reader.ReadFloat();
            data.Position.y = reader.ReadFloat();
            data.Position.z = reader.ReadFloat();
        }

        /// <summary>
        /// Runs through a function pointer when the RPC arrives and leaves the handling to
        /// ExecuteCreateRequestComponent for this serializer and RPC type.
        /// </summary>
        [Unity.Burst.BurstCompile(DisableDirectCall = true)]
        [AOT.MonoPInvokeCallback(typeof(RpcExecutor.ExecuteDelegate))]
        private static void InvokeExecute(ref RpcExecutor.Parameters parameters)
        {
            RpcExecutor.ExecuteCreateRequestComponent<Assembly_CSharp_Generated_SpawnSoulsRequestRPCSerializer, SpawnSoulsRequestRPC>(ref parameters);
        }

        public PortableFunctionPointer<RpcExecutor.ExecuteDelegate> CompileExecute()
        {
            return InvokeExecuteFunctionPointer;
        }

        /// <summary>
        /// Created once when the type is initialized, so every CompileExecute call returns this
        /// same pointer.
        /// </summary>
        private static readonly PortableFunctionPointer<RpcExecutor.ExecuteDelegate> InvokeExecuteFunctionPointer = new PortableFunctionPointer<RpcExecutor.ExecuteDelegate>(InvokeExecute);

        /// <summary>
        /// The explicit interface members forward to the public Serialize and Deserialize methods
        /// above.
        /// </summary>
        void IRpcCommandSerializer<SpawnSoulsRequestRPC>.Serialize(ref DataStreamWriter writer, in RpcSerializerState state, in SpawnSoulsRequestRPC data)
        {
            Serialize(ref writer, in state, in data);
        }

        void IRpcCommandSerializer<SpawnSoulsRequestRPC>.Deserialize(ref DataStreamReader reader, in RpcDeserializerState state, ref SpawnSoulsRequestRPC data)
        {
            Deserialize(ref reader, in state, ref data);
        }
    }
}
