// Stand-in for the engine: renderers keep their materials and settings and compute their bounds; nothing is rendered.
using System;

namespace UnityEngine
{
	/// <summary>
	/// What makes an object visible: its materials and settings. Nothing is drawn.
	/// </summary>
	public class Renderer : Component
	{
		Material[] shared = new Material[0];
		bool[] instanced = new bool[0];

		/// <summary>Whether the renderer draws.</summary>
		public bool enabled { get; set; } = true;

		/// <summary>Whether the renderer casts shadows.</summary>
		public bool castShadows { get; set; } = true;

		/// <summary>Whether the renderer receives shadows.</summary>
		public bool receiveShadows { get; set; } = true;

		/// <summary>Order within the sorting layer.</summary>
		public int sortingOrder { get; set; }

		/// <summary>Whether a camera sees the renderer: it is enabled on an active object (no culling is done).</summary>
		public bool isVisible
		{
			get { return enabled && gameObject.activeInHierarchy; }
		}

		/// <summary>The first material, shared with other renderers.</summary>
		public Material sharedMaterial
		{
			get { return shared.Length > 0 ? shared[0] : null; }
			set
			{
				if (shared.Length == 0)
				{
					shared = new Material[1];
					instanced = new bool[1];
				}
				shared[0] = value;
				instanced[0] = false;
			}
		}

		/// <summary>The materials, shared with other renderers.</summary>
		public Material[] sharedMaterials
		{
			get { return (Material[])shared.Clone(); }
			set
			{
				shared = value != null ? (Material[])value.Clone() : new Material[0];
				instanced = new bool[shared.Length];
			}
		}

		/// <summary>
		/// The first material, copied for this renderer alone on first use; one set here is this renderer's own.
		/// </summary>
		public Material material
		{
			get { return Instance(0); }
			set
			{
				sharedMaterial = value;
				instanced[0] = true;
			}
		}

		/// <summary>The materials, each copied for this renderer alone on first use; those set here are its own.</summary>
		public Material[] materials
		{
			get
			{
				Material[] result = new Material[shared.Length];
				for (int i = 0; i < shared.Length; i++)
				{
					result[i] = Instance(i);
				}
				return result;
			}
			set
			{
				sharedMaterials = value;
				for (int i = 0; i < instanced.Length; i++)
				{
					instanced[i] = true;
				}
			}
		}

		/// <summary>The world-space box around what the renderer draws.</summary>
		public Bounds bounds
		{
			get
			{
				Bounds local = LocalBounds();
				Vector3 min = local.min;
				Vector3 max = local.max;
				Bounds world = new Bounds(transform.TransformPoint(min), Vector3.zero);
				for (int i = 1; i < 8; i++)
				{
					Vector3 corner = new Vector3((i & 1) != 0 ? max.x : min.x, (i & 2) != 0 ? max.y : min.y, (i & 4) != 0 ? max.z : min.z);
					world.Encapsulate(transform.TransformPoint(corner));
				}
				return world;
			}
		}

		/// <summary>The box around what is drawn, in the object's own space (a point at its origin unless a kind knows better).</summary>
		internal virtual Bounds LocalBounds()
		{
			return new Bounds(Vector3.zero, Vector3.zero);
		}

		Material Instance(int index)
		{
			if (index >= shared.Length || shared[index] == null)
			{
				return null;
			}
			if (!instanced[index])
			{
				Material copy = new Material(shared[index]);
				copy.name = shared[index].name + " (Instance)";
				shared[index] = copy;
				instanced[index] = true;
			}
			return shared[index];
		}
	}

	/// <summary>
	/// Draws the mesh of the object's MeshFilter.
	/// </summary>
	public class MeshRenderer : Renderer
	{
		internal override Bounds LocalBounds()
		{
			MeshFilter filter = GetComponent<MeshFilter>();
			return filter != null && filter.sharedMesh != null ? filter.sharedMesh.bounds : base.LocalBounds();
		}
	}

