// Stand-in for Unity's Collections package: allocators, native containers over managed storage, attributes, fixed strings.
using System;
using System.Collections.Generic;

namespace Unity.Collections
{
    /// <summary>
    /// Every container here ignores its allocator; storage is managed and reclaimed by the garbage
    /// collector.
    /// </summary>
    public enum Allocator { Temp, TempJob, Persistent }

    public sealed class ReadOnlyAttribute : Attribute { }

    public struct NativeArray<T>
    {
        internal T[] m_Array;

        public NativeArray(int length, Allocator allocator) { m_Array = new T[length]; }
        public NativeArray(T[] array, Allocator allocator) { m_Array = (T[])array.Clone(); }

        public int Length => m_Array.Length;
        public T this[int index] { get => m_Array[index]; set => m_Array[index] = value; }
        public bool Contains(T value) => Array.IndexOf(m_Array, value) >= 0;
        public IEnumerator<T> GetEnumerator() => ((IEnumerable<T>)m_Array).GetEnumerator();
        public void Dispose() => m_Array = null;
    }

    public struct NativeList<T>
    {
        List<T> m_List;

        public NativeList(Allocator allocator) : this(0, allocator) { }
        public NativeList(int initialCapacity, Allocator allocator) { m_List = new List<T>(initialCapacity); }

        public int Length => m_List.Count;
        public T this[int index] { get => m_List[index]; set => m_List[index] = value; }
        public void Add(T value) => m_List.Add(value);
        public List<T>.Enumerator GetEnumerator() => m_List.GetEnumerator();
        public void Dispose() => m_List = null;
    }

    public struct NativeQueue<T>
    {
        Queue<T> m_Queue;

        public NativeQueue(Allocator allocator) { m_Queue = new Queue<T>(); }

        public int Count => m_Queue.Count;
        public bool IsCreated => m_Queue != null;
        public void Enqueue(T value) => m_Queue.Enqueue(value);
        public T Dequeue() => m_Queue.Dequeue();
        public void Dispose() => m_Queue = null;
    }

    public struct KVPair<TKey, TValue>
    {
        public TKey Key;
        public TValue Value;
    }

    public struct NativeHashMap<TKey, TValue>
    {
        Dictionary<TKey, TValue> m_Map;

        public NativeHashMap(int initialCapacity, Allocator allocator) { m_Map = new Dictionary<TKey, TValue>(initialCapacity); }

        public TValue this[TKey key] => m_Map[key];
        public void Add(TKey key, TValue item) => m_Map.Add(key, item);
        public bool Remove(TKey key) => m_Map.Remove(key);
        public bool ContainsKey(TKey key) => m_Map.ContainsKey(key);
        public void Dispose() => m_Map = null;

        public IEnumerator<KVPair<TKey, TValue>> GetEnumerator()
        {
            foreach (var pair in m_Map)
                yield return new KVPair<TKey, TValue> { Key = pair.Key, Value = pair.Value };
        }
    }

    public struct NativeParallelHashMap<TKey, TValue>
    {
        Dictionary<TKey, TValue> m_Map;

        public NativeParallelHashMap(int capacity, Allocator allocator) { m_Map = new Dictionary<TKey, TValue>(capacity); }

        public ParallelWriter AsParallelWriter() => new ParallelWriter { m_Map = m_Map };

        public struct ParallelWriter
        {
            internal Dictionary<TKey, TValue> m_Map;

            /// <summary>
            /// A plain Dictionary, so concurrent TryAdd calls are not supported here as they are in
            /// Unity.
            /// </summary>
            public bool TryAdd(TKey key, TValue item) => m_Map.TryAdd(key, item);
        }
    }

    /// <summary>
    /// Holds a string of any length, unlike Unity's type, which is limited to 29 UTF-8 bytes.
    /// </summary>
    public struct FixedString32Bytes
    {
        string m_Value;

        public static implicit operator FixedString32Bytes(string value) => new FixedString32Bytes { m_Value = value };
        public override string ToString() => m_Value ?? "";
    }

    public struct FixedString64Bytes
    {
        string m_Value;

        public static implicit operator FixedString64Bytes(string value) => new FixedString64Bytes { m_Value = value };
        public override string ToString() => m_Value ?? "";
    }
}

namespace Unity.Collections.LowLevel.Unsafe
{
    public static class UnsafeUtility
    {
        public static int SizeOf<T>() where T : struct => System.Runtime.CompilerServices.Unsafe.SizeOf<T>();
    }
}
