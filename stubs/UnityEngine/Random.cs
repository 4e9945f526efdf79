// Stand-in for UnityEngine (the engine): Random, a seedable source of random numbers.
namespace UnityEngine {

	public sealed class Random {
		static int s_Seed = System.Environment.TickCount;
		static System.Random s_Rng = new System.Random(s_Seed);

		// Setting the seed restarts the sequence, so equal seeds give equal draws.
		public static int seed {
			get { return s_Seed; }
			set { s_Seed = value; s_Rng = new System.Random(value); }
		}

		// A float in [0, 1], both ends included.
		public static float value {
			get { return (float)(s_Rng.Next() / (double)(int.MaxValue - 1)); }
		}

		// A float in [min, max], both ends included.
		public static float Range (float min, float max) {
			return min + (max - min) * value;
		}

		// An int in [min, max): max is excluded; min is returned when max equals min.
		public static int Range (int min, int max) {
			if (max == min) return min;
			if (max > min) return s_Rng.Next(min, max);
			return max + 1 + s_Rng.Next(0, min - max);
		}
	}
}
