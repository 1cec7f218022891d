// Stand-in for Unity's legacy Animation, AnimationState, AnimationClip and Animator (engine, not available here):
// a played clip is playing until its length (scaled time) has passed; unknown clips have length 0.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AnimationClip : Object
	{
		// Settable here so that the host can give a clip its length.
		public float length { get; set; }
	}

	public sealed class AnimationState
	{
		double _start;
		float _time;
		internal bool _playing;

		public string name { get; set; }

		public AnimationClip clip { get; internal set; }

		public float length { get { return clip != null ? clip.length : 0f; } }

		public float time
		{
			get { return _playing ? (float)(Time._time - _start) : _time; }
			set
			{
				_time = value;
				_start = Time._time - value;
			}
		}

		public float normalizedTime
		{
			get { return length > 0f ? time / length : 0f; }
			set { time = value * length; }
		}

		internal bool IsPlaying { get { return _playing && time < length; } }

		internal void Play()
		{
			_playing = true;
			time = 0f;
		}

		internal void Stop()
		{
			_playing = false;
			_time = 0f;
		}
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> _states = new List<AnimationState>();

		public AnimationClip clip { get; set; }

		public void AddClip(AnimationClip clip, string newName)
		{
			State(newName).clip = clip;
			if (this.clip == null)
				this.clip = clip;
		}

		AnimationState State(string name)
		{
			foreach (AnimationState s in _states)
				if (s.name == name)
					return s;
			var state = new AnimationState { name = name };
			_states.Add(state);
			return state;
		}

		public AnimationState this[string name] { get { return State(name); } }

		public AnimationClip GetClip(string name)
		{
			foreach (AnimationState s in _states)
				if (s.name == name)
					return s.clip;
			return null;
		}

		public bool Play()
		{
			if (clip != null)
				return Play(clip.name);
			return _states.Count > 0 && Play(_states[0].name);
		}

		public bool Play(string animation)
		{
			foreach (AnimationState s in _states)
				s.Stop();
			State(animation).Play();
			// Always true; an unknown name gets a new clipless state, where Unity returns false.
			return true;
		}

		/// <summary>
		/// fadeLength is ignored and the switch is immediate; Unity blends the clips over that
		/// time.
		/// </summary>
		public void CrossFade(string animation, float fadeLength) { Play(animation); }

		public void Stop()
		{
			foreach (AnimationState s in _states)
				s.Stop();
		}

		/// <summary>
		/// Empty here; Unity applies the current animation state at once.
		/// </summary>
		public void Sample()
		{
		}

		public bool isPlaying { get { return _states.Exists(s => s.IsPlaying); } }

		public IEnumerator GetEnumerator() { return new List<AnimationState>(_states).GetEnumerator(); }
	}

	public class Animator : Behaviour
	{
		public void SetInteger(string name, int value)
		{
		}

		public void SetTrigger(string name)
		{
		}
	}
}
