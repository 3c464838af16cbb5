using UnityEngine;
using System.Collections;
using System.Linq;

/// <summary>
/// Click quiz that places the right object and two shuffled wrong ones at three shuffled positions.
/// </summary>
[System.Serializable]
public class LogicQuizIroasztal : LogicQuizClick {
	public Texture2D[] images = new Texture2D[0];
	public RotateObjectByColliderHitZsofiIroasztala[] rotationManagers = new RotateObjectByColliderHitZsofiIroasztala[0];
	public Transform[] positions = new Transform[0];
	public LogicQuizClickObjectData[] allWrongObjects;
	private GameObject currentObject;
	// which one is active
	private Texture2D currentImage;
	private string rightClickName;
	
	 public override void  SetObjectVisibility (){
		allWrongObjects = new LogicQuizClickObjectData[]{};
		
		// gather the wrong objects beforehand
		for (var i = 0 ; i < clickObjects.Length; i++) {
			// An object counts as wrong when its name does not contain the right object's name;
			// without a right object name, every object counts as wrong.
			if(rightClickName == null || clickObjects[i].click.name.IndexOf(rightClickName) < 0){
				allWrongObjects = allWrongObjects.Concat(new LogicQuizClickObjectData[]{clickObjects[i]}).ToArray();
			}
		}
		
		// shuffle gathered wrong objects
		ShuffleObjects(30);
		
		// shuffle them to positions
		ShufflePositions(30);
		
		// hide all
		for (var i = 0; i < clickObjects.Length; i++) {
			clickObjects[i].click.gameObject.SetActive(false);	
		}
	
		// ones with right click show
		if(rightClickObjects.Length > 0 && rightClickObjects[0].click != null) {
			rightClickObjects[0].click.gameObject.SetActive(true);	

			// and show correct positions, correct rotations
			rightClickObjects[0].click.transform.parent.position = positions[2].position;
			// rotationManagers is indexed like clickObjects, so both arrays need the same order
			// and length.
			rotationManagers[GetIndexByClick(rightClickObjects[0].click)].transform.position = positions[2].position;
		} else Debug.Log("höhyabédskurvaélbe");
		
		// first two wrong ones show in different positions, correct rotations
		for(var i = 0 ; i < 2 ; i++) {	
			allWrongObjects[i].click.gameObject.SetActive(true);
			
			allWrongObjects[i].click.transform.parent.position = positions[i].position;
			rotationManagers[GetIndexByClick(allWrongObjects[i].click)].transform.position = positions[i].position;
		}
	}
	
	// Get index of click object from clicks
	 public override int GetIndexByClick ( Collider click  ){
		// id is the wanted one
		for(var i = 0 ; i < clickObjects.Length ; i++){
			if(clickObjects[i].click == click){
				return i;
			}
		}
		
		// An unknown collider falls back to index 0 and so to the first rotation manager.
		return 0;
	}
	
	// shuffle
	 public override void  ShuffleObjects ( int times  ){
		// switch them, that too, many,many times
		for (var i = 0; i < times; i++) {
			// Both indices may match, making that swap a no-op; an empty array gives Range(0,0) =
			// 0, and indexing it throws.
			var nev1 = Random.Range(0,allWrongObjects.Length);
			var nev2 = Random.Range(0,allWrongObjects.Length);
			
			var temp = allWrongObjects[nev1];
			allWrongObjects[nev1] = allWrongObjects[nev2];
			allWrongObjects[nev2] = temp;
		}
	}
	
	 public override void  ShufflePositions ( int times  ){
		// its the same
		for (var i = 0; i < times; i++) {
			var nev1 = Random.Range(0,positions.Length);
			var nev2 = Random.Range(0,positions.Length);
			
			var temp = positions[nev1];
			positions[nev1] = positions[nev2];
			positions[nev2] = temp;
		}
	}
	
	 public override void  DoEnterLogic ( bool needReset  ){
		 base.DoEnterLogic(needReset);
		 
		 ResetRotationManagers();
	}
	
	 public override void  DoExitLogic ( bool needReset  ){
		 base.DoExitLogic(needReset);
	}
	
	 public override void  DoContinueLogic (){
		 base.DoContinueLogic();
		 
		 ResetRotationManagers();
	}
	
	 public override void  ResetRotationManagers (){
		 // rotate to init position
		 for(var i = 0 ; i < rotationManagers.Length ; i++){
			 rotationManagers[i].ResetRotation();
		 }
	}
	
	 public override void  SetCurrentImage ( string imageName  ){
		for(var i = 0 ; i < images.Length ; i++){
			if(images[i].name == imageName){
				currentImage = images[i];
				// propagate it to window quiz
				if(windowQuiz && windowQuiz.GetComponent(typeof(WindowQuizIroasztal))){
					((WindowQuizIroasztal)windowQuiz.GetComponent(typeof(WindowQuizIroasztal))).SetImage(currentImage);
				}
				break;
			}
		}
	}
	
