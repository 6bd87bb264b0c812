/*
 * Converts an InputBufferData<ClientPlayerInput> component to and from a flat Snapshot struct, and
 * writes or reads that snapshot as packed deltas against a baseline, with one change-mask bit per
 * source field. On the sending side, CopyToSnapshotGenerated fills a Snapshot.
 * CalculateChangeMaskGenerated or SerializeCombinedGenerated then records which fields differ from
 * the baseline, and SerializeGenerated writes only those fields. On the receiving side,
 * DeserializeGenerated rebuilds the Snapshot from the mask and the stream, and
 * CopyFromSnapshotGenerated turns it back into the component. GetState builds one static
 * GhostComponentSerializer.State and, through SetupFunctionPointers, wires the AOT_ entry points
 * into it; those entry points pass batches to BufferSerializationHelper with a fresh instance of
 * this struct.
 */
using System;
using System.Runtime.CompilerServices;
using Unity.NetCode;
using Unity.Burst;
using Unity.Collections;
using Unity.Collections.LowLevel.Unsafe;
using Unity.Transforms;
using Unity.Mathematics;
using Unity.Entities;
using Unity.NetCode.LowLevel.Unsafe;

namespace Assembly_CSharp_Generated
{
    [BurstCompile]
    public partial struct Assembly_CSharp_Generated_ClientPlayerInputClientPlayerInputInputBufferDataGhostComponentSerializer : IGhostSerializer
    {
        /// <summary>
        /// Flat copy of the component: vectors and the quaternion are split into separate float
        /// members, each bool becomes a uint holding 1 or 0, and the tick is kept as its raw
        /// SerializedData. The bit numbering used by the mask methods follows the order of the
        /// groups here, from ClientInput at bit 0 to Tick at bit 9.
        /// </summary>
        public struct Snapshot
        {
            // FIELD: Unity.NetCode.InputBufferData<ClientPlayerInput> InternalInput.ClientInput
            public float InternalInput_ClientInput_x;
            public float InternalInput_ClientInput_y;
            // FIELD: Unity.NetCode.InputBufferData<ClientPlayerInput> InternalInput.IsJumping
            public uint InternalInput_IsJumping;
            // FIELD: Unity.NetCode.InputBufferData<ClientPlayerInput> InternalInput.IsUsingAbility
            public uint InternalInput_IsUsingAbility;
            // FIELD: Unity.NetCode.InputBufferData<ClientPlayerInput> InternalInput.LastUsedAbilityAt
            public double InternalInput_LastUsedAbilityAt;
            // FIELD: Unity.NetCode.InputBufferData<ClientPlayerInput> InternalInput.LastAttackedAt
            public double InternalInput_LastAttackedAt;
            // FIELD: Unity.NetCode.InputBufferData<ClientPlayerInput> InternalInput.IsAttacking
            public uint InternalInput_IsAttacking;
            // FIELD: Unity.NetCode.InputBufferData<ClientPlayerInput> InternalInput.ClientPlayerRotationEuler
            public float InternalInput_ClientPlayerRotationEuler_x;
            public float InternalInput_ClientPlayerRotationEuler_y;
            public float InternalInput_ClientPlayerRotationEuler_z;
            // FIELD: Unity.NetCode.InputBufferData<ClientPlayerInput> InternalInput.ClientCameraRotation
            public float InternalInput_ClientCameraRotationX;
            /// <summary>
            /// The quaternion is stored as four floats in x, y, z, w order, which is the same order
            /// the quaternion constructor in CopyFromSnapshotGenerated takes them back.
            /// </summary>
            public float InternalInput_ClientCameraRotationY;
            public float InternalInput_ClientCameraRotationZ;
            public float InternalInput_ClientCameraRotationW;
            // FIELD: Unity.NetCode.InputBufferData<ClientPlayerInput> InternalInput.ClientCameraRotationEuler
            public float InternalInput_ClientCameraRotationEuler_x;
            public float InternalInput_ClientCameraRotationEuler_y;
            public float InternalInput_ClientCameraRotationEuler_z;
            // FIELD: Unity.NetCode.InputBufferData<ClientPlayerInput> Tick
            public uint Tick;
        }
        /// <summary>
        /// Ten bits, numbered 0 to 9, one per source field. ClientInput's two floats share bit 0,
        /// and each float3 or quaternion shares a single bit across its members. A new field needs
        /// a new bit here and a matching test in CalculateChangeMaskGenerated, SerializeGenerated,
        /// SerializeCombinedGenerated and DeserializeGenerated.
        /// </summary>
        const int ChangeMaskBits = 10;
        /// <summary>
        /// Stays false until SetupFunctionPointers succeeds. As a result, GetState rebuilds s_State
        /// on each call made from a world whose flags fail that check.
        /// </summary>
        static bool s_StateInitialized = false;
        /// <summary>
        /// Cached state returned by GetState. Because it is static, after the first successful
        /// setup one copy serves every later caller, whatever SystemState they pass.
        /// </summary>
        static GhostComponentSerializer.State s_State;
        public int ChangeMaskSizeInBits => ChangeMaskBits;
        public bool HasGhostFields => true;
        /// <summary>
        /// Every member is 4 bytes except the two 8-byte doubles. With this member order the
        /// doubles land on 8-byte offsets (16 and 24), so the sequential layout adds no padding and
        /// the size comes to 80 bytes, the same value GetState puts in SnapshotSize.
        /// </summary>
        public int SizeInSnapshot => UnsafeUtility.SizeOf<Snapshot>();
        /// <summary>
        /// Reinterprets the raw snapshot and component pointers as Snapshot and
        /// InputBufferData&lt;ClientPlayerInput&gt; through TypeCast, then forwards to
        /// CopyToSnapshotGenerated. The pointers must address memory of exactly those types, since
        /// no size or type is checked on this path.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void CopyToSnapshot(in GhostSerializerState serializerState, [NoAlias] IntPtr snapshot, [NoAlias, ReadOnly] IntPtr component)
        {
            CopyToSnapshotGenerated(in serializerState, ref GhostComponentSerializer.TypeCast<Snapshot>(snapshot), in GhostComponentSerializer.TypeCast<InputBufferData<ClientPlayerInput>>(component));
        }
        /// <summary>
        /// Copies each component field into the snapshot without quantization: floats and doubles
        /// verbatim, bools as 1 or 0, the quaternion through its value float4, and the tick as its
        /// SerializedData uint. serializerState is not read. For example, IsJumping true and
        /// ClientInput (0.5, -1) give InternalInput_IsJumping 1, ClientInput_x 0.5 and
        /// ClientInput_y -1.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        void CopyToSnapshotGenerated(in GhostSerializerState serializerState, ref Snapshot snapshot, in InputBufferData<ClientPlayerInput> component)
        {
            // FIELD Unity.NetCode.InputBufferData<ClientPlayerInput> InternalInput
            // FIELD float2 ClientInput
            snapshot.InternalInput_ClientInput_x = (float)(component.InternalInput.ClientInput.x);
            snapshot.InternalInput_ClientInput_y = (float)(component.InternalInput.ClientInput.y);
            // FIELD bool IsJumping
            snapshot.InternalInput_IsJumping = (uint)((component.InternalInput.IsJumping) ? 1 : 0);
            // FIELD bool IsUsingAbility
            snapshot.InternalInput_IsUsingAbility = (uint)((component.InternalInput.IsUsingAbility) ? 1 : 0);
            // FIELD double LastUsedAbilityAt
            snapshot.InternalInput_LastUsedAbilityAt = (double)(component.InternalInput.LastUsedAbilityAt);
            // FIELD double LastAttackedAt
            snapshot.InternalInput_LastAttackedAt = (double)(component.InternalInput.LastAttackedAt);
            // FIELD bool IsAttacking
            snapshot.InternalInput_IsAttacking = (uint)((component.InternalInput.IsAttacking) ? 1 : 0);
            // FIELD float3 ClientPlayerRotationEuler
            snapshot.InternalInput_ClientPlayerRotationEuler_x = (float)(component.InternalInput.ClientPlayerRotationEuler.x);
            snapshot.InternalInput_ClientPlayerRotationEuler_y = (float)(component.InternalInput.ClientPlayerRotationEuler.y);
            snapshot.InternalInput_ClientPlayerRotationEuler_z = (float)(component.InternalInput.ClientPlayerRotationEuler.z);
            // FIELD quaternion ClientCameraRotation
            snapshot.InternalInput_ClientCameraRotationX = (float)(component.InternalInput.ClientCameraRotation.value.x);
            snapshot.InternalInput_ClientCameraRotationY = (float)(component.InternalInput.ClientCameraRotation.value.y);
            snapshot.InternalInput_ClientCameraRotationZ = (float)(component.InternalInput.ClientCameraRotation.value.z);
            snapshot.InternalInput_ClientCameraRotationW = (float)(component.InternalInput.ClientCameraRotation.value.w);
            // FIELD float3 ClientCameraRotationEuler
            snapshot.InternalInput_ClientCameraRotationEuler_x = (float)(component.InternalInput.ClientCameraRotationEuler.x);
            snapshot.InternalInput_ClientCameraRotationEuler_y = (float)(component.InternalInput.ClientCameraRotationEuler.y);
            snapshot.InternalInput_ClientCameraRotationEuler_z = (float)(component.InternalInput.ClientCameraRotationEuler.z);
            // FIELD Unity.NetCode.NetworkTick Tick
            // FIELD uint SerializedData
            snapshot.Tick = (uint)(component.Tick.SerializedData);
        }

