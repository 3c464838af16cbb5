/*
 * On Awake, if this component starts enabled, it tells a CornerCameraHandler on the same object to
 * stop using a render texture.
 */
using System;
using UnityEngine;

[Serializable]
public class CornerCameraHandlerSettingsBypassRenderTexture : MonoBehaviour
{
	public virtual void Awake()
	{
		if (enabled)
		{
			CornerCameraHandler _cornerCameraHandler = (CornerCameraHandler) gameObject.GetComponent(typeof(CornerCameraHandler));
			
			if (_cornerCameraHandler)
				_cornerCameraHandler.SetUseRenderTexture(false);
		}
	}
	
	public virtual void Update()
	{
	}
}
