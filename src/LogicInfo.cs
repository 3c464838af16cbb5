/*
 * Animates the alpha of a set of clickable objects, one LogicInfoStruct per object, from enter,
 * exit and click callbacks whose first parameter is the entry's index. Update eases each renderer
 * toward a target alpha, and entries that are neither hovered nor selected blink. A click selects
 * one entry and opens windowData at that index. Hiding that window sets every entry back to
 * blinking.
 */
using UnityEngine;

/*
	This logic script handles multiple colliders.
	
	How to use:
	
	- attach this script
	
	- attach a collider handler script to multiple gameobjects, and as a HandlerMethod parameter, insert an iterator number from 
		
		0 to array.length (example: 0), so you can later on determine which button has been selected
*/

[System.Serializable]
public class LogicInfoStruct
{
	public ColliderClickHandler colliderClickHandler;

    [HideInInspector]
    public int dataIndex;
	
	/// <summary>
	/// Target that Update eases toward. It keeps its last value when the entry is neither selected,
	/// hovered nor blinking.
	/// </summary>
	public float desiredAlpha = 1;
	
	public bool hover = false;
	public bool selected = false;
	public bool blinking = false;
}

[System.Serializable]
public class LogicInfo : Logic 
{
	public kCustomWindow windowData;
	public LogicInfoStruct[] data = new LogicInfoStruct[0];
	
	public float hoverAlpha = 0.2f;
	public float selectedAlpha = 1f;
	
	public float blinkAlphaMin = 0.1f;
	public float blinkAlphaMax = 1f;
	
	public float lerpSpeed = 1f;
	public float blinkSpeed = 1f;

	private float smoothTime = 0f;

	public override void Awake()
	{
		base.Awake ();
	}

	public override void DoEnterLogic(bool needReset) 
	{
		base.DoEnterLogic(needReset);

		// Entering or continuing the logic starts every entry blinking and closes the window.
		ResetColliders();
	}
	
	public override void DoContinueLogic () 
	{
		base.DoContinueLogic();

		ResetColliders();
	}

	public override void DoGetCurrentQuestion () 
	{
		base.DoGetCurrentQuestion();
	}
	
	public override void DoStartCurrentQuestion () 
	{
		base.DoStartCurrentQuestion();
	}
	
	public override void ResetColliders()
	{
		for (int i=0; i<data.Length; i++)
		{
			data[i].selected = false;
			data[i].blinking = true;
		}
		
		if (windowData)
			windowData.Hide();
	}
	
	public override void Update()
	{
		base.Update();
		
		// A single shared clock, so all blinking entries pulse in phase.
		smoothTime += Time.deltaTime*blinkSpeed;
		
		for (int i=0; i<data.Length; i++)
		{
			Renderer renderer = data[i].colliderClickHandler.gameObject.GetComponent<Renderer>();
			
			if (data[i].selected)
				data[i].desiredAlpha = selectedAlpha;
			else if (data[i].hover) 
				data[i].desiredAlpha = hoverAlpha;
				
				
			if (renderer && renderer.material)
			{
				if (data[i].blinking && data[i].colliderClickHandler)
					data[i].desiredAlpha = Mathf.PingPong(smoothTime, blinkAlphaMax-blinkAlphaMin)+blinkAlphaMin;
			
				// Closes a fraction of the gap each frame: with a delta time of 0.02 and a speed
				// of 1, alpha moves 2% of the way per frame.
				float alpha = Mathf.Lerp( renderer.material.color.a, data[i].desiredAlpha, Time.deltaTime*lerpSpeed);
			
				renderer.material.color = new Color(renderer.material.color.r, 
													renderer.material.color.g, 
													renderer.material.color.b,
													alpha);
			}
		}
	}
	
	public override void OnColliderClick (object[] @params) 
	{
		int id = -1;
		if ((@params!=null) && (@params.Length>0))
			id = (int)@params[0];

		// An id out of range selects nothing, yet every entry is still reset and the id is still
		// sent to the window.
		if (id>-1 && id<data.Length) 
		{
			data[id].selected = true;
			data[id].blinking = false;
		}
		
		for (int i=0; i<data.Length; i++)
			if (i!=id) 
			{
				data[i].selected = false;
				data[i].blinking = true;
			}
		
		
		if (windowData)
		{
			object[] contentData = new object[] { id, null };
			// DontRequireReceiver avoids an error when no component handles SetContentIndex.
			windowData.gameObject.SendMessage("SetContentIndex", contentData, SendMessageOptions.DontRequireReceiver );
			
			if (!windowData.enabled)
				windowData.Show();
		}
	}
	
	public override void OnColliderEnter(object[] @params) 
	{
		int id = -1;
		if ((@params!=null) && (@params.Length>0))
			id = (int)@params[0];
		
		if (id>-1 && id<data.Length) 
		{
			data[id].hover = true;
			// Stops blinking so the hover alpha takes effect.
			data[id].blinking = false;
		}
	}
	
	public override void OnColliderExit(object[] @params) 
	{
		int id = -1;
		if ((@params!=null) && (@params.Length>0))
			id = (int)@params[0];
		
		if (id>-1 && id<data.Length) 
		{
			data[id].hover = false;
			// A selected entry stays steady after the pointer leaves it.
			if (!data[id].selected)
				data[id].blinking = true;
		}
	}
	
	public override void OnWindowHide(object[] @params)
	{
		kCustomWindow wnd = (kCustomWindow)@params[0];
		// Hide events from other windows are ignored.
		if (wnd == windowData)
			ResetColliders();
	}

	public override void ResetLogic()
	{
		base.ResetLogic();
	}

	public override void ResetData()
	{
		base.ResetData();
	}

	public override void ResetWindows()
	{
		base.ResetWindows();
	}
}
