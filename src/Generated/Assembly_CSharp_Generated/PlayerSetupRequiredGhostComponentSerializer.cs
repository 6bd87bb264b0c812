/*
 * Replicates the PlayerSetupRequired component over Netcode for Entities ghosts. On the sending
 * side it copies the component into a flat Snapshot, compares that Snapshot with a baseline to
 * build a 6-bit change mask, and writes only the changed fields as packed deltas. On the receiving
 * side it rebuilds the Snapshot from the stream, taking any unchanged field from the baseline, and
 * copies it back into the component. GetState builds one static State and stores the
 * Burst-compiled AOT_ entry points in it as function pointers. Those entry points forward either
 * to ComponentSerializationHelper or to this struct's IGhostSerializer methods. Every method here
 * uses the same bit order, PlayerNumber at bit 0 through PlayerColor_a at bit 5.
 */
using System;
using System.Runtime.CompilerServices;
using Unity.Burst;
using Unity.Collections;
using Unity.Collections.LowLevel.Unsafe;
using Unity.Entities;
using Unity.NetCode;
using Unity.NetCode.LowLevel.Unsafe;

namespace Assembly_CSharp_Generated
{
    [global::Unity.Burst.BurstCompile]
    public partial struct Assembly_CSharp_Generated_PlayerSetupRequiredGhostComponentSerializer : global::Unity.NetCode.IGhostSerializer
    {
        /// <summary>
        /// Treats both raw pointers as typed references at offset 0, so each pointer must address
        /// the start of a Snapshot and of a PlayerSetupRequired respectively.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void CopyToSnapshot(in GhostSerializerState serializerState, [NoAlias]IntPtr snapshot,
            [NoAlias,ReadOnly]IntPtr component)
        {
            CopyToSnapshotGenerated(serializerState, ref GhostComponentSerializer.TypeCast<Snapshot>(snapshot, 0), in GhostComponentSerializer.TypeCast<PlayerSetupRequired>(component, 0));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private void CopyToSnapshotGenerated(in GhostSerializerState serializerState, ref Snapshot snapshot,
            in PlayerSetupRequired component)
        {
            // Both values are stored as plain ints, so PlayerAbility travels as its underlying
            // integer and can be delta-packed like PlayerNumber.
            snapshot.PlayerNumber = (int)component.PlayerNumber;
            snapshot.PlayerAbility = (int)component.PlayerAbility;
            // The color channels are copied as raw floats with no quantization, so the receiver
            // gets back exactly the float bits that were sent.
            snapshot.PlayerColor_r = component.PlayerColor.r;
            snapshot.PlayerColor_g = component.PlayerColor.g;
            snapshot.PlayerColor_b = component.PlayerColor.b;
            snapshot.PlayerColor_a = component.PlayerColor.a;
        }

        /// <summary>
        /// Only snapshotBefore is read; snapshotAfter and both interpolation factors are ignored,
        /// so the component jumps straight to the older snapshot's values instead of blending
        /// between the two.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void CopyFromSnapshotGenerated(in GhostDeserializerState deserializerState, ref PlayerSetupRequired component,
            float snapshotInterpolationFactor, float snapshotInterpolationFactorRaw, in Snapshot snapshotBefore, in Snapshot snapshotAfter)
        {
            component.PlayerNumber = (int)snapshotBefore.PlayerNumber;
            // The int is cast back to PlayerAbility without a range check, so an integer with no
            // named enum member still produces that raw enum value.
            component.PlayerAbility = (PlayerAbility)snapshotBefore.PlayerAbility;
            component.PlayerColor.r = snapshotBefore.PlayerColor_r;
            component.PlayerColor.g = snapshotBefore.PlayerColor_g;
            component.PlayerColor.b = snapshotBefore.PlayerColor_b;
            component.PlayerColor.a = snapshotBefore.PlayerColor_a;
        }

        /// <summary>
        /// Overwrites all six values of the live component with the backup copy, one field and one
        /// color channel at a time.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void RestoreFromBackupGenerated(ref PlayerSetupRequired component, in PlayerSetupRequired backup)
        {
            component.PlayerNumber = backup.PlayerNumber;
            component.PlayerAbility = backup.PlayerAbility;
            component.PlayerColor.r = backup.PlayerColor.r;
            component.PlayerColor.g = backup.PlayerColor.g;
            component.PlayerColor.b = backup.PlayerColor.b;
            component.PlayerColor.a = backup.PlayerColor.a;
        }

