/*
 * Raw-pointer interface of the Netcode ghost serializer for PlayerSetupRequired: every method
 * casts its IntPtr arguments at byte offset 0 to a reference of PlayerSetupRequired or Snapshot
 * with GhostComponentSerializer.TypeCast, and forwards them to the ...Generated method of the same
 * name. The references alias the caller's memory, so what the generated code writes into
 * component, snapshot or changeMaskData is seen by the caller. NoAlias and ReadOnly tell Burst
 * which pointers do not overlap and which are only read.
 */
using System;
using System.Runtime.CompilerServices;
using Unity.Burst;
using Unity.Collections;
using Unity.NetCode;
using Unity.NetCode.LowLevel.Unsafe;

namespace Assembly_CSharp_Generated
{
    public partial struct Assembly_CSharp_Generated_PlayerSetupRequiredGhostComponentSerializer
    {
        /// <summary>
        /// Inlining is requested because each method is a single forwarding call.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void CopyFromSnapshot(in GhostDeserializerState deserializerState, [NoAlias]IntPtr component,
            float snapshotInterpolationFactor, float snapshotInterpolationFactorRaw, [NoAlias,ReadOnly]IntPtr snapshotBefore, [NoAlias,ReadOnly]IntPtr snapshotAfter)
        {
            // Writes the component from the before and after snapshots, given the interpolation
            // factor and its raw value.
            CopyFromSnapshotGenerated(deserializerState, ref GhostComponentSerializer.TypeCast<PlayerSetupRequired>(component, 0),
                snapshotInterpolationFactor, snapshotInterpolationFactorRaw, in GhostComponentSerializer.TypeCast<Snapshot>(snapshotBefore, 0), in GhostComponentSerializer.TypeCast<Snapshot>(snapshotAfter, 0));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void RestoreFromBackup([NoAlias]IntPtr component, [NoAlias,ReadOnly]IntPtr backup)
        {
            // Both pointers are cast to PlayerSetupRequired, so the backup memory holds the
            // component itself, not a snapshot.
            RestoreFromBackupGenerated(ref GhostComponentSerializer.TypeCast<PlayerSetupRequired>(component, 0), in GhostComponentSerializer.TypeCast<PlayerSetupRequired>(backup, 0));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PredictDelta([NoAlias]IntPtr snapshot, [NoAlias,ReadOnly]IntPtr baseline1, [NoAlias,ReadOnly]IntPtr baseline2,
            ref GhostDeltaPredictor predictor)
        {
            // The prediction from baseline1 and baseline2 is written straight into the snapshot
            // memory.
            PredictDeltaGenerated(ref GhostComponentSerializer.TypeCast<Snapshot>(snapshot, 0), in GhostComponentSerializer.TypeCast<Snapshot>(baseline1, 0), in GhostComponentSerializer.TypeCast<Snapshot>(baseline2, 0), ref predictor);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void CalculateChangeMask([NoAlias,ReadOnly]IntPtr snapshot, [NoAlias,ReadOnly]IntPtr baseline, [NoAlias]IntPtr changeMaskData, int startOffset)
        {
            // Change bits go into changeMaskData, starting at startOffset.
            CalculateChangeMaskGenerated(in GhostComponentSerializer.TypeCast<Snapshot>(snapshot, 0), in GhostComponentSerializer.TypeCast<Snapshot>(baseline, 0), changeMaskData, startOffset);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Serialize([NoAlias,ReadOnly]IntPtr snapshot, [NoAlias,ReadOnly]IntPtr baseline, [NoAlias]IntPtr changeMaskData, int startOffset,
            ref DataStreamWriter writer, in StreamCompressionModel compressionModel)
        {
            SerializeGenerated(in GhostComponentSerializer.TypeCast<Snapshot>(snapshot, 0), in GhostComponentSerializer.TypeCast<Snapshot>(baseline, 0), changeMaskData, startOffset, ref writer, compressionModel);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SerializeCombined([NoAlias,ReadOnly]IntPtr snapshot, [NoAlias,ReadOnly]IntPtr baseline, [NoAlias]IntPtr changeMaskData, int startOffset,
            ref DataStreamWriter writer, in StreamCompressionModel compressionModel)
        {
            // Takes the same arguments as Serialize and differs only in which generated method it
            // calls.
            SerializeCombinedGenerated(in GhostComponentSerializer.TypeCast<Snapshot>(snapshot, 0), in GhostComponentSerializer.TypeCast<Snapshot>(baseline, 0), changeMaskData, startOffset, ref writer, compressionModel);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SerializeWithPredictedBaseline([NoAlias,ReadOnly]IntPtr snapshot, [NoAlias,ReadOnly]IntPtr baseline0, [NoAlias,ReadOnly]IntPtr baseline1, [NoAlias,ReadOnly]IntPtr baseline2,
            ref GhostDeltaPredictor predictor, [NoAlias]IntPtr changeMaskData, int startOffset, ref DataStreamWriter writer, in StreamCompressionModel compressionModel)
        {
            // A local copy of baseline0 takes the prediction, so the read-only baseline0 memory is
            // left as it was; SerializeCombinedGenerated then encodes the snapshot against the
            // predicted values.
            var predictedBaseline = GhostComponentSerializer.TypeCast<Snapshot>(baseline0, 0);
            PredictDeltaGenerated(ref predictedBaseline, in GhostComponentSerializer.TypeCast<Snapshot>(baseline1, 0), in GhostComponentSerializer.TypeCast<Snapshot>(baseline2, 0), ref predictor);
            SerializeCombinedGenerated(in GhostComponentSerializer.TypeCast<Snapshot>(snapshot, 0), in predictedBaseline, changeMaskData, startOffset, ref writer, compressionModel);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Deserialize(ref DataStreamReader reader, in StreamCompressionModel compressionModel, [NoAlias]IntPtr changeMaskData, int startOffset,
            [NoAlias]IntPtr snapshot, [NoAlias,ReadOnly]IntPtr baseline)
        {
            // Decodes the stream into the snapshot memory against the baseline, reading change
            // bits from startOffset.
            DeserializeGenerated(ref reader, compressionModel, changeMaskData, startOffset, ref GhostComponentSerializer.TypeCast<Snapshot>(snapshot, 0), in GhostComponentSerializer.TypeCast<Snapshot>(baseline, 0));
        }
    }
}
