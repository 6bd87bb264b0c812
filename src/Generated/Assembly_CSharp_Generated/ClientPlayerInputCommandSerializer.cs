/*
 * Converts the ClientPlayerInput command, held in an InputBufferData wrapper, to and from a
 * network stream, and tells whether two copies of it differ. The serializer writes 17 values in
 * one fixed order: the two input axes, three flags, two timestamps, the player's Euler rotation,
 * the camera rotation quaternion and the camera's Euler rotation. The plain pair of methods writes
 * each value in full. The delta pair encodes floats and doubles against a baseline command and
 * packs the flags with the compression model. Each Deserialize must read exactly what the matching
 * Serialize wrote, in the same order. The event helper's methods are empty, so input values pass
 * through it unchanged.
 */
namespace Assembly_CSharp_Generated
{
	using Unity.Entities;
	using Unity.NetCode;
	using Unity.Burst;
	using Unity.Collections;
	using Unity.Mathematics;

    /// <summary>
    /// Helper the input system calls to adjust event fields between two inputs. Both public methods
    /// have empty bodies, so neither the current input nor the earlier one is changed.
    /// </summary>
    internal struct Assembly_CSharp_Generated_ClientPlayerInputEventHelper : IInputEventHelper<global::ClientPlayerInput>
    {
		public void DecrementEvents(ref ClientPlayerInput input, in ClientPlayerInput prevInput)
		{
		}
		public void IncrementEvents(ref ClientPlayerInput input, in ClientPlayerInput lastInput)
		{
		}
		/// <summary>
		/// The explicit interface implementations only forward to the public methods above, so
		/// calls through the interface and calls on the struct behave the same.
		/// </summary>
		void IInputEventHelper<ClientPlayerInput>.DecrementEvents(ref ClientPlayerInput inputData, in ClientPlayerInput prevInputData)
		{
			DecrementEvents(ref inputData, prevInputData);
		}
		void IInputEventHelper<ClientPlayerInput>.IncrementEvents(ref ClientPlayerInput inputData, in ClientPlayerInput lastInputData)
		{
			IncrementEvents(ref inputData, lastInputData);
		}
    }
	/// <summary>
	/// Command serializer for InputBufferData&lt;ClientPlayerInput&gt;. All fields are reached
	/// through InternalInput, and the struct holds no state of its own between calls.
	/// </summary>
	internal struct Assembly_CSharp_Generated_ClientPlayerInputClientPlayerInputInputBufferDataSerializer : ICommandDataSerializer<global::Unity.NetCode.InputBufferData<global::ClientPlayerInput>>
	{
        /// <summary>
        /// Writes every value without a baseline: 2 floats, 2 flags, 2 doubles, 1 flag, 3 floats, 4
        /// quaternion floats and 3 floats, giving 17 values. Adding, removing or reordering a field
        /// needs the same change in every other method of this struct.
        /// </summary>
        public void Serialize(ref DataStreamWriter writer, in RpcSerializerState state, in global::Unity.NetCode.InputBufferData<global::ClientPlayerInput> data)
        {
            writer.WriteFloat(data.InternalInput.ClientInput.x);
            writer.WriteFloat(data.InternalInput.ClientInput.y);
            // Each flag is written as a full unsigned int, 1 for true and 0 for false, not as a
            // single bit.
            writer.WriteUInt(data.InternalInput.IsJumping ? 1u : 0);
            writer.WriteUInt(data.InternalInput.IsUsingAbility ? 1u : 0);
            writer.WriteDouble(data.InternalInput.LastUsedAbilityAt);
            writer.WriteDouble(data.InternalInput.LastAttackedAt);
            writer.WriteUInt(data.InternalInput.IsAttacking ? 1u : 0);
            writer.WriteFloat(data.InternalInput.ClientPlayerRotationEuler.x);
            writer.WriteFloat(data.InternalInput.ClientPlayerRotationEuler.y);
            writer.WriteFloat(data.InternalInput.ClientPlayerRotationEuler.z);
            // The quaternion is sent as its four raw value components in x, y, z, w order, next to
            // the separate Euler angles.
            writer.WriteFloat(data.InternalInput.ClientCameraRotation.value.x);
            writer.WriteFloat(data.InternalInput.ClientCameraRotation.value.y);
            writer.WriteFloat(data.InternalInput.ClientCameraRotation.value.z);
            writer.WriteFloat(data.InternalInput.ClientCameraRotation.value.w);
            writer.WriteFloat(data.InternalInput.ClientCameraRotationEuler.x);
            writer.WriteFloat(data.InternalInput.ClientCameraRotationEuler.y);
            writer.WriteFloat(data.InternalInput.ClientCameraRotationEuler.z);

        }

