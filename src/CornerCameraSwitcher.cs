/*
 * Animates a corner camera view growing to fill the screen, then hands control to the camera it
 * shows. Start snapshots each handler's size and offset. A switch begins when index changes, or
 * when k.cameraManager reports a transition whose both ends are handlers' host cameras. Update
 * then lerps the source view toward full size and centred, and calls Switch once progress reaches
 * 1. On the following frame it restores the snapshot and clears the switch.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class CornerCameraSwitcher : MonoBehaviour
{
	public CornerCameraHandler[] cornerCameraHandlers = new CornerCameraHandler[0];
	public int index;
	/// <summary>
	/// One entry per handler, in the same order, holding the camera selection indices and the size
	/// and offset restored after a switch.
	/// </summary>
	private CornerCameraHandlerSwitchData[] cornerCameraHandlerSwitchDatas = new CornerCameraHandlerSwitchData[0];
	[Range(0f, 1f)]
	private float switchProgress;
	private int switchIndexFrom = -1;
	private int switchIndexTo = -1;
	private float switchSpeed = 1f;
	private int lastIndex;
	private bool switchCamera;
	private bool resetVectors;
	private Vector2 middleOffset = Vector2.zero;
	private TransitionStruct currentTransition;
	
	public virtual void Start()
	{
		// Pads with fresh entries until the lengths match, first discarding the array if it is
		// longer.
		if (cornerCameraHandlerSwitchDatas.Length != cornerCameraHandlers.Length)
		{
			if (cornerCameraHandlerSwitchDatas.Length > cornerCameraHandlers.Length)
				cornerCameraHandlerSwitchDatas = new CornerCameraHandlerSwitchData[0];
			
			while (cornerCameraHandlerSwitchDatas.Length < cornerCameraHandlers.Length)
				cornerCameraHandlerSwitchDatas = (CornerCameraHandlerSwitchData[]) RuntimeServices.AddArrays(typeof(CornerCameraHandlerSwitchData), cornerCameraHandlerSwitchDatas, new CornerCameraHandlerSwitchData[]{new CornerCameraHandlerSwitchData()});
		}
		
		// Sizes and offsets are captured once here; every switch starts from and restores these
		// values.
		for (int i = 0; i < cornerCameraHandlers.Length; i++)
		{
			cornerCameraHandlerSwitchDatas[i].sizeVector = cornerCameraHandlers[i].sizeVector;
			cornerCameraHandlerSwitchDatas[i].offsetVector = cornerCameraHandlers[i].offsetVector;
		}
	}
	
	public virtual void UpdateTransitions()
	{
		if (k.cameraManager != null)
		{
			currentTransition = k.cameraManager.GetCurrentTransition();
			
			if (!RuntimeServices.EqualityOperator(currentTransition, null))
			{
				int cameraHandlerIndexFrom = -1;
				int cameraHandlerIndexTo = -1;
				bool flagFrom = false;
				bool flagTo = false;
				
				for (int i = 0; i < cornerCameraHandlers.Length; i++)
				{
					// A handler matches when the host camera picked by its group and host indices
					// is the transition's from or to camera; with several matches, the last one
					// wins.
					if (currentTransition.fromCamera == cornerCameraHandlers[i].cameras[cornerCameraHandlerSwitchDatas[i].cameraGroupIndex].hostCameras[cornerCameraHandlerSwitchDatas[i].hostCameraIndex])
					{
						flagFrom = true;
						cameraHandlerIndexFrom = i;
					}
					
					if (currentTransition.toCamera == cornerCameraHandlers[i].cameras[cornerCameraHandlerSwitchDatas[i].cameraGroupIndex].hostCameras[cornerCameraHandlerSwitchDatas[i].hostCameraIndex])
					{
						flagTo = true;
						cameraHandlerIndexTo = i;
					}
				}
				
				if (flagFrom)
				{
					if (flagTo)
					{
						// Only when both ends belong to handlers is the manager's transition list
						// emptied, so this script animates the change itself before calling
						// Switch.
						k.cameraManager.transitions[k.cameraManager.transitions.Length - 1] = null;
						k.cameraManager.transitions = new TransitionStruct[0];
						switchIndexFrom = cameraHandlerIndexFrom;
						switchIndexTo = cameraHandlerIndexTo;
						switchProgress = 0;
						// Syncing lastIndex keeps the index check in Update from starting a second
						// switch.
						lastIndex = index;
					}
				}
			}
		}
	}
	
	public virtual void Update()
	{
		UpdateTransitions();
		
		// Out-of-range index values are ignored and leave lastIndex unchanged.
		if (index != lastIndex && index > -1 && index < cornerCameraHandlers.Length)
		{
			switchIndexFrom = lastIndex;
			switchIndexTo = index;
			switchProgress = 0;
			lastIndex = index;
		}
		
		if (switchIndexFrom > -1 && switchIndexTo > -1)
		{
			if (!(switchProgress < 1f))
			{
				switchProgress = 1f;
				switchCamera = true;
			}
			
			// Width lerps from the snapshot toward 1 and height copies it. Example: a snapshot of
			// 0.2 at progress 0.5 gives 0.6.
			cornerCameraHandlers[switchIndexFrom].sizeVector.x = Mathf.Lerp(cornerCameraHandlerSwitchDatas[switchIndexFrom].sizeVector.x, 1f, switchProgress);
			cornerCameraHandlers[switchIndexFrom].sizeVector.y = cornerCameraHandlers[switchIndexFrom].sizeVector.x;
			// Offset that centres the current size: on a 1000-pixel-wide screen at size 0.6, (1000
			// - 600) * 0.5 = 200.
			middleOffset.x = (Screen.width - Screen.width * cornerCameraHandlers[switchIndexFrom].sizeVector.x) * 0.5f;
			middleOffset.y = (Screen.height - Screen.height * cornerCameraHandlers[switchIndexFrom].sizeVector.y) * 0.5f;
			cornerCameraHandlers[switchIndexFrom].offsetVector.x = Mathf.Lerp(cornerCameraHandlerSwitchDatas[switchIndexFrom].offsetVector.x, middleOffset.x, switchProgress);
			cornerCameraHandlers[switchIndexFrom].offsetVector.y = Mathf.Lerp(cornerCameraHandlerSwitchDatas[switchIndexFrom].offsetVector.y, middleOffset.y, switchProgress);
			// With switchSpeed 1 the growth takes about one second; the frame after progress
			// passes 1 clamps it and triggers the switch.
			switchProgress += Time.deltaTime * switchSpeed;
		}
		
		// Runs the frame after Switch. It also clears the switchCamera flag that the block above
		// set again this frame, so Switch is called once.
		if (resetVectors)
		{
			cornerCameraHandlers[switchIndexFrom].sizeVector = cornerCameraHandlerSwitchDatas[switchIndexFrom].sizeVector;
			cornerCameraHandlers[switchIndexFrom].offsetVector = cornerCameraHandlerSwitchDatas[switchIndexFrom].offsetVector;
			switchIndexFrom = -1;
			switchIndexTo = -1;
			resetVectors = false;
			switchCamera = false;
		}
		
		if (switchCamera)
		{
			// Switches to the destination handler's selected host camera by name.
			k.cameraManager.Switch(cornerCameraHandlers[switchIndexTo].cameras[cornerCameraHandlerSwitchDatas[switchIndexTo].cameraGroupIndex].hostCameras[cornerCameraHandlerSwitchDatas[switchIndexTo].hostCameraIndex].name);
			switchCamera = false;
			resetVectors = true;
		}
	}
}
