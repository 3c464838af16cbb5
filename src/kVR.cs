/*
 * Switches a VR viewing mode on and off and fades two on-screen panels, a warning and a help
 * panel, each through its own fading state. ActivateVRMode hides every non-player window and the
 * current page, goes full screen, locks orientation, and then shows the warning or the help
 * depending on a flag stored in PlayerPrefs. DeactivateVRMode reattaches the joystick, shows the
 * menu-button bar, unlocks orientation and fades both panels out. Update creates the UI prefab
 * lazily, moves each fade along by Time.deltaTime * fadeSpeed and writes the alpha into each
 * CanvasGroup. When help finishes fading out and no warning is showing, OnVRHelpHidden turns on
 * anaglyph if full screen is still on.
 */
using Boo.Lang;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityScript.Lang;
[Serializable]
[AddComponentMenu("Teltatix Assets NG/Camera/VR")]
public class kVR : kAsset
{
	/// <summary>
	/// Alpha change per second for both panels, so 2 halves every fade time.
	/// </summary>
	public float fadeSpeed;
	private GameObject vrUIObject;
	private GameObject vrHelpObject;
	private CanvasGroup vrHelpCanvasGroup;
	private OnScreenHelpFadingState vrHelpFadingState;
	/// <summary>
	/// This value is written to the canvas alpha at the end of every Update, and the state checks
	/// read that canvas alpha back on the next frame.
	/// </summary>
	private float vrHelpCurrentAlpha;
	private float vrHelpUptime;
	private GameObject vrWarningObject;
	private CanvasGroup vrWarningCanvasGroup;
	private OnScreenHelpFadingState vrWarningFadingState;
	private float vrWarningCurrentAlpha;
	private float vrHelpVisibleCurrentTime;
	private float vrHelpVisibleStartTime;
	public kVR()
	{
		this.fadeSpeed = 1f;
		this.vrHelpFadingState = OnScreenHelpFadingState.None;
		this.vrHelpUptime = 5f;
		this.vrWarningFadingState = OnScreenHelpFadingState.None;
	}
	public override void Update()
	{
		checked
		{
			// The UI prefab is created lazily once the temporary root exists; the Find calls rely
			// on the prefab holding objects with these names.
			if (this.vrUIObject == null && typeof(k) != null && k.temporary)
			{
				this.vrUIObject = (UnityEngine.Object.Instantiate(Resources.Load(kConstants.VR_UI_PREFAB, typeof(GameObject)) as GameObject) as GameObject);
				this.vrUIObject.transform.SetParent(k.temporary.GetObject().transform);
				this.vrHelpObject = GameObject.Find("VrHelpUI");
				this.vrHelpCanvasGroup = this.vrHelpObject.GetComponent<CanvasGroup>();
				this.vrWarningObject = GameObject.Find("VrWarningUI");
				this.vrWarningCanvasGroup = this.vrWarningObject.GetComponent<CanvasGroup>();
			}
			if (this.vrHelpFadingState == OnScreenHelpFadingState.FadingIn)
			{
				// A state changes only once the canvas alpha has reached 1 or 0 exactly; Clamp01
				// makes those ends reachable. At fadeSpeed 1 a full fade takes about one second.
				if (this.vrHelpCanvasGroup.alpha != 1f)
				{
					this.vrHelpCurrentAlpha = Mathf.Clamp01(this.vrHelpCurrentAlpha + Time.deltaTime * this.fadeSpeed);
				}
				else
				{
					// The check reads last frame's canvas alpha, so Visible is set one frame after
					// alpha first reaches 1, and both visible-time counters restart at zero.
					this.vrHelpFadingState = OnScreenHelpFadingState.Visible;
					this.vrHelpVisibleStartTime = 0f;
					this.vrHelpVisibleCurrentTime = 0f;
				}
			}
			if (this.vrHelpFadingState == OnScreenHelpFadingState.FadingOut)
			{
				if (this.vrHelpCanvasGroup.alpha != 0f)
				{
					this.vrHelpCurrentAlpha = Mathf.Clamp01(this.vrHelpCurrentAlpha - Time.deltaTime * this.fadeSpeed);
				}
				else
				{
					this.vrHelpFadingState = OnScreenHelpFadingState.Hidden;
					// Anaglyph setup in OnVRHelpHidden only runs when the warning is not also on
					// screen.
					if (this.vrWarningFadingState == OnScreenHelpFadingState.Hidden || this.vrWarningFadingState == OnScreenHelpFadingState.None)
					{
						this.OnVRHelpHidden();
					}
				}
			}
			if (this.vrHelpCanvasGroup != null)
			{
				this.vrHelpCanvasGroup.alpha = this.vrHelpCurrentAlpha;
				// interactable and blocksRaycasts follow alpha, so a panel keeps taking clicks at
				// any nonzero alpha and stops only once fully faded.
				this.vrHelpCanvasGroup.interactable = ((double)this.vrHelpCanvasGroup.alpha > 0.0);
				this.vrHelpCanvasGroup.blocksRaycasts = ((double)this.vrHelpCanvasGroup.alpha > 0.0);
			}
			// The warning fades the same way as help, but reaching Hidden triggers nothing
			// further.
			if (this.vrWarningFadingState == OnScreenHelpFadingState.FadingIn)
			{
				if (this.vrWarningCanvasGroup.alpha != 1f)
				{
					this.vrWarningCurrentAlpha = Mathf.Clamp01(this.vrWarningCurrentAlpha + Time.deltaTime * this.fadeSpeed);
				}
				else
				{
					this.vrWarningFadingState = OnScreenHelpFadingState.Visible;
				}
			}
			if (this.vrWarningFadingState == OnScreenHelpFadingState.FadingOut)
			{
				if (this.vrWarningCanvasGroup.alpha != 0f)
				{
					this.vrWarningCurrentAlpha = Mathf.Clamp01(this.vrWarningCurrentAlpha - Time.deltaTime * this.fadeSpeed);
				}
				else
				{
					this.vrWarningFadingState = OnScreenHelpFadingState.Hidden;
				}
			}
			if (this.vrWarningCanvasGroup != null)
			{
				this.vrWarningCanvasGroup.alpha = this.vrWarningCurrentAlpha;
				this.vrWarningCanvasGroup.interactable = ((double)this.vrWarningCanvasGroup.alpha > 0.0);
				this.vrWarningCanvasGroup.blocksRaycasts = ((double)this.vrWarningCanvasGroup.alpha > 0.0);
			}
		}
	}
	public override void ActivateVRMode()
	{
		checked
		{
			// Each active window that is not a kPlayer is hidden, and player windows are left as
			// they are.
			kCustomWindow[] activeWindows = k.windowManager.GetActiveWindows();
			int i = 0;
			int length = activeWindows.Length;
			while (i < length)
			{
				// Player windows stay open; all other active windows are hidden.
				if (activeWindows[i] as kPlayer == null)
				{
					activeWindows[i].Hide();
				}
				i++;
			}
			if (k.pageManager.GetCurrentPage())
			{
				k.pageManager.GetCurrentPage().Hide();
			}
			// The virtual joystick is detached only when the current camera is first-person, which
			// matches the reattach in DeactivateVRMode.
			if (k.cameraManager.GetCurrentCamera() as kCameraFirstPerson != null)
			{
				k.virtualJoystick.DetachFromCamera();
			}
			k.control.SetFullScreen(true);
			k.menuButtonBar.Hide();
			StartCoroutine(k.screen.LockScreenOrientation());
			k.control.SetRotating(false);
			// The warning is shown until accepted once; afterwards entering the mode goes straight
			// to help.
			if (PlayerPrefs.GetInt(kConstants.VR_WARNING_ACCEPTED) > 0)
			{
				this.ShowHelp();
			}
			else
			{
				this.ShowWarning();
			}
		}
	}
	/// <summary>
	/// Full screen and anaglyph are not changed here; only the joystick, the menu bar, orientation
	/// and the two panels are.
	/// </summary>
	public override void DeactivateVRMode()
	{
		if (k.cameraManager.GetCurrentCamera() as kCameraFirstPerson != null)
		{
			k.virtualJoystick.AttachToCamera(k.cameraManager.GetCurrentCamera());
		}
		k.menuButtonBar.Show();
		StartCoroutine(k.screen.UnlockScreenOrientation());
		// Passing false keeps HideWarning from reopening help while leaving the mode.
		this.HideWarning(false);
		this.HideHelp();
	}
	public override void ShowHelp()
	{
		// kGlobals.vr is set as soon as help starts fading in, before it is fully visible.
		this.vrHelpFadingState = OnScreenHelpFadingState.FadingIn;
		kGlobals.vr = true;
	}
	public override void HideHelp()
	{
		this.vrHelpFadingState = OnScreenHelpFadingState.FadingOut;
	}
	public override void ShowWarning()
	{
		// Showing the warning clears acceptance, so it is asked again unless AcceptWarning runs.
		PlayerPrefs.SetInt(kConstants.VR_WARNING_ACCEPTED, 0);
		this.vrWarningFadingState = OnScreenHelpFadingState.FadingIn;
	}
	public override void HideWarning()
	{
		this.HideWarning(true);
	}
	public override void HideWarning(bool _showHelp)
	{
		this.vrWarningFadingState = OnScreenHelpFadingState.FadingOut;
		if (_showHelp)
		{
			this.ShowHelp();
		}
	}
	/// <summary>
	/// Acceptance is stored before hiding, and the one-argument HideWarning then passes true, so
	/// help fades in next.
	/// </summary>
	public override void AcceptWarning()
	{
		PlayerPrefs.SetInt(kConstants.VR_WARNING_ACCEPTED, 1);
		this.HideWarning();
	}
	public override void OnVRHelpHidden()
	{
		// Anaglyph is turned on only while full screen is still active when help finishes hiding.
		if (kGlobals.fullScreen)
		{
			kGlobals.vr = true;
			k.control.SetAnaglyph(true, SenderType.Setting);
		}
	}
	public override void OnFullScreen(object[] @params)
	{
		// Leaving full screen also turns head-mounted mode off.
		if (!Boo.Lang.Runtime.RuntimeServices.ToBool(@params[0]))
		{
			k.control.SetVR(false);
		}
	}
	public override void Main()
	{
	}
}
