// Stand-in for Unity's Animation, AudioSource and Camera: clips with lengths that play over the frames,
// and nothing rendered or heard.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	[Serializable]
	public class AnimationState
	{
		public string name;
		public float length, time;
		public int layer;
		public bool playing;
		public List<Transform> mixingTransforms = new List<Transform>();
		public void AddMixingTransform(Transform mix) => mixingTransforms.Add(mix);
		public static implicit operator bool(AnimationState state) => state != null;
	}

	public class Animation : Behaviour
	{
		public List<AnimationState> states = new List<AnimationState>();

		public void AddClip(string name, float length) => states.Add(new AnimationState { name = name, length = length });
		public AnimationState this[string name] => states.FirstOrDefault(s => s.name == name);
		public bool isPlaying => states.Any(s => s.playing);
		public bool IsPlaying(string name) => this[name]?.playing == true;

		// A stopped clip starts from 0 and stops the others of its layer; a playing one goes on.
		public bool Play(string name)
		{
			AnimationState state = this[name];
			if (state == null) return false;
			if (!state.playing)
			{
				foreach (AnimationState other in states.Where(s => s.layer == state.layer)) other.playing = false;
				state.time = 0;
				state.playing = true;
			}
			return true;
		}

		// A clip that reached its length stays there, still playing for that frame, and stops on the next.
		internal void Advance(float deltaTime)
		{
			foreach (AnimationState s in states.Where(s => s.playing))
				if (s.time >= s.length) s.playing = false;
				else s.time = Math.Min(s.time + deltaTime, s.length);
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float left;
		public bool isPlaying => left > 0;
		public void Play() => left = clip ? clip.length : 0;
		internal void Advance(float deltaTime) => left -= deltaTime;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
	}
}
