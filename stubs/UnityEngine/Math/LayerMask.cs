// Stand-in for the engine's LayerMask (plain bit mask with a fixed layer table; renders nothing).
using System;

namespace UnityEngine
{
	/// <summary>A set of layers as a 32-bit mask; layer names come from a fixed table.</summary>
	[Serializable]
	public struct LayerMask
	{
		private int m_Mask;

		/// <summary>The engine's built-in layers; the project's own layers are unnamed here.</summary>
		private static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

		public int value { get { return m_Mask; } set { m_Mask = value; } }

		public static implicit operator int(LayerMask mask)
		{
			return mask.m_Mask;
		}

		public static implicit operator LayerMask(int intVal)
		{
			LayerMask mask;
			mask.m_Mask = intVal;
			return mask;
		}

		public static string LayerToName(int layer)
		{
			if (layer >= 0 && layer < names.Length)
			{
				return names[layer];
			}
			return "";
		}
	}
}