        /// <summary>
        /// Reads the 17 values in the order Serialize wrote them. Any difference in order or type
        /// would shift every value that follows.
        /// </summary>
        public void Deserialize(ref DataStreamReader reader, in RpcDeserializerState state, ref global::Unity.NetCode.InputBufferData<global::ClientPlayerInput> data)
        {
            data.InternalInput.ClientInput.x = reader.ReadFloat();
            data.InternalInput.ClientInput.y = reader.ReadFloat();
            // Any nonzero value reads as true, so a written 1 becomes true and 0 becomes false.
            data.InternalInput.IsJumping = reader.ReadUInt() != 0;
            data.InternalInput.IsUsingAbility = reader.ReadUInt() != 0;
            data.InternalInput.LastUsedAbilityAt = reader.ReadDouble();
            data.InternalInput.LastAttackedAt = reader.ReadDouble();
            data.InternalInput.IsAttacking = reader.ReadUInt() != 0;
            data.InternalInput.ClientPlayerRotationEuler.x = reader.ReadFloat();
            data.InternalInput.ClientPlayerRotationEuler.y = reader.ReadFloat();
            data.InternalInput.ClientPlayerRotationEuler.z = reader.ReadFloat();
            data.InternalInput.ClientCameraRotation.value.x = reader.ReadFloat();
            data.InternalInput.ClientCameraRotation.value.y = reader.ReadFloat();
            data.InternalInput.ClientCameraRotation.value.z = reader.ReadFloat();
            data.InternalInput.ClientCameraRotation.value.w = reader.ReadFloat();
            data.InternalInput.ClientCameraRotationEuler.x = reader.ReadFloat();
            data.InternalInput.ClientCameraRotationEuler.y = reader.ReadFloat();
            data.InternalInput.ClientCameraRotationEuler.z = reader.ReadFloat();
        }

        /// <summary>
        /// Delta form: each float and double is encoded relative to the matching field of the
        /// baseline using the shared compression model. The receiver needs the same baseline to
        /// rebuild the values.
        /// </summary>
        public void Serialize(ref DataStreamWriter writer, in RpcSerializerState state, in global::Unity.NetCode.InputBufferData<global::ClientPlayerInput> data, in global::Unity.NetCode.InputBufferData<global::ClientPlayerInput> baseline, StreamCompressionModel compressionModel)
        {
            writer.WritePackedFloatDelta(data.InternalInput.ClientInput.x, baseline.InternalInput.ClientInput.x, ref compressionModel);
            writer.WritePackedFloatDelta(data.InternalInput.ClientInput.y, baseline.InternalInput.ClientInput.y, ref compressionModel);
            // Flags ignore the baseline and are packed as 0 or 1 through the compression model,
            // unlike the numeric fields around them.
            writer.WritePackedUInt(data.InternalInput.IsJumping ? 1u : 0, ref compressionModel);
            writer.WritePackedUInt(data.InternalInput.IsUsingAbility ? 1u : 0, ref compressionModel);
            // The two timestamps are doubles and use the double delta writer, so their full
            // precision is kept relative to the baseline.
            writer.WritePackedDoubleDelta(data.InternalInput.LastUsedAbilityAt, baseline.InternalInput.LastUsedAbilityAt, ref compressionModel);
            writer.WritePackedDoubleDelta(data.InternalInput.LastAttackedAt, baseline.InternalInput.LastAttackedAt, ref compressionModel);
            writer.WritePackedUInt(data.InternalInput.IsAttacking ? 1u : 0, ref compressionModel);
            writer.WritePackedFloatDelta(data.InternalInput.ClientPlayerRotationEuler.x, baseline.InternalInput.ClientPlayerRotationEuler.x, ref compressionModel);
            writer.WritePackedFloatDelta(data.InternalInput.ClientPlayerRotationEuler.y, baseline.InternalInput.ClientPlayerRotationEuler.y, ref compressionModel);
            writer.WritePackedFloatDelta(data.InternalInput.ClientPlayerRotationEuler.z, baseline.InternalInput.ClientPlayerRotationEuler.z, ref compressionModel);
            writer.WritePackedFloatDelta(data.InternalInput.ClientCameraRotation.value.x, baseline.InternalInput.ClientCameraRotation.value.x, ref compressionModel);
            writer.WritePackedFloatDelta(data.InternalInput.ClientCameraRotation.value.y, baseline.InternalInput.ClientCameraRotation.value.y, ref compressionModel);
            writer.WritePackedFloatDelta(data.InternalInput.ClientCameraRotation.value.z, baseline.InternalInput.ClientCameraRotation.value.z, ref compressionModel);
            writer.WritePackedFloatDelta(data.InternalInput.ClientCameraRotation.value.w, baseline.InternalInput.ClientCameraRotation.value.w, ref compressionModel);
            writer.WritePackedFloatDelta(data.InternalInput.ClientCameraRotationEuler.x, baseline.InternalInput.ClientCameraRotationEuler.x, ref compressionModel);
            writer.WritePackedFloatDelta(data.InternalInput.ClientCameraRotationEuler.y, baseline.InternalInput.ClientCameraRotationEuler.y, ref compressionModel);
            writer.WritePackedFloatDelta(data.InternalInput.ClientCameraRotationEuler.z, baseline.InternalInput.ClientCameraRotationEuler.z, ref compressionModel);

        }

