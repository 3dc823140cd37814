// Stand-in for the Unity engine's random numbers (UnityEngine.Random).
namespace UnityEngine
{
	public static class Random
	{
		static readonly System.Random sRandom = new System.Random ();

		// The upper bound is excluded, as in Unity.
		public static int Range (int pMin, int pMax) { return pMax <= pMin ? pMin : sRandom.Next (pMin, pMax); }

		// Both bounds included, as in Unity.
		public static float Range (float pMin, float pMax) { return pMin + (float)sRandom.NextDouble () * (pMax - pMin); }
	}
}