        /// <summary>
        /// Rebuilds the component from snapshotBefore alone. The two interpolation factors and
        /// snapshotAfter are not read, so each field takes the earlier snapshot's value as it
        /// stands. Any nonzero uint reads back as true, so the 1 stored by CopyToSnapshotGenerated
        /// round-trips to true and 0 to false.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        static void CopyFromSnapshotGenerated(in GhostDeserializerState deserializerState, ref InputBufferData<ClientPlayerInput> component, float snapshotInterpolationFactor, float snapshotInterpolationFactorRaw, in Snapshot snapshotBefore, in Snapshot snapshotAfter)
        {
            // FIELD Unity.NetCode.InputBufferData<ClientPlayerInput> InternalInput
            // FIELD float2 ClientInput
            component.InternalInput.ClientInput = new float2((float)(snapshotBefore.InternalInput_ClientInput_x), (float)(snapshotBefore.InternalInput_ClientInput_y));
            // FIELD bool IsJumping
            component.InternalInput.IsJumping = (bool)((snapshotBefore.InternalInput_IsJumping != 0));
            // FIELD bool IsUsingAbility
            component.InternalInput.IsUsingAbility = (bool)((snapshotBefore.InternalInput_IsUsingAbility != 0));
            // FIELD double LastUsedAbilityAt
            component.InternalInput.LastUsedAbilityAt = (double)(snapshotBefore.InternalInput_LastUsedAbilityAt);
            // FIELD double LastAttackedAt
            component.InternalInput.LastAttackedAt = (double)(snapshotBefore.InternalInput_LastAttackedAt);
            // FIELD bool IsAttacking
            component.InternalInput.IsAttacking = (bool)((snapshotBefore.InternalInput_IsAttacking != 0));
            // FIELD float3 ClientPlayerRotationEuler
            component.InternalInput.ClientPlayerRotationEuler = new float3((float)(snapshotBefore.InternalInput_ClientPlayerRotationEuler_x), (float)(snapshotBefore.InternalInput_ClientPlayerRotationEuler_y), (float)(snapshotBefore.InternalInput_ClientPlayerRotationEuler_z));
            // FIELD quaternion ClientCameraRotation
            component.InternalInput.ClientCameraRotation = new quaternion((float)(snapshotBefore.InternalInput_ClientCameraRotationX), (float)(snapshotBefore.InternalInput_ClientCameraRotationY), (float)(snapshotBefore.InternalInput_ClientCameraRotationZ), (float)(snapshotBefore.InternalInput_ClientCameraRotationW));
            // FIELD float3 ClientCameraRotationEuler
            component.InternalInput.ClientCameraRotationEuler = new float3((float)(snapshotBefore.InternalInput_ClientCameraRotationEuler_x), (float)(snapshotBefore.InternalInput_ClientCameraRotationEuler_y), (float)(snapshotBefore.InternalInput_ClientCameraRotationEuler_z));
            // FIELD Unity.NetCode.NetworkTick Tick
            // FIELD uint SerializedData
            component.Tick = new NetworkTick{SerializedData = (uint)(snapshotBefore.Tick)};
        }

        /// <summary>
        /// Overwrites the component with the backup for all ten fields this file serializes,
        /// including Tick. Vector members are copied one by one, while the quaternion and tick are
        /// copied as whole values; for these plain value fields both ways give the same result.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        static void RestoreFromBackupGenerated(ref InputBufferData<ClientPlayerInput> component, in InputBufferData<ClientPlayerInput> backup)
        {
            // FIELD Unity.NetCode.InputBufferData<ClientPlayerInput> InternalInput
            // FIELD float2 ClientInput
            component.InternalInput.ClientInput.x = backup.InternalInput.ClientInput.x;
            component.InternalInput.ClientInput.y = backup.InternalInput.ClientInput.y;
            // FIELD bool IsJumping
            component.InternalInput.IsJumping = backup.InternalInput.IsJumping;
            // FIELD bool IsUsingAbility
            component.InternalInput.IsUsingAbility = backup.InternalInput.IsUsingAbility;
            // FIELD double LastUsedAbilityAt
            component.InternalInput.LastUsedAbilityAt = backup.InternalInput.LastUsedAbilityAt;
            // FIELD double LastAttackedAt
            component.InternalInput.LastAttackedAt = backup.InternalInput.LastAttackedAt;
            // FIELD bool IsAttacking
            component.InternalInput.IsAttacking = backup.InternalInput.IsAttacking;
            // FIELD float3 ClientPlayerRotationEuler
            component.InternalInput.ClientPlayerRotationEuler.x = backup.InternalInput.ClientPlayerRotationEuler.x;
            component.InternalInput.ClientPlayerRotationEuler.y = backup.InternalInput.ClientPlayerRotationEuler.y;
            component.InternalInput.ClientPlayerRotationEuler.z = backup.InternalInput.ClientPlayerRotationEuler.z;
            // FIELD quaternion ClientCameraRotation
            component.InternalInput.ClientCameraRotation = backup.InternalInput.ClientCameraRotation;
            // FIELD float3 ClientCameraRotationEuler
            component.InternalInput.ClientCameraRotationEuler.x = backup.InternalInput.ClientCameraRotationEuler.x;
            component.InternalInput.ClientCameraRotationEuler.y = backup.InternalInput.ClientCameraRotationEuler.y;
            component.InternalInput.ClientCameraRotationEuler.z = backup.InternalInput.ClientCameraRotationEuler.z;
            // FIELD Unity.NetCode.NetworkTick Tick
            // FIELD uint SerializedData
            component.Tick = backup.Tick;
        }

