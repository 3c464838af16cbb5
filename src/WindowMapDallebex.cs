/*
 * Shows an externally loaded map image in a panel window, cropped by imageOffsetRect and scaled to
 * the screen. Each Update looks up the texture named by imageId in the ExternalTextureManager on
 * the same object. Content draws it and sizes the window to the crop. When the window is disabled,
 * the quiz window found at Awake has its button state switched off.
 */
using UnityEngine;

[System.Serializable]
[RequireComponent(typeof(ExternalTextureManager))]
public class WindowMapDallebex : kPanelWindow {
	public float imageScale;
	public Rect imageOffsetRect;
	public string imageId;
	public Texture2D image;
	// object references
	public ExternalTextureManager externalTextureManager;
	public WindowQuizDallebex windowQuizDallebex;
	private float originalImageScale;

	public WindowMapDallebex() {
		imageScale = 1f;
		imageId = "terkep";
		originalImageScale = 1f;
	}

	public override void Awake() {
		originalImageScale = imageScale;
		base.Awake();
		externalTextureManager = (ExternalTextureManager)gameObject.GetComponent(typeof(ExternalTextureManager));
		windowQuizDallebex = (WindowQuizDallebex)Object.FindObjectOfType(typeof(WindowQuizDallebex));
	}

	public override void OnReady() {
	}

	public override void Update() {
		int i = default(int);
		base.Update();
		// image
		if (
			(imageId != string.Empty) &&
			(externalTextureManager != null)
		) {
			// The lookup runs every frame, so a texture that loads later is picked up; the first
			// matching name wins.
			for (i = 0; i < externalTextureManager.rendererData.Length; i++) {
				if (externalTextureManager.rendererData[i].textureName == imageId) {
					image = (Texture2D)externalTextureManager.rendererData[i].texture;
					break;
				}
			}
		}
	}

	protected override void Content(Rect rect, bool isRTL, Event @event) {
		if (image != null) {
			float scale = 1f;
			float screenWidth = Screen.width;
			float screenHeight = Screen.height;
			// Screens narrower than the default aspect scale by width and others by height, so the
			// image fits inside the default frame.
			if ((screenWidth / (screenHeight)) < (kConstants.DEFAULT_WINDOW_WIDTH / (kConstants.DEFAULT_WINDOW_HEIGHT))) {
				scale = (screenWidth / kConstants.DEFAULT_WINDOW_WIDTH);
			} else {
				scale = (screenHeight / kConstants.DEFAULT_WINDOW_HEIGHT);
			}
			// The image is shifted left and up by the offset so the crop starts at the window
			// origin; offset (100, 50, 600, 450) with both scales 1 draws at (-100, -50) and sizes
			// the window 500 by 400, so width and height act as right and bottom edges.
			Rect placeholder_rect = new Rect(
				((0 - imageOffsetRect.x) * imageScale * scale),
				((0 - imageOffsetRect.y) * imageScale * scale),
				image.width * imageScale * scale,
				image.height * imageScale * scale
			);
			GUI.DrawTexture(placeholder_rect, image);
			ResizeToContentSize(
				(int)((imageOffsetRect.width - imageOffsetRect.x) * imageScale * scale),
				(int)((imageOffsetRect.height - imageOffsetRect.y) * imageScale * scale)
			);
		}
	}

	public override void OnDisable() {
		base.OnDisable();
		// Only a quiz window found at Awake is updated.
		if (windowQuizDallebex != null) {
			windowQuizDallebex.SetButtonState(false);
		}
	}

	public override void OnLanguageChanged(object[] @params) {}

	public override void Main() {}
}
