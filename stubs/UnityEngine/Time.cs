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

		// The frame's time with no timeScale.
		public static float unscaledDeltaTime { get; private set; }

		internal static void Advance (float pDeltaTime)
		{
			frameCount++;
			unscaledDeltaTime = pDeltaTime;
			deltaTime = pDeltaTime * timeScale;
			time += deltaTime;
		}

		internal static void Reset ()
		{
			time = deltaTime = unscaledDeltaTime = 0;
			frameCount = 0;
			timeScale = 1f;
		}
	}
}
