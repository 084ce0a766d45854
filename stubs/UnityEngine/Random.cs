// Stand-in for Unity's Random: ranges drawn from one System.Random.
namespace UnityEngine
{
	public static class Random
	{
		static readonly System.Random rnd = new System.Random();

		// Upper bound excluded (an empty range gives min).
		public static int Range(int min, int max) => max <= min ? min : rnd.Next(min, max);

		// Both bounds included.
		public static float Range(float min, float max) => min + (float)(rnd.Next(0, int.MaxValue) / (double)(int.MaxValue - 1)) * (max - min);
	}
}
