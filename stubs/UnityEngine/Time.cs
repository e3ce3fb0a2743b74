// Stand-in for the Unity engine: Time. A frame is exactly 1/60 s of game time, scaled by timeScale.
namespace UnityEngine
{
	public static class Time
	{
		internal const float FrameSeconds = 1f / 60f;

		internal static double preciseTime;
		private static float frameDelta = FrameSeconds;
		private static float scale = 1f;

		public static float time { get { return (float)preciseTime; } }
		public static float deltaTime { get { return frameDelta; } }
		public static float smoothDeltaTime { get { return frameDelta; } }
		public static float unscaledDeltaTime { get { return FrameSeconds; } }
		public static float fixedDeltaTime { get; set; } = FrameSeconds;
		public static int frameCount { get; internal set; }

		public static float timeScale
		{
			get { return scale; }
			set { scale = value < 0f ? 0f : value; }
		}

		/// <summary>Start of a frame: the frame's delta follows the time scale of that moment.</summary>
		internal static void BeginFrame()
		{
			frameCount++;
			frameDelta = FrameSeconds * scale;
		}

		/// <summary>End of a frame: game time moves on by the frame's delta.</summary>
		internal static void EndFrame()
		{
			preciseTime += frameDelta;
		}

		internal static void Reset()
		{
			preciseTime = 0;
			frameCount = 0;
			scale = 1f;
			frameDelta = FrameSeconds;
			fixedDeltaTime = FrameSeconds;
		}
	}
}
