/*
 * Turns left clicks on one corner camera's picture into clicks on the scene that camera renders.
 * Start finds the handler entry whose renderCamera matches and takes its main GUITexture. Each
 * Update checks whether a click landed inside that texture's screen rectangle, maps the point into
 * the camera's viewport and casts a ray through it. It then fires the ColliderClickHandler events
 * of the object that ray hits.
 */
using System;
using UnityEngine;

[System.Serializable]
public class CornerCameraColliderClickHandler : MonoBehaviour
{
	public CornerCameraHandler cornerCameraHandler;
	public Camera renderCamera;
	
	private CommonClickHandler commonClickHandler = new CommonClickHandler();
	private GUITexture cornerCameraGUIText;
	private Rect rect;
	private int renderCameraIndex = -1;
	private bool doRaycast;
	private Vector2 mouseClickPosition;
	private ColliderClickHandler hitColliderClickHandler;
	private Ray ray;
	private RaycastHit hit;

	public virtual void Awake()
	{
		commonClickHandler = new CommonClickHandler();
		commonClickHandler.SetFreeExclude(new FreeExclude[]{FreeExclude.GUIElement});
	}
	
	public virtual void Start()
	{
		// This needs an entry that uses this renderCamera; otherwise renderCameraIndex stays -1.
		for(var i = 0; i < cornerCameraHandler.cameras.Length; i++)
		{
			if(cornerCameraHandler.cameras[i].renderCamera == renderCamera)
			{
				renderCameraIndex = i;
				break;
			}
		}
		
		cornerCameraGUIText = cornerCameraHandler.cameras[renderCameraIndex].renderGUITexture;
	}
	
	public virtual void Update()
	{
		var cam = (Camera)renderCamera.GetComponent(typeof(Camera));
		// Clicks are ignored while the render camera is disabled.
		if(!cam.enabled) return;

		commonClickHandler.Update();

		rect = cornerCameraGUIText.GetScreenRect();

		if(
			Input.mousePosition.x >= rect.x &&
			Input.mousePosition.x <= rect.x + rect.width &&
			Input.mousePosition.y >= rect.y &&
			Input.mousePosition.y <= rect.y + rect.height &&
			commonClickHandler.leftButton.click
		)
		{
			doRaycast = true;
		}
		
		commonClickHandler.Reset();
		
		if(doRaycast)
		{
			// The picture shows the camera's whole view, so the click's position inside the rect
			// is its viewport point. A rect at x 100 with width 432 and a mouse at x 316 give 0.5.
			mouseClickPosition = Rect.PointToNormalized(rect, new Vector2(Input.mousePosition.x, Input.mousePosition.y));
			ray = renderCamera.ViewportPointToRay(new Vector3(mouseClickPosition.x, mouseClickPosition.y, 0));
			
			// The camera's culling mask limits hits to the layers that camera draws.
			if(Physics.Raycast(ray, out hit, Mathf.Infinity, renderCamera.cullingMask))
			{
				hitColliderClickHandler = (ColliderClickHandler)hit.transform.gameObject.GetComponent(typeof(ColliderClickHandler));
				
				if(hitColliderClickHandler != null && hitColliderClickHandler.enabled)
				{
					for(var i = 0; i < hitColliderClickHandler.onClickEvents.Length; i++)
						hitColliderClickHandler.DoSendMessage(hitColliderClickHandler.onClickEvents[i]);
				}
			}

			doRaycast = false;
		}
	}
}