        /// <summary>
        /// Only the two int fields go through the delta predictor; the four color floats are left
        /// exactly as they are in the snapshot.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void PredictDeltaGenerated(ref Snapshot snapshot, in Snapshot baseline1, in Snapshot baseline2,
            ref GhostDeltaPredictor predictor)
        {
            snapshot.PlayerNumber = predictor.PredictInt(snapshot.PlayerNumber, baseline1.PlayerNumber, baseline2.PlayerNumber);
            snapshot.PlayerAbility = predictor.PredictInt(snapshot.PlayerAbility, baseline1.PlayerAbility, baseline2.PlayerAbility);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void CalculateChangeMaskGenerated(in Snapshot snapshot, in Snapshot baseline,
            [NoAlias]IntPtr changeMaskData, int startOffset)
        {
            // Each differing field sets its own bit. For example, if only PlayerColor_g changed,
            // the result is 1 << 3 = 8.
            uint changeMask = (uint)((snapshot.PlayerNumber != baseline.PlayerNumber) ? 1 : 0);
            changeMask |= (uint)(snapshot.PlayerAbility != baseline.PlayerAbility ? 1 << 1 : 0);
            // Float != is an exact comparison. -0 and +0 compare equal, so they count as
            // unchanged, while a NaN channel always counts as changed.
            changeMask |= (uint)(snapshot.PlayerColor_r != baseline.PlayerColor_r ? 1 << 2 : 0);
            changeMask |= (uint)(snapshot.PlayerColor_g != baseline.PlayerColor_g ? 1 << 3 : 0);
            changeMask |= (uint)(snapshot.PlayerColor_b != baseline.PlayerColor_b ? 1 << 4 : 0);
            changeMask |= (uint)(snapshot.PlayerColor_a != baseline.PlayerColor_a ? 1 << 5 : 0);
            // Stores the 6 bits at startOffset in the shared change-mask buffer, which
            // SerializeGenerated later reads back.
            GhostComponentSerializer.CopyToChangeMask(changeMaskData, changeMask, startOffset, ChangeMaskBits);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void SerializeGenerated(in Snapshot snapshot, in Snapshot baseline, [NoAlias]IntPtr changeMaskData, int startOffset,
            ref DataStreamWriter writer, in StreamCompressionModel compressionModel)
        {
            // Reads back the bits CalculateChangeMaskGenerated stored. A field whose bit is clear
            // writes nothing to the stream, so the reader must apply the same mask in the same
            // field order.
            var changeMask = GhostComponentSerializer.CopyFromChangeMask(changeMaskData, startOffset, ChangeMaskBits);
            if((changeMask & (1 << 0)) != 0)
                writer.WritePackedIntDelta(snapshot.PlayerNumber, baseline.PlayerNumber, compressionModel);
            if((changeMask & (1 << 1)) != 0)
                writer.WritePackedIntDelta(snapshot.PlayerAbility, baseline.PlayerAbility, compressionModel);
            // Each color channel is written as a packed float delta against the matching baseline
            // channel.
            if((changeMask & (1 << 2)) != 0)
                writer.WritePackedFloatDelta(snapshot.PlayerColor_r, baseline.PlayerColor_r, compressionModel);
            if((changeMask & (1 << 3)) != 0)
                writer.WritePackedFloatDelta(snapshot.PlayerColor_g, baseline.PlayerColor_g, compressionModel);
            if((changeMask & (1 << 4)) != 0)
                writer.WritePackedFloatDelta(snapshot.PlayerColor_b, baseline.PlayerColor_b, compressionModel);
            if((changeMask & (1 << 5)) != 0)
                writer.WritePackedFloatDelta(snapshot.PlayerColor_a, baseline.PlayerColor_a, compressionModel);
        }

        /// <summary>
        /// Computes the change mask and writes the changed fields in a single pass. The writes come
        /// in the same order and under the same conditions as in SerializeGenerated, so both
        /// methods produce the same bitstream for the same inputs.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void SerializeCombinedGenerated(in Snapshot snapshot, in Snapshot baseline, [NoAlias]IntPtr changeMaskData, int startOffset,
            ref DataStreamWriter writer, in StreamCompressionModel compressionModel)
        {
            // Each bit is tested right after it is set. Because earlier bits never affect later
            // tests, building the mask incrementally gives the same result as computing it all
            // first.
            uint changeMask = (uint)((snapshot.PlayerNumber != baseline.PlayerNumber) ? 1 : 0);
            if((changeMask & (1 << 0)) != 0)
                writer.WritePackedIntDelta(snapshot.PlayerNumber, baseline.PlayerNumber, compressionModel);
            changeMask |= (uint)(snapshot.PlayerAbility != baseline.PlayerAbility ? 1 << 1 : 0);
            if((changeMask & (1 << 1)) != 0)
                writer.WritePackedIntDelta(snapshot.PlayerAbility, baseline.PlayerAbility, compressionModel);
            changeMask |= (uint)(snapshot.PlayerColor_r != baseline.PlayerColor_r ? 1 << 2 : 0);
            if((changeMask & (1 << 2)) != 0)
                writer.WritePackedFloatDelta(snapshot.PlayerColor_r, baseline.PlayerColor_r, compressionModel);
            changeMask |= (uint)(snapshot.PlayerColor_g != baseline.PlayerColor_g ? 1 << 3 : 0);
            if((changeMask & (1 << 3)) != 0)
                writer.WritePackedFloatDelta(snapshot.PlayerColor_g, baseline.PlayerColor_g, compressionModel);
            changeMask |= (uint)(snapshot.PlayerColor_b != baseline.PlayerColor_b ? 1 << 4 : 0);
            if((changeMask & (1 << 4)) != 0)
                writer.WritePackedFloatDelta(snapshot.PlayerColor_b, baseline.PlayerColor_b, compressionModel);
            changeMask |= (uint)(snapshot.PlayerColor_a != baseline.PlayerColor_a ? 1 << 5 : 0);
            if((changeMask & (1 << 5)) != 0)
                writer.WritePackedFloatDelta(snapshot.PlayerColor_a, baseline.PlayerColor_a, compressionModel);
            // The mask is stored only after all writes, so the change-mask buffer still ends up
            // holding the same 6 bits that CalculateChangeMaskGenerated would produce.
            GhostComponentSerializer.CopyToChangeMask(changeMaskData, changeMask, startOffset, ChangeMaskBits);
        }

        /// <summary>
        /// Mirrors SerializeGenerated. Fields are read in bit order 0 to 5, and every clear bit
        /// copies the baseline value, so the output Snapshot is always fully populated.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void DeserializeGenerated(ref DataStreamReader reader, in StreamCompressionModel compressionModel,
            [NoAlias]IntPtr changeMaskData, int startOffset, ref Snapshot snapshot, in Snapshot baseline)
        {
            // This mask must be the one the sender used; otherwise the reader would take the wrong
            // number of packed values from the stream.
            var changeMask = GhostComponentSerializer.CopyFromChangeMask(changeMaskData, startOffset, ChangeMaskBits);
            if((changeMask & (1 << 0)) != 0)
                snapshot.PlayerNumber = reader.ReadPackedIntDelta(baseline.PlayerNumber, compressionModel);
            else
                snapshot.PlayerNumber = baseline.PlayerNumber;
            if((changeMask & (1 << 1)) != 0)
                snapshot.PlayerAbility = reader.ReadPackedIntDelta(baseline.PlayerAbility, compressionModel);
            else
                snapshot.PlayerAbility = baseline.PlayerAbility;
            if((changeMask & (1 << 2)) != 0)
                snapshot.PlayerColor_r = reader.ReadPackedFloatDelta(baseline.PlayerColor_r, compressionModel);
            else
                snapshot.PlayerColor_r = baseline.PlayerColor_r;
            if((changeMask & (1 << 3)) != 0)
                snapshot.PlayerColor_g = reader.ReadPackedFloatDelta(baseline.PlayerColor_g, compressionModel);
            else
                snapshot.PlayerColor_g = baseline.PlayerColor_g;
            if((changeMask & (1 << 4)) != 0)
                snapshot.PlayerColor_b = reader.ReadPackedFloatDelta(baseline.PlayerColor_b, compressionModel);
            else
                snapshot.PlayerColor_b = baseline.PlayerColor_b;
            if((changeMask & (1 << 5)) != 0)
                snapshot.PlayerColor_a = reader.ReadPackedFloatDelta(baseline.PlayerColor_a, compressionModel);
            else
                snapshot.PlayerColor_a = baseline.PlayerColor_a;
        }

        /// <summary>
        /// Holds the wire-side layout of the component: PlayerAbility as an int and PlayerColor
        /// split into four float channels. Its size is what SizeInSnapshot and the State's
        /// SnapshotSize report.
        /// </summary>
        public struct Snapshot
        {
            public int PlayerNumber;
            public int PlayerAbility;
            public float PlayerColor_r;
            public float PlayerColor_g;
            public float PlayerColor_b;
            public float PlayerColor_a;
        }

        /// <summary>
        /// One bit per Snapshot field, six in all. Adding a replicated field means raising this and
        /// giving the new field its own bit in every method above.
        /// </summary>
        private const int ChangeMaskBits = 6;

        /// <summary>
        /// Tells the ghost system how many change-mask bits to reserve for this component.
        /// </summary>
        public int ChangeMaskSizeInBits => ChangeMaskBits;

        public bool HasGhostFields => true;

        /// <summary>
        /// Computed from the Snapshot struct, so it follows any change to Snapshot's fields.
        /// </summary>
        public int SizeInSnapshot => UnsafeUtility.SizeOf<Snapshot>();

        /// <summary>
        /// Becomes true only when SetupFunctionPointers succeeds. In a world with none of the
        /// server or client flags, every GetState call rebuilds s_State.
        /// </summary>
        private static bool s_StateInitialized;

        /// <summary>
        /// A single State cached in a static field and returned by value from GetState.
        /// </summary>
        private static GhostComponentSerializer.State s_State;

        /// <summary>
        /// Builds the State lazily on first use and then returns the cached copy.
        /// </summary>
        internal static GhostComponentSerializer.State GetState(ref SystemState state)
        {
            if (!s_StateInitialized)
            {
                // Records the component and Snapshot sizes, the mask width and the send options of
                // AllClients, all owners and all prefab types. The two hash values are fixed
                // constants.
                s_State = new GhostComponentSerializer.State
                {
                    GhostFieldsHash = 5032326342240550756,
                    ComponentType = ComponentType.ReadWrite<PlayerSetupRequired>(),
                    ComponentSize = UnsafeUtility.SizeOf<PlayerSetupRequired>(),
                    SnapshotSize = UnsafeUtility.SizeOf<Snapshot>(),
                    ChangeMaskBits = ChangeMaskBits,
                    SendMask = GhostSendType.AllClients,
                    SendToOwner = SendToOwnerType.All,
                    PrefabType = GhostPrefabType.All,
                    VariantHash = 13653581848750377646,
                    SerializationStrategyIndex = -1,
                    SerializesEnabledBit = 0,
                };
                // For an empty struct, UnsafeUtility.SizeOf still reports at least one byte, so a
                // zero-sized component type is forced to a ComponentSize of 0 here.
                if (s_State.ComponentType.IsZeroSized)
                {
                    s_State.ComponentSize = 0;
                }
                // If the world has no server or client flag, this returns false and the State is
                // returned without its function pointers set.
                s_StateInitialized = SetupFunctionPointers(ref s_State, ref state);
            }
            return s_State;
        }

        /// <summary>
        /// Rejects any world that lacks all three of GameServer, GameClient and GameThinClient.
        /// Otherwise it fills all seven delegate slots and returns true.
        /// </summary>
        static bool SetupFunctionPointers(ref GhostComponentSerializer.State state, ref SystemState systemState)
        {
            // Each test masks a single flag, so a world with any one of the three flags passes.
            if ((systemState.WorldUnmanaged.Flags & WorldFlags.GameServer) != WorldFlags.GameServer &&
                (systemState.WorldUnmanaged.Flags & WorldFlags.GameClient) != WorldFlags.GameClient &&
                (systemState.WorldUnmanaged.Flags & WorldFlags.GameThinClient) != WorldFlags.GameThinClient)
                return false;
            // Each PortableFunctionPointer wraps one of the static AOT_ methods below, so the
            // ghost system can call into this serializer without a managed delegate per component.
            state.PostSerialize = new PortableFunctionPointer<GhostComponentSerializer.PostSerializeDelegate>(AOT_PostSerialize);
            state.Serialize = new PortableFunctionPointer<GhostComponentSerializer.SerializeDelegate>(AOT_Serialize);
            state.CopyFromSnapshot = new PortableFunctionPointer<GhostComponentSerializer.CopyToFromSnapshotDelegate>(AOT_CopyFromSnapshot);
            state.CopyToSnapshot = new PortableFunctionPointer<GhostComponentSerializer.CopyToFromSnapshotDelegate>(AOT_CopyToSnapshot);
            state.RestoreFromBackup = new PortableFunctionPointer<GhostComponentSerializer.RestoreFromBackupDelegate>(AOT_RestoreFromBackup);
            state.PredictDelta = new PortableFunctionPointer<GhostComponentSerializer.PredictDeltaDelegate>(AOT_PredictDelta);
            state.Deserialize = new PortableFunctionPointer<GhostComponentSerializer.DeserializeDelegate>(AOT_Deserialize);
            return true;
        }

        /// <summary>
        /// DisableDirectCall together with MonoPInvokeCallback lets the method be invoked through a
        /// function pointer, including from Burst code and AOT-compiled builds.
        /// </summary>
        [BurstCompile(DisableDirectCall = true)]
        [global::AOT.MonoPInvokeCallback(typeof(GhostComponentSerializer.PostSerializeDelegate))]
        private static void AOT_PostSerialize(IntPtr snapshotData, int snapshotOffset, int snapshotStride, int maskOffsetInBits, int count, IntPtr baselines, ref DataStreamWriter writer, ref StreamCompressionModel compressionModel, IntPtr entityStartBit)
        {
            // A default instance of this struct is passed so the generic helper can call its
            // per-component methods on batches of snapshots.
            ComponentSerializationHelper<PlayerSetupRequired, Snapshot, Assembly_CSharp_Generated_PlayerSetupRequiredGhostComponentSerializer>.PostSerializeComponents(default(Assembly_CSharp_Generated_PlayerSetupRequiredGhostComponentSerializer), snapshotData, snapshotOffset, snapshotStride, maskOffsetInBits, count, baselines, ref writer, ref compressionModel, entityStartBit);
        }

        [BurstCompile(DisableDirectCall = true)]
        [global::AOT.MonoPInvokeCallback(typeof(GhostComponentSerializer.SerializeDelegate))]
        private static void AOT_Serialize([NoAlias]IntPtr stateData, IntPtr snapshotData, int snapshotOffset, int snapshotStride, int maskOffsetInBits, IntPtr componentData, int count, IntPtr baselines, ref DataStreamWriter writer, ref StreamCompressionModel compressionModel, IntPtr entityStartBit)
        {
            // Hands the batch (count entries at snapshotStride spacing) to the generic helper,
            // which writes the serialized data into writer.
            ComponentSerializationHelper<PlayerSetupRequired, Snapshot, Assembly_CSharp_Generated_PlayerSetupRequiredGhostComponentSerializer>.SerializeComponents(default(Assembly_CSharp_Generated_PlayerSetupRequiredGhostComponentSerializer), stateData, snapshotData, snapshotOffset, snapshotStride, maskOffsetInBits, componentData, count, baselines, ref writer, compressionModel, entityStartBit);
        }

        [BurstCompile(DisableDirectCall = true)]
        [global::AOT.MonoPInvokeCallback(typeof(GhostComponentSerializer.CopyToFromSnapshotDelegate))]
        private static void AOT_CopyToSnapshot(IntPtr stateData, IntPtr snapshotData, int snapshotOffset, int snapshotStride, IntPtr componentData, int componentStride, int count)
        {
            // Unlike the serialize entry points, this helper takes the serializer instance as its
            // last argument rather than its first.
            ComponentSerializationHelper<PlayerSetupRequired, Snapshot, Assembly_CSharp_Generated_PlayerSetupRequiredGhostComponentSerializer>.CopyComponentsToSnapshot(stateData, snapshotData, snapshotOffset, snapshotStride, componentData, componentStride, count, default(Assembly_CSharp_Generated_PlayerSetupRequiredGhostComponentSerializer));
        }

        [BurstCompile(DisableDirectCall = true)]
        [global::AOT.MonoPInvokeCallback(typeof(GhostComponentSerializer.CopyToFromSnapshotDelegate))]
        private static void AOT_CopyFromSnapshot(IntPtr stateData, IntPtr snapshotData, int snapshotOffset, int snapshotStride, IntPtr componentData, int componentStride, int count)
        {
            ComponentSerializationHelper<PlayerSetupRequired, Snapshot, Assembly_CSharp_Generated_PlayerSetupRequiredGhostComponentSerializer>.CopyComponentsFromSnapshot(stateData, snapshotData, snapshotOffset, snapshotStride, componentData, componentStride, count, default(Assembly_CSharp_Generated_PlayerSetupRequiredGhostComponentSerializer));
        }

        [BurstCompile(DisableDirectCall = true)]
        [global::AOT.MonoPInvokeCallback(typeof(GhostComponentSerializer.RestoreFromBackupDelegate))]
        private static void AOT_RestoreFromBackup(IntPtr componentData, IntPtr backupData)
        {
            // A freshly constructed instance is enough here; the call goes straight to the
            // RestoreFromBackup method taking raw pointers.
            var serializer = new Assembly_CSharp_Generated_PlayerSetupRequiredGhostComponentSerializer();
            serializer.RestoreFromBackup(componentData, backupData);
        }

        [BurstCompile(DisableDirectCall = true)]
        [global::AOT.MonoPInvokeCallback(typeof(GhostComponentSerializer.PredictDeltaDelegate))]
        private static void AOT_PredictDelta(IntPtr snapshotData, IntPtr baseline1Data, IntPtr baseline2Data, ref GhostDeltaPredictor predictor)
        {
            // The prediction goes through the struct's PredictDelta method on raw pointers, with
            // the predictor passed by reference.
            var serializer = new Assembly_CSharp_Generated_PlayerSetupRequiredGhostComponentSerializer();
            serializer.PredictDelta(snapshotData, baseline1Data, baseline2Data, ref predictor);
        }

        [BurstCompile(DisableDirectCall = true)]
        [global::AOT.MonoPInvokeCallback(typeof(GhostComponentSerializer.DeserializeDelegate))]
        private static void AOT_Deserialize(IntPtr snapshotData, IntPtr baselineData, ref DataStreamReader reader, ref StreamCompressionModel compressionModel, IntPtr changeMaskData, int startOffset)
        {
            // The reader is passed by reference, so the stream position advances past exactly the
            // bytes this component consumes.
            var serializer = new Assembly_CSharp_Generated_PlayerSetupRequiredGhostComponentSerializer();
            serializer.Deserialize(ref reader, compressionModel, changeMaskData, startOffset, snapshotData, baselineData);
        }

        /// <summary>
        /// Each explicit IGhostSerializer implementation below only forwards to the struct's own
        /// method of the same name, so callers through the interface and callers on the struct
        /// reach the same code.
        /// </summary>
        void IGhostSerializer.CopyToSnapshot(in GhostSerializerState serializerState, IntPtr snapshot, IntPtr component)
        {
            CopyToSnapshot(serializerState, snapshot, component);
        }
        void IGhostSerializer.CopyFromSnapshot(in GhostDeserializerState serializerState, IntPtr component,
            float snapshotInterpolationFactor, float snapshotInterpolationFactorRaw, IntPtr snapshotBefore, IntPtr snapshotAfter)
        {
            CopyFromSnapshot(serializerState, component, snapshotInterpolationFactor, snapshotInterpolationFactorRaw, snapshotBefore, snapshotAfter);
        }
        void IGhostSerializer.SerializeCombined(IntPtr snapshot, IntPtr baseline,
            IntPtr changeMaskData, int startOffset, ref DataStreamWriter writer, in StreamCompressionModel compressionModel)
        {
            SerializeCombined(snapshot, baseline, changeMaskData, startOffset, ref writer, compressionModel);
        }
        /// <summary>
        /// Passes three baselines and the predictor through unchanged.
        /// </summary>
        void IGhostSerializer.SerializeWithPredictedBaseline(IntPtr snapshot, IntPtr baseline0, IntPtr baseline1, IntPtr baseline2, ref GhostDeltaPredictor predictor,
            IntPtr changeMaskData, int startOffset, ref DataStreamWriter writer, in StreamCompressionModel compressionModel)
        {
            SerializeWithPredictedBaseline(snapshot, baseline0, baseline1, baseline2, ref predictor, changeMaskData, startOffset, ref writer, compressionModel);
        }
        void IGhostSerializer.Serialize(IntPtr snapshot, IntPtr baseline,
            IntPtr changeMaskData, int startOffset, ref DataStreamWriter writer, in StreamCompressionModel compressionModel)
        {
            Serialize(snapshot, baseline, changeMaskData, startOffset, ref writer, compressionModel);
        }
        void IGhostSerializer.Deserialize(ref DataStreamReader reader, in StreamCompressionModel compressionModel, IntPtr changeMask, int startOffset,
            IntPtr snapshot, IntPtr baseline)
        {
            Deserialize(ref reader, compressionModel, changeMask, startOffset, snapshot, baseline);
        }
    }
}
