/*
 * Pins 2D text labels over anchor objects as seen through one corner camera view. Start finds
 * which camera group of cornerCameraHandler renders through renderCamera, and fixes every label to
 * physical-screen positioning. In play mode, Update projects each anchor every frame and writes
 * the result into the label's fixed offset. In the editor, Update only refreshes each entry's
 * display name.
 */
using UnityEngine;

using System;
using Boo.Lang.Runtime;

[Serializable]
[ExecuteInEditMode]
public class CornerCameraHandlerProjector : MonoBehaviour
{
	public CornerCameraHandlerProjectorData[] data;
	public Camera renderCamera;
	public CornerCameraHandler cornerCameraHandler;
	/// <summary>
	/// Pixel shifts from a label's alignment point to its bottom-left corner. They are recomputed
	/// per label and reused across labels within a frame.
	/// </summary>
	private int vertAlign = 1;
	private int horzAlign = 1;
	/// <summary>
	/// Index into cornerCameraHandler.cameras of the group whose renderCamera matches; it stays -1
	/// if none matches.
	/// </summary>
	private int renderCameraIndex = -1;
	private Vector3 worldToScreenPoint;
	
	public virtual void Start()
	{
		for (int i = 0; i < cornerCameraHandler.cameras.Length; i++)
		{
			if (cornerCameraHandler.cameras[i].renderCamera == renderCamera)
			{
				renderCameraIndex = i;
				
				break;
			}
		}
		
		for (int j = 0; j < data.Length; j++)
		{
			for (int k = 0; k < data[j].text2ds.Length; k++)
			{
				// Labels are placed in raw screen pixels from the bottom-left, the same space as
				// the projected coordinates that Update writes.
				data[j].text2ds[k].fixedAlignTo = FixedAlignTo.PhysicalScreen;
				data[j].text2ds[k].OverrideFixedPositioning(HorizontalAlign.Left, VerticalAlign.Bottom);
			}
		}
	}
	
	public virtual void Update()
	{
		// In the editor no positioning runs; names are rebuilt so the inspector shows, for anchor
		// Door with labels A and B, "Door - A, B".
		if (!Application.isPlaying)
		{
			for (int i = 0; i < data.Length; i++)
			{
				data[i].name = string.Empty;
				
				if (data[i].anchor != null)
					data[i].name = RuntimeServices.op_Addition(data[i].name, data[i].anchor.name);
				
				data[i].name = RuntimeServices.op_Addition(data[i].name, " - ");
				
				for (int k = 0; k < data[i].text2ds.Length; k++)
					if (data[i].text2ds[k] != null)
						data[i].name = RuntimeServices.op_Addition(data[i].name, RuntimeServices.op_Addition(data[i].text2ds[k].name, k >= data[i].text2ds.Length - 1 ? string.Empty : ", "));
			}
			
			return;
		}
		
		for (int j = 0; j < data.Length; j++)
		{
			for (int k = 0; k < data[j].text2ds.Length; k++)
			{
				VerticalAlign valign = data[j].text2ds[k].fixedVertAlign;
				
				// Example: a Center label 100 by 40 pixels gives vertAlign 20 and horzAlign 50.
				if (valign == VerticalAlign.Top)
				{
					vertAlign = (int) data[j].text2ds[k].GetScreenRect().height;
				}
				else if (valign == VerticalAlign.Bottom)
				{
					vertAlign = 0;
				}
				else if (valign == VerticalAlign.Center || valign == VerticalAlign.None)
				{
					vertAlign = (int) (data[j].text2ds[k].GetScreenRect().height * 0.5f);
				}
				
				HorizontalAlign halign = data[j].text2ds[k].fixedHorzAlign;
				
				if (halign == HorizontalAlign.Left)
				{
					horzAlign = 0;
				}
				else if (halign == HorizontalAlign.Right)
				{
					horzAlign = (int) data[j].text2ds[k].GetScreenRect().width;
				}
				else if (halign == HorizontalAlign.Center || halign == HorizontalAlign.None)
				{
					horzAlign = (int) (data[j].text2ds[k].GetScreenRect().width * 0.5f);
				}
				
				// The corner camera projects into its own view, so the view's pixelInset is added
				// to reach full-screen pixels. Example: projection (30, 60), inset (400, 300) and
				// the Center label above give offset (380, 340).
				worldToScreenPoint = renderCamera.WorldToScreenPoint(data[j].anchor.transform.position);
				data[j].text2ds[k].fixedOffset.x = worldToScreenPoint.x + cornerCameraHandler.cameras[renderCameraIndex].renderGUITexture.pixelInset.x - horzAlign;
				data[j].text2ds[k].fixedOffset.y = worldToScreenPoint.y + cornerCameraHandler.cameras[renderCameraIndex].renderGUITexture.pixelInset.y - vertAlign;
			}
		}
	}
	
	public virtual void Main()
	{
	}
}
