using System;


	/// <summary>Visibility type ebjects to Set Visibility on.</summary>
[Serializable]

public enum TemplateEventSetVisibilityType {
	/// <summary>
	/// TemplateEventSetVisibilityType defaults to GameObject.
	/// </summary>
	GameObject,
	Renderer,
	Text2D,
	Text3D
}
