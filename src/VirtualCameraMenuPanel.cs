/*
 * Lays out and sizes a panel of menu buttons in front of the active camera. Awake hands each
 * button the panel and binds the camera manager's current camera; SetCameraControl and
 * OnCameraChanged rebind it later and pick Orbit or FreeView positioning. Each played frame,
 * Update resolves the walk button's visibility, places the panel, normalizes the buttons and swaps
 * dial meshes when the active count changes. A rescale, with its clip-plane update through the
 * owning VirtualCameraMenu, happens only after DoUpdateScale sets a one-shot flag.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode()]
public class VirtualCameraMenuPanel : MonoBehaviour
{
	/// <summary>
	/// Set by SetCameraControl: Orbit when the camera has a kCameraOrbit, otherwise FreeView.
	/// </summary>
	public VirtualCameraMenuPanelPositioningMode menuPositioningMode;
	public VirtualCameraMenuPanelButtonLayoutMode buttonLayoutMode = VirtualCameraMenuPanelButtonLayoutMode.Layout3D;
	
	// Assigned camera
	public Camera menuCamera;
	public kCameraControl cameraControl;
	public kCameraOrbit cameraOrbit;
	public kCameraFreeview cameraFreeview;
	public kCameraFixed cameraFixed;
	public kCameraAnimated cameraAnimated;
	public kCameraFirstPerson cameraFirstPerson;
	
	// Virtual Camera Menu Panel visual variables
	public float guiScale = 1;
	/// <summary>
	/// UpdateButtons applies this as every button's uniform local scale on each played frame.
	/// </summary>
	public float uiElementScale = 0.1f;
	
	public VirtualCameraMenuButton[] buttons = new VirtualCameraMenuButton[0];
	
	public Color color = Color.white;
	
	public bool morphTransform;
	
	// The scale of the bottom part of the button which moves in and out
	public float dialInnerScale = 0.2f;
	
	// The amount of segments for the dial mesh
	public int dialSegmentCount = 36;
	
	// The distance to offset the button from the center
	public float dialButtonDistance = -1;
	
	// Force dial layout
	public bool forceDialLayout = false;

	// Use UI
	public bool useUI = false;
	
	// The Z position of the dial (The whole dial, the Z position of the buttons gets offsetted with it)
	public float dialZOffset = 0.1f;
	
	// Different button dial meshes we use for different amounts of buttons present
	public Mesh dial5Mesh;
	/// <summary>
	/// A dial mesh is swapped in only when five or six buttons are active.
	/// </summary>
	public Mesh dial6Mesh;
	
	// Needed distance from the camera to fit both these buttons
	private float neededCameraDistance;
	
	// Minimum UI Width seen from the camera's FoV
	private float minimumUIWidth;
	
	private float targetUIWidth;

	// Distance from the camera's target
	private float cameraDistance;
	
	private Vector3 p0;
	private Vector3 p1;
	private Vector3 p2;
	private Vector3 p3;
	
	private Vector3 buttonDirection;
	private Quaternion buttonRotation;
	
	/// <summary>
	/// Stays true from Awake until CheckWalkButton finds initialized control buttons, so Update
	/// retries on each frame until then.
	/// </summary>
	private bool checkWalkButton;
	/// <summary>
	/// Only the "Seta" branch sets this false; otherwise, once a Walking control button is found,
	/// it stays true.
	/// </summary>
	private bool walkButtonActive;
	
	private int buttonCount;
	/// <summary>
	/// Starts at zero, so a first count of five or six triggers a mesh swap.
	/// </summary>
	private int lastButtonCount;
	
	private bool updateScale;
	
	private VirtualCameraMenu virtualCameraMenu;
	
	private float closeEnoughScale;
	
	private float dialDepth;
	
	// Subroutines.
	public virtual void Awake ()
	{	
		// With ExecuteInEditMode this also runs in the editor, so buttons get the panel reference
		// there too.
		for (var i = 0; i < buttons.Length; i++)
		{
			buttons[i].SetVirtualCameraMenuPanel (this);
		}

		// Setup initial rotation (Doesn't make sense to do this in edit mode)
		if (Application.isPlaying) 
		{
			SetInitialButtonDirection ();
		}

		checkWalkButton = true;

		if (k.cameraManager)
		{
			SetCameraControl (k.cameraManager.cameras[k.cameraManager.cameraIndex]);
		}
	}

	public virtual void OnControlButtonClick (object[] @params)
	{
		CheckWalkButton ();
	}
	
	public virtual void CheckWalkButton ()
	{
		if (k.controlButtons != null && k.controlButtons.IsInitialized ())
		{
			// A current control button with id "Seta" hides the walk button; otherwise any control
			// button of Walking style shows it.
			if (k.controlButtons.GetCurrentButton() != null && k.controlButtons.GetCurrentButton().id == "Seta")
			{
				walkButtonActive = false;
			}
			else
			{
				for (var p = 0; p < kControlButtons.buttons.Length; p++)
				{
					if (kControlButtons.buttons[p].style == ControlButtonStyle.Walking)
					{
						walkButtonActive = true;
						break;
					}
				}
			}

			for (var i = 0; i < buttons.Length; i++)
			{
				if (buttons[i].id == "Walk")
				{
					buttons[i].SetActive (walkButtonActive);
					break;
				}
			}
			
			UpdateButtonDials ();
			
			checkWalkButton = false;
		}
	}
	
	public virtual void UpdateButtonDials ()
	{
		buttonCount = 0;

		for (var i = 0; i < buttons.Length; i++)
		{
			if (buttons[i].gameObject.activeSelf)
			{
				buttonCount++;
			}
		}
		
		// Meshes are swapped only when the active count changes, not on every frame.
		if (buttonCount != lastButtonCount)
		{
			if (buttonCount == 5)
			{
				UpdateButtonDials (dial5Mesh);
			}
			else
			if (buttonCount == 6)
			{
				UpdateButtonDials (dial6Mesh);
			}

			lastButtonCount = buttonCount;
		}
	}
	
	public virtual void UpdateButtonDials (Mesh dialMesh)
	{
		for (var i = 0; i < buttons.Length; i++)
		{
			buttons[i].SetButtonDial (dialMesh);
		}
	}
	
	public virtual void SetVirtualCameraMenu (VirtualCameraMenu _virtualCameraMenu)
	{
		virtualCameraMenu = _virtualCameraMenu;
	}
	
	public virtual VirtualCameraMenu GetVirtualCameraMenu ()
	{
		return virtualCameraMenu;
	}

	public virtual void SetInitialButtonDirection ()
	{
		for (var i = 0; i < buttons.Length; i++)
		{
			buttons[i].SetInitialButtonDirection ();
		}
	}

	public virtual void Update ()
	{
		if (forceDialLayout)
		{
			DoForceDialLayout ();
		}
	
		// Edit mode only runs the forced layout; CheckWalkButton runs before the dial update so
		// the count includes the walk button's new state.
		if (Application.isPlaying)
		{
			if (checkWalkButton)
			{
				CheckWalkButton ();
			}
		
			UpdatePosition ();
			UpdateButtons ();
			UpdateButtonDials ();
		}
	}
	
	public virtual void DoUpdateScale ()
	{
		updateScale = true;
	}
	
	public virtual void DoForceDialLayout ()
	{			
		var startingAngle = 180f;
				
		var count = 0;

		for (var i = 0; i < buttons.Length; i++)
		{
			if (buttons[i].gameObject.activeSelf)
			{
				count++;
			}
		}
		
		// Six active buttons give -60, placing them at 180, 120, 60, 0, -60 and -120 degrees; with
		// none active the division yields infinity, but no button is placed.
		var rotationAmount = -360f / count;
		
		for (var i = 0; i < buttons.Length; i++)
		{
			if (buttons[i].gameObject.activeSelf)
			{
				buttonRotation = Quaternion.Euler (0, 0, startingAngle);
					
				buttonDirection = transform.rotation * buttonRotation * Vector3.up;
				
				// With the default distance of -1 the first button lands straight up, because the
				// 180-degree turn maps up to down and the negative distance flips it back.
				buttons[i].transform.position = transform.position + buttonDirection.normalized * dialButtonDistance * transform.localScale.magnitude;
				
				startingAngle += rotationAmount;
			}
		}
	}
	
	public virtual void SetCameraControl (kCameraControl _cameraControl)
	{
		menuCamera = _cameraControl.GetComponent<Camera> ();
		
		cameraControl = _cameraControl;
		
		cameraOrbit = cameraControl.gameObject.GetComponent<kCameraOrbit> ();
		cameraFreeview = cameraControl.gameObject.GetComponent<kCameraFreeview> ();
		cameraFixed = cameraControl.gameObject.GetComponent<kCameraFixed> ();
		cameraAnimated = cameraControl.gameObject.GetComponent<kCameraAnimated> ();
		cameraFirstPerson = cameraControl.gameObject.GetComponent<kCameraFirstPerson> ();
		
		if (cameraOrbit != null)
		{
			menuPositioningMode = VirtualCameraMenuPanelPositioningMode.Orbit;
		}
		else
		{
			menuPositioningMode = VirtualCameraMenuPanelPositioningMode.FreeView;
		}
	}
	
	public virtual bool CloseEnough (float num1, float num2)
	{
		// n grows tenfold, at most ten times, until it exceeds localScale.x; a scale of 0.35 stops
		// at 1, giving a factor of 100, so both numbers are rounded to hundredths.
		var n = 0.0001f;
		
		for (var i = 0; i < 10; i++)
		{
			if (n > transform.localScale.x)
			{
				break;
			}
			
			n *= 10;
		}
		
		closeEnoughScale = 100 / n;
		
		return Mathf.Round (num1 * closeEnoughScale) == Mathf.Round (num2 * closeEnoughScale);
	}

	public virtual void UpdatePosition ()
	{
		if (menuCamera && cameraControl)
		{
			if (cameraControl.target)
			{
				cameraDistance = Vector3.Distance (cameraControl.transform.position, cameraControl.target.position);
			}
			else
			{
				// Without a target, the distance falls back to 1.
				cameraDistance = 1;
			}
			
			if (menuPositioningMode == VirtualCameraMenuPanelPositioningMode.Orbit)
			{
				neededCameraDistance = cameraDistance * 2;
			}
			else 
			{
				neededCameraDistance = cameraDistance;
			}
			
			// Width is distance × tan(fieldOfView × guiScale in radians) × 2; at 2 units, 30
			// degrees and guiScale 1 this is about 2.31.
			minimumUIWidth = neededCameraDistance * Mathf.Tan (menuCamera.fieldOfView * guiScale * Mathf.PI / 180) * 2;
			targetUIWidth = minimumUIWidth;
			
			if (updateScale)
			{
				Vector3 scale = transform.localScale;
				scale.x = scale.y = scale.z = targetUIWidth;
				transform.localScale = scale;
				
				updateScale = false;
				
				Vector3 localPosition = transform.localPosition;
				
				if (menuPositioningMode == VirtualCameraMenuPanelPositioningMode.Orbit)
				{
					// In Orbit the panel faces forward at z equal to the target distance; in
					// FreeView it turns 180 degrees about y and sits at minus the needed distance.
					transform.localEulerAngles = new Vector3 (0, 0, 0);
					localPosition.z = neededCameraDistance - cameraDistance;
				}
				else
				{
					transform.localEulerAngles = new Vector3 (0, 180, 0);
					localPosition.z = neededCameraDistance * -1;
				}
				
				transform.localPosition = localPosition;

				dialDepth = Mathf.Abs (transform.localPosition.z);
			
				if (cameraControl != null && cameraControl.target != null)
				{
					// The depth is at least the camera-to-target distance, then doubled in Orbit.
					dialDepth = Mathf.Max (dialDepth, Vector3.Distance (cameraControl.transform.position, cameraControl.target.position));
				}
				
				if (menuPositioningMode == VirtualCameraMenuPanelPositioningMode.Orbit)
				{
					dialDepth *= 2;
				}
			
				// Requires SetVirtualCameraMenu to have been called; the clip range spans the
				// panel's scale on either side of the depth.
				virtualCameraMenu.SetClipPlane (dialDepth - transform.localScale.x, dialDepth + transform.localScale.x);
			}
		}
	}
	
	public virtual void UpdateButtons ()
	{
		for (var i = 0; i < buttons.Length; i++)
		{	
			buttons[i].UpdateButton ();
			
			buttons[i].transform.localScale = Vector3.one * uiElementScale;
			
			Vector3 buttonPosition = buttons[i].transform.localPosition;
			buttonPosition.z = 0;
			buttons[i].transform.localPosition = buttonPosition;
		}
	}
	
	public virtual void OnDrawGizmos ()
	{
		Gizmos.color = color;
		
		p0 = transform.position - transform.right * 0.5f * transform.lossyScale.x + transform.up * 0.5f * transform.lossyScale.y;
		p1 = transform.position + transform.right * 0.5f * transform.lossyScale.x + transform.up * 0.5f * transform.lossyScale.y;
		p2 = transform.position + transform.right * 0.5f * transform.lossyScale.x - transform.up * 0.5f * transform.lossyScale.y;
		p3 = transform.position - transform.right * 0.5f * transform.lossyScale.x - transform.up * 0.5f * transform.lossyScale.y;
		
		Gizmos.DrawLine (p0, p1);
		Gizmos.DrawLine (p1, p2);
		Gizmos.DrawLine (p2, p3);
		Gizmos.DrawLine (p3, p0);
	}

	public virtual void OnCameraChanged (object[] @params)
	{
		// Expects the new kCameraControl at index 1 of the event parameters.
		SetCameraControl (@params[1] as kCameraControl);	
		
		for (var i = 0; i < buttons.Length; i++)
		{
			if (kUtils.StringsEqual (buttons[i].id, "Texts"))
			{
				// The "Texts" button mirrors kGlobals.textsVisible after each camera change.
				buttons[i].activeButton = kGlobals.textsVisible;
			}
		}		
	}
}
