using System;


	/// <summary>TemplateReader initialization stages.</summary>
	/// <remarks>
	/// <para>
	/// The initialization of a scene requires a lot of job:
	/// </para>
	/// <list type="number">
	/// 	<item><description>Execute additional setups for <see cref="RenderPlayerCustomSetup"/>.</description></item>
	/// 	<item><description>Read the scene data from the <see cref="TemplateReader"/>.</description></item>
	/// 	<item><description>Request the scene texts from <see cref="TextManager"/></description></item>
	/// 	<item><description>Request the necessary texts for <see cref="SkinManager"/> and the skin itself, if skin change is requested.</description></item>
	/// 	<item><description>Finally assigning 3D <see cref="MultimediaResource">multimedia resources</see> by <see cref="TemplateReader.MultimediaResourceAssignmentPending"/>.</description></item>
	/// 	<item><description>Setting up scene-dependent generic GUI elements and the new skin.</description></item>
	/// 	<item><description>Setting up the additional pages with their skins and texts (if they were visible in the previous scene).</description></item>
	/// 	<item><description>Setting up scene-dependent windows and their skins and texts and the additional setup for <see cref="RenderPlayerCustomSetup"/>.</description></item>
	/// 	<item><description>Setting up the demo manager, that turns on/off the standalone control panel during scene demo.</description></item>
	/// 	<item><description>Post-setup</description></item>
	/// 	<item><description>End of initialization, start screen fading for start effects, particles, release the camera fading curtain, start animations, start additional logic.</description></item>
	/// </list>
	/// </remarks>
[Serializable]

public enum InitState {
	/// <summary>
	/// InitState members follow the order of the initialization steps listed above, so code
	/// comparing stages by value depends on this order. Error comes after Done, so a plain "greater
	/// than or equal to Done" test also matches Error.
	/// </summary>
	None,
	Start,
	PreSetup,
	Data,
	Texts,
	Skins,
	GUI,
	Pages,
	Windows,
	Control,
	PostSetup,
	Fading,
	Done,
	Error
}
