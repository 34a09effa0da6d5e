// Stand-in for UnityEngine (engine not shipped): Time, advanced by EngineLoop in fixed frames.
namespace UnityEngine
{
	public static class Time
	{
		internal static double s_Time, s_UnscaledTime, s_FixedTime;
		internal static float s_DeltaTime, s_UnscaledDeltaTime;
		internal static bool s_InFixedStep;
		static float s_TimeScale = 1f;

		/// <summary>
		/// Unity's Time also has a realtimeSinceStartup, which is wall-clock time that advances
		/// within a frame; this stub gives unscaledTime for it.
		/// </summary>
		public static float time { get { return (float)(s_InFixedStep ? s_FixedTime : s_Time); } }
		public static float deltaTime { get { return s_InFixedStep ? fixedDeltaTime : s_DeltaTime; } }
		public static float unscaledTime { get { return (float)s_UnscaledTime; } }
		public static float unscaledDeltaTime { get { return s_UnscaledDeltaTime; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float realtimeSinceStartup { get { return (float)s_UnscaledTime; } }
		public static int frameCount { get; internal set; }

		public static float timeScale
		{
			get { return s_TimeScale; }
			set { s_TimeScale = value < 0f ? 0f : value; }
		}
	}
}