        /// <summary>
        /// Reverses the delta Serialize field by field. It must get the same baseline and
        /// compression model the writer used, or every decoded number will be wrong.
        /// </summary>
        public void Deserialize(ref DataStreamReader reader, in RpcDeserializerState state, ref global::Unity.NetCode.InputBufferData<global::ClientPlayerInput> data, in global::Unity.NetCode.InputBufferData<global::ClientPlayerInput> baseline, StreamCompressionModel compressionModel)
        {
            data.InternalInput.ClientInput.x = reader.ReadPackedFloatDelta(baseline.InternalInput.ClientInput.x, ref compressionModel);
            data.InternalInput.ClientInput.y = reader.ReadPackedFloatDelta(baseline.InternalInput.ClientInput.y, ref compressionModel);
            data.InternalInput.IsJumping = reader.ReadPackedUInt(ref compressionModel) != 0;
            data.InternalInput.IsUsingAbility = reader.ReadPackedUInt(ref compressionModel) != 0;
            data.InternalInput.LastUsedAbilityAt = reader.ReadPackedDoubleDelta(baseline.InternalInput.LastUsedAbilityAt, ref compressionModel);
            data.InternalInput.LastAttackedAt = reader.ReadPackedDoubleDelta(baseline.InternalInput.LastAttackedAt, ref compressionModel);
            data.InternalInput.IsAttacking = reader.ReadPackedUInt(ref compressionModel) != 0;
            data.InternalInput.ClientPlayerRotationEuler.x = reader.ReadPackedFloatDelta(baseline.InternalInput.ClientPlayerRotationEuler.x, ref compressionModel);
            data.InternalInput.ClientPlayerRotationEuler.y = reader.ReadPackedFloatDelta(baseline.InternalInput.ClientPlayerRotationEuler.y, ref compressionModel);
            data.InternalInput.ClientPlayerRotationEuler.z = reader.ReadPackedFloatDelta(baseline.InternalInput.ClientPlayerRotationEuler.z, ref compressionModel);
            data.InternalInput.ClientCameraRotation.value.x = reader.ReadPackedFloatDelta(baseline.InternalInput.ClientCameraRotation.value.x, ref compressionModel);
            data.InternalInput.ClientCameraRotation.value.y = reader.ReadPackedFloatDelta(baseline.InternalInput.ClientCameraRotation.value.y, ref compressionModel);
            data.InternalInput.ClientCameraRotation.value.z = reader.ReadPackedFloatDelta(baseline.InternalInput.ClientCameraRotation.value.z, ref compressionModel);
            data.InternalInput.ClientCameraRotation.value.w = reader.ReadPackedFloatDelta(baseline.InternalInput.ClientCameraRotation.value.w, ref compressionModel);
            data.InternalInput.ClientCameraRotationEuler.x = reader.ReadPackedFloatDelta(baseline.InternalInput.ClientCameraRotationEuler.x, ref compressionModel);
            data.InternalInput.ClientCameraRotationEuler.y = reader.ReadPackedFloatDelta(baseline.InternalInput.ClientCameraRotationEuler.y, ref compressionModel);
            data.InternalInput.ClientCameraRotationEuler.z = reader.ReadPackedFloatDelta(baseline.InternalInput.ClientCameraRotationEuler.z, ref compressionModel);
        }

