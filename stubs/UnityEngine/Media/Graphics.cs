// Stand-in for the engine: the drawing calls (Graphics, GL, Gizmos) draw nothing but a 2D texture blitted into a render texture; Gizmos keeps its colour.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Immediate drawing calls: nothing is drawn.
	/// </summary>
	public sealed class Graphics
	{
		/// <summary>Copies a 2D texture's pixels into a render texture, stretched to its size (other sources and the screen: nothing is drawn).</summary>
		public static void Blit(Texture source, RenderTexture dest)
		{
			Texture2D picture = source as Texture2D;
			if (picture == null || dest == null || picture.width == 0 || picture.height == 0)
			{
				return;
			}
			Color32[] from = picture.GetPixels32();
			Color32[] to = new Color32[dest.width * dest.height];
			for (int y = 0; y < dest.height; y++)
			{
				for (int x = 0; x < dest.width; x++)
				{
					to[y * dest.width + x] = from[y * picture.height / dest.height * picture.width + x * picture.width / dest.width];
				}
			}
			dest.pixels = to;
		}

		/// <summary>Copies a texture into a render target through a material (nothing is drawn).</summary>
		public static void Blit(Texture source, RenderTexture dest, Material mat)
		{
		}

		/// <summary>Copies a texture into a render target through a material pass (nothing is drawn).</summary>
		public static void Blit(Texture source, RenderTexture dest, Material mat, int pass)
		{
		}

		/// <summary>Draws a mesh for one frame (nothing is drawn).</summary>
		public static void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material, int layer)
		{
		}

		/// <summary>Draws a mesh for one frame (nothing is drawn).</summary>
		public static void DrawMesh(Mesh mesh, Vector3 position, Quaternion rotation, Material material, int layer)
		{
		}
	}

	/// <summary>
	/// Low-level drawing: nothing is drawn.
	/// </summary>
	public sealed class GL
	{
		/// <summary>Draw lines.</summary>
		public const int LINES = 1;

		/// <summary>Draw triangles.</summary>
		public const int TRIANGLES = 4;

		/// <summary>Draw quads.</summary>
		public const int QUADS = 7;

		/// <summary>Starts drawing primitives of a mode (nothing is drawn).</summary>
		public static void Begin(int mode)
		{
		}

		/// <summary>Ends drawing primitives.</summary>
		public static void End()
		{
		}

		/// <summary>Gives a vertex (nothing is drawn).</summary>
		public static void Vertex3(float x, float y, float z)
		{
		}

		/// <summary>Sets the colour of the next vertices (nothing is drawn).</summary>
		public static void Color(Color c)
		{
		}

		/// <summary>Sets the texture coordinate of the next vertices (nothing is drawn).</summary>
		public static void TexCoord2(float x, float y)
		{
		}

		/// <summary>Saves the matrices (nothing is drawn).</summary>
		public static void PushMatrix()
		{
		}

		/// <summary>Restores the matrices (nothing is drawn).</summary>
		public static void PopMatrix()
		{
		}

		/// <summary>Sets up an orthographic projection (nothing is drawn).</summary>
		public static void LoadOrtho()
		{
		}
	}

	/// <summary>
	/// Editor drawing aids: nothing is drawn; the colour is kept.
	/// </summary>
	public sealed class Gizmos
	{
		/// <summary>The colour of the next gizmos.</summary>
		public static Color color { get; set; } = new Color(1f, 1f, 1f, 1f);

		/// <summary>Draws a line (nothing is drawn).</summary>
		public static void DrawLine(Vector3 from, Vector3 to)
		{
		}

		/// <summary>Draws a solid box (nothing is drawn).</summary>
		public static void DrawCube(Vector3 center, Vector3 size)
		{
		}

		/// <summary>Draws a wire box (nothing is drawn).</summary>
		public static void DrawWireCube(Vector3 center, Vector3 size)
		{
		}

		/// <summary>Draws a solid sphere (nothing is drawn).</summary>
		public static void DrawSphere(Vector3 center, float radius)
		{
		}

		/// <summary>Draws a wire sphere (nothing is drawn).</summary>
		public static void DrawWireSphere(Vector3 center, float radius)
		{
		}

		/// <summary>Draws an icon (nothing is drawn).</summary>
		public static void DrawIcon(Vector3 center, string name)
		{
		}

		/// <summary>Draws an icon (nothing is drawn).</summary>
		public static void DrawIcon(Vector3 center, string name, bool allowScaling)
		{
		}
	}
}