        /// <summary>
        /// Only the four uint members (the three flags and Tick) go through the predictor; the
        /// float and double members are left untouched. Each value is cast to int, predicted from
        /// baseline1 and baseline2, and cast back. The casts are unchecked by default in C#, so a
        /// Tick of 3000000000 becomes -1294967296 as an int and the cast back restores the same
        /// bits.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        static void PredictDeltaGenerated(ref Snapshot snapshot, in Snapshot baseline1, in Snapshot baseline2, ref GhostDeltaPredictor predictor)
        {
            // FIELD Unity.NetCode.InputBufferData<ClientPlayerInput> InternalInput
            // FIELD uint IsJumping
            snapshot.InternalInput_IsJumping = (uint)predictor.PredictInt((int)snapshot.InternalInput_IsJumping, (int)baseline1.InternalInput_IsJumping, (int)baseline2.InternalInput_IsJumping);
            // FIELD uint IsUsingAbility
            snapshot.InternalInput_IsUsingAbility = (uint)predictor.PredictInt((int)snapshot.InternalInput_IsUsingAbility, (int)baseline1.InternalInput_IsUsingAbility, (int)baseline2.InternalInput_IsUsingAbility);
            // FIELD uint IsAttacking
            snapshot.InternalInput_IsAttacking = (uint)predictor.PredictInt((int)snapshot.InternalInput_IsAttacking, (int)baseline1.InternalInput_IsAttacking, (int)baseline2.InternalInput_IsAttacking);
            // FIELD Unity.NetCode.NetworkTick Tick
            // FIELD NetworkTick.SerializedData SerializedData
            snapshot.Tick = (uint)predictor.PredictInt((int) snapshot.Tick, (int) baseline1.Tick, (int) baseline2.Tick);
        }

        /// <summary>
        /// Compares each member with the baseline by exact equality, packs the results into a
        /// ten-bit mask and stores it at startOffset bits in changeMaskData. Exact comparison means
        /// a float that differs only in its last bit still sets its bit. A NaN member sets its bit
        /// on every call, because NaN never equals itself under == or !=.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        static void CalculateChangeMaskGenerated(in Snapshot snapshot, in Snapshot baseline, [NoAlias] IntPtr changeMaskData,int startOffset)
        {
            // Worked example: if only IsJumping and Tick differ, the mask is (1<<1)|(1<<9) = 2 +
            // 512 = 514. If only ClientInput_y differs, bit 0 alone is set and the mask is 1.
            uint changeMask = (snapshot.InternalInput_ClientInput_x == baseline.InternalInput_ClientInput_x ? 0u : 1u) |(snapshot.InternalInput_ClientInput_y == baseline.InternalInput_ClientInput_y ? 0u : 1u) | 
                ((snapshot.InternalInput_IsJumping != baseline.InternalInput_IsJumping) ? 1u<<1 : 0) | 
                ((snapshot.InternalInput_IsUsingAbility != baseline.InternalInput_IsUsingAbility) ? 1u<<2 : 0) | 
                ((snapshot.InternalInput_LastUsedAbilityAt != baseline.InternalInput_LastUsedAbilityAt) ? 1u<<3 : 0) | 
                ((snapshot.InternalInput_LastAttackedAt != baseline.InternalInput_LastAttackedAt) ? 1u<<4 : 0) | 
                ((snapshot.InternalInput_IsAttacking != baseline.InternalInput_IsAttacking) ? 1u<<5 : 0) | 
                ((snapshot.InternalInput_ClientPlayerRotationEuler_x != baseline.InternalInput_ClientPlayerRotationEuler_x || snapshot.InternalInput_ClientPlayerRotationEuler_y != baseline.InternalInput_ClientPlayerRotationEuler_y || snapshot.InternalInput_ClientPlayerRotationEuler_z != baseline.InternalInput_ClientPlayerRotationEuler_z) ? 1u<<6 : 0) | 
                ((snapshot.InternalInput_ClientCameraRotationX != baseline.InternalInput_ClientCameraRotationX || snapshot.InternalInput_ClientCameraRotationY != baseline.InternalInput_ClientCameraRotationY || snapshot.InternalInput_ClientCameraRotationZ != baseline.InternalInput_ClientCameraRotationZ || snapshot.InternalInput_ClientCameraRotationW != baseline.InternalInput_ClientCameraRotationW) ? 1u<<7 : 0) | 
                ((snapshot.InternalInput_ClientCameraRotationEuler_x != baseline.InternalInput_ClientCameraRotationEuler_x || snapshot.InternalInput_ClientCameraRotationEuler_y != baseline.InternalInput_ClientCameraRotationEuler_y || snapshot.InternalInput_ClientCameraRotationEuler_z != baseline.InternalInput_ClientCameraRotationEuler_z) ? 1u<<8 : 0) | 
                ((snapshot.Tick != baseline.Tick) ? 1u<<9 : 0);
            // Writes the low ChangeMaskBits bits of changeMask into the mask buffer.
            // SerializeGenerated and DeserializeGenerated read back the same width, so they must
            // be given the same startOffset for the bits to line up.
            GhostComponentSerializer.CopyToChangeMask(changeMaskData, changeMask, startOffset, ChangeMaskBits);
        }

