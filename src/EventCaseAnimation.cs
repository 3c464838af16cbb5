/*
 * Chooses among animation-state cases and starts the linked events of the first case whose
 * condition holds, or the default events when none holds. Each condition checks an Animation's
 * current clip against a clip list, optionally negated, and can also require a given playing
 * state. GetValidCaseIndex tests the cases in array order. StartEventSpecific evaluates once and
 * always fires one branch, while with updateCase set, Update re-evaluates every play-mode frame
 * and fires only when the chosen index changes; caseIndex holds the last choice between these
 * paths.
 */
using UnityEngine;

[System.Serializable]
public class TemplateEventCaseAnimationData {
}

[System.Serializable]
public class TemplateEventCaseAnimationDataCondition {
	public string name;
	public TemplateEvent[] linkedEvents = new TemplateEvent[0];
	public bool negateCondition;
	
	public Animation animation;
	public AnimationClip[] clips = new AnimationClip[0];
	public bool checkIsPlaying;
	public bool isPlaying;
	
	/// <summary>
	/// A non-empty name is used as is, so the NOT prefix and the clip list appear only on built
	/// labels. Otherwise the label is built only when an animation is set: negated, Door, clips
	/// Open and Close, isPlaying checked as true gives "NOT Door [Open / Close] isPlaying == True".
	/// With neither a name nor an animation, the label is empty.
	/// </summary>
	public virtual string GetLabel (){
		int i = 0;
		string label = string.Empty;
		
		if (name != string.Empty) label = name;
		else if (animation){
			if (negateCondition) label += "NOT ";
			
			label += animation.name;
			
			if (clips.Length > 0){
				string clipsLabel = string.Empty;
				
				for (i=0; i<clips.Length; i++){
					clipsLabel += clips[i].name;
					if (i < clips.Length-1) clipsLabel += " / ";
				}
				label += " [" + clipsLabel + "]";
			}
			
			if (checkIsPlaying) label += " isPlaying == " + isPlaying;
		}
		
		return label;
	}
}

[System.Serializable]
[ExecuteInEditMode]
public class TemplateEventCaseAnimation : TemplateEvent {
	public bool updateCase;
	public TemplateEventCaseAnimationDataCondition[] cases = new TemplateEventCaseAnimationDataCondition[0];
	public TemplateEvent[] defaultCase = new TemplateEvent[0];
	
	/// <summary>
	/// -1 stands for the default case. Because it starts there, a per-frame update that finds no
	/// valid case before any start fires nothing.
	/// </summary>
	int caseIndex = -1;
	
	public override void Awake (){
		base.Awake();
		color = new Color(0.54901963f, 0.9607843f, 0.54901963f, 0.5f);
	}
	
	public override void SetName (){
		gameObject.name = "[Case Animation] ";
		if (id != string.Empty) gameObject.name += " " + id;
		details = string.Empty;
	}
	
	public override void Start () {
		base.Start();
	}
	
	public override void SetLabel (){
		base.SetLabel();
		SetButtonsLabel();
	}
	
	public override void SetButtonsLabel (){
		if (gizmoLabel){
			int i = 0;
			float height = 0;
			for (i=0; i<cases.Length; i++){
				// Case i goes on row i+2 below the event's own label, along the rotated negative z
				// axis. The default row uses the loop's final i, so it lands at row
				// cases.Length+2, just after the last case.
				height = (i+2) * gizmoLabel.pixelSize * gizmoLabel.charY * -1;
				gizmoLabel.SetLabel(gameObject, cases[i].GetLabel()+" :", color, transform.rotation * new Vector3(0, 0, height));
			}
			height = (i+2) * gizmoLabel.pixelSize * gizmoLabel.charY * -1;
			if (defaultCase.Length > 0) gizmoLabel.SetLabel(gameObject, "default :", color, transform.rotation * new Vector3(0, 0, height));
			else gizmoLabel.SetLabel(gameObject, string.Empty, color, transform.rotation * new Vector3(0, 0, height));
		}
	}
	
	public override void UpdateAnimationCase (){
		int _caseIndex = GetValidCaseIndex();
		
		if (caseIndex != _caseIndex){
			if (_caseIndex > -1) DoStartLinkedEvents(cases[_caseIndex].linkedEvents);
			else DoStartLinkedEvents(defaultCase);
			caseIndex = _caseIndex;
		}
	}
	
	public override void CheckAnimationCase (){
		caseIndex = GetValidCaseIndex();
		
		if (caseIndex > -1) DoStartLinkedEvents(cases[caseIndex].linkedEvents);
		else DoStartLinkedEvents(defaultCase);
	}
	
	public override int GetValidCaseIndex (){
		int index = -1;
		int i = 0;
		// The first match wins, so array order sets priority.
		for (i=0; i<cases.Length; i++) if (GetCaseValidity(cases[i])){
			index = i;
			break;
		}
		return index;
	}
	
	public override bool GetCaseValidity (TemplateEventCaseAnimationDataCondition condintion){
		bool isCurrentCaseIndexValid = false;
		if (condintion.animation){
			// Negation is applied only when the current clip is set; otherwise plain membership
			// decides. For example, with clips [Walk] negated and Run current, the case is valid.
			// An empty list without negation fails here, but checkIsPlaying below can still accept
			// it.
			if ((condintion.clips != null && condintion.animation.clip != null && condintion.negateCondition) ? !IsAnimationClipInArray(condintion.animation.clip, condintion.clips) : IsAnimationClipInArray(condintion.animation.clip, condintion.clips)){
				isCurrentCaseIndexValid = true;
			}
			else isCurrentCaseIndexValid = false;
			if (condintion.checkIsPlaying){
				// With checkIsPlaying, the case is valid only when the clip result holds (or no clips
				// are listed) and the animation's playing state equals isPlaying.
				if ((condintion.clips.Length == 0 || isCurrentCaseIndexValid) && condintion.animation.isPlaying == condintion.isPlaying) isCurrentCaseIndexValid = true;
				else isCurrentCaseIndexValid = false;
			}
		}
		return isCurrentCaseIndexValid;
	}
	
	public override bool IsAnimationClipInArray (AnimationClip clip, AnimationClip[] array){
		for (int i = 0; i < array.Length; ++i)
			if (array[i] == clip)
				return true;
		return false;
	}
	
	public override void Update (){
		base.Update();
		
		if (Application.isPlaying == true){
			if (updateCase) UpdateAnimationCase();
		}
	}
	
	public override void StartEventSpecific (object[] parameters){
		CheckAnimationCase();
	}
	
	public override void Main () {}
}
