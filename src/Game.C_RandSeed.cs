public partial class Game
{
    /// <summary>The run's seeded random sequence: setting Seed restarts it, so a seed replays the same run.</summary>
    public static class C_RandSeed
    {
        static ulong m_Seed;
        static ulong m_State;

        public static ulong Seed
        {
            get { return m_Seed; }
            set
            {
                m_Seed = value;
                m_State = value;
            }
        }

        /// <summary>The next number of the sequence (splitmix64).</summary>
        static ulong Next()
        {
            ulong z = m_State += 0x9E3779B97F4A7C15UL;
            z = (z ^ (z >> 30)) * 0xBF58476D1CE4E5B9UL;
            z = (z ^ (z >> 27)) * 0x94D049BB133111EBUL;
            return z ^ (z >> 31);
        }

        /// <summary>A number in [0, 1).</summary>
        public static float RandUesSeed()
        {
            return (Next() >> 40) / 16777216f;
        }

        /// <summary>One element of the array, at random.</summary>
        public static T RandUesSeedArray<T>(T[] array)
        {
            return array[(int)(Next() % (ulong)array.Length)];
        }
    }
}
