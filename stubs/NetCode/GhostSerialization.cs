// Stand-in for Unity's Netcode for Entities: ghost component serializers, their batch helpers and registration.
using System;
using System.Runtime.CompilerServices;
using Unity.Collections;
using Unity.Entities;
using Unity.NetCode.LowLevel.Unsafe;

namespace Unity.NetCode
{
    public struct GhostSerializerState { }
    public struct GhostDeserializerState { }

    public interface IGhostSerializer
    {
        int SizeInSnapshot { get; }
        int ChangeMaskSizeInBits { get; }
        void CopyToSnapshot(in GhostSerializerState serializerState, IntPtr snapshot, IntPtr component);
        void CopyFromSnapshot(in GhostDeserializerState serializerState, IntPtr component, float snapshotInterpolationFactor,
            float snapshotInterpolationFactorRaw, IntPtr snapshotBefore, IntPtr snapshotAfter);
        void CalculateChangeMask(IntPtr snapshot, IntPtr baseline, IntPtr changeMaskData, int startOffset);
        void Serialize(IntPtr snapshot, IntPtr baseline, IntPtr changeMaskData, int startOffset, ref DataStreamWriter writer,
            in StreamCompressionModel compressionModel);
        void SerializeCombined(IntPtr snapshot, IntPtr baseline, IntPtr changeMaskData, int startOffset, ref DataStreamWriter writer,
            in StreamCompressionModel compressionModel);
        void SerializeWithPredictedBaseline(IntPtr snapshot, IntPtr baseline0, IntPtr baseline1, IntPtr baseline2, ref GhostDeltaPredictor predictor,
            IntPtr changeMaskData, int startOffset, ref DataStreamWriter writer, in StreamCompressionModel compressionModel);
        void Deserialize(ref DataStreamReader reader, in StreamCompressionModel compressionModel, IntPtr changeMask, int startOffset,
            IntPtr snapshot, IntPtr baseline);
    }

    // Continues the last two baselines' trend when the one before agrees with it.
    public struct GhostDeltaPredictor
    {
        /// <summary>
        /// The stub ignores tick spacing and only extrapolates when both deltas are equal. For
        /// example, baselines 10, 7 and 4 give 13, while 10, 7 and 5 give 10. The library's
        /// predictor is built from the current tick and the three baseline ticks, and it scales the
        /// trend by their distances.
        /// </summary>
        public int PredictInt(int baseline0, int baseline1, int baseline2)
        {
            int delta = baseline0 - baseline1;
            return delta == baseline1 - baseline2 ? baseline0 + delta : baseline0;
        }
    }

    // Entity i's snapshot (at snapshotData + i * snapshotStride) starts with its change masks; the component's is at
    // snapshotOffset. baselines: a pointer per entity to its baseline snapshot. Stream: per entity the mask, the changed fields.
    public static unsafe class ComponentSerializationHelper<TComponent, TSnapshot, TSerializer> where TSerializer : struct, IGhostSerializer
    {
        public static void CopyComponentsToSnapshot(IntPtr stateData, IntPtr snapshotData, int snapshotOffset, int snapshotStride,
            IntPtr componentData, int componentStride, int count, TSerializer serializer)
        {
            for (int i = 0; i < count; i++)
                serializer.CopyToSnapshot(GhostComponentSerializer.TypeCast<GhostSerializerState>(stateData),
                    snapshotData + snapshotOffset + i * snapshotStride, componentData + i * componentStride);
        }

        public static void CopyComponentsFromSnapshot(IntPtr stateData, IntPtr snapshotData, int snapshotOffset, int snapshotStride,
            IntPtr componentData, int componentStride, int count, TSerializer serializer)
        {
            for (int i = 0; i < count; i++)
            {
                var snapshot = snapshotData + snapshotOffset + i * snapshotStride;
                // The stub passes the same snapshot as both before and after, with factors of 0,
                // so nothing is interpolated. The library takes the two snapshots and the
                // interpolation factor from the deserializer state.
                serializer.CopyFromSnapshot(GhostComponentSerializer.TypeCast<GhostDeserializerState>(stateData),
                    componentData + i * componentStride, 0f, 0f, snapshot, snapshot);
            }
        }

