// Stand-in for Unity's UnityEngine.Time (engine, not available here): one simulated clock, frames of 1/30 s.
namespace UnityEngine
{
	public static class Time
	{
		internal static double _time;
		internal static double _unscaledTime;
		internal static double _levelLoadTime;
		internal static int _frameCount;
		static float _deltaTime;
		static float _unscaledDeltaTime;
		static float _timeScale = 1f;

		internal static void Reset()
		{
			_time = _unscaledTime = _levelLoadTime = 0;
			_deltaTime = _unscaledDeltaTime = 0f;
			_timeScale = 1f;
			_frameCount = 0;
		}

		internal static void BeginFrame()
		{
			_unscaledDeltaTime = Engine.FrameTime;
			// Every frame advances by the host's fixed frame time scaled by timeScale, where Unity
			// measures the real time of each frame.
			_deltaTime = Engine.FrameTime * _timeScale;
			_unscaledTime += _unscaledDeltaTime;
			_time += _deltaTime;
			_frameCount++;
		}

		public static float time { get { return (float)_time; } }

		public static float deltaTime { get { return _deltaTime; } }

		public static float unscaledTime { get { return (float)_unscaledTime; } }

		public static float unscaledDeltaTime { get { return _unscaledDeltaTime; } }

		public static float timeSinceLevelLoad { get { return (float)(_time - _levelLoadTime); } }

		public static float timeScale
		{
			get { return _timeScale; }
			set { _timeScale = value; }
		}
	}
}