        /// <summary>
        /// Writes only the members whose bit is set, each as a packed delta against the baseline
        /// member; members with a clear bit add nothing to the stream. The mask is not recomputed
        /// here, so it must already be in changeMaskData at startOffset, as
        /// CalculateChangeMaskGenerated leaves it.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        static void SerializeGenerated(in Snapshot snapshot, in Snapshot baseline, [NoAlias] IntPtr changeMaskData, int startOffset, ref DataStreamWriter writer, in StreamCompressionModel compressionModel)
        {
            // With the mask 514 from the example above, exactly two values are written: IsJumping
            // as a uint delta, then Tick as a uint delta.
            uint changeMask = GhostComponentSerializer.CopyFromChangeMask(changeMaskData, startOffset, ChangeMaskBits);
            // x and y are both tested against bit 0, so when only x changed, y is still written,
            // as a delta of zero against its unchanged baseline.
            if ((changeMask & (1 << 0)) != 0)
                writer.WritePackedFloatDelta(snapshot.InternalInput_ClientInput_x, baseline.InternalInput_ClientInput_x, compressionModel);
            if ((changeMask & (1 << 0)) != 0)
                writer.WritePackedFloatDelta(snapshot.InternalInput_ClientInput_y, baseline.InternalInput_ClientInput_y, compressionModel);
            // Bools travel as uint deltas of their 0 or 1 values, so a flip from 0 to 1 is a delta
            // of one.
            if ((changeMask & (1 << 1)) != 0)
                writer.WritePackedUIntDelta(snapshot.InternalInput_IsJumping, baseline.InternalInput_IsJumping, compressionModel);
            if ((changeMask & (1 << 2)) != 0)
                writer.WritePackedUIntDelta(snapshot.InternalInput_IsUsingAbility, baseline.InternalInput_IsUsingAbility, compressionModel);
            // The two timestamps are the only members written with the double writer.
            // DeserializeGenerated reads them with ReadPackedDoubleDelta at the same position in
            // the sequence.
            if ((changeMask & (1 << 3)) != 0)
                writer.WritePackedDoubleDelta(snapshot.InternalInput_LastUsedAbilityAt, baseline.InternalInput_LastUsedAbilityAt, compressionModel);
            if ((changeMask & (1 << 4)) != 0)
                writer.WritePackedDoubleDelta(snapshot.InternalInput_LastAttackedAt, baseline.InternalInput_LastAttackedAt, compressionModel);
            if ((changeMask & (1 << 5)) != 0)
                writer.WritePackedUIntDelta(snapshot.InternalInput_IsAttacking, baseline.InternalInput_IsAttacking, compressionModel);
            // The three Euler members share bit 6 and are written x, y, z, matching the read order
            // in DeserializeGenerated.
            if ((changeMask & (1 << 6)) != 0)
                writer.WritePackedFloatDelta(snapshot.InternalInput_ClientPlayerRotationEuler_x, baseline.InternalInput_ClientPlayerRotationEuler_x, compressionModel);
            if ((changeMask & (1 << 6)) != 0)
                writer.WritePackedFloatDelta(snapshot.InternalInput_ClientPlayerRotationEuler_y, baseline.InternalInput_ClientPlayerRotationEuler_y, compressionModel);
            if ((changeMask & (1 << 6)) != 0)
                writer.WritePackedFloatDelta(snapshot.InternalInput_ClientPlayerRotationEuler_z, baseline.InternalInput_ClientPlayerRotationEuler_z, compressionModel);
            // The quaternion's four floats share bit 7 and go out X, Y, Z, W. If any one of them
            // changed, all four are written.
            if ((changeMask & (1 << 7)) != 0)
                writer.WritePackedFloatDelta(snapshot.InternalInput_ClientCameraRotationX, baseline.InternalInput_ClientCameraRotationX, compressionModel);
            if ((changeMask & (1 << 7)) != 0)
                writer.WritePackedFloatDelta(snapshot.InternalInput_ClientCameraRotationY, baseline.InternalInput_ClientCameraRotationY, compressionModel);
            if ((changeMask & (1 << 7)) != 0)
                writer.WritePackedFloatDelta(snapshot.InternalInput_ClientCameraRotationZ, baseline.InternalInput_ClientCameraRotationZ, compressionModel);
            if ((changeMask & (1 << 7)) != 0)
                writer.WritePackedFloatDelta(snapshot.InternalInput_ClientCameraRotationW, baseline.InternalInput_ClientCameraRotationW, compressionModel);
            // The camera Euler members share bit 8 and are written x, y, z.
            if ((changeMask & (1 << 8)) != 0)
                writer.WritePackedFloatDelta(snapshot.InternalInput_ClientCameraRotationEuler_x, baseline.InternalInput_ClientCameraRotationEuler_x, compressionModel);
            if ((changeMask & (1 << 8)) != 0)
                writer.WritePackedFloatDelta(snapshot.InternalInput_ClientCameraRotationEuler_y, baseline.InternalInput_ClientCameraRotationEuler_y, compressionModel);
            if ((changeMask & (1 << 8)) != 0)
                writer.WritePackedFloatDelta(snapshot.InternalInput_ClientCameraRotationEuler_z, baseline.InternalInput_ClientCameraRotationEuler_z, compressionModel);
            // Tick is written last and is read last in DeserializeGenerated. Any reordering has to
            // be made in both methods, or the reader takes bytes meant for another member.
            if ((changeMask & (1 << 9)) != 0)
                writer.WritePackedUIntDelta(snapshot.Tick, baseline.Tick, compressionModel);
        }

