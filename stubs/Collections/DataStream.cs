// Stand-in for Unity's Collections package: DataStreamWriter/DataStreamReader over real bytes (little-endian bits) and StreamCompressionModel.
using System;

namespace Unity.Collections
{
    public struct StreamCompressionModel
    {
        public static StreamCompressionModel Default => default;
    }

    // Bits are stored least significant first; packed values are zigzag/varint coded in 8-bit groups.
    sealed class BitStream
    {
        internal byte[] Data;
        internal int Bit;

        internal void Write(ulong value, int bits)
        {
            for (int i = 0; i < bits; i++, Bit++)
            {
                // The buffer grows here, unlike Unity's writer, which has a fixed capacity and
                // flags a failed write instead.
                if (Bit >> 3 == Data.Length)
                    Array.Resize(ref Data, Data.Length * 2 + 1);
                if ((value >> i & 1) != 0)
                    Data[Bit >> 3] |= (byte)(1 << (Bit & 7));
            }
        }

        internal ulong Read(int bits)
        {
            // Reading past the end throws here; Unity's reader instead marks a failed read and
            // returns zero.
            ulong value = 0;
            for (int i = 0; i < bits; i++, Bit++)
                value |= (ulong)(Data[Bit >> 3] >> (Bit & 7) & 1) << i;
            return value;
        }

        /// <summary>
        /// Packed values use 7-bit groups here, not Unity's compression-model buckets, so the bytes
        /// differ from Unity's and the model argument is ignored.
        /// </summary>
        internal void WritePacked(uint value)
        {
            for (; value > 127; value >>= 7)
                Write(value & 127 | 128, 8);
            Write(value, 8);
        }

        internal uint ReadPacked()
        {
            uint value = 0;
            for (int shift = 0; ; shift += 7)
            {
                uint b = (uint)Read(8);
                value |= (b & 127) << shift;
                if (b < 128)
                    return value;
            }
        }

        internal void WriteZigZag(int value) => WritePacked((uint)(value << 1 ^ value >> 31));
        internal int ReadZigZag() { uint u = ReadPacked(); return (int)(u >> 1) ^ -(int)(u & 1); }

        internal void WriteChanged(ulong value, ulong baseline, int bits)
        {
            Write(value != baseline ? 1ul : 0ul, 1);
            if (value != baseline)
                Write(value, bits);
        }

        internal ulong ReadChanged(ulong baseline, int bits) => Read(1) != 0 ? Read(bits) : baseline;
    }

    public struct DataStreamWriter
    {
        BitStream m_Stream;

        /// <summary>
        /// The allocator is ignored; storage is a managed array.
        /// </summary>
        public DataStreamWriter(int length, Allocator allocator) { m_Stream = new BitStream { Data = new byte[length] }; }

        public int Length => (m_Stream.Bit + 7) >> 3;
        public NativeArray<byte> AsNativeArray() => new NativeArray<byte> { m_Array = m_Stream.Data[..Length] };

        public void WriteInt(int value) => m_Stream.Write((uint)value, 32);
        public void WriteUInt(uint value) => m_Stream.Write(value, 32);
        public void WriteFloat(float value) => m_Stream.Write(BitConverter.SingleToUInt32Bits(value), 32);
        public void WriteDouble(double value) => m_Stream.Write(BitConverter.DoubleToUInt64Bits(value), 64);
        public void WritePackedUInt(uint value, in StreamCompressionModel model) => m_Stream.WritePacked(value);
        public void WritePackedIntDelta(int value, int baseline, in StreamCompressionModel model) => m_Stream.WriteZigZag(value - baseline);
        public void WritePackedUIntDelta(uint value, uint baseline, in StreamCompressionModel model) => m_Stream.WriteZigZag((int)(value - baseline));
        public void WritePackedFloatDelta(float value, float baseline, in StreamCompressionModel model) =>
            m_Stream.WriteChanged(BitConverter.SingleToUInt32Bits(value), BitConverter.SingleToUInt32Bits(baseline), 32);
        public void WritePackedDoubleDelta(double value, double baseline, in StreamCompressionModel model) =>
            m_Stream.WriteChanged(BitConverter.DoubleToUInt64Bits(value), BitConverter.DoubleToUInt64Bits(baseline), 64);
    }

    public struct DataStreamReader
    {
        BitStream m_Stream;

        public DataStreamReader(NativeArray<byte> array) { m_Stream = new BitStream { Data = array.m_Array }; }

        public int ReadInt() => (int)m_Stream.Read(32);
        public uint ReadUInt() => (uint)m_Stream.Read(32);
        public float ReadFloat() => BitConverter.UInt32BitsToSingle((uint)m_Stream.Read(32));
        public double ReadDouble() => BitConverter.UInt64BitsToDouble(m_Stream.Read(64));
        public uint ReadPackedUInt(in StreamCompressionModel model) => m_Stream.ReadPacked();
        public int ReadPackedIntDelta(int baseline, in StreamCompressionModel model) => baseline + m_Stream.ReadZigZag();
        public uint ReadPackedUIntDelta(uint baseline, in StreamCompressionModel model) => baseline + (uint)m_Stream.ReadZigZag();
        public float ReadPackedFloatDelta(float baseline, in StreamCompressionModel model) =>
            BitConverter.UInt32BitsToSingle((uint)m_Stream.ReadChanged(BitConverter.SingleToUInt32Bits(baseline), 32));
        public double ReadPackedDoubleDelta(double baseline, in StreamCompressionModel model) =>
            BitConverter.UInt64BitsToDouble(m_Stream.ReadChanged(BitConverter.DoubleToUInt64Bits(baseline), 64));
    }
}
