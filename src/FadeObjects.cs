/*
 * Switches a scene between named views by cross-fading renderer colours. Setting state, directly
 * or through FadeView by name, makes the play-mode Update build two lists for that view: items to
 * show, and a parallel list of items to hide with their starting alphas. The fade then runs in
 * timed phases within fadeTime. Hidden items fade out first. Then the camera culling mask and an
 * optional change animation switch, and the view's items fade towards their target colours. In the
 * editor, Start applies the selected view's visibility to shared materials, and Update rebuilds
 * each object entry's label.
 */
using UnityEngine;
using Boo.Lang;
using Boo.Lang.Runtime;
[System.Serializable]
public class FadeViewData {
	public string name;
	public FadeObjectData[] objects = new FadeObjectData[0];
	public FadeAnimationData changeAnim = new FadeAnimationData();
	public LayerMask cameraLayerMask;
	[HideInInspector]
	public GameObject[] itemsToShow = new GameObject[0];
	[HideInInspector]
	public GameObject[] itemsToHide = new GameObject[0];
	[HideInInspector]
	public float[] itemsAlpha = new float[0];
}
[System.Serializable]
public class FadeObjectData {
	public string name;
	public GameObject[] items = new GameObject[0];
	public Color color;
	[HideInInspector]
	public Color[] originalColors = new Color[0];
	public bool setRGB;
}
[System.Serializable]
public class FadeAnimationData {
	public Animation animation;
	[HideInInspector]
	public Animation lastAnimation;
	public AnimationClip clip;
	/// <summary>
	/// Playback speed for the change animation; a negative value plays it backwards from the clip
	/// end.
	/// </summary>
	public float speed = 1.0f;
    public FadeAnimationData() {
        this.speed = 1.0f;
    }
}

[ExecuteInEditMode]
[System.Serializable]
public class FadeObjects : MonoBehaviour
{
    public Camera sceneCamera;

	/// <summary>
	/// Index of the view to show. Play mode clamps out-of-range values, and any difference from
	/// lastState starts a fade.
	/// </summary>
	public int state = 0;

	public float fadeTime = 0.5f;
	/// <summary>
	/// Share of fadeTime spent fading out hidden items, clamped to 0..1 in Start; the rest of
	/// fadeTime fades the new view in.
	/// </summary>
	public float fadeOffTimeScale = 0.25f;

	public FadeViewData[] views = new FadeViewData[0];

	/// <summary>
	/// When both are zero no fade is running, so Update uses them as the active flag as well as the
	/// phase boundaries.
	/// </summary>
	private float fadeStartTime;
	private float fadeEndTime;

	/// <summary>
	/// Starts at -1 so the first play-mode Update always treats the current state as a change.
	/// </summary>
	private int lastState = -1;

	/// <summary>
	/// Marks that the mid-fade switch (culling mask, hiding, animation) has run, so it happens once
	/// per fade.
	/// </summary>
	private bool viewSwitched;

	/// <summary>
	/// The last change animation played and its speed, reused backwards when a view without its own
	/// animation is selected.
	/// </summary>
	private Animation currentChangeAnim;
	private float currentChangeAnimSpeed;

    public new virtual void OnCameraChange(object[] _params)
    {
        // The camera name comes from the second element of _params. When it names sceneCamera, the
        // current view's layer mask is applied again so the view's culling survives the camera
        // change.
        if (RuntimeServices.EqualityOperator(_params[1], sceneCamera.name))
        {
            sceneCamera.cullingMask = views[state].cameraLayerMask;
        }
    }