        /// <summary>
        /// Computes and applies the mask in one pass: each field's bit is ORed in just before that
        /// field is tested, and the finished mask is stored in changeMaskData at the end. Each bit
        /// is set only by its own field's comparison and the same writers are used in the same
        /// order. The stream therefore matches what CalculateChangeMaskGenerated followed by
        /// SerializeGenerated would produce for the same inputs.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        static void SerializeCombinedGenerated(in Snapshot snapshot, in Snapshot baseline, [NoAlias] IntPtr changeMaskData, int startOffset, ref DataStreamWriter writer, in StreamCompressionModel compressionModel)
        {
            // Bit 0 is set if either ClientInput member differs; the two results are ORed into the
            // same bit.
            uint changeMask = (snapshot.InternalInput_ClientInput_x == baseline.InternalInput_ClientInput_x ? 0u : 1u) |
                    (snapshot.InternalInput_ClientInput_y == baseline.InternalInput_ClientInput_y ? 0u : 1u);
            if ((changeMask & (1 << 0)) != 0)
                writer.WritePackedFloatDelta(snapshot.InternalInput_ClientInput_x, baseline.InternalInput_ClientInput_x, compressionModel);
            if ((changeMask & (1 << 0)) != 0)
                writer.WritePackedFloatDelta(snapshot.InternalInput_ClientInput_y, baseline.InternalInput_ClientInput_y, compressionModel);
            // This bit is set only by this comparison, so the test on the next line is true
            // exactly when IsJumping differs from the baseline.
            changeMask |= (snapshot.InternalInput_IsJumping != baseline.InternalInput_IsJumping) ? (1u<<1) : 0;
            if ((changeMask & (1 << 1)) != 0)
                writer.WritePackedUIntDelta(snapshot.InternalInput_IsJumping, baseline.InternalInput_IsJumping, compressionModel);
            changeMask |= (snapshot.InternalInput_IsUsingAbility != baseline.InternalInput_IsUsingAbility) ? (1u<<2) : 0;
            if ((changeMask & (1 << 2)) != 0)
                writer.WritePackedUIntDelta(snapshot.InternalInput_IsUsingAbility, baseline.InternalInput_IsUsingAbility, compressionModel);
            // The doubles follow the same pattern as the flags, using bits 3 and 4 in the same
            // positions that CalculateChangeMaskGenerated uses.
            changeMask |= (snapshot.InternalInput_LastUsedAbilityAt != baseline.InternalInput_LastUsedAbilityAt) ? (1u<<3) : 0;
            if ((changeMask & (1 << 3)) != 0)
                writer.WritePackedDoubleDelta(snapshot.InternalInput_LastUsedAbilityAt, baseline.InternalInput_LastUsedAbilityAt, compressionModel);
            changeMask |= (snapshot.InternalInput_LastAttackedAt != baseline.InternalInput_LastAttackedAt) ? (1u<<4) : 0;
            if ((changeMask & (1 << 4)) != 0)
                writer.WritePackedDoubleDelta(snapshot.InternalInput_LastAttackedAt, baseline.InternalInput_LastAttackedAt, compressionModel);
            changeMask |= (snapshot.InternalInput_IsAttacking != baseline.InternalInput_IsAttacking) ? (1u<<5) : 0;
            if ((changeMask & (1 << 5)) != 0)
                writer.WritePackedUIntDelta(snapshot.InternalInput_IsAttacking, baseline.InternalInput_IsAttacking, compressionModel);
            // Any difference in the three Euler members sets bit 6, and all three are then
            // written.
            changeMask |= (snapshot.InternalInput_ClientPlayerRotationEuler_x != baseline.InternalInput_ClientPlayerRotationEuler_x || snapshot.InternalInput_ClientPlayerRotationEuler_y != baseline.InternalInput_ClientPlayerRotationEuler_y || snapshot.InternalInput_ClientPlayerRotationEuler_z != baseline.InternalInput_ClientPlayerRotationEuler_z) ? (1u<<6) : 0;
            if ((changeMask & (1 << 6)) != 0)
                writer.WritePackedFloatDelta(snapshot.InternalInput_ClientPlayerRotationEuler_x, baseline.InternalInput_ClientPlayerRotationEuler_x, compressionModel);
            if ((changeMask & (1 << 6)) != 0)
                writer.WritePackedFloatDelta(snapshot.InternalInput_ClientPlayerRotationEuler_y, baseline.InternalInput_ClientPlayerRotationEuler_y, compressionModel);
            if ((changeMask & (1 << 6)) != 0)
                writer.WritePackedFloatDelta(snapshot.InternalInput_ClientPlayerRotationEuler_z, baseline.InternalInput_ClientPlayerRotationEuler_z, compressionModel);
            // Any difference in the four quaternion floats sets bit 7, and all four are then
            // written.
            changeMask |= (snapshot.InternalInput_ClientCameraRotationX != baseline.InternalInput_ClientCameraRotationX || snapshot.InternalInput_ClientCameraRotationY != baseline.InternalInput_ClientCameraRotationY || snapshot.InternalInput_ClientCameraRotationZ != baseline.InternalInput_ClientCameraRotationZ || snapshot.InternalInput_ClientCameraRotationW != baseline.InternalInput_ClientCameraRotationW) ? (1u<<7) : 0;
            if ((changeMask & (1 << 7)) != 0)
                writer.WritePackedFloatDelta(snapshot.InternalInput_ClientCameraRotationX, baseline.InternalInput_ClientCameraRotationX, compressionModel);
            if ((changeMask & (1 << 7)) != 0)
                writer.WritePackedFloatDelta(snapshot.InternalInput_ClientCameraRotationY, baseline.InternalInput_ClientCameraRotationY, compressionModel);
            if ((changeMask & (1 << 7)) != 0)
                writer.WritePackedFloatDelta(snapshot.InternalInput_ClientCameraRotationZ, baseline.InternalInput_ClientCameraRotationZ, compressionModel);
            if ((changeMask & (1 << 7)) != 0)
                writer.WritePackedFloatDelta(snapshot.InternalInput_ClientCameraRotationW, baseline.InternalInput_ClientCameraRotationW, compressionModel);
            // Any difference in the three camera Euler members sets bit 8, and all three are then
            // written.
            changeMask |= (snapshot.InternalInput_ClientCameraRotationEuler_x != baseline.InternalInput_ClientCameraRotationEuler_x || snapshot.InternalInput_ClientCameraRotationEuler_y != baseline.InternalInput_ClientCameraRotationEuler_y || snapshot.InternalInput_ClientCameraRotationEuler_z != baseline.InternalInput_ClientCameraRotationEuler_z) ? (1u<<8) : 0;
            if ((changeMask & (1 << 8)) != 0)
                writer.WritePackedFloatDelta(snapshot.InternalInput_ClientCameraRotationEuler_x, baseline.InternalInput_ClientCameraRotationEuler_x, compressionModel);
            if ((changeMask & (1 << 8)) != 0)
                writer.WritePackedFloatDelta(snapshot.InternalInput_ClientCameraRotationEuler_y, baseline.InternalInput_ClientCameraRotationEuler_y, compressionModel);
            if ((changeMask & (1 << 8)) != 0)
                writer.WritePackedFloatDelta(snapshot.InternalInput_ClientCameraRotationEuler_z, baseline.InternalInput_ClientCameraRotationEuler_z, compressionModel);
            // For example, if only Tick changed, the mask ends as 512 and the stream for this
            // component holds a single uint delta.
            changeMask |= (snapshot.Tick != baseline.Tick) ? (1u<<9) : 0;
            if ((changeMask & (1 << 9)) != 0)
                writer.WritePackedUIntDelta(snapshot.Tick, baseline.Tick, compressionModel);
            // The mask is stored only after every member has been written. This leaves the
            // receiver the same bits it needs to know which deltas follow in the stream.
            GhostComponentSerializer.CopyToChangeMask(changeMaskData, changeMask, startOffset, ChangeMaskBits);
        }

