/*
 * Holds kToolBar's working GUI styles, icons, button array and title strings, which UpdateTitle,
 * GetDefaultTitleText and the OnGUI drawing helpers refill from the current skin.
 */
using UnityEngine;

public partial class kToolBar : kAsset {

	GUISkin skin;
	GUIStyle exitButtonStyle;
	GUIStyle barStyle;
	ToolButtonStruct[] buttons;
	Texture2D iconEnabled;
	Texture2D iconDisabled;
	GUIStyle labelStyle;
	GUIStyle iconStyle;
	GUIStyle backButtonStyle;
	GUIStyle backButtonInactiveStyle;
	GUIStyle forwardButtonStyle;
	GUIStyle forwardButtonInactiveStyle;
	GUISkin currentSkin;
	string titleText;
	string buttonText;
	GUIStyle titleStyle;
}
