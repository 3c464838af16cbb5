/*
 * A quiz logic that, for each question, reads the question text, object name, image name and four
 * answers from XML node attributes, shows the named object by limiting the main camera to that
 * object's layer, passes the named image to a WindowQuizForgastestek, and fills the quiz window.
 * An Animation, assigned or found in Awake on an object's parent, plays forward after a right or
 * wrong answer. It is parked frozen at its end on entering or continuing, and on exit only when a
 * reset is asked for.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

[System.Serializable]
public class LogicQuizForgastestek : LogicQuiz {
	public Texture2D[] images = new Texture2D[0];
	public GameObject[] objects = new GameObject[0];
	
	// animation belongs to objects
	public Animation anim;
	// which one get shown
	private GameObject currentObject;
	private Texture2D currentImage;
	
	// animation
	
	 public override void  StartAnim (){
		// Plays the clip forward from time 0 at normal speed.
		if(anim){
			anim.Play();
			// start at the beginning
			anim[anim.clip.name].time = 0f;
			anim[anim.clip.name].speed = 1;
		}
	}
	
	 public override void  DoRight (){
		base.DoRight();
		StartAnim();
	}
	
	 public override void  DoWrong (){
		base.DoWrong();
		StartAnim();
	}
	
	 public override void  ResetAnim (){
		if(anim){
			anim.Play();
			// start at the ending
			anim[anim.clip.name].time = anim[anim.clip.name].length;
			anim[anim.clip.name].speed = 0;
		}
	}
	
	 public override void  DoEnterLogic ( bool needReset  ){
		base.DoEnterLogic(needReset);
	
		ResetAnim();
	}
	
	 public override void  DoExitLogic ( bool needReset  ){
		base.DoExitLogic(needReset);
		
		if(needReset)
			ResetAnim();
	}
	
	 public override void  DoContinueLogic (){
		base.DoContinueLogic();
	
		ResetAnim();
	}
	
	 public override void  DoGetCurrentQuestion () {
		 base.DoGetCurrentQuestion();
	 }
		
	 public override void  DoStartCurrentQuestion (){
		 base.DoStartCurrentQuestion();
	 }	
	
	public override void  Awake (){
		base.Awake();
		
		// search animation in parents of objects
		for(var i = 0 ; i < objects.Length ; i++){
			if(!anim){
				// Takes the Animation from the parent of the first object whose parent has one; an
				// Animation already assigned is kept and the loop stops at once.
				if(objects[i] && objects[i].transform.parent && objects[i].transform.parent.gameObject.GetComponent(typeof(Animation))){
					anim =  (Animation)objects[i].transform.parent.gameObject.GetComponent(typeof(Animation));
					break;
				}	
			}	
			else{
				break;
			}
		}
	}
	
	public override void  Start (){
		base.Start();
	}
	
	public override void Update (){
		base.Update();
	}

	public override void  ResetLogic (){
		base.ResetLogic();	
	}
			
	 public override void  ResetData (){
		base.ResetData();
	}
		
	 public override void  ResetWindows (){
		base.ResetWindows();
	}
	
	public override void  ResetWindowQuiz () {
		base.ResetWindowQuiz();
	}

	// show chosen image
	public override void  SetCurrentImage ( string imageName  ){
		for(var i = 0 ; i < images.Length ; i++){
			// If no image name matches, currentImage and the window's image stay as they were.
			if(images[i].name == imageName){
				currentImage = images[i];
				
				if(windowQuiz && windowQuiz.GetComponent(typeof(WindowQuizForgastestek))){
					((WindowQuizForgastestek)windowQuiz.GetComponent(typeof(WindowQuizForgastestek))).SetImage(currentImage);
				}
				break;
			}
		}
	}

	// show chosen object, hide others with layers
	public override void  SetCurrentObject ( string objectName  ){
		for(var i = 0 ; i < objects.Length ; i++){
			if(objects[i].name == objectName){
				currentObject = objects[i];
				
				if(mainCamera){
					// Only the chosen object's layer bit is set, e.g. layer 9 gives 1 << 9 = 512,
					// so the camera draws that layer alone, including anything else on it.
					mainCamera.GetComponent<Camera>().cullingMask = 1 << currentObject.layer;
				}
				break;
			}
		}
	}

	public override IEnumerator DoShowQuestion ( int shuffle  ){
		// Polls every half second until a current node exists.
		while(currentNode == null){
			yield return new WaitForSeconds(0.5f);
			Debug.Log("!currentNode");
		}
	
		if(windowQuiz && gotNodes && currentNode != null) {	
			var question = string.Empty;
			
			// The root node's text and the node's own text are joined with no separator.
			if(allNodes.HasAttribute("kerdes")) 
				question += allNodes.attributes["kerdes"];
				
			if(currentNode.HasAttribute("kerdes")) 
				question += currentNode.attributes["kerdes"];

			// set it to window quiz
			windowQuiz.SetQuestion(question);
			windowQuiz.ClearAnswers();
			
			var objectName = string.Empty;
			var imageName = string.Empty;
			var answers = new string[0];
			var rightAnswerIndex = 0;
			var rightAnswer = string.Empty;
			
			if(currentNode.HasAttribute("nolang_obj")) 
				objectName = currentNode.attributes["nolang_obj"];
				
			if(currentNode.HasAttribute("nolang_kep")) 
				imageName = currentNode.attributes["nolang_kep"];
				
			if(currentNode.HasAttribute("nolang_helyes")) 
				rightAnswer = currentNode.attributes["nolang_helyes"];
	
			// show object
			SetCurrentObject(objectName);
			// show image
			SetCurrentImage(imageName);
			
			// parse answers from xml
			for(var i = 0 ; i < 4 ; i++){
				var thisAnswer = string.Empty;
				var thisAttribute = "nolang_valasz"+(i+1);
				
				if(currentNode.HasAttribute(thisAttribute)) 
					thisAnswer = currentNode.attributes[thisAttribute];
				
				// Matches by text and is used only in the log line below.
				if(thisAnswer == rightAnswer) 
					rightAnswerIndex = i;
				
				answers = answers.Concat(new string[]{thisAnswer}).ToArray();
			}
			
			for(var i = 0 ; i < answers.Length ; i++){
				windowQuiz.AddAnswer(answers[i]);
			}
		
			// The correct answer is read as a 1-based number, so "3" selects index 2.
			windowQuiz.SetCorrectAnswer(UnityScript.Lang.UnityBuiltins.parseInt(rightAnswer)-1);
			
				Debug.Log(objectName+" "+imageName+" "+rightAnswerIndex+" "+rightAnswer);
					
			DoShowScore();
			
			// Shows the window only if it is disabled or fading out.
			if(!windowQuiz.enabled || windowQuiz.GetFadingState() == GUIFadingState.FadingOut){			
				windowQuiz.Show();
			}
		}
		
		// show feedback on attempt
		if(feedback)
			feedback.PrepareFeedback();	
	}
}