        /// <summary>
        /// Reverses the serialize methods. For each member it either reads a packed delta relative
        /// to the baseline member or, when the bit is clear, copies the baseline member. All
        /// eighteen members are assigned on one branch or the other, so no value left over from the
        /// snapshot memory survives.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        static void DeserializeGenerated(ref DataStreamReader reader, in StreamCompressionModel compressionModel, IntPtr changeMaskData, int startOffset,ref Snapshot snapshot, in Snapshot baseline)
        {
            // The mask must already be in changeMaskData at startOffset. With a mask of 0, nothing
            // is read from the stream and snapshot becomes a copy of baseline.
            uint changeMask = GhostComponentSerializer.CopyFromChangeMask(changeMaskData, startOffset, ChangeMaskBits);
            // Both ClientInput members depend on bit 0, matching the writers, which send x and y
            // together.
            if ((changeMask & (1 << 0)) != 0)
                snapshot.InternalInput_ClientInput_x = reader.ReadPackedFloatDelta(baseline.InternalInput_ClientInput_x, compressionModel);
            else
                snapshot.InternalInput_ClientInput_x = baseline.InternalInput_ClientInput_x;
            if ((changeMask & (1 << 0)) != 0)
                snapshot.InternalInput_ClientInput_y = reader.ReadPackedFloatDelta(baseline.InternalInput_ClientInput_y, compressionModel);
            else
                snapshot.InternalInput_ClientInput_y = baseline.InternalInput_ClientInput_y;
            // The flags come back as uints. CopyFromSnapshotGenerated later turns any nonzero
            // value into true.
            if ((changeMask & (1 << 1)) != 0)
                snapshot.InternalInput_IsJumping = reader.ReadPackedUIntDelta(baseline.InternalInput_IsJumping, compressionModel);
            else
                snapshot.InternalInput_IsJumping = baseline.InternalInput_IsJumping;
            if ((changeMask & (1 << 2)) != 0)
                snapshot.InternalInput_IsUsingAbility = reader.ReadPackedUIntDelta(baseline.InternalInput_IsUsingAbility, compressionModel);
            else
                snapshot.InternalInput_IsUsingAbility = baseline.InternalInput_IsUsingAbility;
            // Reads the timestamps with the double reader in the same slots where the serialize
            // methods wrote them.
            if ((changeMask & (1 << 3)) != 0)
                snapshot.InternalInput_LastUsedAbilityAt = reader.ReadPackedDoubleDelta(baseline.InternalInput_LastUsedAbilityAt, compressionModel);
            else
                snapshot.InternalInput_LastUsedAbilityAt = baseline.InternalInput_LastUsedAbilityAt;
            if ((changeMask & (1 << 4)) != 0)
                snapshot.InternalInput_LastAttackedAt = reader.ReadPackedDoubleDelta(baseline.InternalInput_LastAttackedAt, compressionModel);
            else
                snapshot.InternalInput_LastAttackedAt = baseline.InternalInput_LastAttackedAt;
            if ((changeMask & (1 << 5)) != 0)
                snapshot.InternalInput_IsAttacking = reader.ReadPackedUIntDelta(baseline.InternalInput_IsAttacking, compressionModel);
            else
                snapshot.InternalInput_IsAttacking = baseline.InternalInput_IsAttacking;
            // The three player Euler members are read x, y, z under bit 6.
            if ((changeMask & (1 << 6)) != 0)
                snapshot.InternalInput_ClientPlayerRotationEuler_x = reader.ReadPackedFloatDelta(baseline.InternalInput_ClientPlayerRotationEuler_x, compressionModel);
            else
                snapshot.InternalInput_ClientPlayerRotationEuler_x = baseline.InternalInput_ClientPlayerRotationEuler_x;
            if ((changeMask & (1 << 6)) != 0)
                snapshot.InternalInput_ClientPlayerRotationEuler_y = reader.ReadPackedFloatDelta(baseline.InternalInput_ClientPlayerRotationEuler_y, compressionModel);
            else
                snapshot.InternalInput_ClientPlayerRotationEuler_y = baseline.InternalInput_ClientPlayerRotationEuler_y;
            if ((changeMask & (1 << 6)) != 0)
                snapshot.InternalInput_ClientPlayerRotationEuler_z = reader.ReadPackedFloatDelta(baseline.InternalInput_ClientPlayerRotationEuler_z, compressionModel);
            else
                snapshot.InternalInput_ClientPlayerRotationEuler_z = baseline.InternalInput_ClientPlayerRotationEuler_z;
            // The quaternion members are read X, Y, Z, W under bit 7, the order in which they were
            // written.
            if ((changeMask & (1 << 7)) != 0)
                snapshot.InternalInput_ClientCameraRotationX = reader.ReadPackedFloatDelta(baseline.InternalInput_ClientCameraRotationX, compressionModel);
            else
                snapshot.InternalInput_ClientCameraRotationX = baseline.InternalInput_ClientCameraRotationX;
            if ((changeMask & (1 << 7)) != 0)
                snapshot.InternalInput_ClientCameraRotationY = reader.ReadPackedFloatDelta(baseline.InternalInput_ClientCameraRotationY, compressionModel);
            else
                snapshot.InternalInput_ClientCameraRotationY = baseline.InternalInput_ClientCameraRotationY;
            if ((changeMask & (1 << 7)) != 0)
                snapshot.InternalInput_ClientCameraRotationZ = reader.ReadPackedFloatDelta(baseline.InternalInput_ClientCameraRotationZ, compressionModel);
            else
                snapshot.InternalInput_ClientCameraRotationZ = baseline.InternalInput_ClientCameraRotationZ;
            if ((changeMask & (1 << 7)) != 0)
                snapshot.InternalInput_ClientCameraRotationW = reader.ReadPackedFloatDelta(baseline.InternalInput_ClientCameraRotationW, compressionModel);
            else
                snapshot.InternalInput_ClientCameraRotationW = baseline.InternalInput_ClientCameraRotationW;
            // The camera Euler members are read x, y, z under bit 8.
            if ((changeMask & (1 << 8)) != 0)
                snapshot.InternalInput_ClientCameraRotationEuler_x = reader.ReadPackedFloatDelta(baseline.InternalInput_ClientCameraRotationEuler_x, compressionModel);
            else
                snapshot.InternalInput_ClientCameraRotationEuler_x = baseline.InternalInput_ClientCameraRotationEuler_x;
            if ((changeMask & (1 << 8)) != 0)
                snapshot.InternalInput_ClientCameraRotationEuler_y = reader.ReadPackedFloatDelta(baseline.InternalInput_ClientCameraRotationEuler_y, compressionModel);
            else
                snapshot.InternalInput_ClientCameraRotationEuler_y = baseline.InternalInput_ClientCameraRotationEuler_y;
            if ((changeMask & (1 << 8)) != 0)
                snapshot.InternalInput_ClientCameraRotationEuler_z = reader.ReadPackedFloatDelta(baseline.InternalInput_ClientCameraRotationEuler_z, compressionModel);
            else
                snapshot.InternalInput_ClientCameraRotationEuler_z = baseline.InternalInput_ClientCameraRotationEuler_z;
            // Tick is read last, mirroring the writers. Reading it earlier would pull bytes
            // belonging to the camera Euler members.
            if ((changeMask & (1 << 9)) != 0)
                snapshot.Tick = reader.ReadPackedUIntDelta(baseline.Tick, compressionModel);
            else
                snapshot.Tick = baseline.Tick;
        }

