/*
 * Coordinates a set of Logic components that run quiz rounds, either one logic picked by index or
 * a game queue listing logic indices in play order. Awake parses the queue string and locates the
 * quiz and evaluate windows, and Start gives each logic a back-reference. Update polls the
 * inspector fields and readiness flags: after OnReady it resets each logic whose data is loaded,
 * and once resetting and data loading both succeed it auto-starts the mode in startOption a single
 * time. Answers come back through DoWhatNext, which arms a timed auto-continue; Update turns that
 * into DoNext, which steps scores.current through the queue until DoEndQueue shows the final
 * scores.
 */
using System;
using UnityEngine;
using System.Linq;

[Serializable]
public class LogicControl : MonoBehaviour
{		
		[NonSerialized]

		public static string version = "1.0.6";
		
		
		public bool testMode;
		
		public WindowQuiz windowQuiz;
		
		public WindowEvaluate windowEvaluate;
		
		public float autoContinueTime=2f;
		
		/// <summary>
		/// Comma-separated logic indices in play order; GameQueueStringToArray turns "0,2,2" into
		/// {0,2,2}. Repeats are kept, so one logic can serve several queue steps.
		/// </summary>
		public string gameQueue="0,0,0,0,0";

		/// <summary>
		/// Index into logics of the logic to enter; changing it at runtime makes Update call
		/// DoEnterLogic, which clamps it to 0..logics.Length-1.
		/// </summary>
		public int logicIndex;
		
		public Logic[] logics= new Logic[0];
		
		public int maxWrongScore=5;
		
		public StartOption startOption= StartOption.None;
		
		[HideInInspector]
		public Scores scores;
		
		/// <summary>
		/// Compared with logicIndex every Update to detect an outside change; DoEnterLogic sets
		/// both to the entered index.
		/// </summary>
		private int lastLogicIndex;
		
		private StartOption lastStartOption= StartOption.None;
		
		/// <summary>
		/// Set only by OnReady; until then Update makes no reset or data-loading attempts.
		/// </summary>
		private bool ready;
		
		/// <summary>
		/// Latched true once AllDataLoaded succeeds, so Update stops retrying it.
		/// </summary>
		private bool dataLoaded;
		
		/// <summary>
		/// Latched true once ResetLogicAtStart succeeds, so Update stops retrying it.
		/// </summary>
		private bool logicReset;
		
		/// <summary>
		/// Keeps the auto-start in Update to one run per component lifetime.
		/// </summary>
		private bool logicAutoStart;
		
		private bool gameQueueStarted;
		
		/// <summary>
		/// Parsed form of gameQueue; scores.current indexes into it while a queue runs.
		/// </summary>
		private int[] gameQueueArray= new int[0];
		
		/// <summary>
		/// The per-logic flag arrays run parallel to logics and are sized in Awake, so logics keeps
		/// its length after Awake.
		/// </summary>
		private bool[] logicsLoaded= new bool[0];
		
		private bool[] logicsReseted= new bool[0];
		
		private bool[] logicsDataLoaded= new bool[0];
		
		/// <summary>
		/// Time.time at which auto-continue was armed; zero means not armed, and Update checks this
		/// so a cleared timer never fires.
		/// </summary>
		private float startTimeContinue;
		
		private bool autoContinue;
		
		public virtual void  Awake (){
			//build arrays to store whether we already activeted the logic scripts, the logics themselves and the data
			lastLogicIndex = logicIndex;
			// Awake remembers the inspector's startOption here, so the first Update sees no change
			// and the auto-start starts the chosen mode.
			lastStartOption = startOption;
			// DoStartQueue parses gameQueue again, so later edits to the string take effect on the
			// next queue start.
			gameQueueArray = GameQueueStringToArray(gameQueue);
			logicsLoaded = new bool[logics.Length];
			logicsReseted = new bool[logics.Length];
			logicsDataLoaded = new bool[logics.Length];
			
			//try to auto-assign quiz window
			if(!windowQuiz)
				windowQuiz = (WindowQuiz) FindObjectOfType(typeof(WindowQuiz));
			
			// if a windowEvaluate exists, assign images to windowQuiz
			if(!windowEvaluate) {
				// Images are copied only when windowEvaluate was not set in the inspector and is
				// found in the scene, and only into arrays the quiz window leaves empty.
				windowEvaluate = (WindowEvaluate) FindObjectOfType(typeof(WindowEvaluate));
				if(windowQuiz && windowEvaluate) 
				{
					if(windowQuiz.imagesExcellent.Length == 0) 
					{
						windowQuiz.imagesExcellent = windowEvaluate.imagesExcellent;
					}

					if(windowQuiz.imagesRight.Length == 0) 
					{
						windowQuiz.imagesRight = windowEvaluate.imagesRight;
					}
				}
			}
			
			GetLogicScripts();
		}
		
