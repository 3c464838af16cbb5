using System;


	/// <summary>
	/// Jelen keretrendszer által használt render order-ek enumerálása.
	/// </summary>
[Serializable]

public enum RenderQ {
	/// <summary>
	/// RenderQ lists the render orders from first to last. Code that compares them by value relies
	/// on this order, so new members belong at their proper position.
	/// </summary>
	First,
	EarlyGeometry,
	Geometry,
	LateGeometry,
	EarlyAlphatest,
	Alphatest,
	LateAlphatest,
	EarlyTransparent,
	Transparent,
	LateTransparent,
	EarlyParticle,
	Particle,
	LateParticle,
	EarlyText,
	Text,
	LateText,
	Last
}