        public static void SerializeComponents(TSerializer serializer, IntPtr stateData, IntPtr snapshotData, int snapshotOffset, int snapshotStride,
            int maskOffsetInBits, IntPtr componentData, int count, IntPtr baselines, ref DataStreamWriter writer,
            StreamCompressionModel compressionModel, IntPtr entityStartBit)
        {
            CopyComponentsToSnapshot(stateData, snapshotData, snapshotOffset, snapshotStride, componentData, Unsafe.SizeOf<TComponent>(), count, serializer);
            PostSerializeComponents(serializer, snapshotData, snapshotOffset, snapshotStride, maskOffsetInBits, count, baselines, ref writer,
                ref compressionModel, entityStartBit);
        }

        public static void PostSerializeComponents(TSerializer serializer, IntPtr snapshotData, int snapshotOffset, int snapshotStride,
            int maskOffsetInBits, int count, IntPtr baselines, ref DataStreamWriter writer, ref StreamCompressionModel compressionModel, IntPtr entityStartBit)
        {
            // In this stub entityStartBit is not written. The change mask goes out as a packed
            // uint, and only one baseline is used. In the library, each entity's start bit and bit
            // count are recorded there, and SerializeWithPredictedBaseline can use three
            // baselines.
            for (int i = 0; i < count; i++)
            {
                IntPtr entity = snapshotData + i * snapshotStride, baseline = ((IntPtr*)baselines)[i] + snapshotOffset;
                serializer.CalculateChangeMask(entity + snapshotOffset, baseline, entity, maskOffsetInBits);
                writer.WritePackedUInt(GhostComponentSerializer.CopyFromChangeMask(entity, maskOffsetInBits, serializer.ChangeMaskSizeInBits), compressionModel);
                serializer.Serialize(entity + snapshotOffset, baseline, entity, maskOffsetInBits, ref writer, compressionModel);
            }
        }
    }

    // A buffer's slot in entity i's snapshot holds its length and where its elements' snapshots start in the dynamic
    // data. Buffers go whole: per entity the stream holds the length, then each element's mask and fields against zero.
    public static unsafe class BufferSerializationHelper<TComponent, TSnapshot, TSerializer> where TSerializer : struct, IGhostSerializer
    {
        public static void CopyBuffersToSnapshot(IntPtr stateData, IntPtr snapshotData, int snapshotOffset, int snapshotStride,
            IntPtr componentData, int componentStride, int count, TSerializer serializer) =>
            ComponentSerializationHelper<TComponent, TSnapshot, TSerializer>.CopyComponentsToSnapshot(stateData, snapshotData, snapshotOffset,
                snapshotStride, componentData, componentStride, count, serializer);

        public static void CopyBuffersFromSnapshot(IntPtr stateData, IntPtr snapshotData, int snapshotOffset, int snapshotStride,
            IntPtr componentData, int componentStride, int count, TSerializer serializer) =>
            ComponentSerializationHelper<TComponent, TSnapshot, TSerializer>.CopyComponentsFromSnapshot(stateData, snapshotData, snapshotOffset,
                snapshotStride, componentData, componentStride, count, serializer);

        // componentData holds a pointer to each entity's elements, componentDataLen each entity's length.
        public static void SerializeBuffers(IntPtr stateData, IntPtr snapshotData, int snapshotOffset, int snapshotStride, int maskOffsetInBits,
            int changeMaskBits, IntPtr componentData, IntPtr componentDataLen, int count, IntPtr baselines, ref DataStreamWriter writer,
            in StreamCompressionModel compressionModel, IntPtr entityStartBit, IntPtr snapshotDynamicDataPtr, ref int dynamicSnapshotDataOffset,
            IntPtr dynamicSizePerEntity, int dynamicSnapshotMaxOffset, TSerializer serializer)
        {
            for (int i = 0; i < count; i++)
            {
                int length = ((int*)componentDataLen)[i];
                var slot = (uint*)(snapshotData + i * snapshotStride + snapshotOffset);
                slot[0] = (uint)length;
                slot[1] = (uint)dynamicSnapshotDataOffset;
                CopyBuffersToSnapshot(stateData, snapshotDynamicDataPtr + dynamicSnapshotDataOffset, 0, serializer.SizeInSnapshot,
                    ((IntPtr*)componentData)[i], Unsafe.SizeOf<TComponent>(), length, serializer);
                ((int*)dynamicSizePerEntity)[i] = length * serializer.SizeInSnapshot;
                dynamicSnapshotDataOffset += length * serializer.SizeInSnapshot;
            }
            PostSerializeBuffers(snapshotData, snapshotOffset, snapshotStride, maskOffsetInBits, changeMaskBits, count, baselines, ref writer,
                compressionModel, entityStartBit, snapshotDynamicDataPtr, dynamicSizePerEntity, dynamicSnapshotMaxOffset, serializer);
        }