	 public override void  SetLabels ( string labelElol , string labelOldal , string labelFelul  ){
		if(windowQuiz && windowQuiz.GetComponent(typeof(WindowQuizIroasztal))){
			((WindowQuizIroasztal)windowQuiz.GetComponent(typeof(WindowQuizIroasztal))).SetLabels(labelElol, labelOldal, labelFelul);
		}
	}
	 public override string GetNodeAttribute ( XMLNode node , string attributeName  ){
		return GetNodeAttribute(node, attributeName, false);	
	}
	 /// <summary>
	 /// Without the attribute this returns null; in right-to-left languages the text is converted,
	 /// keyed by the type name plus the text.
	 /// </summary>
	 public override string GetNodeAttribute ( XMLNode node , string attributeName , bool RTLize  ){
		var ret = null as string;
		
		if(node.HasAttribute(attributeName)){
			if(k.data.IsRightToLeft()){
				ret = kConverter.TextToRTL(node.attributes[attributeName] , GetType().Name + node.attributes[attributeName]);
			} else {
				ret = node.attributes[attributeName];
			}
			
		}
		
		return ret;
	}
	public override IEnumerator DoShowQuestion ( int shuffle  ){
		while(currentNode == null){
			yield return new WaitForSeconds(0.5f);
			Debug.Log("!currentNode");
		}
	
		if(windowQuiz && gotNodes && currentNode != null) {
			var question = string.Empty;
			
			// search for questions in root node
			if(allNodes.HasAttribute(questionAttributeName)) 
				question += allNodes.attributes[questionAttributeName];
				
			// search for questions of exactly this node
			if(currentNode.HasAttribute(questionAttributeName)) 
				question += currentNode.attributes[questionAttributeName];
				
			windowQuiz.SetQuestion(question);
			
			var imageName = string.Empty;
			
			// pictures for window quiz
			if(currentNode.HasAttribute("nolang_kep")) 
				imageName = currentNode.attributes["nolang_kep"];
					
			var labelElol = string.Empty;
			// for arrow before
			labelElol = GetNodeAttribute(allNodes, "elol");
			
			var labelOldal = string.Empty;
			// for arrow right
			labelOldal = GetNodeAttribute(allNodes, "oldal");
			
			var labelFelul = string.Empty;
			// for arrow upwards
			labelFelul = GetNodeAttribute(allNodes, "felul");
			
			SetLabels(labelElol, labelOldal, labelFelul);
			SetCurrentImage(imageName);
			
			rightClickObjects = new LogicQuizClickObjectData[]{};
			rightClickName = null;
			
			// if normal case
			if(currentNode.HasAttribute(clickAttributeName)){
				var clickName = currentNode.attributes[clickAttributeName];
				// Only the first delimiter character is used to split names, so one attribute can
				// list several accepted objects.
				var clickNameFields = clickName.Split(clickAttributeNameDelimiter[0]);
				
				// search for it in clicks array, and add the clickCatcher to window quiz ignore
				for(var i = 0 ; i < clickObjects.Length ; i++){
					if(clickObjects[i] != null && clickObjects[i].click != null && IsStringInArray(clickObjects[i].click.name, clickNameFields)) {
						rightClickObjects = rightClickObjects.Concat(new LogicQuizClickObjectData[]{clickObjects[i]}).ToArray();
						// With several matches the last one wins, and its name drives the
						// wrong-object filter.
						rightClickName = clickObjects[i].click.name;
					}
				}
					
				// queues
			} else {
				// all of the same 
				var queueClickObject = new LogicQuizClickObjectData();
				queueClickObject.queue = true;
				
				// search for them
				for(var i = 1 ; i < 100 ; i++){
					if(currentNode.HasAttribute(clickAttributeName+i)){
						var queuedClickName = currentNode.attributes[clickAttributeName+i];
						var queuedClickNameFields = queuedClickName.Split(clickAttributeNameDelimiter[0]);
						
						// add current queue index, shift palace
						queueClickObject.queueIndexes = queueClickObject.queueIndexes.Concat(new LogicQuizClickObjectQueueIndexData[]{new LogicQuizClickObjectQueueIndexData()}).ToArray();
						
						// iterate all objects for this queue index
						for(var j = 0 ; j < clickObjects.Length ; j++){
							if(clickObjects[j].click && IsStringInArray(clickObjects[j].click.name, queuedClickNameFields)){
								// Each queue step holds the indexes of every click object matching
								// that step's names.
								queueClickObject.queueIndexes[queueClickObject.queueIndexes.Length-1].list = queueClickObject.queueIndexes[queueClickObject.queueIndexes.Length-1].list.Concat(new int[]{j}).ToArray();
							}
						}
					} else {
						break;
					}
				}
				
				rightClickObjects = rightClickObjects.Concat(new LogicQuizClickObjectData[]{queueClickObject}).ToArray();
			}
				
			DoShowScore();
			
			if(!windowQuiz.enabled || windowQuiz.GetFadingState() == GUIFadingState.FadingOut){
				windowQuiz.Show();
			}
		}
		
		// show feedback on attempt
		if(feedback)
			feedback.PrepareFeedback();	
	
		// place the objects
		SetObjectVisibility();
	}
}
