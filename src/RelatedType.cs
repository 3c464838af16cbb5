using System;


	/// <summary>
	/// The types of scenes known by render player.
	/// </summary>
[Serializable]

public enum RelatedType {
	/// <summary>
	/// RelatedType defaults to Scene.
	/// </summary>
	Scene,
	Image,
	Video,
	Sound,
	Tool,
	Clip,
	Microcurriculum
}
