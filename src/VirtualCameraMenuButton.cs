/*
 * Drives one button of a camera menu panel, in edit mode as well as play mode.
 * SetVirtualCameraMenuPanel must be called first, since most methods do nothing until the panel is
 * set. UpdateButton then runs depth morphing, layout switching and background orientation while
 * the object is active, and always finishes with UpdateNewDialMesh. Visibility and
 * desiredCrosshairAlpha are shared state: SetUIVisibility stores visibility, and
 * GetDesiredCrosshairAlpha and SetFocusing read it back. A dial mesh change can be deferred by
 * SetButtonDial and applied later by UpdateNewDialMesh, once SetMeshVisibility has disabled the
 * dial renderer.
 */
using System;
using Boo.Lang;

[Serializable]
[UnityEngine.ExecuteInEditMode]
public class VirtualCameraMenuButton : UnityEngine.MonoBehaviour
{
/// <summary>
/// Assigned only through SetVirtualCameraMenuPanel; stays null until then, so UpdateButton leaves
/// the button alone.
/// </summary>
VirtualCameraMenuPanel virtualCameraMenuPanel;
/// <summary>
/// A child transform that UpdateDepth slides along the camera axis; Awake creates one if none is
/// assigned.
/// </summary>
public UnityEngine.Transform morphedTransform;
public bool activeButton = true;
public string id;
public UnityEngine.Color color = UnityEngine.Color.white;
/// <summary>
/// Scratch corner points reused by OnDrawGizmos on every call.
/// </summary>
UnityEngine.Vector3 p0;
UnityEngine.Vector3 p1;
UnityEngine.Vector3 p2;
UnityEngine.Vector3 p3;
public UnityEngine.RectTransform absoluteRectTransform;
float iuElementAngle;
float iuElementDistance;
float cameraMenuPanelDistance;
float iuElementDepth;
UnityEngine.Vector3 iuElementDirection;
public UnityEngine.Transform backgroundParent;
public UnityEngine.RectTransform backgroundRectTransform;
public UnityEngine.RectTransform backgroundSelectionRectTransform;
public UnityEngine.UI.Image backgroundImage;
public UnityEngine.UI.Image backgroundSelectionImage;
public UnityEngine.RectTransform leftRectTransform;
public UnityEngine.RectTransform rightRectTransform;
protected bool focusing;
protected float visibility;
protected float focusStartTime;
protected float desiredCrosshairAlpha;
protected UnityEngine.UI.Image absoluteImage;
protected UnityEngine.UI.Image leftImage;
protected UnityEngine.UI.Image rightImage;
public UnityEngine.MeshRenderer buttonBaseMesh;
protected UnityEngine.Collider buttonBaseCollider;
public UnityEngine.Material buttonMaterialDefault;
public UnityEngine.Material buttonMaterialHighlight;
public UnityEngine.MeshRenderer buttonSelectionMesh;
public UnityEngine.MeshRenderer dialMesh;
protected bool dialMeshActive;
protected UnityEngine.MeshFilter dialMeshFilter;
protected UnityEngine.MeshCollider dialMeshCollider;
UnityEngine.Vector3 initialButtonDirection;
int buttonIndex = -1;
float buttonDistance;
float dialOuterScale;
int previousButtonIndex;
int nextButtonIndex;
float previousButtonAngle;
float nextButtonAngle;
UnityEngine.Quaternion dialRotation;
UnityEngine.Quaternion dialRotationStart;
UnityEngine.Quaternion dialRotationEnd;
float dialInterpolation;
UnityEngine.Quaternion interpolatedDialRotation;
UnityEngine.Quaternion lastInterpolatedDialRotation;
int iterationCounter;
int iterationCounterMax;
bool buttonFocused;
bool buttonAtRange;
float angleDifference;
/// <summary>
/// A mesh waiting to be applied once the dial renderer is disabled; it is set by SetButtonDial and
/// cleared by UpdateNewDialMesh.
/// </summary>
UnityEngine.Mesh newDialMesh;
public virtual void Awake()
{
	if (morphedTransform == null)
	{
		// The new object is named after this object plus the suffix "_morphedTransform".
		morphedTransform = new UnityEngine.GameObject(Boo.Lang.Runtime.RuntimeServices.op_Addition(gameObject.name, "_morphedTransform")).transform;
	}
	// Reparenting and resetting the scale make the morphed transform inherit this button's scale,
	// so its gizmo square matches the button's own square.
	morphedTransform.parent = transform;
	morphedTransform.localScale = UnityEngine.Vector3.one;
	if (buttonBaseMesh != null)
	{
		buttonBaseCollider = buttonBaseMesh.gameObject.GetComponent<UnityEngine.Collider>();
	}
}

public virtual void ResetMaterial()
{
	SetMaterial(buttonMaterialDefault);
}

public virtual void Highlight()
{
	SetMaterial(buttonMaterialHighlight);
}

/// <summary>
/// A null material is ignored, but buttonBaseMesh must be assigned. In play mode, renderer.material
/// gives this renderer its own instance, so highlighting one button leaves the shared asset
/// untouched. In edit mode, sharedMaterial is written so that no instances are created in the
/// scene.
/// </summary>
public virtual void SetMaterial(UnityEngine.Material _material)
{
	if (_material != null)
	{
		if (UnityEngine.Application.isPlaying)
		{
			buttonBaseMesh.material = _material;
		}
		else
		{
			buttonBaseMesh.sharedMaterial = _material;
		}
	}
}

public virtual void UpdateButtonLayoutMode()
{
	// The cast plus Unity's bool conversion also treats a destroyed panel as absent.
	if (virtualCameraMenuPanel as UnityEngine.MonoBehaviour)
	{
		if (virtualCameraMenuPanel.buttonLayoutMode == VirtualCameraMenuPanelButtonLayoutMode.Layout3D)
		{
			// In 3D mode the UI parts and the mesh parts are opposites: useUI shows the absolute
			// image and the background and hides the meshes, and the reverse when useUI is off.
			// Each SetActive call runs only when the state actually differs.
			if (absoluteRectTransform.gameObject.activeSelf == !virtualCameraMenuPanel.useUI)
			{
				absoluteRectTransform.gameObject.SetActive(virtualCameraMenuPanel.useUI);
			}
			if (backgroundParent != null && backgroundParent.gameObject.activeSelf == !virtualCameraMenuPanel.useUI)
			{
				backgroundParent.gameObject.SetActive(virtualCameraMenuPanel.useUI);
			}
			if (dialMesh != null)
			{
				// The dial is also kept hidden while this button's own object is inactive.
				dialMeshActive = !virtualCameraMenuPanel.useUI && gameObject.activeSelf;
				if (dialMesh.gameObject.activeSelf != dialMeshActive)
				{
					dialMesh.gameObject.SetActive(dialMeshActive);
				}
			}
			if (buttonBaseMesh != null && buttonBaseMesh != null && buttonBaseMesh.gameObject.activeSelf == virtualCameraMenuPanel.useUI)
			{
				buttonBaseMesh.gameObject.SetActive(!virtualCameraMenuPanel.useUI);
			}
			if (buttonSelectionMesh != null && buttonSelectionMesh != null && buttonSelectionMesh.gameObject.activeSelf == virtualCameraMenuPanel.useUI)
			{
				buttonSelectionMesh.gameObject.SetActive(!virtualCameraMenuPanel.useUI);
			}
			if (leftRectTransform != null && leftRectTransform.gameObject.activeSelf)
			{
				leftRectTransform.gameObject.SetActive(false);
			}
			if (rightRectTransform != null && rightRectTransform.gameObject.activeSelf)
			{
				rightRectTransform.gameObject.SetActive(false);
			}
		}
		// In 2D mode only the left and right images stay visible; these two transforms and
		// absoluteRectTransform are not null-checked here, so they must be assigned.
		if (virtualCameraMenuPanel.buttonLayoutMode == VirtualCameraMenuPanelButtonLayoutMode.Layout2D)
		{
			if (absoluteRectTransform.gameObject.activeSelf)
			{
				absoluteRectTransform.gameObject.SetActive(false);
			}
			if (backgroundParent != null && backgroundParent.gameObject.activeSelf)
			{
				backgroundParent.gameObject.SetActive(false);
			}
			if (dialMesh != null && dialMesh.gameObject.activeSelf)
			{
				dialMesh.gameObject.SetActive(false);
			}
			if (buttonBaseMesh != null && buttonBaseMesh != null && buttonBaseMesh.gameObject.activeSelf)
			{
				buttonBaseMesh.gameObject.SetActive(false);
			}
			if (buttonSelectionMesh != null && buttonSelectionMesh != null && buttonSelectionMesh.gameObject.activeSelf)
			{
				buttonSelectionMesh.gameObject.SetActive(false);
			}
			if (!leftRectTransform.gameObject.activeSelf)
			{
				leftRectTransform.gameObject.SetActive(true);
			}
			if (!rightRectTransform.gameObject.activeSelf)
			{
				rightRectTransform.gameObject.SetActive(true);
			}
		}
	}
}

/// <summary>
/// UpdateNewDialMesh runs even while the button is inactive, so a pending mesh is still applied.
/// </summary>
public virtual void UpdateButton()
{
	if (gameObject.activeSelf)
	{
		UpdateDepth();
		UpdateButtonLayoutMode();
		DrawDial();
		UpdateBackground();
	}
	UpdateNewDialMesh();
}

/// <summary>
/// In play mode, if the dial renderer is enabled, the swap is deferred to UpdateNewDialMesh so that
/// it happens while the dial is hidden; otherwise the mesh is applied at once. Edit mode writes
/// sharedMesh so that no mesh instance is created. Nothing happens if dialMesh or its MeshFilter is
/// missing.
/// </summary>
public virtual void SetButtonDial(UnityEngine.Mesh mesh)
{
	if (dialMesh != null)
	{
		if (dialMeshFilter == null)
		{
			dialMeshFilter = (UnityEngine.MeshFilter)dialMesh.gameObject.GetComponent(typeof(UnityEngine.MeshFilter));
		}
		if (dialMeshFilter != null)
		{
			if (UnityEngine.Application.isPlaying)
			{
				if (dialMesh.enabled)
				{
					newDialMesh = mesh;
				}
				else
				{
					dialMeshFilter.mesh = mesh;
				}
			}
			else
			{
				dialMeshFilter.sharedMesh = mesh;
			}
		}
	}
}

public virtual void UpdateBackground()
{
	if (virtualCameraMenuPanel as UnityEngine.MonoBehaviour)
	{
		// Skipped when the two positions coincide, because a zero look direction has no defined
		// rotation. The background faces from the button toward the panel centre, with the panel's
		// backward as up, and is then tilted 90° about its x axis.
		if (backgroundParent != null && virtualCameraMenuPanel.transform.position != transform.position)
		{
			backgroundParent.rotation = UnityEngine.Quaternion.LookRotation(virtualCameraMenuPanel.transform.position - transform.position, virtualCameraMenuPanel.transform.forward * -1) * UnityEngine.Quaternion.Euler(90, 0, 0);
		}
		if (dialMesh != null)
		{
			// The offset scales with localScale.magnitude, so a unit panel scale (1,1,1)
			// multiplies dialZOffset by about 1.732.
			dialMesh.transform.position = dialMesh.transform.parent.position + dialMesh.transform.forward * virtualCameraMenuPanel.dialZOffset * virtualCameraMenuPanel.transform.localScale.magnitude;
			if (virtualCameraMenuPanel.transform.position != transform.position)
			{
				dialMesh.transform.rotation = UnityEngine.Quaternion.LookRotation(virtualCameraMenuPanel.transform.position - transform.position, virtualCameraMenuPanel.transform.forward * -1);
			}
		}
	}
}

/// <summary>
/// newDialMesh is only ever set after dialMeshFilter has been found, so the filter is available
/// here.
/// </summary>
public virtual void UpdateNewDialMesh()
{
	if (newDialMesh != null)
	{
		if (!dialMesh.enabled)
		{
			if (UnityEngine.Application.isPlaying)
			{
				dialMeshFilter.mesh = newDialMesh;
			}
			else
			{
				dialMeshFilter.sharedMesh = newDialMesh;
			}
			newDialMesh = null;
		}
	}
}

public virtual void DrawDial()
{
}

public virtual UnityEngine.Vector3 GetPosition()
{
	return morphedTransform != null ? morphedTransform.position : transform.position;
}

/// <summary>
/// The distance reference is the orbit target when cameraOrbit exists, and the camera position
/// otherwise; both are shifted by the menu's positionOffset. The depth is the button's distance
/// minus the panel centre's distance, and the morphed transform moves toward the camera by that
/// amount. Example: a button 5.5 from the reference on a panel whose centre is 5 away gives a depth
/// of 0.5, so it moves 0.5 units toward the camera; a negative depth moves it away.
/// </summary>
public virtual void UpdateDepth()
{
	if (virtualCameraMenuPanel != null && virtualCameraMenuPanel.cameraControl != null && morphedTransform != null)
	{
		iuElementAngle = UnityEngine.Vector3.Angle(virtualCameraMenuPanel.cameraControl.transform.forward, transform.position - (virtualCameraMenuPanel.cameraControl.transform.position + virtualCameraMenuPanel.GetVirtualCameraMenu().positionOffset));
		if (virtualCameraMenuPanel.cameraOrbit != null)
		{
			iuElementDistance = UnityEngine.Vector3.Distance(transform.position, virtualCameraMenuPanel.cameraControl.target.position + virtualCameraMenuPanel.GetVirtualCameraMenu().positionOffset);
			cameraMenuPanelDistance = UnityEngine.Vector3.Distance(virtualCameraMenuPanel.transform.position, virtualCameraMenuPanel.cameraControl.target.position + virtualCameraMenuPanel.GetVirtualCameraMenu().positionOffset);
		}
		else
		{
			iuElementDistance = UnityEngine.Vector3.Distance(transform.position, virtualCameraMenuPanel.cameraControl.transform.position + virtualCameraMenuPanel.GetVirtualCameraMenu().positionOffset);
			cameraMenuPanelDistance = UnityEngine.Vector3.Distance(virtualCameraMenuPanel.transform.position, virtualCameraMenuPanel.cameraControl.transform.position + virtualCameraMenuPanel.GetVirtualCameraMenu().positionOffset);
		}
		iuElementDirection = virtualCameraMenuPanel.cameraControl.transform.forward * -1;
		iuElementDepth = iuElementDistance - cameraMenuPanelDistance;
		if (virtualCameraMenuPanel.morphTransform)
		{
			morphedTransform.position = transform.position + iuElementDirection * iuElementDepth;
			// Points the morphed transform's forward along the camera's forward, so every morphed
			// button shares the camera's facing.
			morphedTransform.rotation = UnityEngine.Quaternion.LookRotation(iuElementDirection * -1);
		}
		else
		{
			morphedTransform.localPosition = UnityEngine.Vector3.zero;
			morphedTransform.localRotation = UnityEngine.Quaternion.identity;
		}
	}
}

public virtual void SetVirtualCameraMenuPanel(VirtualCameraMenuPanel _virtualCameraMenuPanel)
{
	virtualCameraMenuPanel = _virtualCameraMenuPanel;
	// buttonIndex goes back to -1 whenever a panel is assigned.
	buttonIndex = -1;
}

public virtual void OnEnable()
{
	SetInitialButtonDirection();
}

/// <summary>
/// In play mode, when the object is enabled, the button is moved onto a circle around the panel
/// centre. It keeps its current direction, and the radius is dialButtonDistance × panel
/// localScale.magnitude; for example, a distance of 2 at unit scale gives about 3.46. A zero
/// direction is skipped because it cannot be normalised.
/// </summary>
public virtual void SetInitialButtonDirection()
{
	if (virtualCameraMenuPanel as UnityEngine.MonoBehaviour)
	{
		initialButtonDirection = transform.position - virtualCameraMenuPanel.transform.position;
		if (UnityEngine.Application.isPlaying)
		{
			if (initialButtonDirection != UnityEngine.Vector3.zero)
			{
				transform.position = virtualCameraMenuPanel.transform.position + initialButtonDirection.normalized * virtualCameraMenuPanel.dialButtonDistance * virtualCameraMenuPanel.transform.localScale.magnitude;
			}
		}
	}
}

/// <summary>
/// Draws the outline of a unit square scaled by lossyScale in the right/up plane, then a line to
/// the morphed transform and that transform's own square.
/// </summary>
public virtual void OnDrawGizmos()
{
	UnityEngine.Gizmos.color = color;
	p0 = transform.position - transform.right * 0.5f * transform.lossyScale.x + transform.up * 0.5f * transform.lossyScale.y;
	p1 = transform.position + transform.right * 0.5f * transform.lossyScale.x + transform.up * 0.5f * transform.lossyScale.y;
	p2 = transform.position + transform.right * 0.5f * transform.lossyScale.x - transform.up * 0.5f * transform.lossyScale.y;
	p3 = transform.position - transform.right * 0.5f * transform.lossyScale.x - transform.up * 0.5f * transform.lossyScale.y;
	UnityEngine.Gizmos.DrawLine(p0, p1);
	UnityEngine.Gizmos.DrawLine(p1, p2);
	UnityEngine.Gizmos.DrawLine(p2, p3);
	UnityEngine.Gizmos.DrawLine(p3, p0);
	if (morphedTransform != null)
	{
		UnityEngine.Gizmos.DrawLine(transform.position, morphedTransform.position);
		p0 = morphedTransform.position - morphedTransform.right * 0.5f * morphedTransform.lossyScale.x + morphedTransform.up * 0.5f * morphedTransform.lossyScale.y;
		p1 = morphedTransform.position + morphedTransform.right * 0.5f * morphedTransform.lossyScale.x + morphedTransform.up * 0.5f * morphedTransform.lossyScale.y;
		p2 = morphedTransform.position + morphedTransform.right * 0.5f * morphedTransform.lossyScale.x - morphedTransform.up * 0.5f * morphedTransform.lossyScale.y;
		p3 = morphedTransform.position - morphedTransform.right * 0.5f * morphedTransform.lossyScale.x - morphedTransform.up * 0.5f * morphedTransform.lossyScale.y;
		UnityEngine.Gizmos.DrawLine(p0, p1);
		UnityEngine.Gizmos.DrawLine(p1, p2);
		UnityEngine.Gizmos.DrawLine(p2, p3);
		UnityEngine.Gizmos.DrawLine(p3, p0);
	}
}

public virtual void SetDesiredCrosshairAlpha(float _desiredCrosshairAlpha)
{
	desiredCrosshairAlpha = _desiredCrosshairAlpha;
}

/// <summary>
/// Uses the visibility last stored by SetUIVisibility.
/// </summary>
public virtual float GetDesiredCrosshairAlpha()
{
	return desiredCrosshairAlpha * visibility;
}

/// <summary>
/// Both sizeDelta components get the same value, so the left and right images become squares.
/// </summary>
public virtual void SetSize(float _size)
{
	if (leftRectTransform != null)
	{
		UnityEngine.Vector2 leftSize = leftRectTransform.sizeDelta;
		leftSize.x = _size;
		leftRectTransform.sizeDelta = leftSize;
		leftSize = leftRectTransform.sizeDelta;
		leftSize.y = _size;
		leftRectTransform.sizeDelta = leftSize;
	}
	if (rightRectTransform != null)
	{
		UnityEngine.Vector2 rightSize = rightRectTransform.sizeDelta;
		rightSize.x = _size;
		rightRectTransform.sizeDelta = rightSize;
		rightSize = rightRectTransform.sizeDelta;
		rightSize.y = _size;
		rightRectTransform.sizeDelta = rightSize;
	}
}

public virtual bool IsActive()
{
	return gameObject.activeSelf;
}

/// <summary>
/// dialMesh must be assigned, because it is toggled together with this object.
/// </summary>
public virtual void SetActive(bool _active)
{
	gameObject.SetActive(_active);
	dialMesh.gameObject.SetActive(_active);
}

public virtual void SetButtonFocused(bool _buttonFocused)
{
	buttonFocused = _buttonFocused;
}

public virtual bool GetButtonFocused()
{
	return buttonFocused;
}

public virtual void SetButtonAtRange(bool _buttonAtRange)
{
	buttonAtRange = _buttonAtRange;
}

public virtual bool GetButtonAtRange()
{
	return buttonAtRange;
}

public virtual void SetAngleDifference(float _angleDifference)
{
	angleDifference = _angleDifference;
}

public virtual float GetAngleDifference()
{
	return angleDifference;
}

/// <summary>
/// The z component is dropped by the Vector2 cast. Each image is then shifted left by a quarter of
/// the screen width, for example 480 px on a screen 1920 px wide.
/// </summary>
public virtual void SetAnchoredPosition(UnityEngine.Vector3 anchoredPosition)
{
	if (leftRectTransform != null)
	{
		leftRectTransform.anchoredPosition = (UnityEngine.Vector2)anchoredPosition;
		UnityEngine.Vector2 leftPosition = leftRectTransform.anchoredPosition;
		leftPosition.x = leftRectTransform.anchoredPosition.x - UnityEngine.Screen.width * 0.25f;
		leftRectTransform.anchoredPosition = leftPosition;
	}
	if (rightRectTransform != null)
	{
		rightRectTransform.anchoredPosition = (UnityEngine.Vector2)anchoredPosition;
		UnityEngine.Vector2 rightPosition = rightRectTransform.anchoredPosition;
		rightPosition.x = rightRectTransform.anchoredPosition.x - UnityEngine.Screen.width * 0.25f;
		rightRectTransform.anchoredPosition = rightPosition;
	}
}

/// <summary>
/// Buttons with activeButton off keep their current fill.
/// </summary>
public virtual void SetFillAmount(float fillAmount)
{
	if (activeButton)
	{
		SetUIFillAmount(fillAmount);
		SetMeshFillAmount(fillAmount);
	}
}

/// <summary>
/// The texture scale shows half the texture height, and the offset slides from 0 to 0.5. A fill of
/// 0 shows the lower half, 1 shows the upper half and 0.5 gives an offset of 0.25. Mathf.Lerp
/// clamps the fill to the range 0–1. This runs only in play mode because material creates an
/// instance.
/// </summary>
public virtual void SetMeshFillAmount(float fillAmount)
{
	if (UnityEngine.Application.isPlaying)
	{
		if (dialMesh != null)
		{
			if (dialMesh.material != null)
			{
				dialMesh.material.mainTextureScale = new UnityEngine.Vector2(1, 0.5f);
				dialMesh.material.mainTextureOffset = new UnityEngine.Vector2(0, UnityEngine.Mathf.Lerp(0, 0.5f, fillAmount));
			}
		}
	}
}

public virtual void SetUIFillAmount(float fillAmount)
{
	UpdateReferences();
	if (backgroundSelectionImage != null)
	{
		// The selection background fills inversely; for example, a fill of 0.3 leaves it at 0.7.
		backgroundSelectionImage.fillAmount = 1f - fillAmount;
	}
	if (leftImage != null)
	{
		leftImage.fillAmount = fillAmount;
	}
	if (rightImage != null)
	{
		rightImage.fillAmount = fillAmount;
	}
}

public virtual void SetVisibility(float _visibility)
{
	if (!(_visibility <= 0))
	{
		// While visible, the button whose id is "Texts" shows the highlight material when
		// kGlobals.texts is set, and the default material otherwise.
		if (kUtils.StringsEqual(id, "Texts"))
		{
			if (kGlobals.texts)
			{
				Highlight();
			}
			else
			{
				ResetMaterial();
			}
		}
	}
	SetUIVisibility(_visibility);
	SetMeshVisibility(_visibility);
}

public virtual void SetMeshVisibility(float _visibility)
{
	if (UnityEngine.Application.isPlaying)
	{
		if (buttonBaseMesh != null)
		{
			if (buttonBaseMesh.material != null)
			{
				UnityEngine.Color baseColor = buttonBaseMesh.material.color;
				// A visible button with activeButton off is shown at a fixed half alpha; otherwise
				// the alpha follows the visibility value.
				baseColor.a = !activeButton && !(_visibility <= 0) ? 0.5f : _visibility;
				buttonBaseMesh.material.color = baseColor;
			}
		}
		if (buttonSelectionMesh != null)
		{
			if (buttonSelectionMesh.material != null)
			{
				UnityEngine.Color selectionColor = buttonSelectionMesh.material.color;
				selectionColor.a = !activeButton && !(_visibility <= 0) ? 0.5f : _visibility;
				buttonSelectionMesh.material.color = selectionColor;
			}
		}
		if (dialMesh != null)
		{
			if (dialMesh.material != null)
			{
				UnityEngine.Color dialColor = dialMesh.material.color;
				dialColor.a = !activeButton && !(_visibility <= 0) ? 0.5f : _visibility;
				dialMesh.material.color = dialColor;
				// The dial renderer is disabled at visibility 0 or below and enabled otherwise;
				// disabling it is what lets UpdateNewDialMesh apply a deferred mesh.
				if (dialMesh.enabled && !(_visibility > 0))
				{
					dialMesh.enabled = false;
				}
				else if (!dialMesh.enabled && !(_visibility <= 0))
				{
					dialMesh.enabled = true;
				}
			}
		}
	}
}

public virtual void SetUIVisibility(float _visibility)
{
	visibility = _visibility;
	UpdateReferences();
	if (absoluteImage != null)
	{
		UnityEngine.Color absoluteColor = absoluteImage.color;
		// Alpha = visibility × desiredCrosshairAlpha × 2; for example, 1 × 0.25 × 2 = 0.5. The
		// same formula is used for all five images.
		absoluteColor.a = visibility * desiredCrosshairAlpha * 2f;
		absoluteImage.color = absoluteColor;
	}
	if (backgroundImage != null)
	{
		UnityEngine.Color backgroundColor = backgroundImage.color;
		backgroundColor.a = visibility * desiredCrosshairAlpha * 2f;
		backgroundImage.color = backgroundColor;
	}
	if (backgroundSelectionImage != null)
	{
		UnityEngine.Color backgroundSelectionColor = backgroundSelectionImage.color;
		backgroundSelectionColor.a = visibility * desiredCrosshairAlpha * 2f;
		backgroundSelectionImage.color = backgroundSelectionColor;
	}
	if (leftImage != null)
	{
		UnityEngine.Color leftColor = leftImage.color;
		leftColor.a = visibility * desiredCrosshairAlpha * 2f;
		leftImage.color = leftColor;
	}
	if (rightImage != null)
	{
		UnityEngine.Color rightColor = rightImage.color;
		rightColor.a = visibility * desiredCrosshairAlpha * 2f;
		rightImage.color = rightColor;
	}
}

/// <summary>
/// Fetches Image components lazily and only for empty slots, so images assigned in the inspector
/// are kept.
/// </summary>
public virtual void UpdateReferences()
{
	if (absoluteImage == null && absoluteRectTransform != null)
	{
		absoluteImage = (UnityEngine.UI.Image)absoluteRectTransform.gameObject.GetComponent(typeof(UnityEngine.UI.Image));
	}
	if (backgroundImage == null && backgroundRectTransform != null)
	{
		backgroundImage = (UnityEngine.UI.Image)backgroundRectTransform.gameObject.GetComponent(typeof(UnityEngine.UI.Image));
	}
	if (backgroundSelectionImage == null && backgroundSelectionRectTransform != null)
	{
		backgroundSelectionImage = (UnityEngine.UI.Image)backgroundSelectionRectTransform.gameObject.GetComponent(typeof(UnityEngine.UI.Image));
	}
	if (leftImage == null && leftRectTransform != null)
	{
		leftImage = (UnityEngine.UI.Image)leftRectTransform.gameObject.GetComponent(typeof(UnityEngine.UI.Image));
	}
	if (rightImage == null && rightRectTransform != null)
	{
		rightImage = (UnityEngine.UI.Image)rightRectTransform.gameObject.GetComponent(typeof(UnityEngine.UI.Image));
	}
}

public virtual void SetFocusing(bool _focusing)
{
	// Focusing can only be turned on while the button is visible; passing false always clears it.
	focusing = _focusing ? visibility != 0 : _focusing;
}

public virtual bool GetFocusing()
{
	// A button with activeButton off reports false even if focusing was set.
	return focusing ? activeButton : false;
}

public virtual void SetFocusStartTime(float _focusStartTime)
{
	focusStartTime = _focusStartTime;
}

public virtual float GetFocusStartTime()
{
	return focusStartTime;
}

}
