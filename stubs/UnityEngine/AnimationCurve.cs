// Part of the Unity engine stand-in: AnimationCurve and Keyframe, evaluated by Hermite interpolation between keys.
using System;

namespace UnityEngine
{
	public struct Keyframe
	{
		public float time;
		public float value;
		public float inTangent;
		public float outTangent;

		public Keyframe(float time, float value)
		{
			this.time = time;
			this.value = value;
			inTangent = 0f;
			outTangent = 0f;
		}
	}

	[Serializable]
	public class AnimationCurve
	{
		Keyframe[] m_Keys;

		public AnimationCurve(params Keyframe[] keys)
		{
			m_Keys = keys == null ? new Keyframe[0] : (Keyframe[])keys.Clone();
			Array.Sort(m_Keys, (a, b) => a.time.CompareTo(b.time));
		}

		// Serialized curve fields are made with this: an empty curve evaluates to 0.
		public AnimationCurve()
		{
			m_Keys = new Keyframe[0];
		}

		// Outside the keys the curve holds the first or last value (clamped wrap).
		public float Evaluate(float time)
		{
			if (m_Keys.Length == 0)
				return 0f;
			if (time <= m_Keys[0].time)
				return m_Keys[0].value;
			Keyframe last = m_Keys[m_Keys.Length - 1];
			if (time >= last.time)
				return last.value;

			int i = 1;
			while (m_Keys[i].time < time)
				i++;
			Keyframe k0 = m_Keys[i - 1];
			Keyframe k1 = m_Keys[i];

			float dt = k1.time - k0.time;
			if (dt <= 0f)
				return k1.value;
			if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent))
				return k0.value;

			float t = (time - k0.time) / dt;
			float t2 = t * t;
			float t3 = t2 * t;
			float m0 = k0.outTangent * dt;
			float m1 = k1.inTangent * dt;
			float h00 = 2f * t3 - 3f * t2 + 1f;
			float h10 = t3 - 2f * t2 + t;
			float h01 = -2f * t3 + 3f * t2;
			float h11 = t3 - t2;
			return h00 * k0.value + h10 * m0 + h01 * k1.value + h11 * m1;
		}
	}
}
