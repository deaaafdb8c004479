// Part of the Unity engine stand-in: AnimationCurve and Keyframe, evaluated by Hermite interpolation between keys (flat tangents).
using System;

namespace UnityEngine
{
	public struct Keyframe
	{
		public float time;
		public float value;

		public Keyframe(float time, float value)
		{
			this.time = time;
			this.value = value;
		}
	}

	[Serializable]
	public class AnimationCurve
	{
		Keyframe[] keys;

		// The keys in order of time.
		public AnimationCurve(params Keyframe[] keys)
		{
			this.keys = keys;
		}

		// Serialized curve fields are made with this: a blank curve runs linearly from 0 to 1.
		public AnimationCurve() : this(new Keyframe[0])
		{
		}

		// Outside the keys the curve holds the first or last value (clamped wrap).
		public float Evaluate(float time)
		{
			if (keys.Length == 0)
				return Mathf.Clamp01(time);
			if (time <= keys[0].time)
				return keys[0].value;
			Keyframe last = keys[keys.Length - 1];
			if (time >= last.time)
				return last.value;

			int i = 1;
			while (keys[i].time < time)
				i++;
			Keyframe k0 = keys[i - 1];
			Keyframe k1 = keys[i];

			float dt = k1.time - k0.time;
			if (dt <= 0f)
				return k1.value;

			// Keys made in code have flat tangents.
			float t = (time - k0.time) / dt;
			float h01 = t * t * (3f - 2f * t);
			return k0.value + (k1.value - k0.value) * h01;
		}
	}
}
