// Stand-in for the engine: a material keeps its shader and property values by name; nothing is rendered.
using System;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	/// <summary>
	/// A shader and the property values set on it. A property never set reads as the usual shader default
	/// (colours opaque white, floats 0, no texture, offset 0, scale 1); HasProperty is true once it was set.
	/// </summary>
	public class Material : Object
	{
		MaterialProperties properties = new MaterialProperties();

		/// <summary>A material using the shader.</summary>
		public Material(Shader shader)
		{
			this.shader = shader;
			name = shader != null ? shader.name : "";
		}

		/// <summary>A copy of another material's shader and properties.</summary>
		public Material(Material source)
		{
			shader = source.shader;
			renderQueue = source.renderQueue;
			properties = source.properties.Copy();
			name = source.name;
		}

		/// <summary>A material from shader source text; the shader is the one named in it.</summary>
		public Material(string contents)
		{
			Match match = Regex.Match(contents ?? "", "Shader\\s*\"([^\"]*)\"");
			shader = match.Success ? Shader.Find(match.Groups[1].Value) : null;
			name = shader != null ? shader.name : "";
		}

		/// <summary>The shader.</summary>
		public Shader shader { get; set; }

		/// <summary>The render queue.</summary>
		public int renderQueue { get; set; } = 2000;

		/// <summary>The "_Color" property.</summary>
		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		/// <summary>The "_MainTex" property.</summary>
		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		/// <summary>The offset of "_MainTex".</summary>
		public Vector2 mainTextureOffset
		{
			get { return GetTextureOffset("_MainTex"); }
			set { SetTextureOffset("_MainTex", value); }
		}

		/// <summary>The scale of "_MainTex".</summary>
		public Vector2 mainTextureScale
		{
			get { return GetTextureScale("_MainTex"); }
			set { SetTextureScale("_MainTex", value); }
		}

		/// <summary>Number of passes of the shader (one: shaders are known only by name).</summary>
		public int passCount
		{
			get { return 1; }
		}

		/// <summary>Whether the property was set on this material.</summary>
		public bool HasProperty(string name)
		{
			return properties.Has(name);
		}

		/// <summary>Sets a colour.</summary>
		public void SetColor(string name, Color value)
		{
			properties.colors[name] = value;
		}

		/// <summary>A colour.</summary>
		public Color GetColor(string name)
		{
			Color value;
			return properties.colors.TryGetValue(name, out value) ? value : new Color(1f, 1f, 1f, 1f);
		}

		/// <summary>Sets a float.</summary>
		public void SetFloat(string name, float value)
		{
			properties.floats[name] = value;
		}

		/// <summary>A float.</summary>
		public float GetFloat(string name)
		{
			float value;
			return properties.floats.TryGetValue(name, out value) ? value : 0f;
		}

		/// <summary>Sets a vector.</summary>
		public void SetVector(string name, Vector4 value)
		{
			properties.vectors[name] = value;
		}

		/// <summary>Sets a texture.</summary>
		public void SetTexture(string name, Texture value)
		{
			properties.textures[name] = value;
		}

		/// <summary>A texture.</summary>
		public Texture GetTexture(string name)
		{
			Texture value;
			return properties.textures.TryGetValue(name, out value) ? value : null;
		}

		/// <summary>Sets a texture's offset.</summary>
		public void SetTextureOffset(string name, Vector2 value)
		{
			properties.offsets[name] = value;
		}

		/// <summary>A texture's offset.</summary>
		public Vector2 GetTextureOffset(string name)
		{
			Vector2 value;
			return properties.offsets.TryGetValue(name, out value) ? value : new Vector2(0f, 0f);
		}

		/// <summary>Sets a texture's scale.</summary>
		public void SetTextureScale(string name, Vector2 value)
		{
			properties.scales[name] = value;
		}

		/// <summary>A texture's scale.</summary>
		public Vector2 GetTextureScale(string name)
		{
			Vector2 value;
			return properties.scales.TryGetValue(name, out value) ? value : new Vector2(1f, 1f);
		}

		/// <summary>Takes every property value of another material (the shader stays).</summary>
		public void CopyPropertiesFromMaterial(Material mat)
		{
			properties = mat.properties.Copy();
		}

		/// <summary>Activates a pass for drawing (nothing is drawn); true as the pass exists.</summary>
		public bool SetPass(int pass)
		{
			return pass >= 0 && pass < passCount;
		}
	}
}
