/*
 * Tracks the screen for an asset component. Each frame it rebuilds a shared static rectangle: the
 * screen minus the current page width and the tool bar and control bar heights. It fires resize
 * events when that rectangle or the physical screen size changes, and advances queued thumbnail
 * scaling. It also picks a render resolution from the performance level, captures screenshots and
 * optionally shrinks them with a weighted 3x3 blur, locks or unlocks orientation, and estimates
 * the physical diagonal. Awake must run first, because it records the original size, orientation
 * and offset that SetResolution, ResetResolution, SwitchToFullScreen and OnSkinChanged later read
 * back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang.Runtime;

[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/System/Screen")]
public class kScreen : kAsset {
	// Public methods //
	[NonSerialized]
	public static VirtualScreenRect rect = new VirtualScreenRect();
	
	// Button Rect //
	VirtualScreenRect _screenRectOffset = new VirtualScreenRect(0, 4, -4, 0);
	/// <summary>
	/// Sizes last passed to DoScreenResize, compared each frame in UpdateVirtualScreenRect to
	/// decide whether a new resize event is due.
	/// </summary>
	int lastVirtualScreenWidth = 0;
	int lastVirtualScreenHeight = 0;
	int lastPhysicalScreenWidth = 0;
	int lastPhysicalScreenHeight = 0;
	
	// Store screenshot //
	UnityEngine.Texture2D screenshotTexture;
	
	// Calculate original screen rect //
	VirtualScreenRect _originalScreenRectOffset = new VirtualScreenRect();
	
	// Async thumbnail scale //
	AsyncThumbnailScaleData[] asyncThumbnailScaleData = new AsyncThumbnailScaleData[0];
	
	// Screen Orientation //
	ScreenOrientation originalScreenOrientation = ScreenOrientation.AutoRotation;
	/// <summary>
	/// Recomputed on every UpdateAsyncThumbnailScale call that finds a non-empty queue; true while
	/// some queued entry is still unfinished.
	/// </summary>
	bool scaleInProgress;
	bool screenOrientationLocked;
	
	// Screen size //
	float physicalSize;
	/// <summary>
	/// Captured in Awake and again on entering full screen; SetResolution scales from this size and
	/// leaving full screen restores it.
	/// </summary>
	int originalWindowWidth;
	int originalWindowHeight;
	int lastWindowWidth;
	int lastWindowHeight;
	ScreenOrientation lastOrientation;
	float currentResolutionMultiplier = 1.0f;
	
	// Quality menu items //
	float resolutionDivisor = 1.0f;
	/// <summary>
	/// Read after a resolution change: when true the skin is resized if the screen size actually
	/// changed; set back to true at the end of SetResolution.
	/// </summary>
	bool resetSkinSize = true;
	
	// Other //
	string projectorCheckText = String.Empty;
	
	/// <summary>
	/// These snapshots are the baseline for later scaling and restoring, so they must be taken
	/// before any resolution change.
	/// </summary>
	public override void Awake() {
		originalWindowWidth = Screen.width;
		originalWindowHeight = Screen.height;
		lastWindowWidth = Screen.width;
		lastWindowHeight = Screen.height;
		// Calculate original screen rect //
		_originalScreenRectOffset = _screenRectOffset;
		// Screen Orientation //
		originalScreenOrientation = Screen.orientation;
		lastOrientation = Screen.orientation;
		// Runs as a coroutine, so the autorotate flags change only at the end of the first frame.
		StartCoroutine(UnlockScreenOrientation());
		// Physical size is computed once here and is not refreshed by later resolution changes
		// unless this is called again.
		CheckScreenPhysicalSize();
	}
	
	// Screen resolution //
	public override Vector2 GetOriginalWindowSize() {
		return new Vector2(originalWindowWidth, originalWindowHeight);
	}
	
	/// <summary>
	/// Yields one frame at a time until either dimension differs from the size at the call; if the
	/// size never changes, the coroutine never ends.
	/// </summary>
	public override IEnumerator WaitForScreenResolutionChange() {
		int origWidth = Screen.width;
		int origHeight = Screen.height;
		while(Screen.width == origWidth && Screen.height == origHeight) {
			yield return null;
		}
	}
	
	/// <summary>
	/// Only the Medium and Low paths of SetResolution can raise the divisor above 1, so this
	/// reports whether the last call lowered the resolution.
	/// </summary>
	public override bool IsResolutionDivisorChanged() {
		return resolutionDivisor > 1;
	}
	
	public override void SetResolution() {
		StartCoroutine(SetResolution(_reset:false));
	}
	
	/// <summary>
	/// Restores the original pixel count and keeps the current aspect: for example, an original
	/// 768x1024 on a screen now 1024 wide and 768 high is set to 1024x768. When the divisor check
	/// reports no change, nothing is set and no frame is waited.
	/// </summary>
	public override IEnumerator ResetResolution() {
		int resMin = Mathf.Min(originalWindowWidth, originalWindowHeight);
		int resMax = Mathf.Max(originalWindowWidth, originalWindowHeight);
		if(k.screen.IsResolutionDivisorChanged()) {
			if(Screen.width > Screen.height) {
				Screen.SetResolution(width:resMax, height:resMin, fullscreen:true);
			}
			else {
				Screen.SetResolution(width:resMin, height:resMax, fullscreen:true);
			}
			yield return new WaitForEndOfFrame();
		}
	}
	
	public override IEnumerator SetResolution(bool _reset) {
		// Get current width/height //
		float lastWidth = Screen.width;
		float lastHeight = Screen.height;
		// Landscape resolution //
		float origLandscapeWidth = originalWindowWidth;
		float origLandscapeHeight = originalWindowHeight;
		// When the device has turned between landscape and portrait since Awake, the stored width
		// and height are swapped so the request matches the current orientation.
		if((originalScreenOrientation == ScreenOrientation.LandscapeLeft || originalScreenOrientation == ScreenOrientation.LandscapeRight) &&
			(Screen.orientation == ScreenOrientation.Portrait || Screen.orientation == ScreenOrientation.PortraitUpsideDown) ||
			(originalScreenOrientation == ScreenOrientation.Portrait || originalScreenOrientation == ScreenOrientation.PortraitUpsideDown) &&
			(Screen.orientation == ScreenOrientation.LandscapeLeft || Screen.orientation == ScreenOrientation.LandscapeRight)) {
        	// Swaps without a temporary: 1024 and 768 become 1792 and 768, then 1792 and 1024,
        	// then 768 and 1024.
        	origLandscapeWidth = origLandscapeWidth + origLandscapeHeight;
        	origLandscapeHeight = origLandscapeWidth - origLandscapeHeight;
        	origLandscapeWidth = origLandscapeWidth - origLandscapeHeight;
		}
		resolutionDivisor = 1.0f;
		if(_reset == false) {
			// Divisors compound. Medium or Low first applies the medium divisor when the original
			// pixel count reaches the medium threshold. Low alone then multiplies in the low
			// divisor if the already reduced pixel count still reaches the low threshold. With
			// _reset true the divisor stays 1.
			if(k.performance.GetLevel() == PerformanceLevel.Low || k.performance.GetLevel() == PerformanceLevel.Medium) {
				if((origLandscapeWidth * origLandscapeHeight) >= kConstants.QUALIY_SETTINGS_MEDIUM_PIXEL_COUNT) {
					this.resolutionDivisor *= kConstants.PERFORMANCE_MEDIUM_RESOLUTION_DIVISOR;
				}
			}
			if(k.performance.GetLevel() == PerformanceLevel.Low) {
				if(((origLandscapeWidth / resolutionDivisor) * (origLandscapeHeight / resolutionDivisor)) >= kConstants.QUALIY_SETTINGS_LOW_PIXEL_COUNT) {
					this.resolutionDivisor *= kConstants.PERFORMANCE_LOW_RESOLUTION_DIVISOR;
				}
			}
		}
		// High ignores the divisor. A level matching no case leaves the resolution alone, though
		// the waits below still run.
		switch(k.performance.GetLevel()) {
			case PerformanceLevel.High:{
				Screen.SetResolution(width:(int)origLandscapeWidth, height:(int)origLandscapeHeight, fullscreen:true);
				break;
			}
			case PerformanceLevel.Medium:{
				Screen.SetResolution(width:(int)Mathf.Round(origLandscapeWidth / resolutionDivisor), height:(int)Mathf.Round(origLandscapeHeight / resolutionDivisor), fullscreen:true);
				break;
			}
			case PerformanceLevel.Low:{
				Screen.SetResolution(width:(int)Mathf.Round(origLandscapeWidth / resolutionDivisor), height:(int)Mathf.Round(origLandscapeHeight / resolutionDivisor), fullscreen:true);
				break;
			}
		}
		// Waits for the end of frame and five more frames so Screen.width and height show the new
		// resolution before they are compared with the size captured at the start.
		yield return new WaitForEndOfFrame();
		yield return StartCoroutine(kUtils.WaitFrames(5));
		// Rescale skin due to resolution change //
		if(resetSkinSize) {
			// Rescale skin due to resolution changes //
			if(lastWidth != Screen.width || lastHeight != Screen.height) {
				k.skinManager.SetOptimalSkinSize();
			}
		}
		resetSkinSize = true;
	}
	
	// Update is called once per frame //
	public override void Update() {
		UpdateVirtualScreenRect();
		UpdateAsyncThumbnailScale();
	}
	
	// Button Rect //
	public override void UpdateVirtualScreenRect() {
		// Right To Left modifier //
		bool isRTL = k.data.IsRightToLeft();
		// Adjust virtual screen rect //
		kPage currentPage = k.pageManager.GetCurrentPage();
		// Get visible widths/heights //
		float currentPageWidth = currentPage != null && currentPage.enabled == true ? currentPage.GetVisibleWidth() : 0;
		// A disabled bar contributes zero height, so the rectangle grows into its space.
		float toolBarHeight = kService.toolBar.enabled == true ? kService.toolBar.GetVisibleHeight() : 0;
		float controlBarHeight = kService.controlBar.enabled == true ? kService.controlBar.GetVisibleHeight() : 0;
		// Offset virtual screen rect manually //
		int left = (int)Mathf.Clamp(isRTL == true ? currentPageWidth + _screenRectOffset.left : 0, 0, Screen.width);
		int right = (int)Mathf.Clamp(isRTL == true ? Screen.width : Screen.width - currentPageWidth + _screenRectOffset.right, 0, Screen.width);
		int top = (int)Mathf.Clamp(toolBarHeight + _screenRectOffset.top, 0, Screen.height);
		int bottom = (int)Mathf.Clamp(Screen.height - controlBarHeight + _screenRectOffset.bottom, 0, Screen.height);
		// Element sizes //
		rect.left = left;
		rect.right = right;
		rect.top = top;
		rect.bottom = bottom;
		// Abs keeps the size non-negative even if a large page or bar pushes one clamped edge past
		// the other.
		rect.width = Mathf.Abs(right - left);
		rect.height = Mathf.Abs(bottom - top);
		// Execute events //
		if(kGlobals.sceneStarted == true) {
			// A virtual-size change fires with false. A physical change fires with true only when
			// the virtual size is unchanged, and the first branch does not record the physical
			// size, so a physical event may follow on the next frame. Before the scene starts,
			// sizes are only recorded, so the initial layout fires nothing.
			if(lastVirtualScreenWidth != rect.width || lastVirtualScreenHeight != rect.height) {
				k.events.DoScreenResize(rect, Screen.width, Screen.height, false);
				lastVirtualScreenWidth = rect.width;
				lastVirtualScreenHeight = rect.height;
			}
			else {
				if(lastPhysicalScreenWidth != Screen.width || lastPhysicalScreenHeight != Screen.height) {
					k.events.DoScreenResize(rect, Screen.width, Screen.height, true);
					lastPhysicalScreenWidth = Screen.width;
					lastPhysicalScreenHeight = Screen.height;
				}
			}
		}
		else {
			lastVirtualScreenWidth = rect.width;
			lastVirtualScreenHeight = rect.height;
			lastPhysicalScreenWidth = Screen.width;
			lastPhysicalScreenHeight = Screen.height;
		}
	}
	
	// Store screenshot //
	public override void TakeScreenshot(int width, int height) {
		ClearScreenshotTexture();
		StartCoroutine(CreateScreenshotTexture(width, height));
	}
	
	// Store screenshot //
	public override void TakeScreenshot() {
		// Zero sizes skip scaling and keep the full-screen capture.
		TakeScreenshot(0, 0);
	}
	
	// Store screenshot //
	public override IEnumerator CreateScreenshotTexture(int width, int height) {
		// ReadPixels must run after rendering finishes, hence the end-of-frame wait.
		yield return new WaitForEndOfFrame();
		screenshotTexture = new UnityEngine.Texture2D(Screen.width, Screen.height, TextureFormat.ARGB32, true);
		screenshotTexture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0, true);
		// Forces every pixel opaque, discarding the captured alpha.
		for (int x = 0; x < Screen.width; x++) {
			for (int y = 0; y < Screen.height; y++) {
				Color pixel = screenshotTexture.GetPixel(x, y);
				pixel.a = 1.0f;
				screenshotTexture.SetPixel(x, y, pixel);
			}
		}
		screenshotTexture.Apply(true);
		if(width > 0 && height > 0) {
			Texture2D unscaledTexture = screenshotTexture;
			screenshotTexture = ScaleTexture(screenshotTexture, width, height);
			// ScaleTexture returns the source itself when it already has the requested size, and
			// destroying it then would destroy the result.
			if(screenshotTexture != unscaledTexture) {
				UnityEngine.Object.Destroy(unscaledTexture);
			}
		}
		k.events.DoScreenshot(screenshotTexture);
	}
	
	// Store screenshot //
	public override Texture2D GetScreenshotTexture() {
		return screenshotTexture;
	}
	
	// Store screenshot //
	public override void ClearScreenshotTexture() {
		// Destroy frees the engine texture; the field is nulled either way so later calls see no
		// screenshot.
		if(screenshotTexture != null) {
			UnityEngine.Object.Destroy(screenshotTexture);
		}
		screenshotTexture = null;
	}
	
	// Change the orientation of device //
	public override IEnumerator LockScreenOrientation() {
		// Forces landscape-left unless the screen is already in either landscape orientation, then
		// turns off all autorotation so it stays there until UnlockScreenOrientation.
		yield return new WaitForEndOfFrame();
		screenOrientationLocked = true;
		if(Screen.orientation != ScreenOrientation.LandscapeLeft && Screen.orientation != ScreenOrientation.LandscapeRight) {
			Screen.orientation = ScreenOrientation.LandscapeLeft;
		}
		Screen.autorotateToPortrait = false;
		Screen.autorotateToPortraitUpsideDown = false;
		Screen.autorotateToLandscapeLeft = false;
		Screen.autorotateToLandscapeRight = false;
	}
	
	public override IEnumerator UnlockScreenOrientation() {
		yield return new WaitForEndOfFrame();
		screenOrientationLocked = false;
		Screen.autorotateToPortrait = true;
		Screen.autorotateToPortraitUpsideDown = true;
		Screen.autorotateToLandscapeLeft = true;
		Screen.autorotateToLandscapeRight = true;
		// AutoRotation hands orientation back to the autorotate flags enabled just above.
		Screen.orientation = ScreenOrientation.AutoRotation;
	}
	
	public override bool IsDeviceTablet() {
		return GetScreenPhysicalSize() >= kConstants.TABLET_MINIMUM_PHYSICAL_SCREEN_SIZE;
	}
	
	public override float GetScreenPhysicalSize() {
		return physicalSize;
	}
	
	public override void CheckScreenPhysicalSize() {
		// Diagonal in pixels divided by dpi gives inches; a dpi of 1 or less, such as 0 when
		// unreported, falls back to 96. Example: 1024x768 at 96 dpi gives 1280 / 96 ≈ 13.3.
		float h = Mathf.Sqrt(Screen.currentResolution.width * Screen.currentResolution.width + Screen.currentResolution.height * Screen.currentResolution.height);
		physicalSize = h / (Screen.dpi <= 1 ? 96 : Screen.dpi);
	}
	
	public override void SwitchToFullScreen(bool _state) {
		// When kGlobals.telrilia is set, the request goes out as a JSON message with the flag
		// lowercased to true or false, and the local screen is left unchanged.
		if(kGlobals.telrilia == true) {
			k.events.DoSendJsonMsgToTelriLia("{\"OnStereoView\":{\"fullscreen\":\"" + _state.ToString().ToLower() + "\"}}");
			return;
		}
		if(_state == true) {
			// Set original screen size //
			originalWindowWidth = Screen.width;
			originalWindowHeight = Screen.height;
			// Change screen resolution to monitor's native resolution //
			Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, fullscreen:true);
		} else if(Screen.fullScreen == true) {
			// Restores only when currently full screen.
			Screen.SetResolution(originalWindowWidth, originalWindowHeight, fullscreen:false);
		}
	}
	
	// Scale texture //
	public override Texture2D ScaleTexture(Texture2D source, int targetWidth, int targetHeight) {
		// Treats the source as a screenshot, so large reductions may resize the caller's source
		// texture itself.
		return ScaleTexture(source, targetWidth, targetHeight, true);
	}
	
	public override void UpdateAsyncThumbnailScale() {
		// Only the first unfinished entry is advanced each frame, so thumbnails scale one after
		// another; once every entry reports done, the queue is emptied.
		if(asyncThumbnailScaleData.Length > 0) {
			scaleInProgress = false;
			for(int i = 0; i < asyncThumbnailScaleData.Length; i++) {
				if(asyncThumbnailScaleData[i].done == false) {
					asyncThumbnailScaleData[i].Update();
					scaleInProgress = true;
					break;
				}
			}
			// If no scale is in progress, clear scale data //
			if(scaleInProgress == false) {
				asyncThumbnailScaleData = new AsyncThumbnailScaleData[0];
			}
		}
	}
	
	public override void AsyncScaleThumbnail(ControlButtonStruct controlButtonStruct, int targetWidth, int targetHeight) {
		// Builds a new array with the entry appended; later Update calls process it.
		asyncThumbnailScaleData = (AsyncThumbnailScaleData[])RuntimeServices.AddArrays(typeof(AsyncThumbnailScaleData), asyncThumbnailScaleData, new AsyncThumbnailScaleData[] { new AsyncThumbnailScaleData(controlButtonStruct, targetWidth, targetHeight) });
	}
	
	// Actual logic for scaling texture //
	public override Texture2D ScaleTexture(Texture2D source, int targetWidth, int targetHeight, bool isScreenshot) {
		// A matching size returns the same object rather than a copy, so a caller must not destroy
		// both.
		if(source && targetWidth > 0 && targetHeight > 0 && source.width == targetWidth && source.height == targetHeight) {
			return source;
		} else {
			Texture2D result = null;
			// A null source or a non-positive size yields null.
			if(source && targetWidth > 0 && targetHeight > 0) {
				result = new Texture2D(targetWidth, targetHeight, source.format, true);
				Color[] rpixels = result.GetPixels(0);
				// incX and incY step one output pixel in UV space; blurIncX and blurIncY are one
				// source texel, the offset used for the 3x3 neighbourhood.
				float incX = (1.0f / (float)targetWidth) * 1;
				float incY = (1.0f / (float)targetHeight) * 1;
				float blurIncX = (1.0f / (float)source.width) * 1;
				float blurIncY = (1.0f / (float)source.height) * 1;
				Color32[] pixels32 = null;
				// If either target dimension is not smaller than the source, the offsets become 0
				// and all nine samples hit the same point, so the result equals the centre sample.
				if(targetWidth >= source.width || targetHeight >= source.height) {
					blurIncX = 0;
					blurIncY = 0;
				} else if(targetWidth < source.width/8f && targetHeight < source.height/8f) {
					// Branches run from the strongest reduction down, so the smallest fitting mip
					// is used: 1024x768 to 100x80 takes the 1/8 branch, since 100 < 128 and 80 <
					// 96. For screenshots the source is shrunk to that mip's size and refilled
					// from it; blurIncX and blurIncY still hold the size from before the shrink.
					// Otherwise mip 0 is written back unchanged.
					if(isScreenshot == true) {
						pixels32 = source.GetPixels32(3);
						source.Resize((int)(source.width/8f), (int)(source.height/8f), source.format, true);
					} else {
						pixels32 = source.GetPixels32(0);
					}
					source.SetPixels32(pixels32, 0);
				} else if(targetWidth < source.width/4f && targetHeight < source.height/4f) {
					if(isScreenshot == true) {
						pixels32 = source.GetPixels32(2);
						source.Resize((int)(source.width/4f), (int)(source.height/4f), source.format, true);
					} else {
						pixels32 = source.GetPixels32(0);
					}
					source.SetPixels32(pixels32, 0);
				} else if(targetWidth < source.width/2f && targetHeight < source.height/2f) {
					if(isScreenshot == true) {
						pixels32 = source.GetPixels32(1);
						source.Resize((int)(source.width/2f), (int)(source.height/2f), source.format, true);
					} else {
						pixels32 = source.GetPixels32(0);
					}
					source.SetPixels32(pixels32, 0);
				}
				// rpix walks the output row by row, with x = rpix % targetWidth and y the integer
				// quotient; samples are taken at each pixel's lower-left corner in UV, not its
				// centre.
				for (int rpix = 0; rpix < rpixels.Length; rpix++) {
					Color belowLeft = source.GetPixelBilinear(((incX * ((float)(rpix % targetWidth)))) - blurIncX, (incY * ((float)Mathf.Floor(rpix / targetWidth)))-blurIncY);
					Color below = source.GetPixelBilinear(((incX * ((float)(rpix % targetWidth)))) - 0, (incY * ((float)Mathf.Floor(rpix / targetWidth)))-blurIncY);
					Color belowRight = source.GetPixelBilinear(((incX * ((float)(rpix % targetWidth)))) + blurIncX, (incY * ((float)Mathf.Floor(rpix / targetWidth)))-blurIncY);
					Color left = source.GetPixelBilinear(((incX * ((float)(rpix % targetWidth)))) - blurIncX, (incY * ((float)Mathf.Floor(rpix / targetWidth)))+0);
					Color centre = source.GetPixelBilinear(((incX * ((float)(rpix % targetWidth)))) + 0, (incY * ((float)Mathf.Floor(rpix / targetWidth)))+0);
					Color right = source.GetPixelBilinear(((incX * ((float)(rpix % targetWidth)))) + blurIncX, (incY * ((float)Mathf.Floor(rpix / targetWidth)))+0);
					Color aboveLeft = source.GetPixelBilinear(((incX * ((float)(rpix % targetWidth)))) - blurIncX, (incY * ((float)Mathf.Floor(rpix / targetWidth)))+blurIncY);
					Color above = source.GetPixelBilinear(((incX * ((float)(rpix % targetWidth)))) + 0, (incY * ((float)Mathf.Floor(rpix / targetWidth)))+blurIncY);
					Color aboveRight = source.GetPixelBilinear(((incX * ((float)(rpix % targetWidth)))) + blurIncX, (incY * ((float)Mathf.Floor(rpix / targetWidth)))+blurIncY);
					// The four edge neighbours (below, left, right, above) are counted twice. The four corners
					// and the centre count once, which gives a total weight of 4 + 8 + 1 = 13.
					float rValue = (belowLeft.r + below.r + belowRight.r + left.r + centre.r + right.r + aboveLeft.r + above.r + aboveRight.r + below.r + left.r + right.r + above.r) / 13;
					float gValue = (belowLeft.g + below.g + belowRight.g + left.g + centre.g + right.g + aboveLeft.g + above.g + aboveRight.g + below.g + left.g + right.g + above.g) / 13;
					float bValue = (belowLeft.b + below.b + belowRight.b + left.b + centre.b + right.b + aboveLeft.b + above.b + aboveRight.b + below.b + left.b + right.b + above.b) / 13;
					float aValue = (belowLeft.a + below.a + belowRight.a + left.a + centre.a + right.a + aboveLeft.a + above.a + aboveRight.a + below.a + left.a + right.a + above.a) / 13;
					// Alpha is averaged too, so already opaque screenshots stay at 1.
					rpixels[rpix] = (new Color(rValue, gValue, bValue, aValue));
				}
				// Only mip level 0 is filled; Apply with default arguments rebuilds the lower mip
				// levels from it.
				result.SetPixels(rpixels, 0);
				result.Apply();
			}
			return result;
		}
	}
	
	// Handle "big screen technology" scaling //
	public override bool HasBigScreen() {
		// projectorCheckTextStr stays empty, so the version note always begins with " | ".
		string projectorCheckTextStr = String.Empty;
		bool isScaling = false;
		// Without a RenderPlayerMonitorSelector the result is false, and the note repeats the
		// projector text stored by an earlier call.
		RenderPlayerMonitorSelector monitorSelector = RenderPlayer.renderPlayer.GetComponent(typeof(RenderPlayerMonitorSelector)) as RenderPlayerMonitorSelector;
		if(monitorSelector != null) {
			projectorCheckText = monitorSelector.GetProjectorCheckText();
			isScaling = isScaling || monitorSelector.HasBigScreen();
		}
		k.testMode.AddVersionNote(this, "Physical screen size(s)", projectorCheckTextStr + " | " + projectorCheckText);
		return isScaling;
	}

	public override void OnSkinChanged() {
		// Rebuilds from the offsets captured in Awake rather than the current ones, so repeated
		// skin changes do not compound. Floor rounds down: -4 × 1.5 = -6, and 4 × 1.3 = 5.2 gives
		// 5.
		_screenRectOffset = new VirtualScreenRect(
			(int)Mathf.Floor(_originalScreenRectOffset.left   * kGlobals.skinSize),
			(int)Mathf.Floor(_originalScreenRectOffset.right  * kGlobals.skinSize),
			(int)Mathf.Floor(_originalScreenRectOffset.top    * kGlobals.skinSize),
			(int)Mathf.Floor(_originalScreenRectOffset.bottom * kGlobals.skinSize)
		);
	}
	
	public override void OnExecuteRelated() {
		// Leaves full screen before the related action runs.
		SwitchToFullScreen(_state:false);
	}

	/// <summary>
	/// Leaves full screen before the 3D menu opens.
	/// </summary>
	public override void OnExecuteMenu3D() {
		SwitchToFullScreen(_state:false);
	}
	
	// Main function //
	public override void Main() {
	}
}