        public static void PostSerializeBuffers(IntPtr snapshotData, int snapshotOffset, int snapshotStride, int maskOffsetInBits, int changeMaskBits,
            int count, IntPtr baselines, ref DataStreamWriter writer, in StreamCompressionModel compressionModel, IntPtr entityStartBit,
            IntPtr snapshotDynamicDataPtr, IntPtr dynamicSizePerEntity, int dynamicSnapshotMaxOffset, TSerializer serializer)
        {
            // The stub reads neither baselines nor dynamicSnapshotMaxOffset, so every element is
            // sent in full against a zeroed snapshot. The library delta-compresses buffer elements
            // against the baseline's buffer.
            byte* zero = stackalloc byte[serializer.SizeInSnapshot];
            uint mask = 0;
            for (int i = 0; i < count; i++)
            {
                var slot = (uint*)(snapshotData + i * snapshotStride + snapshotOffset);
                writer.WritePackedUInt(slot[0], compressionModel);
                for (int j = 0; j < slot[0]; j++)
                {
                    var element = snapshotDynamicDataPtr + (int)slot[1] + j * serializer.SizeInSnapshot;
                    serializer.CalculateChangeMask(element, (IntPtr)zero, (IntPtr)(&mask), 0);
                    writer.WritePackedUInt(mask, compressionModel);
                    serializer.Serialize(element, (IntPtr)zero, (IntPtr)(&mask), 0, ref writer, compressionModel);
                }
            }
        }
    }

    public struct ComponentTypeSerializationStrategy
    {
        public FixedString64Bytes DisplayName;
        public ComponentType Component;
        public ulong Hash;
        public short SelfIndex;
        public short SerializerIndex;
        public GhostPrefabType PrefabType;
        public GhostSendType SendTypeOptimization;
        public byte SendForChildEntities;
        public byte IsDefaultSerializer;
        public byte IsInputComponent;
        public byte IsInputBuffer;
        public byte IsTestVariant;
        public byte HasDontSupportPrefabOverridesAttribute;
    }

    public interface IGhostComponentSerializerRegistration { }

    // The singleton GhostComponentSerializerCollectionSystemGroup creates in every world.
    public struct GhostComponentSerializerCollectionData : IComponentData
    {
        public NativeList<ComponentTypeSerializationStrategy> SerializationStrategies;
        public NativeList<GhostComponentSerializer.State> Serializers;
        public NativeHashMap<ComponentType, ComponentType> InputComponentBufferMap;

        public void AddSerializationStrategy(ref ComponentTypeSerializationStrategy strategy)
        {
            strategy.SelfIndex = (short)SerializationStrategies.Length;
            SerializationStrategies.Add(strategy);
        }

        // Links the serializer and the strategy of the same variant to each other.
        public void AddSerializer(GhostComponentSerializer.State state)
        {
            for (int i = 0; i < SerializationStrategies.Length; i++)
            {
                var strategy = SerializationStrategies[i];
                if (strategy.Hash != state.VariantHash)
                    continue;
                strategy.SerializerIndex = (short)Serializers.Length;
                SerializationStrategies[i] = strategy;
                state.SerializationStrategyIndex = i;
            }
            Serializers.Add(state);
        }

        public void AddInputComponent(ComponentType inputComponent, ComponentType inputBuffer) => InputComponentBufferMap.Add(inputComponent, inputBuffer);
    }
}

