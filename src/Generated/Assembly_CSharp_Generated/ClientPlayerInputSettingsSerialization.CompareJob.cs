/*
 * Netcode compare job for ClientPlayerInputSettings buffers: for each buffered entry, it adds the
 * entry's tick to the job's map when the serializer reports a change from the entry with the
 * closest lower tick.
 */
using Unity.Burst.Intrinsics;
using Unity.Entities;
using Unity.NetCode;

namespace Assembly_CSharp_Generated
{
    internal partial struct Assembly_CSharp_Generated_ClientPlayerInputSettingsClientPlayerInputSettingsInputBufferDataCompareCommandSystem
    {
        private partial struct CompareJob
        {
            // Records the ticks at which an entity's input differs from the input of the tick before it in its buffer.
            public void Execute(in ArchetypeChunk chunk, int unfilteredChunkIndex, bool useEnabledMask, in v128 chunkEnabledMask)
            {
                var inputBuffers = chunk.GetBufferAccessor(ref inputTypeHandle);
                var serializer = default(Assembly_CSharp_Generated_ClientPlayerInputSettingsClientPlayerInputSettingsInputBufferDataSerializer);
                for (int i = 0; i < chunk.Count; ++i)
                {
                    var inputBuffer = inputBuffers[i];
                    for (int j = 0; j < inputBuffer.Length; ++j)
                    {
                        var input = inputBuffer[j];
                        int previous = -1;
                        // Every entry is checked, whatever its place in the buffer, keeping the
                        // one with the greatest tick still below the current entry's; -1 is left
                        // when none qualifies.
                        for (int k = 0; k < inputBuffer.Length; ++k)
                        {
                            var tick = inputBuffer[k].Tick.SerializedData;
                            if (tick < input.Tick.SerializedData && (previous < 0 || tick > inputBuffer[previous].Tick.SerializedData))
                                previous = k;
                        }
                        // An entry with no earlier tick is always added, and a tick already in the
                        // map is not added twice. With ticks 10, 11 and 12, where only 12 differs
                        // from the one before, 10 and 12 are added.
                        if (previous < 0 || serializer.CalculateChangeMask(input, inputBuffer[previous]) != 0)
                            map.TryAdd(input.Tick, input.Tick);
                    }
                }
            }
        }
    }
}
