/*
 * Draws a window from the language XML: an optional scaled texture, then one separator and one
 * button per child of the chosen XML node, each button labelled from its "button" attribute. A
 * button click sets the matching entry of states, and Update runs UpdateAutoAnim and then
 * UpdateAnim, which turns a newly set state into playing the clip with the same index from clips.
 * UpdateAnim only switches clips once the current clip has stopped or reached its end. Until the
 * first click, UpdateAutoAnim requests another clip a while after the current one ends. lastStates
 * holds the selected index, which controls button opacity, and the window is resized to the widest
 * button or texture and the final y position.
 */
using System;
using UnityEngine;
[System.Serializable]
public class HearthGUI : kWindow
{
	public int xmlChildNum;	
	public Texture texture;	
	public float scale = 1.0f;	
	public Animation anim;	
	public AnimationClip[] clips = new AnimationClip[0];	
	public int buttonHeight = 20;	
	public int buttonGap = 2;	
	public bool[] states = new bool[0];	
	public bool[] lastStates = new bool[0];
	public override void Awake (){
		base.Awake();
		// Both arrays are sized from clips, so index i always refers to clips[i]. Marking the clip
		// already on anim in states lets the first UpdateAnim record it in lastStates without
		// replaying it, because DoAction skips a clip that is already assigned.
		states = new bool[clips.Length];
		lastStates = new bool[clips.Length];
		int i;
		for(i = 0; i < clips.Length; i++){
			if (anim.clip == clips[i]){
				states[i] = true;
				break;
			}
		}
	}
	private XMLNode rootNode; 
	private bool userInput;
	public override void Hide (){
		base.Hide();
	}
	public override void Show (){
		base.Show();
	}
	/// <summary>
	/// The clip is only replaced and played when it differs, so choosing the active entry does not
	/// restart it.
	/// </summary>
	public override void DoAction (int index){
		if (anim.clip != clips[index]){
			anim.clip = clips[index];
			anim.Play();
		}
	}
	/// <summary>
	/// The automatic pass runs first so that the states it sets are handled by UpdateAnim in the
	/// same frame.
	/// </summary>
	public override void Update (){
		base.Update();
		UpdateAutoAnim();
		UpdateAnim ();
	}
	public override void UpdateAnim (){
		int i;
		for(i = 0; i < states.Length; i++){
			// A request counts only when it is true and differs from lastStates. If the current
			// clip is still running, the request is dropped rather than queued, because the loop
			// below clears every state at the end of the frame.
			if (states[i] != lastStates[i] && states[i]){
				if (!anim.isPlaying || anim[anim.clip.name].time >= anim[anim.clip.name].length){
					int j;
					// Selecting i clears every other entry in both arrays, so lastStates has at
					// most one true entry, and that button is drawn at full opacity.
					for(j = 0; j < states.Length; j++){
						if (i != j){
							states[j] = false;
							lastStates[j] = false;
						}else{
							DoAction(j);
						}
					}
					lastStates[i] = states[i];
				}
			}
		}
		// States act as one-frame requests that are filled by Content or UpdateAutoAnim and
		// consumed here.
		for(i = 0; i < states.Length; i++)
			states[i] = false;
	}
	public override void UpdateAutoAnim (){
		// userInput is only ever set to true, so the first click stops automatic advancing for the
		// lifetime of the component.
		if (!userInput){
			// Example: a clip 5 s long triggers this once its time reaches 7 s. Every other clip
			// is then requested, and UpdateAnim plays the lowest such index because choosing it
			// clears the other requests.
			if (anim[anim.clip.name].time >= anim[anim.clip.name].length + 2.0f){
				int i;
				for(i = 0; i < states.Length; i++){
					if (anim.clip != clips[i])
						states[i] = true;
				}
			}
		}
	}
	protected override void Content (Rect rect, bool isRTL, Event @event){
		GUIStyle button_close = null;
		float max_button_width = 0;
		Vector2 button_size;
		GUIStyle line_hr = new GUIStyle("Panel Window Separator");
		
		button_close = new GUIStyle("Quiz Game Button");
		button_close.fontStyle = FontStyle.Normal;
		Color normal_color = button_close.normal.textColor;
		normal_color.a = 1.0f;
		button_close.normal.textColor = normal_color;
		Color hover_color = button_close.hover.textColor;
		hover_color.a = 1.0f;
		button_close.hover.textColor = hover_color;
		button_close.alignment = TextAnchor.MiddleCenter;
		GUIStyle button_skin = new GUIStyle("button");
		button_skin.fontStyle = FontStyle.Normal;
		button_skin.padding = new RectOffset(0,0,0,0);
		button_skin.margin = new RectOffset(0,0,0,0);
		button_skin.contentOffset = new Vector2(0,0);
		int start_pos_x = 0;
		int start_pos_y = 0;
		if (kData.language.dataXML != null){
		rootNode = kData.language.dataXML; 
			
			if (rootNode != null && rootNode.children[xmlChildNum] != null){
			GUI.BeginGroup (new Rect (0,0,rect.width, rect.height));
				
				// The title is read again on each draw from the chosen XML child and converted for
				// right-to-left languages when needed.
				rawTitle = rootNode.children[xmlChildNum].attributes["title"];
				if (k.data.IsRightToLeft()){ title = kConverter.TextToRTL(rawTitle, this.GetType().Name + "" + rawTitle);}
				else {title = rawTitle;}
				
				if (texture){
					GUI.DrawTexture(new Rect(start_pos_x,start_pos_y,texture.width * scale * kGlobals.skinSize, texture.height * scale * kGlobals.skinSize), texture);
					// Buttons start below the texture plus two scaled gaps. Example: height 100,
					// scale 1, skinSize 1 and buttonGap 2 give y = 104.
					start_pos_y = (int)(texture.height * scale * kGlobals.skinSize + buttonGap * kGlobals.skinSize * 2);
				}
			
			// Rows follow the XML children, and states and lastStates are indexed by row, so this
			// assumes no more children than clips.
			for (int i = 0; i < rootNode.children[xmlChildNum].children.Length; i++)
			{
			
				GUI.Box(new Rect(0, start_pos_y, rect.width, line_hr.fixedHeight), "", line_hr);
				
				start_pos_y = (int)(start_pos_y + buttonGap * kGlobals.skinSize);
				
				
				// The selected row is drawn opaque and the other rows at half alpha.
				if(this.lastStates[i])
				{
					var old_color = GUI.color;
					old_color.a = 1.0f;
					GUI.color = old_color;
				}
				else
				{
					var old_color3 = GUI.color;
					old_color3.a = 0.5f;
					GUI.color = old_color3;
				}
				
				String content = null;
				
				String button_content = rootNode.children[xmlChildNum].children[i].attributes["button"];
				
				if (k.data.IsRightToLeft()){ content = kConverter.TextToRTL(button_content, this.GetType().Name + "" + button_content);}
				else {content = button_content;}
				
				button_size = button_close.CalcSize(new GUIContent(content));
				
				
				max_button_width = Mathf.Max(max_button_width, button_size.x);
				// A button is only drawn while its state is false. A click written here is
				// consumed in the next Update, which also triggers the speech lookup for the
				// label.
				if (!states[i]){
					states[i] = GUI.Button (new Rect (start_pos_x , start_pos_y, rect.width , button_size.y), content, button_close);
					if (states[i]){
						userInput = true;
						
						k.textToSpeech.GetSpeechByType(button_content,"HeartGUI");
					}
				}
				
				// Each row uses the button height, the separator height and one scaled gap.
				// Together with the gap added after the separator, that makes two gaps per row.
				start_pos_y = (int)(start_pos_y + (button_size.y + line_hr.fixedHeight + buttonGap * kGlobals.skinSize));
			}
			
			GUI.EndGroup ();
			}
		}
		// The window width is the widest measured label or the scaled texture width, and the
		// height is the last y reached.
		if (texture)
			max_button_width = Mathf.Max(max_button_width, texture.width * scale * kGlobals.skinSize);
		ResizeToContentSize((int)max_button_width, start_pos_y);
	}
}
