// Plain stand-in of the Unity engine: Time, advanced by the host's frame step.
namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float timeScale = 1f;
		public static int frameCount { get; private set; }
		public static int captureFramerate;
		/// <summary>
		/// The sum of every step's dt, not wall-clock time as in Unity.
		/// </summary>
		public static float realtimeSinceStartup { get { return unscaled; } }
		static float unscaled;

		internal static void Advance(float dt)
		{
			deltaTime = captureFramerate > 0 ? 1f / captureFramerate : dt * timeScale;
			time += deltaTime;
			unscaled += dt;
			frameCount++;
		}

		internal static void Reset() { time = deltaTime = unscaled = 0; frameCount = 0; timeScale = 1f; captureFramerate = 0; }
	}
}
