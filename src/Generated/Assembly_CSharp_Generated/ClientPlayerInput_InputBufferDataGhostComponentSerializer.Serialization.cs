/*
 * Pointer-level entry points of the Netcode ghost serializer for
 * InputBufferData<ClientPlayerInput>: each method reinterprets its raw IntPtr arguments with
 * GhostComponentSerializer.TypeCast as references to the component or to its Snapshot struct, and
 * hands them to the matching ...Generated method, which does the work. Because TypeCast yields a
 * reference, not a copy, whatever the generated code writes lands in the memory the caller passed.
 * Snapshot pointers are read as Snapshot, while the component and backup pointers are read as the
 * component type itself.
 */
using System;
using System.Runtime.CompilerServices;
using Unity.NetCode;
using Unity.Burst;
using Unity.Collections;
using Unity.NetCode.LowLevel.Unsafe;

namespace Assembly_CSharp_Generated
{
    public partial struct Assembly_CSharp_Generated_ClientPlayerInputClientPlayerInputInputBufferDataGhostComponentSerializer
    {
        /// <summary>
        /// AggressiveInlining asks the JIT to fold these one-call forwarders into their callers.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void CopyFromSnapshot(in GhostDeserializerState deserializerState, [NoAlias] IntPtr component, float snapshotInterpolationFactor, float snapshotInterpolationFactorRaw, [NoAlias, ReadOnly] IntPtr snapshotBefore, [NoAlias, ReadOnly] IntPtr snapshotAfter)
        {
            // Fills the component from the snapshots before and after, passing both the
            // interpolation factor and its raw value through.
            CopyFromSnapshotGenerated(in deserializerState, ref GhostComponentSerializer.TypeCast<InputBufferData<ClientPlayerInput>>(component), snapshotInterpolationFactor, snapshotInterpolationFactorRaw, in GhostComponentSerializer.TypeCast<Snapshot>(snapshotBefore), in GhostComponentSerializer.TypeCast<Snapshot>(snapshotAfter));
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void RestoreFromBackup([NoAlias] IntPtr component, [NoAlias, ReadOnly] IntPtr backup)
        {
            // The backup is cast to the component type, not Snapshot, so it must hold a plain copy
            // of the component.
            RestoreFromBackupGenerated(ref GhostComponentSerializer.TypeCast<InputBufferData<ClientPlayerInput>>(component), in GhostComponentSerializer.TypeCast<InputBufferData<ClientPlayerInput>>(backup));
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PredictDelta([NoAlias] IntPtr snapshot, [NoAlias, ReadOnly] IntPtr baseline1, [NoAlias, ReadOnly] IntPtr baseline2, ref GhostDeltaPredictor predictor)
        {
            // Writes the prediction made from the two older baselines into the snapshot memory.
            PredictDeltaGenerated(ref GhostComponentSerializer.TypeCast<Snapshot>(snapshot), in GhostComponentSerializer.TypeCast<Snapshot>(baseline1), in GhostComponentSerializer.TypeCast<Snapshot>(baseline2), ref predictor);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void CalculateChangeMask([NoAlias, ReadOnly] IntPtr snapshot, [NoAlias, ReadOnly] IntPtr baseline, [NoAlias] IntPtr changeMaskData, int startOffset)
        {
            // Sets change bits in changeMaskData from startOffset onward, from snapshot and
            // baseline.
            CalculateChangeMaskGenerated(in GhostComponentSerializer.TypeCast<Snapshot>(snapshot), in GhostComponentSerializer.TypeCast<Snapshot>(baseline), changeMaskData, startOffset);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Serialize([NoAlias, ReadOnly] IntPtr snapshot, [NoAlias, ReadOnly] IntPtr baseline, [NoAlias] IntPtr changeMaskData, int startOffset, ref DataStreamWriter writer, in StreamCompressionModel compressionModel)
        {
            SerializeGenerated(in GhostComponentSerializer.TypeCast<Snapshot>(snapshot), in GhostComponentSerializer.TypeCast<Snapshot>(baseline), changeMaskData, startOffset, ref writer, in compressionModel);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SerializeCombined([NoAlias, ReadOnly] IntPtr snapshot, [NoAlias, ReadOnly] IntPtr baseline, [NoAlias] IntPtr changeMaskData, int startOffset, ref DataStreamWriter writer, in StreamCompressionModel compressionModel)
        {
            SerializeCombinedGenerated(in GhostComponentSerializer.TypeCast<Snapshot>(snapshot), in GhostComponentSerializer.TypeCast<Snapshot>(baseline), changeMaskData, startOffset, ref writer, in compressionModel);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SerializeWithPredictedBaseline([NoAlias, ReadOnly] IntPtr snapshot, [NoAlias, ReadOnly] IntPtr baseline0, [NoAlias, ReadOnly] IntPtr baseline1, [NoAlias, ReadOnly] IntPtr baseline2, ref GhostDeltaPredictor predictor, [NoAlias] IntPtr changeMaskData, int startOffset, ref DataStreamWriter writer, in StreamCompressionModel compressionModel)
        {
            // Copying baseline0 into a local keeps the read-only baseline memory unchanged while
            // the prediction overwrites the copy; the snapshot is then written against that
            // predicted baseline through the combined path.
            var predictedBaseline = GhostComponentSerializer.TypeCast<Snapshot>(baseline0);
            PredictDeltaGenerated(ref predictedBaseline, in GhostComponentSerializer.TypeCast<Snapshot>(baseline1), in GhostComponentSerializer.TypeCast<Snapshot>(baseline2), ref predictor);
            SerializeCombinedGenerated(in GhostComponentSerializer.TypeCast<Snapshot>(snapshot), in predictedBaseline, changeMaskData, startOffset, ref writer, in compressionModel);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Deserialize(ref DataStreamReader reader, in StreamCompressionModel compressionModel, [NoAlias] IntPtr changeMaskData, int startOffset, [NoAlias] IntPtr snapshot, [NoAlias, ReadOnly] IntPtr baseline)
        {
            // Reads the stream into the snapshot memory, using the baseline and the change bits at
            // startOffset.
            DeserializeGenerated(ref reader, in compressionModel, changeMaskData, startOffset, ref GhostComponentSerializer.TypeCast<Snapshot>(snapshot), in GhostComponentSerializer.TypeCast<Snapshot>(baseline));
        }
    }
}