	public new virtual void Start(){
		fadeOffTimeScale = Mathf.Clamp(fadeOffTimeScale, 0.0f, 1.0f);
		
		if (!Application.isPlaying)
		{
			// The loop runs one past views.Length and skips the current state in its normal slot,
			// so every other view is handled first and the current state last. Items shared with
			// other views are disabled first, then enabled again if the current view shows them.
			// Example: with 3 views and state 1 the order is 0, 2, then 1.
			for (int stateNum = 0; stateNum < views.Length + 1; stateNum++)
			{
				int useState;
				
				if (stateNum == state) continue; 
				
				if (stateNum >= views.Length)
				{
					useState = state;
				}
				else
				{
					useState = stateNum;
				}
				
				for (int i = 0; i < views[useState].objects.Length; i++)
				{
					//Objects of the current state with a visible alpha are enabled, all others are disabled.
					for (int j = 0; j < views[useState].objects[i].items.Length; j++)
					{
						if (state == useState)
						{
							// Items whose target alpha is zero stay disabled. Visible ones get the
							// target colour written to their shared materials, or only its alpha
							// when setRGB is off.
							if (views[useState].objects[i].color.a > 0)
							{
								views[useState].objects[i].items[j].GetComponent<Renderer>().enabled = true;
								for (int k = 0;
									k < views[useState].objects[i].items[j].GetComponent<Renderer>().sharedMaterials.Length;
									k++)
								{
									if (views[useState].objects[i].setRGB) views[useState].objects[i].items[j].GetComponent<Renderer>().sharedMaterials[k].color
										= views[useState].objects[i].color;
									else
									{	
										views[useState].objects[i].items[j].GetComponent<Renderer>().sharedMaterials[k].color =
											new Color(
												views[useState].objects[i].items[j].GetComponent<Renderer>().sharedMaterials[k].color.r,
												views[useState].objects[i].items[j].GetComponent<Renderer>().sharedMaterials[k].color.g, 
												views[useState].objects[i].items[j].GetComponent<Renderer>().sharedMaterials[k].color.b, 
												views[useState].objects[i].color.a
											);
									}
								}
							}
							else
							{
								views[useState].objects[i].items[j].GetComponent<Renderer>().enabled = false;
							}
						}
						else
						{
							views[useState].objects[i].items[j].GetComponent<Renderer>().enabled = false;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Linear scan using Unity object equality; it keeps an item from being queued twice for the
	/// hide list.
	/// </summary>
	public virtual bool GameObjectInArray(GameObject go, GameObject[] array){
		foreach (GameObject g in array){
			if (g == go)
			{
				return true;
			}
		}
		return false;
	}

    public new virtual void Update()
	{
        int i;
        if (!Application.isPlaying)
		{
			for (int stateNum=0;stateNum<views.Length;stateNum++)
			{

				// When an animation is assigned for the first time while speed is 0, speed becomes
				// 1 and lastAnimation records it, so this runs once per assignment.
				if (views[stateNum].changeAnim.lastAnimation != views[stateNum].changeAnim.animation
				     && views[stateNum].changeAnim.speed == 0 && views[stateNum].changeAnim.lastAnimation == null)
				{
					views[stateNum].changeAnim.speed = 1.0f;
					views[stateNum].changeAnim.lastAnimation = views[stateNum].changeAnim.animation;
				}
				
				for (int j=0;j<views[stateNum].objects.Length;j++)
				{
					
					views[stateNum].objects[j].name = string.Empty;
					
					// Builds a label from the rounded colour and the item names. Example: with
					// setRGB, colour (1, 0.456, 0, 0.5) and items A and B give (1, 0.46, 0, 0.5) -
					// A, B. Without setRGB only alpha is shown.
					if (views[stateNum].objects[j].setRGB)
						views[stateNum].objects[j].name += "(" + (Mathf.Round(views[stateNum].objects[j].color.r * 100)/100) + ", "
						                             + (Mathf.Round(views[stateNum].objects[j].color.g * 100)/100) + ", " 
						                             + (Mathf.Round(views[stateNum].objects[j].color.b * 100)/100) + ", " 
						                             + (Mathf.Round(views[stateNum].objects[j].color.a * 100)/100) + ") - ";
					else
						views[stateNum].objects[j].name += "(-, -, -," + (Mathf.Round(views[stateNum].objects[j].color.a * 100)/100) + ") - ";
						               
					for (i=0; i<views[stateNum].objects[j].items.Length;i++)
					{
						views[stateNum].objects[j].name += views[stateNum].objects[j].items[i].name;
						if (i<views[stateNum].objects[j].items.Length-1)
							views[stateNum].objects[j].name += ", ";
					}
				}
			}
		}
		else
		{
			//Leellenorzes ne legyen 0-nal kisebb vagy nagyobb mint a views.length
			if (state<0) state = 0;
			// Clamps state to the last view index.
			if (state>=views.Length) state = views.Length-1;
			
			//Ha valtoztak a statek, akkor a valto statenek beallijtunk nehany valtozot
			if (lastState != state) {
				
				// The three lists are reset and rebuilt each time this view becomes current, so
				// they reflect the present colours and alphas.
				views[state].itemsToShow = new GameObject[0];
				views[state].itemsToHide = new GameObject[0];
				views[state].itemsAlpha = new float[0];
				
				if (views[state].itemsToShow.Length == 0) {
					for (int j = 0; j < views[state].objects.Length; j++)
						for (i = 0; i < views[state].objects[j].items.Length; i++)
						
							//Ha ennek a state alkatreszenek alfa erteke >0, akkor elteroen tarolja az objekteket
							//Ha false akkor az itemsToHide ... masik az itemsToShow
							if (views[state].objects[j].color.a > 0)
							
								views[state].itemsToShow = (GameObject[])RuntimeServices.AddArrays(typeof(GameObject), views[state].itemsToShow, new GameObject[] { views[state].objects[j].items[i] });
							else {
								// An item of this view with zero target alpha goes to the hide
								// list. Its current material alpha is recorded so the fade-out
								// starts from it.
								views[state].itemsToHide = (GameObject[])RuntimeServices.AddArrays(typeof(GameObject), views[state].itemsToHide, new GameObject[] { views[state].objects[j].items[i] });
								views[state].itemsAlpha = (float[])RuntimeServices.AddArrays(typeof(float), views[state].itemsAlpha, new float[] { views[state].objects[j].items[i].GetComponent<Renderer>().material.color.a });
							}
				}
				
				//Az eltuno objektumok beallitasa
				for (int v = 0; v < views.Length; v++) {
					for (int o = 0; o < views[v].objects.Length; o++) {
						// originalColors is taken again for every view, not only the current one;
						// each item's current material colour becomes the start point of the next
						// fade.
						views[v].objects[o].originalColors = new Color[views[v].objects[o].items.Length];
						
						//Azok az objektumok, amelyek kurrens statehez tartoznak, ne tunjenek el
						//A tobbi state objektumait a tuntethetok koze rakom
						for(i = 0; i < views[v].objects[o].items.Length; i++) {
							views[v].objects[o].originalColors[i] = views[v].objects[o].items[i].GetComponent<Renderer>().material.color;
							
							// Items of other views join the hide list. The membership checks stop
							// an item that this view already shows or hides from being added
							// again, so an item shared with the current view stays visible.
							if (v != state && !GameObjectInArray(views[v].objects[o].items[i], views[state].itemsToHide) && 
							    !GameObjectInArray(views[v].objects[o].items[i], views[state].itemsToShow))
							{
								views[state].itemsToHide = (GameObject[])RuntimeServices.AddArrays(typeof(GameObject), views[state].itemsToHide, new GameObject[] { views[v].objects[o].items[i] });
								views[state].itemsAlpha = (float[])RuntimeServices.AddArrays(typeof(float), views[state].itemsAlpha, new float[] { views[v].objects[o].items[i].GetComponent<Renderer>().material.color.a });
							}
						}
					}
				}
				
				//A kurrens state kikapcsolt objektumait nulla alfaval lathatova teszi
			    for(int o = 0; o < views[state].objects.Length; o++) {
			        for(i = 0; i < views[state].objects[o].items.Length; i++) {
			            // Disabled items of the new view are made fully transparent, enabled, and
			            // stored again, so they fade in from alpha 0 instead of appearing at once.
			            if (!views[state].objects[o].items[i].GetComponent<Renderer>().enabled)
			            {
			                views[state].objects[o].items[i].GetComponent<Renderer>().material.color =
			                    new Color(views[state].objects[o].items[i].GetComponent<Renderer>().material.color.r, 
			              views[state].objects[o].items[i].GetComponent<Renderer>().material.color.g,
			              views[state].objects[o].items[i].GetComponent<Renderer>().material.color.b,
			              0);
			                views[state].objects[o].items[i].GetComponent<Renderer>().enabled = true;
			                views[state].objects[o].originalColors[i] = views[state].objects[o].items[i].GetComponent<Renderer>().material.color;
			            }
			        }
			    }
				
				viewSwitched = false;
				print(views[state].name );
				// The tiny offset keeps fadeStartTime non-zero even when Time.time is 0, because
				// zero means no fade is running.
				fadeStartTime = Time.time + 0.00001f;
				fadeEndTime = Time.time + fadeTime;
				// With no fade-out share, the hide items are disabled at once.
				if (fadeOffTimeScale == 0) {
					for(int o=0; o<views[state].itemsToHide.Length; o++) {
						views[state].itemsToHide[o].GetComponent<Renderer>().enabled = false;
					}
				}
				lastState = state;
			}
			// Phase one runs until fadeStartTime plus fadeTime*fadeOffTimeScale, phase two runs
			// until fadeEndTime, and then a final cleanup runs.
			if (Time.time >= fadeStartTime && fadeStartTime != 0 && fadeEndTime != 0)
			{
				float fadeRatio = 0;
				if (!(Time.time >= (fadeEndTime - (fadeTime * (1-fadeOffTimeScale)))))
				{
					//Fade items to hide over hide-time
					fadeRatio = (Time.time - fadeStartTime) / (fadeTime * fadeOffTimeScale);
					for (i = 0; i < views[state].itemsToHide.Length; i++)
					{
						for (int j = 0; j < views[state].itemsToHide[i].GetComponent<Renderer>().materials.Length; j++)
						{
							float lerpA = Mathf.Lerp(views[state].itemsAlpha[i], 0, fadeRatio*2);
							views[state].itemsToHide[i].GetComponent<Renderer>().materials[j].color =
								new Color(views[state].itemsToHide[i].GetComponent<Renderer>().materials[j].color.r, 
								          views[state].itemsToHide[i].GetComponent<Renderer>().materials[j].color.g, 
								          views[state].itemsToHide[i].GetComponent<Renderer>().materials[j].color.b,
								          lerpA);
							
						}
					}
				}
				else if (!(Time.time >= fadeEndTime))
				{
					// Runs once at the start of phase two. It applies the view's culling mask,
					// disables the hidden items and starts the change animation.
					if (!viewSwitched)
					{
						sceneCamera.cullingMask = views[state].cameraLayerMask;
						for (i=0; i<views[state].itemsToHide.Length;i++)
						{
							for (int j=0;j<views[state].itemsToHide[i].GetComponent<Renderer>().materials.Length;j++)
							{
								views[state].itemsToHide[i].GetComponent<Renderer>().enabled = false;
							}
						}

						//új animationok visszatétele
						if (views[state].changeAnim.animation && views[state].changeAnim.clip)
							views[state].changeAnim.animation.clip = views[state].changeAnim.clip;
						
						//ha nincs sajat animacio, a regi animaciot jatsszuk vissza
						bool borrowedAnim = false;
						float ownAnimSpeed = views[state].changeAnim.speed;
						// A view without its own animation borrows the previous one and plays it
						// backwards at the previous speed's magnitude, undoing the earlier
						// transition.
						if (!views[state].changeAnim.animation && currentChangeAnim)
						{
							views[state].changeAnim.animation = currentChangeAnim;
							borrowedAnim = true;
							
							//regi animatonak negativnak kellesz lennie, ha fordra akarjuk lejatszani
							views[state].changeAnim.speed = -1 * Mathf.Abs(currentChangeAnimSpeed);
							
							views[state].changeAnim.animation[views[state].changeAnim.animation.clip.name].speed = 2.0f;
						}

						if (views[state].changeAnim.animation)
						{
							//a regi animat ellenorzesere
							currentChangeAnim = views[state].changeAnim.animation;
							// Records the animation actually played, including a borrowed one with
							// its negative speed, for the next view that needs to reverse it.
							currentChangeAnimSpeed = views[state].changeAnim.speed;
							
							views[state].changeAnim.animation[views[state].changeAnim.animation.clip.name].speed = 1.0f;
							
							//beallitjuk hogy ehhols lefusson
							views[state].changeAnim.animation.wrapMode = WrapMode.ClampForever;
							
							//ha pozitiv a speedje akkor az elejerol indul
							if (views[state].changeAnim.speed >= 0)
							{
								// Forward playback resumes from the current time, raised to 0 if
								// negative. Backward playback starts no later than the clip end.
								// Example: reversing a clip of length 2 whose time is 2.5 starts
								// it at 2.
								if (views[state].changeAnim.animation[views[state].changeAnim.animation.clip.name].time < 0)
								{
									views[state].changeAnim.animation[views[state].changeAnim.animation.clip.name].time = 0;
								}
							}
							//ha negativ akkor a vegent tekeri 
							else
							{
								if (views[state].changeAnim.animation[views[state].changeAnim.animation.clip.name].time > views[state].changeAnim.animation[views[state].changeAnim.animation.clip.name].length)
								{
									views[state].changeAnim.animation[views[state].changeAnim.animation.clip.name].time = views[state].changeAnim.animation[views[state].changeAnim.animation.clip.name].length;
								}
							}
							
							views[state].changeAnim.animation[views[state].changeAnim.animation.clip.name].speed = views[state].changeAnim.speed;

                            views[state].changeAnim.animation.Play();
						}
						
						// Restores the view's own settings, so borrowing leaves its inspector
						// values unchanged.
						if (borrowedAnim)
						{
							views[state].changeAnim.animation = null;
							views[state].changeAnim.speed = ownAnimSpeed;
						}
						
						viewSwitched = true;
					}
					
                    // Fade-in ratio over the remaining time. Example: fadeTime 0.5 and
                    // fadeOffTimeScale 0.25, checked 0.2 s after start, give (0.2-0.125)/0.375 =
                    // 0.2.
                    fadeRatio = (Time.time - fadeStartTime - (fadeTime * fadeOffTimeScale)) / (fadeTime * (1 - fadeOffTimeScale));
					for (i=0;i<views[state].objects.Length;i++) {
						for (int j=0;j<views[state].objects[i].items.Length;j++)
						{
							for (int k=0;k<views[state].objects[i].items[j].GetComponent<Renderer>().materials.Length;k++)
							{
								// Lerps from the colours taken at the state change. Without setRGB
								// only alpha moves, and the material's current RGB is kept.
								if (views[state].objects[i].setRGB)
								{
									views[state].objects[i].items[j].GetComponent<Renderer>().materials[k].color = Color.Lerp(
										views[state].objects[i].originalColors[j], views[state].objects[i].color, fadeRatio);
								}
								else
								{
									float lerpA =
										Mathf.Lerp(views[state].objects[i].originalColors[j].a, 
										           views[state].objects[i].color.a, fadeRatio);
									
									views[state].objects[i].items[j].GetComponent<Renderer>().materials[k].color =
										new Color(views[state].objects[i].items[j].GetComponent<Renderer>().materials[k].color.r, 
										          views[state].objects[i].items[j].GetComponent<Renderer>().materials[k].color.g, 
										          views[state].objects[i].items[j].GetComponent<Renderer>().materials[k].color.b,
										          lerpA);
								}
							}
						}
					}
				}
				else
				{
					// Final step: makes sure hidden items are disabled and zeroes both times,
					// which stops the fade block until the next state change.
					for (i=0; i<views[state].itemsToHide.Length;i++)
					{
						views[state].itemsToHide[i].GetComponent<Renderer>().enabled = false;
					}
					fadeStartTime = 0;
					fadeEndTime = 0;
				}
			}
			
			// Checked on every play-mode frame, so the text calls follow kGlobals.texts frame by
			// frame.
			if (kGlobals.texts)
				ActivateTexts();
			else
				DeactivateTexts();
		}
    }

    public new virtual void ActivateTexts()
    {
        k.textManager.ActivateText2Ds();
        k.textManager.ActivateLines();
        k.textManager.ActivateText3Ds();
        k.textManager.ActivateObjects();
    }

    public new virtual void DeactivateTexts()
    {
        k.textManager.DeactivateText2Ds();
        k.textManager.DeactivateLines();
        k.textManager.DeactivateText3Ds();
        k.textManager.DeactivateObjects();
    }

    public new virtual void FadeView(object[] _params)
    {
        // Reads a view name from the first element; a non-string element becomes null.
        FadeView(_params[0] as string);
    }

    public new virtual void FadeView(string _name)
	{
		// Selects the first view with that name, and an unknown name leaves state unchanged. The
		// fade itself starts on the next Update.
		for (int i = 0; i < views.Length; i++) {
			if (views[i].name == _name)
			{
				state = i;
				break;
			}
		}
	}

    public new virtual void Main()
#line hidden
    {
    }
}