		public virtual void  Start (){
			for(int i=0; i<logics.Length; i++) logics[i].SetLogicControl(this);
		}
		
		/// <summary>
		/// Replaces each non-null entry with the first component on its game object that is not a
		/// Transform and flags it as loaded.
		/// </summary>
		public virtual void  GetLogicScripts (){
			for(int i=0; i<logics.Length; i++){
				if(logics[i]){
					Component[] components = logics[i].GetComponents(typeof(Component));
					for(int j=0; j<components.Length; j++){
						if(components[j].GetType() != typeof(Transform)){
							logics[i] = (Logic)logics[i].GetComponent(components[j].GetType());
							logicsLoaded[i] = true;	//if we seems to find the logic script, then we skip the generic finding for them
							break;
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Swaps the first entry whose game object is obj for that object's component of the given
		/// type.
		/// </summary>
		public virtual void  SetLogicScript ( GameObject obj, Type type){
			for(int i=0; i<logics.Length; i++) if(logics[i] && obj == logics[i].gameObject){
				logics[i] = (Logic)logics[i].GetComponent(type);
				logicsLoaded[i] = true;
				break;
			}
		}
		
		/// <summary>
		/// Returns false on the first logic that is not yet reset and not ready; already reset
		/// logics are skipped, so once every entry is flagged it returns true.
		/// </summary>
		public virtual bool  ResetLogicAtStart (){
			
			for(int j=0; j<logics.Length; j++){ //check every logic scripts if we have already reseted them and they are ready to do it
				
				// A logic is reset only once its own data is loaded; a null entry never qualifies,
				// so it keeps this method returning false.
				if(!logicsReseted[j] && logics[j] && logics[j].IsDataLoaded()){
					logics[j].ResetLogicAtStart(); //reset logic
					logicsReseted[j] = true;
					
				}else if(!logicsReseted[j]){
					return false; //if at least one logic wasn't reseted, then we return false for wait until they get ready
					
				}// logic reset
			}// logic for
			
			// Reached only when every entry is flagged as reset; shared scores, buttons and
			// windows are cleared after that.
			gameQueueStarted = false;
			ResetScores();
			ResetButtons();
			ResetWindows();
			
			return true; // if we got that far, then the logic resettings were done
		}
		
		
		public virtual void  ResetScores (){
			scores.ResetScores();
		}
		
		public virtual void  ResetButtons (){
			ResetNextButton();
		}
		
		/// <summary>
		/// Clearing both disarms the auto-continue timer checked in Update.
		/// </summary>
		public virtual void  ResetNextButton (){
		    startTimeContinue = 0;
		    autoContinue = false;
		}
		
		public virtual void  ResetWindows (){
			ResetWindowQuiz();
		}
		
		public virtual void  ResetWindowQuiz (){
			for(var i=0; i<logics.Length; i++)
				logics[i].ResetWindows();
		}
		
		[Boo.Lang.DuckTyped]
		public virtual object GetLogicByType ( Type type){
			object logic = null;
			for(var i=0; i<logics.Length; i++)
				if(type == logics[i].GetType()){
					logic = logics[i];
					break;
				}
			return logic;
		}
		
		/// <summary>
		/// Same exact-type search as GetLogicByType, returning the position or -1.
		/// </summary>
		public virtual int GetLogicIndexByType ( Type type){
			var index=-1;
			for(var i=0; i<logics.Length; i++)
				if(type == logics[i].GetType()){
					index = i;
					break;
				}
			return index;
		}
		
		[Boo.Lang.DuckTyped]
		public virtual object GetLogicByName ( string logicName){
			object logic = null;
			for(var i=0; i<logics.Length; i++)
				if(logicName == logics[i].name && logics[i]){
					logic = logics[i];
					break;
				}
			return logic;
		}
		
		public virtual int GetLogicIndexByName ( string logicName){
			var index = -1;
			for(var i=0; i<logics.Length; i++)
				if(logicName == logics[i].name && logics[i]){
					index = i;
					break;
				}
			return index;
		}
		
		public virtual Logic GetCurrentLogic (){
			return logics[logicIndex];
		}
		
		public virtual Logic GetCurrentLogicObject (){
			return logics[logicIndex];
		}
		
		/// <summary>
		/// Stops at the first logic without loaded data and returns false; entries before it are
		/// recorded in logicsDataLoaded. An empty logics array counts as loaded.
		/// </summary>
		public virtual bool  AllDataLoaded (){
			for(int i=0; i<logics.Length; i++){
				if(!logics[i].IsDataLoaded()){
					return false;
				} else {
					logicsDataLoaded[i] = true;
				}
			}
			return true;
		}
		
		/// <summary>
		/// Appends one element per valid token, e.g. "3, x,-1,4" gives {3,4}: spaces are trimmed,
		/// and both the unparsable x and the -1 fail the &gt; -1 test.
		/// </summary>
		public virtual int[] GameQueueStringToArray ( string queue){
			int[] returnArray = new int[0];
			var tokens = queue.Split(',');
			for(int i=0; i<tokens.Length; i++){
				int test = TryParseInt(tokens[i]);
				if(test > -1) returnArray = returnArray.Concat(new int[]{test}).ToArray();
			}
			return returnArray;
		}
		
		/// <summary>
		/// Any exception from Trim or int.Parse, such as for null, non-numeric or overflowing text,
		/// yields -1, the failure marker callers test against.
		/// </summary>
		public virtual int TryParseInt ( String s){
			var result = -1;
			try {
				result = int.Parse(s.Trim());
			}
			catch(Exception) {
				result = -1;
			}
			return result;
		}
		
		/// <summary>
		/// Linear scan returning true on the first element equal to _int by object.Equals.
		/// </summary>
		public virtual bool IsIntInArray ( int _int,  UnityScript.Lang.Array _array){
			var result = false;
			for(var i=0; i<_array.length; i++)
				if(object.Equals(_array[i], _int)){
					result = true;
					break;
				}
			return result;
		}
		
		public virtual void  Update (){
			
			// An outside change of logicIndex ends queue mode and re-enters, exiting the
			// previously entered logic first.
			if(lastLogicIndex != logicIndex){
				gameQueueStarted = false;
				DoEnterLogic();
			}
			// Applied once per change; any value other than the two start modes exits every active
			// logic.
			if(lastStartOption != startOption){
				if(startOption == StartOption.StartLogicByIndex)
					DoStartLogicByIndex(logicIndex);
				else if(startOption == StartOption.StartGameQueue)
					DoStartQueue();
				else
					DoExitLogic();
				lastStartOption = startOption;
			}
			
			if(ready){
				if(!logicReset)
					logicReset = ResetLogicAtStart();
				if(!dataLoaded)
					dataLoaded = AllDataLoaded();
			}
			
			// With startOption None this only sets logicAutoStart, so a later mode is started
			// through the change check above.
			if(!logicAutoStart && dataLoaded && logicReset){
				//auto start
				if(startOption == StartOption.StartLogicByIndex)
					DoEnterLogic(true, false);
				else if(startOption == StartOption.StartGameQueue)
					DoStartQueue();
				logicAutoStart = true;
			}
			
			
			// Example: armed at Time.time 10.0 with autoContinueTime 2, DoNext runs on the first
			// frame at or after 12.0; zeroing the start time first makes it fire once.
			if(autoContinue && ((Time.time - startTimeContinue) >= autoContinueTime) && (startTimeContinue > 0)){
				startTimeContinue = 0;
				DoNext();
			}
		}
		
		
		public virtual void  DebugLogicWindow (){
			DebugLogicWindow(logicIndex);
		}
		
		/// <summary>
		/// Out-of-range indices are ignored; SendMessage needs a DebugLogicWindow receiver on that
		/// game object.
		/// </summary>
		public virtual void  DebugLogicWindow ( int index ){
			if(index < logics.Length && index>= 0)
				logics[index].SendMessage("DebugLogicWindow", null);
		}
		
		/// <summary>
		/// Both stored indices are clamped before the exit step so the old logic can be indexed;
		/// the exit asks for a reset only when switching to a different logic. index itself is not
		/// clamped, so callers pass a valid one.
		/// </summary>
		public virtual void  DoEnterLogic ( int index,  bool needReset,  bool exitFromLast ){
			if(logicIndex < 0) logicIndex = 0;
			if(lastLogicIndex < 0) lastLogicIndex = 0;
			if(logicIndex >= logics.Length) logicIndex = logics.Length-1;
			if(lastLogicIndex >= logics.Length) lastLogicIndex = logics.Length-1;
			if(exitFromLast)
				if(lastLogicIndex == logicIndex)
					logics[lastLogicIndex].DoExitLogic(false);
				else
					logics[lastLogicIndex].DoExitLogic(true);
			logicIndex = index;
			lastLogicIndex = index;
			logics[index].DoEnterLogic(needReset);
		}
		public virtual void  DoEnterLogic ( bool needReset,  bool exitFromLast ){
			DoEnterLogic(Mathf.Clamp(logicIndex, 0, logics.Length-1), needReset, exitFromLast);
		}
		public virtual void  DoEnterLogic (){
			DoEnterLogic(Mathf.Clamp(logicIndex, 0, logics.Length-1), true, true);
		}
		
		/// <summary>
		/// With needReset, shared windows, buttons and scores are cleared after the logic exits.
		/// </summary>
		public virtual void  DoExitLogic ( int index,  bool needReset ){
			logics[index].DoExitLogic(needReset);
			if(needReset){
				ResetWindows();
				ResetButtons();
				ResetScores();
			}
		}
		public virtual void  DoExitLogic ( int index ){
			DoExitLogic(index, true);
		}
		/// <summary>
		/// Exits every non-null logic that reports itself active, each with a reset.
		/// </summary>
		public virtual void  DoExitLogic (){
			int i;
			for(i=0; i<logics.Length; i++)
				if(logics[i] && logics[i].IsActive())
					DoExitLogic(i, true);
		}
		
		public virtual void  DoBreakLogic (int index){
			logics[index].DoBreakLogic();
		}
		
		public virtual void  DoContinueLogic (int index){
			logics[index].DoContinueLogic();
		}
		
		public virtual void  DoStartQueue (){
			int i;
			ResetLogicAtStart();
			if(gameQueueArray.Length > 0){
				ResetScores();
				ResetButtons();
				ResetWindows();
				
				// Test mode expands each distinct queue index into as many steps as its data node
				// has children, e.g. "1,1,0" with 3 children for logic 1 and 2 for logic 0 gives
				// {1,1,1,0,0}.
				if(testMode){
					//ellenorizzuk, hogy van-e kulonbozo id-ju, change A-nak is
					int[] _gameQueueArray = new int[0];
					gameQueueArray = GameQueueStringToArray(gameQueue);
					for(i=0; i<gameQueueArray.Length; i++)
						if(!IsIntInArray(gameQueueArray[i], _gameQueueArray))
							_gameQueueArray = _gameQueueArray.Concat(new int[]{gameQueueArray[i]}).ToArray();
					if(_gameQueueArray.Length > 0){
						gameQueueArray = new int[0];
						for(i=0; i<_gameQueueArray.Length; i++)
							if(logics.Length > _gameQueueArray[i] && logics[_gameQueueArray[i]]){
								var id = logics[_gameQueueArray[i]].xmlChildIndex;
								int childNodesCount = kData.language.dataXML.children[id].children.Length;
								for(var j=0; j<childNodesCount; j++)
									gameQueueArray = gameQueueArray.Concat(new int[]{_gameQueueArray[i]}).ToArray();
							}
					}
				} else
					gameQueueArray = GameQueueStringToArray(gameQueue);
				
				// maxQuestion takes the expanded length, which DoWhatNext uses to detect the last
				// step.
				scores.maxQuestion = gameQueueArray.Length;
				gameQueueStarted = true;
				DoEnterLogic(gameQueueArray[scores.current], true, true);
			} else
				Debug.LogWarning("(" + this.GetType() + ") Game queue seems to be empty");
			// Both fields are set together so Update sees no change and does not start again, even
			// when the queue was empty.
			startOption = StartOption.StartGameQueue;
			lastStartOption = startOption;
		}
		
		public virtual void  DoStartLogicByIndex ( int index ){
			DoExitLogic();
			ResetWindows();
			DoEnterLogic(index, true, false);
			startOption = StartOption.StartLogicByIndex;
			lastStartOption = startOption;
		}
		
		/// <summary>
		/// Setting both to None keeps Update from running another DoExitLogic.
		/// </summary>
		public virtual void  DoEndLogic (){
			DoExitLogic();
			ResetWindows();
			startOption = StartOption.None;
			lastStartOption = startOption;
		}
		
		/// <summary>
		/// Restarts whichever mode is current; with None nothing happens.
		/// </summary>
		public virtual void  DoRestartQueue (){
			if(startOption == StartOption.StartGameQueue)
				DoStartQueue();
			if(startOption == StartOption.StartLogicByIndex)
				DoStartLogicByIndex(logicIndex);
		}
		
		public virtual void  DoWhatNext (){
			DoWhatNext(QuizRating.Wrong);
		}
		
		public virtual void  ImmediateAutoContinue (){
		    if (autoContinue) DoNext();
		}
		
		// gets whether auto continue is currently enabled, needed for blocking button clicks in that case 
		public virtual bool IsAutoContinueInbound () {
		    return autoContinue;
		}
		
		
		/// <summary>
		/// Ends the queue only on the last step when not in test mode and the quiz window has no
		/// explanation; otherwise a right answer arms auto-continue and any other rating disarms
		/// it. E.g. maxQuestion 5: steps 0 to 3 continue, step 4 ends.
		/// </summary>
		public virtual void  DoWhatNext ( QuizRating answerRating ){
			if(scores.current < scores.maxQuestion-1 || testMode || windowQuiz.HasExplanation())
				if(answerRating == QuizRating.Right){
					autoContinue = true;
					startTimeContinue = Time.time;
				}else
					autoContinue = false;
			else
				//last question in the queue
				DoEndQueue();
		}
		
		/// <summary>
		/// Advances only while scores.current is in range and not at the last step. The next step's
		/// logic gets DoBreakLogic, then is continued if IsStarted reports it started, or else
		/// entered with a reset.
		/// </summary>
		public virtual void  DoNext (){
	
			if(scores.current < gameQueueArray.Length-1 && scores.current >= 0){
					ResetButtons();
					scores.current++;
					DoBreakLogic(gameQueueArray[scores.current]);
					var _index = gameQueueArray[scores.current];
					if(logics[_index].IsStarted())
						DoContinueLogic(_index);
					else
						DoEnterLogic(_index, true, true);
			} else
				DoEndQueue();
		}
		
		
		/// <summary>
		/// Exits the last entered logic with a reset, then shows the final scores in the quiz
		/// window with its button in the Evaluate state.
		/// </summary>
		public virtual void  DoEndQueue (){
			startTimeContinue = 0;
			logics[lastLogicIndex].DoExitLogic(true);
			if(windowQuiz){
				windowQuiz.SetScores( (int)scores.scoreRight ,  (int)scores.scoreWrong ,  scores.current , scores.maxQuestion);
				windowQuiz.SetButtonState(QuizButtonState.Evaluate);
				windowQuiz.UpdateTexts();
				windowQuiz.Show();
			}
			gameQueueStarted = false;
		}
		
		public virtual void  DoObjectClick ( GameObject obj ){
			// DontRequireReceiver means a logic without an ObjectClick handler silently ignores
			// the click.
			logics[logicIndex].gameObject.SendMessage("ObjectClick", obj, SendMessageOptions.DontRequireReceiver);
		}
		
		public virtual void  OnQuizNextClicked (){
			//WindowQuiz send "OnQuizNextClicked" message
			DoNext();
		}
		
		/// <summary>
		/// While a mode is set, clearing lastStartOption makes the next Update see a change and
		/// restart that mode.
		/// </summary>
		public virtual void  OnEvaluateRestartClicked (){
			//WindowEvaluate send "OnEvaluateRestartClicked" message
			if(startOption != StartOption.None)
				lastStartOption = StartOption.None;
			else
				DoRestartQueue();
		}
		
		public virtual void  OnReady (){
			//1st android or web or gameScripts send OnReady after Start
			ready = true;
		}
		
		public virtual void  OnLanguageChanged ( object[] param ){
		}
		
}
