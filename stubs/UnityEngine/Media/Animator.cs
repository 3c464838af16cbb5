// Stand-in for the engine: the Animator keeps its parameters and IK goals; there is no controller, so no state machine and no layers, and nothing is rendered.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// The four limbs inverse kinematics can place.
	/// </summary>
	public enum AvatarIKGoal
	{
		LeftFoot = 0,
		RightFoot = 1,
		LeftHand = 2,
		RightHand = 3
	}

	/// <summary>
	/// Where a layer of an Animator is. The stand-in has no states, so a layer is always in the empty state.
	/// </summary>
	public struct AnimatorStateInfo
	{
		/// <summary>Hash of the state's full name.</summary>
		public int fullPathHash { get; internal set; }

		/// <summary>Hash of the state's name.</summary>
		public int shortNameHash { get; internal set; }

		/// <summary>Play position as a share of the length (the integer part counts loops).</summary>
		public float normalizedTime { get; internal set; }

		/// <summary>Length of the state in seconds.</summary>
		public float length { get; internal set; }

		/// <summary>Whether the state is the one of that name (or full path).</summary>
		public bool IsName(string name)
		{
			int hash = Animator.StringToHash(name);
			return hash == fullPathHash || hash == shortNameHash;
		}
	}

	/// <summary>
	/// The transition a layer of an Animator is in (none in this stand-in).
	/// </summary>
	public struct AnimatorTransitionInfo
	{
		/// <summary>Hash of the transition's full name.</summary>
		public int fullPathHash { get; internal set; }

		/// <summary>Play position within the transition, 0 to 1.</summary>
		public float normalizedTime { get; internal set; }

		/// <summary>Whether the transition is the one of that name.</summary>
		public bool IsName(string name)
		{
			return Animator.StringToHash(name) == fullPathHash;
		}
	}

	/// <summary>
	/// The Mecanim animation player. Parameters, look-at and IK goals are kept; it runs no controller (the
	/// controller asset is the engine's own and cannot be read), so it has no layers.
	/// </summary>
	public sealed class Animator : Behaviour
	{
		readonly Dictionary<int, float> floats = new Dictionary<int, float>();
		readonly Dictionary<int, int> ints = new Dictionary<int, int>();
		readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();
		readonly float[] ikPositionWeights = new float[4];
		readonly float[] ikRotationWeights = new float[4];
		readonly Vector3[] ikPositions = new Vector3[4];
		readonly Quaternion[] ikRotations = { Quaternion.identity, Quaternion.identity, Quaternion.identity, Quaternion.identity };

		/// <summary>Playback speed.</summary>
		public float speed { get; set; } = 1f;

		/// <summary>Number of layers of the controller (none: there is no controller).</summary>
		public int layerCount
		{
			get { return 0; }
		}

		/// <summary>Where the look-at target is.</summary>
		internal Vector3 lookAtPosition { get; private set; }

		/// <summary>How much the body, head and eyes look at the target.</summary>
		internal float[] lookAtWeights { get; private set; } = new float[5];

		/// <summary>The number that stands for a name.</summary>
		public static int StringToHash(string name)
		{
			uint hash = 2166136261u;
			foreach (char c in name ?? "")
			{
				hash = (hash ^ c) * 16777619u;
			}
			return (int)hash;
		}

		/// <summary>Sets a float parameter.</summary>
		public void SetFloat(string name, float value)
		{
			floats[StringToHash(name)] = value;
		}

		/// <summary>A float parameter (0 when never set).</summary>
		public float GetFloat(string name)
		{
			float value;
			return floats.TryGetValue(StringToHash(name), out value) ? value : 0f;
		}

		/// <summary>Sets an int parameter.</summary>
		public void SetInteger(string name, int value)
		{
			ints[StringToHash(name)] = value;
		}

		/// <summary>Sets a bool parameter.</summary>
		public void SetBool(string name, bool value)
		{
			bools[StringToHash(name)] = value;
		}

		/// <summary>Sets a trigger; it stays set until reset (no transition consumes it here).</summary>
		public void SetTrigger(string name)
		{
			bools[StringToHash(name)] = true;
		}

		/// <summary>The name of a layer (there is none: throws).</summary>
		public string GetLayerName(int layerIndex)
		{
			throw NoLayer(layerIndex);
		}

		/// <summary>The weight of a layer (there is none: throws).</summary>
		public float GetLayerWeight(int layerIndex)
		{
			throw NoLayer(layerIndex);
		}

		/// <summary>Sets the weight of a layer (there is none: throws).</summary>
		public void SetLayerWeight(int layerIndex, float weight)
		{
			throw NoLayer(layerIndex);
		}

		/// <summary>Where a layer is (there is none: throws).</summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			throw NoLayer(layerIndex);
		}

		/// <summary>The transition of a layer (there is none: throws).</summary>
		public AnimatorTransitionInfo GetAnimatorTransitionInfo(int layerIndex)
		{
			throw NoLayer(layerIndex);
		}

		/// <summary>Whether a layer is in a transition (there is none: throws).</summary>
		public bool IsInTransition(int layerIndex)
		{
			throw NoLayer(layerIndex);
		}

		/// <summary>Sets where an IK goal is.</summary>
		public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition)
		{
			ikPositions[(int)goal] = goalPosition;
		}

		/// <summary>Sets how an IK goal is turned.</summary>
		public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation)
		{
			ikRotations[(int)goal] = goalRotation;
		}

		/// <summary>Sets how much an IK goal's position counts.</summary>
		public void SetIKPositionWeight(AvatarIKGoal goal, float value)
		{
			ikPositionWeights[(int)goal] = Mathf.Clamp01(value);
		}

		/// <summary>Sets how much an IK goal's rotation counts.</summary>
		public void SetIKRotationWeight(AvatarIKGoal goal, float value)
		{
			ikRotationWeights[(int)goal] = Mathf.Clamp01(value);
		}

		/// <summary>Sets the look-at target.</summary>
		public void SetLookAtPosition(Vector3 lookAtPosition)
		{
			this.lookAtPosition = lookAtPosition;
		}

		/// <summary>Sets how much the character looks at the target.</summary>
		public void SetLookAtWeight(float weight)
		{
			SetLookAtWeight(weight, 0f, 1f, 0f, 0.5f);
		}

		/// <summary>Sets how much the character, its body, head and eyes look at the target.</summary>
		public void SetLookAtWeight(float weight, float bodyWeight, float headWeight, float eyesWeight, float clampWeight)
		{
			lookAtWeights = new float[] { Mathf.Clamp01(weight), Mathf.Clamp01(bodyWeight), Mathf.Clamp01(headWeight), Mathf.Clamp01(eyesWeight), Mathf.Clamp01(clampWeight) };
		}

		static IndexOutOfRangeException NoLayer(int layerIndex)
		{
			return new IndexOutOfRangeException("Animator: no layer " + layerIndex + " (no controller, so no layers)");
		}
	}
}
