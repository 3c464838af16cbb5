using System;


/// <remarks>
/// Ezzel a típussal lehet a VirtualCameraMenuPanelController-nál beállítani, hogy milyen módszer szerint történjen
/// a VirtualCameraMenuThumbButtonPanel pivotjának pozicionálása. Ezen belül megkülönböztethetünk két eseteet,
/// amit a View nevű gyerek objektum belsejében érünk el.
/// 	<list type="bullet">
/// 		<item>
/// 			A View -> Orbit étesetében, amely a Orbital mód. Itt az orbital mód szerint, azaz a kamera forgásánál
/// 			futó irány alapján pozicionálja a kamera. Ez esetben a VirtualCameraHeadtracking enni módszere aktív.
/// 		</item>
/// 		<item>
/// 			A View -> FreeView esetnél a View forgatása alapján pozicionálja a felület objektumot.
/// 		</item>
/// 	</list>
/// </remarks>
[Serializable]

public enum VirtualCameraMenuPanelPositioningMode {
	/// <summary>
	/// Orbit places the panel pivot by the camera's orbital direction, using the
	/// VirtualCameraHeadtracking method. FreeView places it by the View's rotation.
	/// </summary>
	Orbit,
	FreeView
}