        /// <summary>
        /// Get the configured <see cref="GhostComponentSerializer.State"/> instance associated with this ghost component.
        /// </summary>
        /// <param name="state">The SystemState of the calling system.</param>
        /// <returns>The configured <see cref="GhostComponentSerializer.State"/> instance.</returns>
        /// <remarks>
        /// The returned instance is cached once its function pointers have been set up.
        /// </remarks>
        internal static GhostComponentSerializer.State GetState(ref SystemState state)
        {
            // Builds the state only on the first call, or after a call whose setup failed. Once
            // s_StateInitialized is true, the cached s_State is returned and the state parameter
            // is not read again.
            if (!s_StateInitialized)
            {
                // Metadata for this component. The two hash constants and the prefab, send and
                // owner settings are literal values used as given. ComponentSize and SnapshotSize
                // come from the current struct layouts, so SnapshotSize equals SizeInSnapshot.
                s_State = new GhostComponentSerializer.State
                {
                    GhostFieldsHash = 4081819130859728674,
                    ComponentType = ComponentType.ReadWrite<InputBufferData<ClientPlayerInput>>(),
                    ComponentSize = UnsafeUtility.SizeOf<InputBufferData<ClientPlayerInput>>(),
                    SnapshotSize = UnsafeUtility.SizeOf<Snapshot>(),
                    ChangeMaskBits = ChangeMaskBits,
                    PrefabType = GhostPrefabType.All,
                    SendMask = GhostSendType.AllClients | GhostSendType.OnlyInterpolatedClients,
                    SendToOwner = SendToOwnerType.SendToNonOwner,
                    VariantHash = 352435482128504444,
                    SerializationStrategyIndex = -1,
                    SerializesEnabledBit = 0,
                };
                // When no fields are defined, calling `UnsafeUtility.SizeOf` can return 1, which is still erroneous due to language convention where `sizeof` is always greater than 0.
                if (s_State.ComponentType.IsZeroSized)
                    s_State.ComponentSize = 0;
                // A false result leaves s_StateInitialized false. s_State is still returned below,
                // but this method has not assigned its function pointers.
                s_StateInitialized = SetupFunctionPointers(ref s_State, ref state);
            }
            return s_State;
        }

        /// <summary>
        /// Sets up the function pointers required for serialization, based on the current world context and system handles.
        /// </summary>
        static bool SetupFunctionPointers(ref GhostComponentSerializer.State state, ref SystemState systemState)
        {
            // The world's flag bits are read as an int so they can be tested against the three
            // masks below.
            int worldFlags = (int)systemState.WorldUnmanaged.Flags;
            // Setup continues only if the flags contain every bit of at least one of the masks
            // 257, 513 or 1025. Otherwise no pointer is assigned and false is returned, and
            // GetState treats that as not yet initialized.
            if ((worldFlags & 257) != 257 && (worldFlags & 513) != 513 && (worldFlags & 1025) != 1025)
                return false;

            // Each of the seven assignments wraps one AOT_ method below, covering post-serialize,
            // serialize, both copy directions, restore, predict and deserialize.
            state.PostSerializeBuffer = new PortableFunctionPointer<GhostComponentSerializer.PostSerializeBufferDelegate>(AOT_PostSerializeBuffer);
            state.SerializeBuffer = new PortableFunctionPointer<GhostComponentSerializer.SerializeBufferDelegate>(AOT_SerializeBuffer);
            state.CopyFromSnapshot = new PortableFunctionPointer<GhostComponentSerializer.CopyToFromSnapshotDelegate>(AOT_CopyFromSnapshot);
            state.CopyToSnapshot = new PortableFunctionPointer<GhostComponentSerializer.CopyToFromSnapshotDelegate>(AOT_CopyToSnapshot);
            state.RestoreFromBackup = new PortableFunctionPointer<GhostComponentSerializer.RestoreFromBackupDelegate>(AOT_RestoreFromBackup);
            state.PredictDelta = new PortableFunctionPointer<GhostComponentSerializer.PredictDeltaDelegate>(AOT_PredictDelta);
            state.Deserialize = new PortableFunctionPointer<GhostComponentSerializer.DeserializeDelegate>(AOT_Deserialize);
            // Returning true is what lets GetState mark the cached state as initialized.
            return true;
        }

        /// <summary>
        /// Post-serialize step for a batch of count entries. Every argument is forwarded unchanged
        /// to BufferSerializationHelper.PostSerializeBuffers, with a fresh instance of this struct
        /// as the serializer type argument and value.
        /// </summary>
        [BurstCompile(DisableDirectCall = true)]
        [AOT.MonoPInvokeCallback(typeof(GhostComponentSerializer.PostSerializeDelegate))]
        static unsafe void AOT_PostSerializeBuffer(IntPtr snapshotData, int snapshotOffset, int snapshotStride, int maskOffsetInBits, int changeMaskBits, int count, IntPtr baselines, ref DataStreamWriter writer, ref StreamCompressionModel compressionModel, IntPtr entityStartBit, IntPtr snapshotDynamicDataPtr, IntPtr dynamicSizePerEntity, int dynamicSnapshotMaxOffset)
        {
            BufferSerializationHelper<InputBufferData<ClientPlayerInput>, Snapshot, Assembly_CSharp_Generated_ClientPlayerInputClientPlayerInputInputBufferDataGhostComponentSerializer>.PostSerializeBuffers(snapshotData, snapshotOffset, snapshotStride, maskOffsetInBits, changeMaskBits, count, baselines, ref writer, compressionModel, entityStartBit, snapshotDynamicDataPtr, dynamicSizePerEntity, dynamicSnapshotMaxOffset, new Assembly_CSharp_Generated_ClientPlayerInputClientPlayerInputInputBufferDataGhostComponentSerializer());
        }

        /// <summary>
        /// Serialize step for a batch. dynamicSnapshotDataOffset is passed by ref, so any change
        /// the helper makes to it is seen by the caller through this entry point.
        /// </summary>
        [BurstCompile(DisableDirectCall = true)]
        [AOT.MonoPInvokeCallback(typeof(GhostComponentSerializer.SerializeDelegate))]
        static unsafe void AOT_SerializeBuffer(IntPtr stateData, IntPtr snapshotData, int snapshotOffset, int snapshotStride, int maskOffsetInBits, int changeMaskBits, IntPtr componentData, IntPtr componentDataLen, int count, [NoAlias] IntPtr baselines, ref DataStreamWriter writer, ref StreamCompressionModel compressionModel, IntPtr entityStartBit, IntPtr snapshotDynamicDataPtr, ref int dynamicSnapshotDataOffset, IntPtr dynamicSizePerEntity, int dynamicSnapshotMaxOffset)
        {
            BufferSerializationHelper<InputBufferData<ClientPlayerInput>, Snapshot, Assembly_CSharp_Generated_ClientPlayerInputClientPlayerInputInputBufferDataGhostComponentSerializer>.SerializeBuffers(stateData, snapshotData, snapshotOffset, snapshotStride, maskOffsetInBits, changeMaskBits, componentData, componentDataLen, count, baselines, ref writer, compressionModel, entityStartBit, snapshotDynamicDataPtr, ref dynamicSnapshotDataOffset, dynamicSizePerEntity, dynamicSnapshotMaxOffset, new Assembly_CSharp_Generated_ClientPlayerInputClientPlayerInputInputBufferDataGhostComponentSerializer());
        }
        /// <summary>
        /// Component-to-snapshot copy for a batch. count and both strides are forwarded unchanged
        /// to BufferSerializationHelper.CopyBuffersToSnapshot.
        /// </summary>
        [BurstCompile(DisableDirectCall = true)]
        [AOT.MonoPInvokeCallback(typeof(GhostComponentSerializer.CopyToFromSnapshotDelegate))]
        static unsafe void AOT_CopyToSnapshot(IntPtr stateData, IntPtr snapshotData, int snapshotOffset, int snapshotStride, IntPtr componentData, int componentStride, int count)
        {
            BufferSerializationHelper<InputBufferData<ClientPlayerInput>, Snapshot, Assembly_CSharp_Generated_ClientPlayerInputClientPlayerInputInputBufferDataGhostComponentSerializer>.CopyBuffersToSnapshot(stateData, snapshotData, snapshotOffset, snapshotStride, componentData, componentStride, count, new Assembly_CSharp_Generated_ClientPlayerInputClientPlayerInputInputBufferDataGhostComponentSerializer());
        }

