/*
 * A click quiz variant that, on top of the inherited click-answer handling, shows and hides city
 * markers and their text labels. Awake collects the direct children of the "varosok" and "text_7"
 * scene objects into two arrays. DoShowQuestion builds the expected clicks from the current node's
 * attributes, shows the city named by the node's city attribute, and stores the list from its
 * cities attribute. Each right or wrong handler then calls ShowRightAnswers to reveal the stored
 * cities, and entering or leaving the logic hides them all.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class LogicQuizClickIdozonak : LogicQuizClick {
	
	public string tagCities;
	public string tagCitiesText;
	/// <summary>
	/// Attribute keys read from the current node: one names a single city shown with the question,
	/// the other a ';'-separated list revealed after answering.
	/// </summary>
	protected string cityAttributeName;
	protected string citiesAttributeName;
	
	/// <summary>
	/// Holds the names from the cities attribute; it is replaced only when a node has that
	/// attribute, otherwise the previous question's list stays.
	/// </summary>
	protected string[] citiesRightAnswer;
	
	protected GameObject[] cities;
	protected kText2D[] citiesText;
	

	public LogicQuizClickIdozonak(){
		tagCities = "";
		tagCitiesText = "";
		cityAttributeName = "nolang_city";
		citiesAttributeName = "nolang_cities";
		
		citiesRightAnswer = new string[0];
		cities = new GameObject[0];
		citiesText = new kText2D[0];
	}
	
	
	/// <summary>
	/// Hiding runs before the base entry logic, and after the base exit logic, so no marker stays
	/// visible from an earlier pass.
	/// </summary>
	public override void DoEnterLogic(bool needReset){
		HideCities();
		base.DoEnterLogic(needReset);
	}
	public override void DoExitLogic(bool needReset){
		base.DoExitLogic(needReset);
		HideCities();
	}
	public override void DoContinueLogic(){
		base.DoContinueLogic();
	}
	public override void DoGetCurrentQuestion(){
		base.DoGetCurrentQuestion();
	}
	public override void DoStartCurrentQuestion(){
		base.DoStartCurrentQuestion();
	}

	public override void	DoRight(LogicQuizClickObjectData[] rightClickObjects){
		base.DoRight(rightClickObjects);
		// The answer cities are revealed after the base verdict, whether the answer was right or
		// wrong.
		ShowRightAnswers();
	}
	public override void	DoRight(int clickObjectRight){
		base.DoRight(clickObjectRight);
		ShowRightAnswers();
	}
	public override void 	DoWrong(LogicQuizClickObjectData[] rightClickObjects, LogicQuizClickObjectData wrongClickObject){
		base.DoWrong(rightClickObjects, wrongClickObject);
		ShowRightAnswers();
	}
	public override void 	DoWrong(int clickObjectRight, int clickObjectWrong){
		base.DoWrong(clickObjectRight, clickObjectWrong);
		ShowRightAnswers();
	}
	
	public override void Awake () {
		base.Awake ();
		
		GameObject citiesAndTexts = GameObject.Find("varosok"); 
		GameObject textsAndTexts = GameObject.Find("text_7"); 
		Transform[] levelUnit = new Transform[0];
		// GetComponentsInChildren also returns the root and deeper descendants; the parent-name
		// check keeps only objects whose parent has the root's name.
		levelUnit = citiesAndTexts.GetComponentsInChildren<Transform>();
		for(int i = 0; i < levelUnit.Length; i++){
			if( levelUnit[i].parent.name == citiesAndTexts.name )
				cities = AddArrays(cities, new GameObject[1]{levelUnit [i].gameObject});
		}

		levelUnit = textsAndTexts.GetComponentsInChildren<Transform>();
		for(int j = 0; j < levelUnit.Length; j++){
			if( levelUnit[j].parent.name == textsAndTexts.name )
				citiesText = AddArrays(citiesText, new kText2D[1]{levelUnit[j].gameObject.GetComponent(typeof(kText2D)) as kText2D});
		}
	}
	public override void Start () {
		base.Start ();
	}
	public override void Update () {
		base.Update ();
	}
	public override void ResetLogic(){
		base.ResetLogic();
	}
	public override void ResetData(){
		base.ResetData();
	}
	public override void ResetWindows(){
		base.ResetWindows();
	}
	public override void ResetWindowQuiz(){
		base.ResetWindowQuiz();
	}
	
	public override void HideCities(){
		for(int indexText = 0; indexText < citiesText.Length; indexText++)
			citiesText[indexText].SetVisible(false);
		for(int indexCities = 0; indexCities < cities.Length; indexCities++)
			cities[indexCities].GetComponent<Renderer>().enabled = false;
	}
	
	public override void ShowRightAnswers(){
		// Every label and marker whose name equals a stored name is shown; nothing is hidden here,
		// so this only adds to what is visible.
		for(int indexRight = 0; indexRight < citiesRightAnswer.Length; indexRight++){
			for(int indexText = 0; indexText < citiesText.Length; indexText++)
				if( citiesText[indexText].name == citiesRightAnswer[indexRight] ) citiesText[indexText].SetVisible(true);

			for(int indexCities = 0; indexCities < cities.Length; indexCities++)
				if( cities[indexCities].name == citiesRightAnswer[indexRight] ) cities[indexCities].GetComponent<Renderer>().enabled = true;
		}
	}
	
	
	public override IEnumerator DoShowQuestion(int shuffle){
		// Waits in half-second steps until a node is set, logging once per wait.
		while(currentNode == null) {
			yield return new WaitForSeconds(0.5f);
			Debug.Log("!currentNode");
		}
		if( windowQuiz && gotNodes && currentNode != null ){
			windowQuiz.SetQuestion( (!verticalSpace ? "" : "\n") + GetQuestion(allNodes, currentNode) + (!verticalSpace ? "" : "\n"));

			// Cleared each question so answers from the previous node don't carry over.
			rightClickObjects = new LogicQuizClickObjectData[0];

			if( currentNode.HasAttribute(clickAttributeName) ){
				string clickName = currentNode.attributes[clickAttributeName];
				// Only the first character of the delimiter string is used to split.
				string[] clickNameFields = clickName.Split(clickAttributeNameDelimiter[0]);

				for(int index = 0; index < clickObjects.Length; index++){
					if( clickObjects[index] != null && clickObjects[index].click && IsStringInArray(clickObjects[index].click.name, clickNameFields) ){
						rightClickObjects = AddArrays(rightClickObjects, new LogicQuizClickObjectData[1]{ clickObjects[index] } );
					}
				}
			}else{
				// Without the plain attribute, numbered attributes (name + 1, name + 2, …) form an
				// ordered queue; scanning stops at the first missing number or after 99. Each step
				// stores the indexes of matching click objects, e.g. steps 1 and 2 present give
				// two entries, and the whole queue becomes one right answer.
				LogicQuizClickObjectData queueClickObject = new LogicQuizClickObjectData();
				queueClickObject.queue = true;
				for(int indexQueued = 1; indexQueued < 100; indexQueued++){
					if( currentNode.HasAttribute(clickAttributeName + indexQueued) ){
						string queuedClickName = currentNode.attributes[clickAttributeName + indexQueued];
						string[] queuedClickNameFields = queuedClickName.Split(clickAttributeNameDelimiter[0]);
		
						queueClickObject.queueIndexes = AddArrays(queueClickObject.queueIndexes, new LogicQuizClickObjectQueueIndexData[1]{ new LogicQuizClickObjectQueueIndexData() } );
						for(int indexObject = 0; indexObject < clickObjects.Length; indexObject++){
							if( clickObjects[indexObject] != null && clickObjects[indexObject].click && IsStringInArray(clickObjects[indexObject].click.name, queuedClickNameFields) ){
								queueClickObject.queueIndexes[ queueClickObject.queueIndexes.Length - 1 ].list = AddArrays(queueClickObject.queueIndexes[ queueClickObject.queueIndexes.Length - 1 ].list, new int[1]{ indexObject } );
							}
						}
					}else{
						break;
					}
				}
				rightClickObjects = AddArrays(rightClickObjects, new LogicQuizClickObjectData[1]{ queueClickObject } );
				
			}

			if( currentNode.HasAttribute(cityAttributeName) ){
				string cityObject = currentNode.attributes[cityAttributeName];
				// The single city is shown exclusively: its label and marker become visible and
				// all others are hidden.
				for(int indexText = 0; indexText < citiesText.Length; indexText++){
					if( citiesText[indexText].name == cityObject ) citiesText[indexText].SetVisible(true);
					else citiesText[indexText].SetVisible(false);
					}
				for(int indexCities = 0; indexCities < cities.Length; indexCities++){
					if( cities[indexCities].name == cityObject ) cities[indexCities].GetComponent<Renderer>().enabled = true;
					else cities[indexCities].GetComponent<Renderer>().enabled = false;
				}
			}
			
			if( currentNode.HasAttribute(citiesAttributeName) ){
				string citiesObject = currentNode.attributes[citiesAttributeName];
				citiesRightAnswer = citiesObject.Split(';');
			}
			
			DoShowScore();
			
			
			// The window is shown only when disabled or fading out, so an already visible window
			// is not restarted.
			if( windowQuiz.enabled == false || windowQuiz.GetFadingState() == GUIFadingState.FadingOut)
				windowQuiz.Show();
		}
		
		// This runs even when the question was not set up above.
		if( feedback )
			feedback.PrepareFeedback();
		
	}

	/// <summary>
	/// Returns a new array holding first then second; growing an array this way copies all existing
	/// elements on every append.
	/// </summary>
	private static T[] AddArrays<T>(T[] first, T[] second){
		T[] result = new T[first.Length + second.Length];
		first.CopyTo(result, 0);
		second.CopyTo(result, first.Length);
		return result;
	}

}
