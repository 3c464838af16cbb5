/*
 * Fires configured TemplateEvents when the WindowImages on the same GameObject switches to another
 * group or image. Update compares the window's indices with the last ones seen and, on any change,
 * starts every event listed for that group and image pair.
 */
using UnityEngine;

[System.Serializable]
public class WindowImageEventHandlerGroupStruct
{
	/// <summary>
	/// Group whose image entries this applies to; several entries may share a group and all are
	/// checked.
	/// </summary>
	public int imageGroupIndex;
	
	public WindowImageEventHandlerEventStruct[] eventData = new WindowImageEventHandlerEventStruct[0];
}

[System.Serializable]
public class WindowImageEventHandlerEventStruct
{
	/// <summary>
	/// Image within the group whose events start.
	/// </summary>
	public int imageIndex;
	
	public TemplateEvent[] events = new TemplateEvent[0];
}

[System.Serializable]
public class WindowImagesEventHandler : MonoBehaviour
{
	
	public WindowImageEventHandlerGroupStruct[] groups = new WindowImageEventHandlerGroupStruct[0];
	
	
	WindowImages windowImages = null;
	/// <summary>
	/// Both start at 0, so events for group 0, image 0 don't fire at start-up, only after the
	/// indices change and come back.
	/// </summary>
	int lastImageGroupIndex = 0;
	int lastImageIndex = 0;
	
	public virtual void Awake()
	{
		windowImages = GetComponent(typeof(WindowImages)) as WindowImages;
	}
	
	public virtual void Update()
	{
		if(windowImages)
		{
			// imageIndex changes only when a crossfade ends, so events fire then rather than on
			// the button click.
			if(lastImageGroupIndex != windowImages.imageGroupIndex || lastImageIndex != windowImages.imageIndex)
			{
				lastImageGroupIndex = windowImages.imageGroupIndex;
				lastImageIndex = windowImages.imageIndex;
				
				for(int i = 0; i < groups.Length; i ++)
				{
					if(groups[i].imageGroupIndex == lastImageGroupIndex)
					{
						for(int j = 0; j < groups[i].eventData.Length; j ++)
						{
							if(groups[i].eventData[j].imageIndex == lastImageIndex)
							{
								for(int k = 0; k < groups[i].eventData[j].events.Length; k ++)
								{
									groups[i].eventData[j].events[k].StartEvent();
								}
							}
						}
					}
				}
			}
		}
	}
}