namespace Unity.NetCode.LowLevel.Unsafe
{
    public static unsafe class GhostComponentSerializer
    {
        public delegate void PostSerializeDelegate(IntPtr snapshotData, int snapshotOffset, int snapshotStride, int maskOffsetInBits, int count,
            IntPtr baselines, ref DataStreamWriter writer, ref StreamCompressionModel compressionModel, IntPtr entityStartBit);
        public delegate void SerializeDelegate(IntPtr stateData, IntPtr snapshotData, int snapshotOffset, int snapshotStride, int maskOffsetInBits,
            IntPtr componentData, int count, IntPtr baselines, ref DataStreamWriter writer, ref StreamCompressionModel compressionModel, IntPtr entityStartBit);
        public delegate void PostSerializeBufferDelegate(IntPtr snapshotData, int snapshotOffset, int snapshotStride, int maskOffsetInBits,
            int changeMaskBits, int count, IntPtr baselines, ref DataStreamWriter writer, ref StreamCompressionModel compressionModel,
            IntPtr entityStartBit, IntPtr snapshotDynamicDataPtr, IntPtr dynamicSizePerEntity, int dynamicSnapshotMaxOffset);
        public delegate void SerializeBufferDelegate(IntPtr stateData, IntPtr snapshotData, int snapshotOffset, int snapshotStride,
            int maskOffsetInBits, int changeMaskBits, IntPtr componentData, IntPtr componentDataLen, int count, IntPtr baselines,
            ref DataStreamWriter writer, ref StreamCompressionModel compressionModel, IntPtr entityStartBit, IntPtr snapshotDynamicDataPtr,
            ref int dynamicSnapshotDataOffset, IntPtr dynamicSizePerEntity, int dynamicSnapshotMaxOffset);
        public delegate void CopyToFromSnapshotDelegate(IntPtr stateData, IntPtr snapshotData, int snapshotOffset, int snapshotStride,
            IntPtr componentData, int componentStride, int count);
        public delegate void RestoreFromBackupDelegate(IntPtr componentData, IntPtr backupData);
        public delegate void PredictDeltaDelegate(IntPtr snapshotData, IntPtr baseline1Data, IntPtr baseline2Data, ref GhostDeltaPredictor predictor);
        public delegate void DeserializeDelegate(IntPtr snapshotData, IntPtr baselineData, ref DataStreamReader reader,
            ref StreamCompressionModel compressionModel, IntPtr changeMaskData, int startOffset);

        public struct State
        {
            public ulong GhostFieldsHash;
            public ComponentType ComponentType;
            public int ComponentSize;
            public int SnapshotSize;
            public int ChangeMaskBits;
            public GhostSendType SendMask;
            public SendToOwnerType SendToOwner;
            public GhostPrefabType PrefabType;
            public ulong VariantHash;
            public int SerializationStrategyIndex;
            public byte SerializesEnabledBit;
            public PortableFunctionPointer<PostSerializeDelegate> PostSerialize;
            public PortableFunctionPointer<SerializeDelegate> Serialize;
            public PortableFunctionPointer<PostSerializeBufferDelegate> PostSerializeBuffer;
            public PortableFunctionPointer<SerializeBufferDelegate> SerializeBuffer;
            public PortableFunctionPointer<CopyToFromSnapshotDelegate> CopyToSnapshot;
            public PortableFunctionPointer<CopyToFromSnapshotDelegate> CopyFromSnapshot;
            public PortableFunctionPointer<RestoreFromBackupDelegate> RestoreFromBackup;
            public PortableFunctionPointer<PredictDeltaDelegate> PredictDelta;
            public PortableFunctionPointer<DeserializeDelegate> Deserialize;
        }

        public static ref T TypeCast<T>(IntPtr value, int offset = 0) => ref System.Runtime.CompilerServices.Unsafe.AsRef<T>((byte*)value + offset);

        // Writes the low `bits` bits of value into the uint array at bit startOffset (bits may straddle two uints).
        public static void CopyToChangeMask(IntPtr changeMaskData, uint value, int startOffset, int bits)
        {
            var words = (uint*)changeMaskData + (startOffset >> 5);
            int shift = startOffset & 31;
            bool two = shift + bits > 32;
            ulong field = ((1ul << bits) - 1) << shift;
            ulong packed = words[0] | (two ? (ulong)words[1] << 32 : 0);
            packed = packed & ~field | (ulong)value << shift & field;
            words[0] = (uint)packed;
            if (two)
                words[1] = (uint)(packed >> 32);
        }

        public static uint CopyFromChangeMask(IntPtr changeMaskData, int startOffset, int bits)
        {
            var words = (uint*)changeMaskData + (startOffset >> 5);
            int shift = startOffset & 31;
            ulong packed = words[0] | (shift + bits > 32 ? (ulong)words[1] << 32 : 0);
            return (uint)(packed >> shift & (1ul << bits) - 1);
        }
    }
}