        /// <summary>
        /// Snapshot-to-component copy for a batch, forwarded to
        /// BufferSerializationHelper.CopyBuffersFromSnapshot with the same arguments.
        /// </summary>
        [BurstCompile(DisableDirectCall = true)]
        [AOT.MonoPInvokeCallback(typeof(GhostComponentSerializer.CopyToFromSnapshotDelegate))]
        static unsafe void AOT_CopyFromSnapshot(IntPtr stateData, IntPtr snapshotData, int snapshotOffset, int snapshotStride, IntPtr componentData, int componentStride, int count)
        {
            BufferSerializationHelper<InputBufferData<ClientPlayerInput>, Snapshot, Assembly_CSharp_Generated_ClientPlayerInputClientPlayerInputInputBufferDataGhostComponentSerializer>.CopyBuffersFromSnapshot(stateData, snapshotData, snapshotOffset, snapshotStride, componentData, componentStride, count, new Assembly_CSharp_Generated_ClientPlayerInputClientPlayerInputInputBufferDataGhostComponentSerializer());
        }

        /// <summary>
        /// The entry point is static for the function pointer, so it creates a default instance and
        /// forwards both raw pointers to the instance RestoreFromBackup.
        /// </summary>
        [BurstCompile(DisableDirectCall = true)]
        [AOT.MonoPInvokeCallback(typeof(GhostComponentSerializer.RestoreFromBackupDelegate))]
        static unsafe void AOT_RestoreFromBackup(IntPtr componentData, IntPtr backupData)
        {
            new Assembly_CSharp_Generated_ClientPlayerInputClientPlayerInputInputBufferDataGhostComponentSerializer().RestoreFromBackup(componentData, backupData);
        }
        /// <summary>
        /// Forwards the snapshot and both baselines, along with the predictor by ref, to the
        /// instance PredictDelta of a default instance.
        /// </summary>
        [BurstCompile(DisableDirectCall = true)]
        [AOT.MonoPInvokeCallback(typeof(GhostComponentSerializer.PredictDeltaDelegate))]
        static unsafe void AOT_PredictDelta(IntPtr snapshotData, IntPtr baseline1Data, IntPtr baseline2Data, ref GhostDeltaPredictor predictor)
        {
            new Assembly_CSharp_Generated_ClientPlayerInputClientPlayerInputInputBufferDataGhostComponentSerializer().PredictDelta(snapshotData, baseline1Data, baseline2Data, ref predictor);
        }
        /// <summary>
        /// Forwards to the instance Deserialize. The argument order changes here: reader, model,
        /// mask and offset come first, and snapshotData and baselineData move to the end.
        /// </summary>
        [BurstCompile(DisableDirectCall = true)]
        [AOT.MonoPInvokeCallback(typeof(GhostComponentSerializer.DeserializeDelegate))]
        static unsafe void AOT_Deserialize(IntPtr snapshotData, IntPtr baselineData, ref DataStreamReader reader, ref StreamCompressionModel compressionModel, IntPtr changeMaskData, int startOffset)
        {
            new Assembly_CSharp_Generated_ClientPlayerInputClientPlayerInputInputBufferDataGhostComponentSerializer().Deserialize(ref reader, compressionModel, changeMaskData, startOffset, snapshotData, baselineData);
        }
        /// <summary>
        /// The explicit IGhostSerializer implementations below each forward to the member of the
        /// same name on this struct that takes raw pointers, passing every argument through
        /// unchanged.
        /// </summary>
        void IGhostSerializer.CopyToSnapshot(in GhostSerializerState serializerState, IntPtr snapshot, IntPtr component)
        {
            CopyToSnapshot(in serializerState, snapshot, component);
        }
        /// <summary>
        /// Both interpolation factors and the two snapshot pointers are passed through here,
        /// whatever the copying code then reads.
        /// </summary>
        void IGhostSerializer.CopyFromSnapshot(in GhostDeserializerState serializerState, IntPtr component, float snapshotInterpolationFactor, float snapshotInterpolationFactorRaw, IntPtr snapshotBefore, IntPtr snapshotAfter)
        {
            CopyFromSnapshot(in serializerState, component, snapshotInterpolationFactor, snapshotInterpolationFactorRaw, snapshotBefore, snapshotAfter);
        }
        void IGhostSerializer.SerializeCombined(IntPtr snapshot, IntPtr baseline, IntPtr changeMaskData, int startOffset, ref DataStreamWriter writer, in StreamCompressionModel compressionModel)
        {
            SerializeCombined(snapshot, baseline, changeMaskData, startOffset, ref writer, compressionModel);
        }
        /// <summary>
        /// Passes three baselines and the predictor through unchanged for serialization against a
        /// predicted baseline.
        /// </summary>
        void IGhostSerializer.SerializeWithPredictedBaseline(IntPtr snapshot, IntPtr baseline0, IntPtr baseline1, IntPtr baseline2, ref GhostDeltaPredictor predictor, IntPtr changeMaskData, int startOffset, ref DataStreamWriter writer, in StreamCompressionModel compressionModel)
        {
            SerializeWithPredictedBaseline(snapshot, baseline0, baseline1, baseline2, ref predictor, changeMaskData, startOffset, ref writer, compressionModel);
        }
        void IGhostSerializer.Serialize(IntPtr snapshot, IntPtr baseline, IntPtr changeMaskData, int startOffset, ref DataStreamWriter writer, in StreamCompressionModel compressionModel)
        {
            Serialize(snapshot, baseline, changeMaskData, startOffset, ref writer, compressionModel);
        }
        /// <summary>
        /// The interface's changeMask parameter is passed on as the change-mask data pointer, with
        /// the same startOffset.
        /// </summary>
        void IGhostSerializer.Deserialize(ref DataStreamReader reader, in StreamCompressionModel compressionModel, IntPtr changeMask, int startOffset, IntPtr snapshot, IntPtr baseline)
        {
            Deserialize(ref reader, compressionModel, changeMask, startOffset, snapshot, baseline);
        }
    }
}
