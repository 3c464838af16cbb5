// Stand-in for the engine's camera enums (plain values; renders nothing).
using System;

namespace UnityEngine
{
	/// <summary>What a camera clears before drawing.</summary>
	public enum CameraClearFlags
	{
		Skybox = 1,
		Color = 2,
		SolidColor = 2,
		Depth = 3,
		Nothing = 4
	}

	/// <summary>A camera's rendering path; ordered as the engine orders them.</summary>
	public enum RenderingPath
	{
		UsePlayerSettings = -1,
		VertexLit = 0,
		Forward = 1,
		DeferredLighting = 2,
		DeferredShading = 3
	}

	/// <summary>How transparent objects are sorted.</summary>
	public enum TransparencySortMode
	{
		Default = 0,
		Perspective = 1,
		Orthographic = 2,
		CustomAxis = 3
	}

	/// <summary>Which depth textures a camera generates.</summary>
	[Flags]
	public enum DepthTextureMode
	{
		None = 0,
		Depth = 1,
		DepthNormals = 2,
		MotionVectors = 4
	}
}
