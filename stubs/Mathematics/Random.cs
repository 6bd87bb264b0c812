// Stand-in for Unity's Mathematics package: Random, a seeded xorshift32 generator (same seed, same numbers).
namespace Unity.Mathematics
{
    public struct Random
    {
        public uint state;

        public Random(uint seed)
        {
            state = seed;
        }

        public void InitState(uint seed)
        {
            state = seed;
        }

        /// <summary>
        /// Returns the updated state, whereas Unity's NextState returns the state from before the
        /// step, so the same seed gives different numbers than Unity.
        /// </summary>
        uint NextState()
        {
            state ^= state << 13;
            state ^= state >> 17;
            state ^= state << 5;
            return state;
        }

        // [0, 1)
        public float NextFloat() => (NextState() >> 8) * (1f / 16777216f);

        public float3 NextFloat3(float3 min, float3 max)
        {
            return new float3(min.x + NextFloat() * (max.x - min.x), min.y + NextFloat() * (max.y - min.y),
                min.z + NextFloat() * (max.z - min.z));
        }

        public double NextDouble(double min, double max) => min + NextState() / 4294967296.0 * (max - min);
    }
}
