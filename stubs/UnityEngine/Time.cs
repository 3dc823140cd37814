// Stand-in for the Unity engine's clock (UnityEngine.Time): simulated, advanced by the host
// frame by frame; timeScale slows or stops the scaled time.
namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; private set; }

		public static float deltaTime { get; private set; }

		public static int frameCount { get; private set; }

		public static float timeScale { get; set; } = 1f;

		internal static void Advance (float pDeltaTime)
		{
			frameCount++;
			deltaTime = pDeltaTime * timeScale;
			time += deltaTime;
		}

		internal static void Reset ()
		{
			time = deltaTime = 0;
			frameCount = 0;
			timeScale = 1f;
		}
	}
}
