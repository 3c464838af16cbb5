/*
 * Every frame, in edit mode too, it turns this object toward the target image, using the parent's
 * forward as up, and fades the arrow image out as the target image becomes opaque.
 */
using System;

[Serializable]
[UnityEngine.ExecuteInEditMode]
public class VirtualCameraMenuArrowLookAt : UnityEngine.MonoBehaviour
{
public UnityEngine.UI.Image arrowImage;
public float arrowImageVisibility = 1f;
public VirtualCameraMenu virtualCameraMenu;
public UnityEngine.UI.Image targetImage;
public virtual void Start()
{
}

public virtual void Update()
{
	if (virtualCameraMenu != null)
	{
		arrowImageVisibility = virtualCameraMenu.followY ? 0 : 1f;
	}
	if (targetImage != null)
	{
		transform.rotation = UnityEngine.Quaternion.LookRotation(targetImage.transform.position - transform.position, transform.parent.forward);
		if (arrowImage != null)
		{
			UnityEngine.Color arrowColor = arrowImage.color;
			// Example: target alpha 0.25, visibility 1 and uiAlpha 0.8 give (1 − 0.25) × 1 × 0.8 =
			// 0.6; when the menu has followY set, visibility is 0 and the arrow is hidden.
			arrowColor.a = (1f - UnityEngine.Mathf.Clamp(targetImage.color.a, 0f, 1f)) * arrowImageVisibility * (virtualCameraMenu != null ? virtualCameraMenu.uiAlpha : 1f);
			arrowImage.color = arrowColor;
		}
	}
}

}