	/// <summary>
	/// Draws a mesh bent by bones.
	/// </summary>
	public class SkinnedMeshRenderer : Renderer
	{
		/// <summary>The mesh.</summary>
		public Mesh sharedMesh { get; set; }

		/// <summary>Copies the mesh in its current pose into another mesh (no bones move here, so the pose is the mesh's own).</summary>
		public void BakeMesh(Mesh mesh)
		{
			if (sharedMesh != null)
			{
				mesh.CopyFrom(sharedMesh);
			}
			else
			{
				mesh.Clear();
			}
		}

		internal override Bounds LocalBounds()
		{
			return sharedMesh != null ? sharedMesh.bounds : base.LocalBounds();
		}
	}

	/// <summary>
	/// Draws a sprite.
	/// </summary>
	public class SpriteRenderer : Renderer
	{
		/// <summary>The sprite.</summary>
		public Sprite sprite { get; set; }

		/// <summary>The tint.</summary>
		public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);

		internal override Bounds LocalBounds()
		{
			if (sprite == null)
			{
				return base.LocalBounds();
			}
			Rect rect = sprite.rect;
			float ppu = sprite.pixelsPerUnit;
			Vector3 size = new Vector3(rect.width / ppu, rect.height / ppu, 0f);
			Vector3 center = new Vector3((rect.width / 2f - sprite.pivot.x) / ppu, (rect.height / 2f - sprite.pivot.y) / ppu, 0f);
			return new Bounds(center, size);
		}
	}

	/// <summary>
	/// Draws a line through points.
	/// </summary>
	public class LineRenderer : Renderer
	{
		Vector3[] positions = new Vector3[0];

		/// <summary>Whether the points are in world space.</summary>
		public bool useWorldSpace { get; set; } = true;

		/// <summary>Width at the start.</summary>
		internal float startWidth { get; set; } = 1f;

		/// <summary>Width at the end.</summary>
		internal float endWidth { get; set; } = 1f;

		/// <summary>Colour at the start.</summary>
		internal Color startColor { get; set; } = new Color(1f, 1f, 1f, 1f);

		/// <summary>Colour at the end.</summary>
		internal Color endColor { get; set; } = new Color(1f, 1f, 1f, 1f);

		/// <summary>Number of points.</summary>
		internal int positionCount
		{
			get { return positions.Length; }
			set { Array.Resize(ref positions, Math.Max(0, value)); }
		}

		/// <summary>Sets the number of points.</summary>
		public void SetVertexCount(int count)
		{
			positionCount = count;
		}

		/// <summary>Sets one point.</summary>
		public void SetPosition(int index, Vector3 position)
		{
			if (index < 0 || index >= positions.Length)
			{
				Debug.LogError("LineRenderer.SetPosition index out of bounds!");
				return;
			}
			positions[index] = position;
		}

		/// <summary>Sets the widths at both ends.</summary>
		public void SetWidth(float start, float end)
		{
			startWidth = start;
			endWidth = end;
		}

		/// <summary>Sets the colours at both ends.</summary>
		public void SetColors(Color start, Color end)
		{
			startColor = start;
			endColor = end;
		}

		internal override Bounds LocalBounds()
		{
			if (positions.Length == 0)
			{
				return base.LocalBounds();
			}
			Bounds result = new Bounds(Local(positions[0]), Vector3.zero);
			foreach (Vector3 p in positions)
			{
				result.Encapsulate(Local(p));
			}
			return result;
		}

		Vector3 Local(Vector3 p)
		{
			return useWorldSpace ? transform.InverseTransformPoint(p) : p;
		}
	}

	/// <summary>
	/// Draws a trail behind a moving object.
	/// </summary>
	public class TrailRenderer : Renderer
	{
		/// <summary>How long a point of the trail lasts, in seconds.</summary>
		public float time { get; set; } = 5f;
	}

	/// <summary>
	/// Draws the particles of a legacy particle emitter.
	/// </summary>
	public class ParticleRenderer : Renderer
	{
	}
}
