// Stand-in for the engine: a shader is a name and the global property values; nothing is rendered.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// A shader known by its name, plus the global shader properties.
	/// </summary>
	public sealed class Shader : Object
	{
		static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();
		internal static readonly MaterialProperties globals = new MaterialProperties();

		internal Shader(string shaderName)
		{
			name = shaderName;
		}

		/// <summary>The shader of that name (the same object for the same name); null for an empty name.</summary>
		public static Shader Find(string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				return null;
			}
			Shader shader;
			if (!found.TryGetValue(name, out shader))
			{
				shader = new Shader(name);
				found[name] = shader;
			}
			return shader;
		}

		/// <summary>Highest shader level of detail used everywhere.</summary>
		public static int globalMaximumLOD { get; set; } = int.MaxValue;

		/// <summary>Sets a global colour.</summary>
		public static void SetGlobalColor(string name, Color value)
		{
			globals.colors[name] = value;
		}

		/// <summary>Sets a global float.</summary>
		public static void SetGlobalFloat(string name, float value)
		{
			globals.floats[name] = value;
		}

		/// <summary>Sets a global vector.</summary>
		public static void SetGlobalVector(string name, Vector4 value)
		{
			globals.vectors[name] = value;
		}

		/// <summary>Sets a global matrix.</summary>
		public static void SetGlobalMatrix(string name, Matrix4x4 value)
		{
			globals.matrices[name] = value;
		}

		/// <summary>Sets a global texture.</summary>
		public static void SetGlobalTexture(string name, Texture value)
		{
			globals.textures[name] = value;
		}
	}

	/// <summary>
	/// Property values by name, as a material or the global shader state keeps them.
	/// </summary>
	internal sealed class MaterialProperties
	{
		public Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public Dictionary<string, float> floats = new Dictionary<string, float>();
		public Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
		public Dictionary<string, Matrix4x4> matrices = new Dictionary<string, Matrix4x4>();
		public Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		public Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		public Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();

		public bool Has(string name)
		{
			return colors.ContainsKey(name) || floats.ContainsKey(name) || vectors.ContainsKey(name) || matrices.ContainsKey(name) || textures.ContainsKey(name) || offsets.ContainsKey(name) || scales.ContainsKey(name);
		}

		public MaterialProperties Copy()
		{
			MaterialProperties copy = new MaterialProperties();
			copy.colors = new Dictionary<string, Color>(colors);
			copy.floats = new Dictionary<string, float>(floats);
			copy.vectors = new Dictionary<string, Vector4>(vectors);
			copy.matrices = new Dictionary<string, Matrix4x4>(matrices);
			copy.textures = new Dictionary<string, Texture>(textures);
			copy.offsets = new Dictionary<string, Vector2>(offsets);
			copy.scales = new Dictionary<string, Vector2>(scales);
			return copy;
		}
	}
}
