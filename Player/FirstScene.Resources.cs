using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
	/// <summary>
	/// What the jobs load and find beside the shell's start: the Resources assets the labels, the draw tool's toolbar, the
	/// loading progress and the VR control load, and the host's parts found once at wake (the proxy window, the screenshot
	/// canvas and the free screenshot camera) with its dbinit override pointing the related page at the data folder's list.
	/// </summary>
	public static partial class FirstScene
	{
		/// <summary>The Resources assets the jobs load: blank, with the components and children the code reads.</summary>
		private static void RegisterJobAssets()
		{
			// The 2D label's parts: its text and its GUI textures, the selection the text manager shares among them too (sized
			// by their pixel insets alone, so a zero scale).
			EngineLoop.CreatePrefab(kConstants.TEXT2D_PREFAB_TEXT, "Text2D Text").AddComponent<GUIText>();
			foreach (string path in new string[] { kConstants.TEXT2D_PREFAB_BACKGROUND, kConstants.TEXT2D_PREFAB_SELECTION, kConstants.TEXT2D_PREFAB_FLAG, kConstants.TEXT2D_PREFAB_HINT, kConstants.TEXT2D_PREFAB_LINK })
			{
				GameObject texture = EngineLoop.CreatePrefab(path, Path.GetFileName(path));
				texture.transform.localScale = Vector3.zero;
				texture.AddComponent<GUITexture>();
			}
			// The 2D label's hint icon in the development skin (its size makes the icon's pixel inset, which a click hits).
			Asset(kConstants.SKIN_TEXTURES_TEXT2D + "/(" + kConstants.SKIN_DEFAULT_ID + ") " + kConstants.TEXT2D_HINT, new Texture2D(24, 24));
			// The 3D label's flag, hint and link planes, and its background material.
			foreach (string path in new string[] { kConstants.TEXT3D_PREFAB_FLAG, kConstants.TEXT3D_PREFAB_HINT, kConstants.TEXT3D_PREFAB_LINK })
			{
				GameObject plane = EngineLoop.CreatePrefab(path, Path.GetFileName(path));
				plane.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
				plane.AddComponent<BoxCollider>();
			}
			Asset(kConstants.TEXT3D_MATERIAL_BACKGROUND, new Material((Shader)null));

			// The draw tool's toolbar icons in the development skin, the five line widths each as icon and panel item, both states.
			string prefix = "(" + kConstants.SKIN_DEFAULT_ID + ") " + kConstants.DRW_TEXTURE_PREFIX;
			List<string> icons = new List<string> { " Color", " Palette Color", " Selection", " Separator", " Undo Disable", " Undo Inactive Disable",
				" Redo Disable", " Redo Inactive Disable", " Close Disable", " Delete Disable", " Pencil Enable", " Pencil Disable", " Screenshot Enable", " Screenshot Disable" };
			foreach (string width in new string[] { "15", "25", "50", "75", "100" })
			{
				foreach (string state in new string[] { " Disable", " Enable" })
				{
					icons.Add(" Line Width " + width + state);
					icons.Add(" Line Width Panel " + width + state);
				}
			}
			foreach (string icon in icons)
			{
				Asset(prefix + icon, new Texture2D(32, 32));
			}

			// The loading progress of the development skin's type, without and with the logo: the loader's object and
			// camera, and the progress data with its bar.
			foreach (string logo in new string[] { string.Empty, "Logo" })
			{
				GameObject progress = EngineLoop.CreatePrefab("RenderPlayerLoadingScene/Prefabs/RenderPlayerLoadingProgress" + LoaderObjectType.Default + logo, "RenderPlayerLoadingProgress" + LoaderObjectType.Default + logo);
				Child(progress, kConstants.LOADER_OBJECT_OBJECT);
				GameObject camera = Child(progress, kConstants.LOADER_CAMERA_OBJECT);
				camera.AddComponent<Camera>();
				camera.AddComponent<kCameraFixed>();
				progress.AddComponent<RenderPlayerLoadingProgressData>().progressBarImage = Child(progress, "Progress Bar").AddComponent<Image>();
			}

			// The VR control's help and warning, each fading as a canvas group: the help's buttons back to the warning and closing
			// it, the warning's text and its accept button with its label, which their managers fill from the language's texts.
			GameObject vr = EngineLoop.CreatePrefab(kConstants.VR_UI_PREFAB, "VR_UI");
			GameObject help = Child(vr, "VrHelpUI");
			help.AddComponent<CanvasGroup>();
			VRHelpManager helpManager = help.AddComponent<VRHelpManager>();
			helpManager.vrHelpShowWarningButton = Clicked(Child(help, "Show Warning"), helpManager.ShowWarning);
			Clicked(Child(help, "Hide Help"), helpManager.HideHelp);
			GameObject warning = Child(vr, "VrWarningUI");
			warning.AddComponent<CanvasGroup>();
			VRWarningManager warningManager = warning.AddComponent<VRWarningManager>();
			warningManager.vrWarningText = Child(warning, "Warning Text").AddComponent<Text>();
			warningManager.vrWarningAcceptButton = Clicked(Child(warning, "Accept"), warningManager.AcceptWarning);
			warningManager.vrWarningAcceptLabel = Child(warningManager.vrWarningAcceptButton.gameObject, "Text").AddComponent<Text>();
			// The VR headset's camera rig: nothing of it is read.
			EngineLoop.CreatePrefab("FibrumResources/VR_Camera", "VR_Camera");
		}

		/// <summary>
		/// The host's parts the jobs find once at wake: the proxy window beside the load-failed display, the screenshot canvas,
		/// the free screenshot camera (off until the test mode switches to it), and the dbinit override giving the related
		/// page the address of the related list under the data folder.
		/// </summary>
		private static void BuildHostParts(GameObject host, string dataFolder)
		{
			// The proxy window is off until the load-failed display shows it.
			Child(host, "proxySettings").AddComponent<WindowProxySettings>().enabled = false;
			ScreenshotCanvas(host);
			GameObject taker = Child(host, "ScreenshotTaker");
			Camera camera = taker.AddComponent<Camera>();
			camera.enabled = false;
			taker.AddComponent<ScreenshotTaker>().cam = camera;
			string related = "file://" + Path.GetFullPath(Path.Combine(dataFolder, "related.txt")).Replace('\\', '/');
			TextAsset dbinit = new TextAsset("{\"settings\":{\"relatedAddress\":\"" + related + "\"}}");
			dbinit.name = "dbinit";
			host.GetComponent<RenderPlayer>().dbInitOverrides = new TextAsset[] { dbinit };
		}

		/// <summary>The screenshot canvas: the take button, and its inactive panel with the crop frame, its corner handle, borders, and its navigation's take, exit and ratio buttons.</summary>
		private static void ScreenshotCanvas(GameObject parent)
		{
			GameObject canvas = Child(parent, "Screenshot Canvas");
			canvas.AddComponent<Canvas>();
			CanvasScaler scaler = canvas.AddComponent<CanvasScaler>();
			GameObject panel = Child(canvas, "Screenshot Panel");
			panel.SetActive(false);
			RectTransform frame = Rect(panel, "Crop Frame");
			ScreenshotCropInterfaceManager crop = frame.gameObject.AddComponent<ScreenshotCropInterfaceManager>();
			crop.rectTransform = frame;
			crop.aspectRatioFitter = frame.gameObject.AddComponent<AspectRatioFitter>();
			crop.canvasScaler = scaler;
			crop.screenshotPanel = panel;
			crop.leftBorder = Rect(panel, "Left");
			crop.rightBorder = Rect(panel, "Right");
			crop.topBorder = Rect(panel, "Top");
			crop.bottomBorder = Rect(panel, "Bottom");
			crop.navigationPanel = Rect(frame.gameObject, "Navigation");
			// The navigation's two rows: the takes and the exit, and the ratio buttons (hidden when the frame is too narrow for them).
			RectTransform takes = Rect(crop.navigationPanel.gameObject, "Take");
			takes.sizeDelta = new Vector2(96f, 32f);
			RectTransform ratios = Rect(crop.navigationPanel.gameObject, "Ratio");
			ratios.sizeDelta = new Vector2(128f, 32f);
			crop.buttonList = new List<RectTransform> { takes, ratios };
			ScreenshotSkinChanger skin = panel.AddComponent<ScreenshotSkinChanger>();
			skin.oneByOneButtonImg = RatioButton(ratios, "1x1", 1f, 1f, crop);
			skin.fourByThreeButtonImg = RatioButton(ratios, "4x3", 4f, 3f, crop);
			skin.threeByTwoButtonImg = RatioButton(ratios, "3x2", 3f, 2f, crop);
			skin.sixteenByNineButtonImg = RatioButton(ratios, "16x9", 16f, 9f, crop);
			crop.screenshotSkinChanger = skin;
			// The corner grip: an image on the frame's bottom right corner, pressed and dragged by the pointer.
			RectTransform handle = Rect(frame.gameObject, "Handle");
			handle.anchorMin = new Vector2(1f, 0f);
			handle.anchorMax = handle.anchorMin;
			handle.sizeDelta = new Vector2(32f, 32f);
			handle.gameObject.AddComponent<Image>();
			crop.bottomRightCornerHandle = handle.gameObject.AddComponent<ScreenshotCropHandle>();
			crop.bottomRightCornerHandle.screenshotCropInterfaceManager = crop;
			TakeScreenshotButton take = canvas.AddComponent<TakeScreenshotButton>();
			take.canvasScaler = scaler;
			take.screenshotPanel = panel;
			take.screenshotCropInterfaceManager = crop;
			// The take buttons call the canvas's take button: the framed part, the whole screen, or leaving without a shot.
			skin.screenshotCropButtonImg = TakeButton(takes, "Crop");
			Clicked(skin.screenshotCropButtonImg.gameObject, take.CallTakeScreenshot, 1);
			skin.screenshotFullButtonImg = TakeButton(takes, "Full");
			Clicked(skin.screenshotFullButtonImg.gameObject, take.CallTakeScreenshot, 0);
			skin.screenshotExitButtonImg = TakeButton(takes, "Exit");
			Clicked(skin.screenshotExitButtonImg.gameObject, take.ExitScreenshotMode);
		}

		/// <summary>A button of the crop panel's navigation (a take or a ratio): its image.</summary>
		private static Image TakeButton(RectTransform row, string name)
		{
			RectTransform button = Rect(row.gameObject, name);
			button.sizeDelta = new Vector2(32f, 32f);
			return button.gameObject.AddComponent<Image>();
		}

		/// <summary>A ratio button of the crop panel: a click gives the crop frame its width to height ratio.</summary>
		private static Image RatioButton(RectTransform row, string name, float width, float height, ScreenshotCropInterfaceManager crop)
		{
			Image button = TakeButton(row, name);
			ScreenshotAspectRatioButton ratio = button.gameObject.AddComponent<ScreenshotAspectRatioButton>();
			ratio.widthRatio = width;
			ratio.heightRatio = height;
			ratio.screenshotCropInterfaceManager = crop;
			return button;
		}

		/// <summary>A child laid out from the canvas's lower left corner.</summary>
		private static RectTransform Rect(GameObject parent, string name)
		{
			RectTransform rect = Child(parent, name).AddComponent<RectTransform>();
			rect.anchorMin = Vector2.zero;
			rect.anchorMax = Vector2.zero;
			return rect;
		}
	}
}