        /// <summary>
        /// Returns 1 if any field differs between snapshot and baseline, and 0 if all are equal.
        /// Every test ORs the same bit, 1u, so the result shows that something changed but not
        /// which field. For example, if only IsJumping differs the result is 1, and if everything
        /// matches it is 0.
        /// </summary>
        public uint CalculateChangeMask(in global::Unity.NetCode.InputBufferData<global::ClientPlayerInput> snapshot, in global::Unity.NetCode.InputBufferData<global::ClientPlayerInput> baseline)
        {
            uint changeMask = (snapshot.InternalInput.ClientInput.x != baseline.InternalInput.ClientInput.x) ? 1u : 0;
            changeMask |= (snapshot.InternalInput.ClientInput.y != baseline.InternalInput.ClientInput.y) ? 1u : 0;
            changeMask |= (snapshot.InternalInput.IsJumping != baseline.InternalInput.IsJumping) ? 1u : 0;
            changeMask |= (snapshot.InternalInput.IsUsingAbility != baseline.InternalInput.IsUsingAbility) ? 1u : 0;
            changeMask |= (snapshot.InternalInput.LastUsedAbilityAt != baseline.InternalInput.LastUsedAbilityAt) ? 1u : 0;
            changeMask |= (snapshot.InternalInput.LastAttackedAt != baseline.InternalInput.LastAttackedAt) ? 1u : 0;
            changeMask |= (snapshot.InternalInput.IsAttacking != baseline.InternalInput.IsAttacking) ? 1u : 0;
            changeMask |= (snapshot.InternalInput.ClientPlayerRotationEuler.x != baseline.InternalInput.ClientPlayerRotationEuler.x) ? 1u : 0;
            changeMask |= (snapshot.InternalInput.ClientPlayerRotationEuler.y != baseline.InternalInput.ClientPlayerRotationEuler.y) ? 1u : 0;
            changeMask |= (snapshot.InternalInput.ClientPlayerRotationEuler.z != baseline.InternalInput.ClientPlayerRotationEuler.z) ? 1u : 0;
            // The four quaternion components are compared together as one condition. A change in
            // any one of them sets the same single bit.
            changeMask |= (snapshot.InternalInput.ClientCameraRotation.value.x != baseline.InternalInput.ClientCameraRotation.value.x || snapshot.InternalInput.ClientCameraRotation.value.y != baseline.InternalInput.ClientCameraRotation.value.y || snapshot.InternalInput.ClientCameraRotation.value.z != baseline.InternalInput.ClientCameraRotation.value.z || snapshot.InternalInput.ClientCameraRotation.value.w != baseline.InternalInput.ClientCameraRotation.value.w) ? 1u : 0;
            changeMask |= (snapshot.InternalInput.ClientCameraRotationEuler.x != baseline.InternalInput.ClientCameraRotationEuler.x) ? 1u : 0;
            changeMask |= (snapshot.InternalInput.ClientCameraRotationEuler.y != baseline.InternalInput.ClientCameraRotationEuler.y) ? 1u : 0;
            changeMask |= (snapshot.InternalInput.ClientCameraRotationEuler.z != baseline.InternalInput.ClientCameraRotationEuler.z) ? 1u : 0;
            // Because the comparisons use float and double !=, a NaN field always counts as
            // changed, and 0 and -0 count as equal.
            return changeMask;
        }

        /// <summary>
        /// The name returned is that of the inner ClientPlayerInput type, not the InputBufferData
        /// wrapper, and it fits in a 64-byte fixed string.
        /// </summary>
        public FixedString64Bytes ToFixedString()
        {
            return (FixedString64Bytes)"ClientPlayerInput";
        }

        /// <summary>
        /// Explicit ICommandDataSerializer members that forward unchanged to the public overloads
        /// above. Their argument order therefore has to keep matching those overloads.
        /// </summary>
        void ICommandDataSerializer<Unity.NetCode.InputBufferData<ClientPlayerInput>>.Serialize(ref DataStreamWriter writer, in RpcSerializerState state, in Unity.NetCode.InputBufferData<ClientPlayerInput> data)
        {
            Serialize(ref writer, state, data);
        }

        void ICommandDataSerializer<Unity.NetCode.InputBufferData<ClientPlayerInput>>.Deserialize(ref DataStreamReader reader, in RpcDeserializerState state, ref Unity.NetCode.InputBufferData<ClientPlayerInput> data)
        {
            Deserialize(ref reader, state, ref data);
        }

        void ICommandDataSerializer<Unity.NetCode.InputBufferData<ClientPlayerInput>>.Serialize(ref DataStreamWriter writer, in RpcSerializerState state,
            in Unity.NetCode.InputBufferData<ClientPlayerInput> data, in Unity.NetCode.InputBufferData<ClientPlayerInput> baseline, StreamCompressionModel compressionModel)
        {
            Serialize(ref writer, state, data, baseline, compressionModel);
        }

        void ICommandDataSerializer<Unity.NetCode.InputBufferData<ClientPlayerInput>>.Deserialize(ref DataStreamReader reader, in RpcDeserializerState state,
            ref Unity.NetCode.InputBufferData<ClientPlayerInput> data, in Unity.NetCode.InputBufferData<ClientPlayerInput> baseline, StreamCompressionModel compressionModel)
        {
            Deserialize(ref reader, state, ref data, baseline, compressionModel);
        }

        uint ICommandDataSerializer<Unity.NetCode.InputBufferData<ClientPlayerInput>>.CalculateChangeMask(in Unity.NetCode.InputBufferData<ClientPlayerInput> snapshot, in Unity.NetCode.InputBufferData<ClientPlayerInput> baseline)
        {
            return CalculateChangeMask(snapshot, baseline);
        }
	}
}
