// Stand-in for the engine's Camera: real projection maths from its transform and settings; renders nothing (a render clears its target texture).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// A camera looking down its local +Z. Projects between world, viewport (0..1, origin bottom left) and
	/// screen (pixels of its rect on the screen or its target texture) from its field of view or orthographic size.
	/// </summary>
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public float depth;
		public int cullingMask = -1;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Color backgroundColor = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0.019607844f);
		public RenderTexture targetTexture;
		public RenderingPath renderingPath = RenderingPath.UsePlayerSettings;
		public TransparencySortMode transparencySortMode;
		public DepthTextureMode depthTextureMode;
		public bool hdr;

		private Rect normalizedRect = new Rect(0f, 0f, 1f, 1f);
		private float customAspect;
		private bool hasCustomAspect;
		private Matrix4x4 customProjection;
		private bool hasCustomProjection;

		/// <summary>The camera being rendered: none, since nothing is rendered.</summary>
		public static Camera current
		{
			get { return null; }
		}

		/// <summary>The first enabled camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (Camera cam in allCameras)
				{
					if (cam.CompareTag("MainCamera"))
					{
						return cam;
					}
				}
				return null;
			}
		}

		/// <summary>The enabled cameras of active objects, by depth.</summary>
		private static Camera[] allCameras
		{
			get
			{
				List<Camera> list = new List<Camera>();
				foreach (Object o in FindObjectsOfType(typeof(Camera)))
				{
					Camera cam = (Camera)o;
					if (cam.enabled)
					{
						list.Add(cam);
					}
				}
				list.Sort((a, b) => a.depth.CompareTo(b.depth));
				return list.ToArray();
			}
		}

		/// <summary>The viewport rect, normalized to the screen.</summary>
		public Rect rect
		{
			get { return normalizedRect; }
			set
			{
				float xMin = Mathf.Clamp01(value.xMin);
				float yMin = Mathf.Clamp01(value.yMin);
				normalizedRect = Rect.MinMaxRect(xMin, yMin, Mathf.Clamp(value.xMax, xMin, 1f), Mathf.Clamp(value.yMax, yMin, 1f));
			}
		}

		private float TargetWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
		private float TargetHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }

		/// <summary>The viewport rect in pixels of the screen (or the target texture).</summary>
		public Rect pixelRect
		{
			get { return new Rect(normalizedRect.x * TargetWidth, normalizedRect.y * TargetHeight, normalizedRect.width * TargetWidth, normalizedRect.height * TargetHeight); }
			set
			{
				float w = TargetWidth;
				float h = TargetHeight;
				rect = new Rect(value.x / w, value.y / h, value.width / w, value.height / h);
			}
		}

		public int pixelHeight { get { return (int)pixelRect.height; } }

		/// <summary>Width over height: set, or from the pixel rect until ResetAspect.</summary>
		public float aspect
		{
			get
			{
				if (hasCustomAspect)
				{
					return customAspect;
				}
				Rect r = pixelRect;
				return r.height > 0f ? r.width / r.height : 1f;
			}
			set
			{
				customAspect = value;
				hasCustomAspect = true;
			}
		}

		public void ResetAspect()
		{
			hasCustomAspect = false;
		}

		/// <summary>The path actually used: the player's default (forward) unless one is chosen.</summary>
		public RenderingPath actualRenderingPath
		{
			get { return renderingPath == RenderingPath.UsePlayerSettings ? RenderingPath.Forward : renderingPath; }
		}

		/// <summary>An OpenGL-style projection from the settings, until a custom one is set.</summary>
		public Matrix4x4 projectionMatrix
		{
			get
			{
				if (hasCustomProjection)
				{
					return customProjection;
				}
				if (orthographic)
				{
					float halfWidth = orthographicSize * aspect;
					return Matrix4x4.Ortho(-halfWidth, halfWidth, -orthographicSize, orthographicSize, nearClipPlane, farClipPlane);
				}
				return Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane);
			}
			set
			{
				customProjection = value;
				hasCustomProjection = true;
			}
		}

		public void ResetProjectionMatrix()
		{
			hasCustomProjection = false;
		}

		/// <summary>World to camera space, where the camera looks down -Z (the OpenGL convention).</summary>
		public Matrix4x4 worldToCameraMatrix
		{
			get { return Matrix4x4.Scale(new Vector3(1f, 1f, -1f)) * Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one).inverse; }
		}

		public Matrix4x4 cameraToWorldMatrix
		{
			get { return worldToCameraMatrix.inverse; }
		}

		/// <summary>Viewport x and y in 0..1 across the camera's rect; z is the distance in front of the camera.</summary>
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 eye = worldToCameraMatrix.MultiplyPoint3x4(position);
			Vector4 clip = projectionMatrix * new Vector4(eye.x, eye.y, eye.z, 1f);
			if (clip.w == 0f)
			{
				return new Vector3(0.5f, 0.5f, -eye.z);
			}
			return new Vector3((clip.x / clip.w + 1f) * 0.5f, (clip.y / clip.w + 1f) * 0.5f, -eye.z);
		}

		/// <summary>The world point at the viewport position, z units in front of the camera.</summary>
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Matrix4x4 inverseProjection = projectionMatrix.inverse;
			float nx = position.x * 2f - 1f;
			float ny = position.y * 2f - 1f;
			Vector3 near = inverseProjection.MultiplyPoint(new Vector3(nx, ny, -1f));
			Vector3 far = inverseProjection.MultiplyPoint(new Vector3(nx, ny, 1f));
			Vector3 eye;
			if (Math.Abs(far.z - near.z) < 1E-12f)
			{
				eye = near;
			}
			else
			{
				float t = (-position.z - near.z) / (far.z - near.z);
				eye = near + (far - near) * t;
			}
			return cameraToWorldMatrix.MultiplyPoint3x4(eye);
		}

		public Vector3 ViewportToScreenPoint(Vector3 position)
		{
			Rect r = pixelRect;
			return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect r = pixelRect;
			return new Vector3(r.width != 0f ? (position.x - r.x) / r.width : 0f, r.height != 0f ? (position.y - r.y) / r.height : 0f, position.z);
		}

		/// <summary>Screen pixels (origin bottom left); z is the distance in front of the camera.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			return ViewportToScreenPoint(WorldToViewportPoint(position));
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(ScreenToViewportPoint(position));
		}

		/// <summary>The ray from the near plane through the viewport point.</summary>
		public Ray ViewportPointToRay(Vector3 position)
		{
			Vector3 from = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			Vector3 to = ViewportToWorldPoint(new Vector3(position.x, position.y, farClipPlane));
			return new Ray(from, to - from);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return ViewportPointToRay(ScreenToViewportPoint(position));
		}

		/// <summary>
		/// Nothing is drawn: the target texture is cleared (unless the clear flags keep it), and the scripts on the camera's
		/// object get OnPreRender and OnPostRender, as for a render, with the target texture the active render target.
		/// </summary>
		public void Render()
		{
			if (targetTexture != null && clearFlags != CameraClearFlags.Depth && clearFlags != CameraClearFlags.Nothing)
			{
				targetTexture.pixels = null;
			}
			RenderTexture active = RenderTexture.active;
			RenderTexture.active = targetTexture;
			foreach (string message in new string[] { "OnPreRender", "OnPostRender" })
			{
				foreach (MonoBehaviour script in GetComponents<MonoBehaviour>())
				{
					if (script.isActiveAndEnabled)
					{
						Messages.Call(script, message);
					}
				}
			}
			RenderTexture.active = active;
		}

		/// <summary>Takes the other camera's settings, its transform's place and its layer.</summary>
		public void CopyFrom(Camera other)
		{
			fieldOfView = other.fieldOfView;
			nearClipPlane = other.nearClipPlane;
			farClipPlane = other.farClipPlane;
			orthographic = other.orthographic;
			orthographicSize = other.orthographicSize;
			depth = other.depth;
			cullingMask = other.cullingMask;
			clearFlags = other.clearFlags;
			backgroundColor = other.backgroundColor;
			targetTexture = other.targetTexture;
			renderingPath = other.renderingPath;
			transparencySortMode = other.transparencySortMode;
			depthTextureMode = other.depthTextureMode;
			hdr = other.hdr;
			normalizedRect = other.normalizedRect;
			customAspect = other.customAspect;
			hasCustomAspect = other.hasCustomAspect;
			customProjection = other.customProjection;
			hasCustomProjection = other.hasCustomProjection;
			transform.position = other.transform.position;
			transform.rotation = other.transform.rotation;
			gameObject.layer = other.gameObject.layer;
		}
	}
}
