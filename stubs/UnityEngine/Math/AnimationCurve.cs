// Stand-in for the engine's AnimationCurve (real Hermite evaluation; renders nothing).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Keys sorted by time, evaluated as a cubic Hermite spline between keys and held constant outside them.</summary>
	[Serializable]
	public class AnimationCurve
	{
		private List<Keyframe> m_Keys = new List<Keyframe>();

		public AnimationCurve()
		{
		}

		public AnimationCurve(params Keyframe[] keys)
		{
			this.keys = keys;
		}

		/// <summary>A copy of the keys; setting it replaces them (sorted by time).</summary>
		public Keyframe[] keys
		{
			get { return m_Keys.ToArray(); }
			set
			{
				m_Keys = new List<Keyframe>(value ?? new Keyframe[0]);
				m_Keys.Sort((a, b) => a.time.CompareTo(b.time));
			}
		}

		public int length { get { return m_Keys.Count; } }

		public Keyframe this[int index] { get { return m_Keys[index]; } }

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			float tangent = timeEnd != timeStart ? (valueEnd - valueStart) / (timeEnd - timeStart) : 0f;
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, tangent), new Keyframe(timeEnd, valueEnd, tangent, 0f));
		}

		public float Evaluate(float time)
		{
			int count = m_Keys.Count;
			if (count == 0)
			{
				return 0f;
			}
			if (count == 1 || time <= m_Keys[0].time)
			{
				return m_Keys[0].value;
			}
			if (time >= m_Keys[count - 1].time)
			{
				return m_Keys[count - 1].value;
			}
			int i = 0;
			while (i < count - 2 && time >= m_Keys[i + 1].time)
			{
				i++;
			}
			Keyframe k0 = m_Keys[i];
			Keyframe k1 = m_Keys[i + 1];
			float dt = k1.time - k0.time;
			if (dt <= 0f)
			{
				return k1.value;
			}
			if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent))
			{
				return k0.value;
			}
			float t = (time - k0.time) / dt;
			float t2 = t * t;
			float t3 = t2 * t;
			float m0 = k0.outTangent * dt;
			float m1 = k1.inTangent * dt;
			return (2f * t3 - 3f * t2 + 1f) * k0.value + (t3 - 2f * t2 + t) * m0 + (-2f * t3 + 3f * t2) * k1.value + (t3 - t2) * m1;
		}

		/// <summary>Adds the key in time order; -1 when a key already has that time.</summary>
		public int AddKey(Keyframe key)
		{
			int index = 0;
			while (index < m_Keys.Count && m_Keys[index].time < key.time)
			{
				index++;
			}
			if (index < m_Keys.Count && m_Keys[index].time == key.time)
			{
				return -1;
			}
			m_Keys.Insert(index, key);
			return index;
		}

		/// <summary>Adds a key with smooth tangents computed from its neighbours.</summary>
		public int AddKey(float time, float value)
		{
			int index = AddKey(new Keyframe(time, value));
			if (index != -1)
			{
				SmoothTangents(index, 0f);
			}
			return index;
		}

		/// <summary>Sets both tangents of the key to a weighted mean of the slopes to its neighbours (the one slope at an end).</summary>
		public void SmoothTangents(int index, float weight)
		{
			int count = m_Keys.Count;
			if (count < 2 || index < 0 || index >= count)
			{
				return;
			}
			Keyframe key = m_Keys[index];
			float m;
			if (index == 0)
			{
				m = Slope(m_Keys[0], m_Keys[1]);
			}
			else if (index == count - 1)
			{
				m = Slope(m_Keys[index - 1], key);
			}
			else
			{
				float m1 = Slope(m_Keys[index - 1], key);
				float m2 = Slope(key, m_Keys[index + 1]);
				m = (1f + weight) * 0.5f * m1 + (1f - weight) * 0.5f * m2;
			}
			key.inTangent = m;
			key.outTangent = m;
			m_Keys[index] = key;
		}

		private static float Slope(Keyframe a, Keyframe b)
		{
			float dx = b.time - a.time;
			return Math.Abs(dx) > 1E-10f ? (b.value - a.value) / dx : 0f;
		}
	}
}
