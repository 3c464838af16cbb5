/*
 * Builds a list of TelriLia function objects, serializes it to a JSON string, and dispatches
 * incoming request JSON to cached handlers. The *Test Add methods append an entry filled with
 * placeholder values. The plain Add methods replace the list with one entry built from caller
 * values, which is the shape GetParameters expects. In test mode, Update polls the inspector flags
 * each frame, runs the matching action once and clears the flag. Requests are cached by their
 * exact JSON text, so a repeated identical request reuses one handler.
 */
using UnityEngine;
using Debug = RenderSharp.Debug;

[System.Serializable]
[ExecuteInEditMode]
public class TelriLiaJsonInspector : MonoBehaviour {

	/// <summary>
	/// Gates all of Update; while it is false, the add and print flags below stay set and take
	/// effect once it turns on.
	/// </summary>
	public bool testModeOn;
	public bool addReadyFunction;
	public bool addExecuteWebMenuFunction;
	public bool addTitleFunction;
	public bool addFullScreenFunction;
	public bool addStartDragFunction;
	public bool addStopDragFunction;
	public bool addFlushInputFunction;
	public bool addMeshDropFunction;
	public bool addImageDropFunction;
	public bool addExerciseDropFunction;
	private bool addOpen3DFunction;
	private bool testFullScreenRequest = false;
	private string fullScreenValue = "0";
	private bool testSkinResizeRequest = false;
	private string skinSizeValue = "100";
	private bool testUpdateStateRequest = false;

	[Space(10)]
	public TelriLiaFunctionStruct[] functions = new TelriLiaFunctionStruct[0];
	/// <summary>
	/// Holds one handler per distinct JSON string; ExecuteRequestFunction only ever grows it.
	/// </summary>
	private TelriLiaRequestFunctionStruct[] requestFunctions = new TelriLiaRequestFunctionStruct[0];

	public bool printJson;
	private bool printExecuteRequestResult;
	private bool printFunctions;

	public void Start () {

	}

	/// <summary>
	/// Allocates a new array of both lengths and copies first, then second, so callers always get a
	/// fresh array. For example, lengths 2 and 1 give 3 elements with second's item at index 2.
	/// Neither argument may be null.
	/// </summary>
	private static T[] AddArrays<T>(T[] first, T[] second) {
		T[] result = new T[first.Length + second.Length];
		first.CopyTo(result, 0);
		second.CopyTo(result, first.Length);
		return result;
	}

	// TelriLia testing functions.
	public void AddReadyFunctionTest() {
		// Appends rather than replaces, so setting a test flag several times stacks duplicate
		// entries.
		functions = AddArrays(functions, new TelriLiaFunctionStruct[] { new TelriLiaReadyStruct() });
	}

	public void AddExecuteWebMenuFunctionTest() {
		functions = AddArrays(functions, new TelriLiaFunctionStruct[] { new TelriLiaExecuteWebMenuStruct("url") });
	}

	public void AddTitleFunctionTest() {
		functions = AddArrays(functions, new TelriLiaFunctionStruct[] { new TelriLiaTitleStruct("_title") });
	}

	public void AddFullScreenFunctionTest() {
		functions = AddArrays(functions, new TelriLiaFunctionStruct[] { new TelriLiaFullScreenStruct(true) });
	}

	public void AddStartDragFunctionTest() {
		functions = AddArrays(functions, new TelriLiaFunctionStruct[] { new TelriLiaStartDragStruct() });
	}

	public void AddStopDragFunctionTest() {
		functions = AddArrays(functions, new TelriLiaFunctionStruct[] { new TelriLiaStopDragStruct() });
	}

	public void AddFlushInputFunctionTest() {
		functions = AddArrays(functions, new TelriLiaFunctionStruct[] { new TelriLiaFlushInputStruct() });
	}

	public void AddMeshDropFunctionTest() {
		functions = AddArrays(functions, new TelriLiaFunctionStruct[] { new TelriLiaMeshDropStruct(new string[] { "_a", "_a_data", "_b", "_b_data" }) });
	}

	public void AddImageDropFunctionTest() {
		functions = AddArrays(functions, new TelriLiaFunctionStruct[] { new TelriLiaImageDropStruct("_buttonTitle", "_imageData") });
	}

	public void AddExerciseDropFunctionTest() {
		functions = AddArrays(functions, new TelriLiaFunctionStruct[] { new TelriLiaExerciseDropStruct("_exerciseType", "_imageData", "_stateData", "_targetTool") });
	}

	public void AddOpen3DFunctionTest() {
		functions = AddArrays(functions, new TelriLiaFunctionStruct[] { new TelriLiaOpen3DStruct("_id") });
	}

	// Add functions with Gui values.
	public void AddReadyFunction() {
		// Resetting first leaves exactly this one function in the list; each non-test Add method
		// follows the same pattern.
		functions = new TelriLiaFunctionStruct[0];
		functions = AddArrays(functions, new TelriLiaFunctionStruct[] { new TelriLiaReadyStruct() });
	}

	public void AddExecuteWebMenuFunction(string url) {
		functions = new TelriLiaFunctionStruct[0];
		functions = AddArrays(functions, new TelriLiaFunctionStruct[] { new TelriLiaExecuteWebMenuStruct(url) });
	}

	public void AddTitleFunction(string title) {
		functions = new TelriLiaFunctionStruct[0];
		functions = AddArrays(functions, new TelriLiaFunctionStruct[] { new TelriLiaTitleStruct(title) });
	}

	public void AddFullScreenFunction(bool fullscreen) {
		functions = new TelriLiaFunctionStruct[0];
		functions = AddArrays(functions, new TelriLiaFunctionStruct[] { new TelriLiaFullScreenStruct(fullscreen) });
	}

	public void AddStartDragFunction() {
		functions = new TelriLiaFunctionStruct[0];
		functions = AddArrays(functions, new TelriLiaFunctionStruct[] { new TelriLiaStartDragStruct() });
	}

	public void AddStopDragFunction() {
		functions = new TelriLiaFunctionStruct[0];
		functions = AddArrays(functions, new TelriLiaFunctionStruct[] { new TelriLiaStopDragStruct() });
	}

	public void AddFlushInputFunction() {
		functions = new TelriLiaFunctionStruct[0];
		functions = AddArrays(functions, new TelriLiaFunctionStruct[] { new TelriLiaFlushInputStruct() });
	}

	public void AddMeshDropFunction(string[] @params) {
		functions = new TelriLiaFunctionStruct[0];
		functions = AddArrays(functions, new TelriLiaFunctionStruct[] { new TelriLiaMeshDropStruct(@params) });
	}

	public void AddImageDropFunction(string imageData, string buttonTitle) {
		functions = new TelriLiaFunctionStruct[0];
		functions = AddArrays(functions, new TelriLiaFunctionStruct[] { new TelriLiaImageDropStruct(imageData, buttonTitle) });
	}

	public void AddExerciseDropFunction(string imageData, string exerciseType, string stateData, string targetTool) {
		functions = new TelriLiaFunctionStruct[0];
		functions = AddArrays(functions, new TelriLiaFunctionStruct[] { new TelriLiaExerciseDropStruct(imageData, exerciseType, stateData, targetTool) });
	}

	public void AddLexiconItemOpenFunction(string lexiconId, string lang) {
		functions = new TelriLiaFunctionStruct[0];
		functions = AddArrays(functions, new TelriLiaFunctionStruct[] { new TelriLiaLexiconItemOpenStruct(lexiconId, lang) });
	}

	public void AddOpen3DFunction(string id) {
		functions = new TelriLiaFunctionStruct[0];
		functions = AddArrays(functions, new TelriLiaFunctionStruct[] { new TelriLiaOpen3DStruct(id) });
	}

	// Test request types.
	public TelriLiaRequestFunctionStruct FindRequest(string jsonData) {
		for (int i=0; i<requestFunctions.Length; i++)
		if (requestFunctions[i].jsonData == jsonData) return requestFunctions[i];
		return null;
	}

	/// <summary>
	/// A known JSON string reuses its cached handler and only runs ExecuteRequest. An unknown one
	/// is classified by the first event name it contains, cached, given ProcessRequest once, then
	/// executed. JSON containing none of the four names is ignored. jsonData must not be null,
	/// because Contains is called on it.
	/// </summary>
	public void ExecuteRequestFunction(string jsonData) {
		TelriLiaRequestFunctionStruct request = FindRequest(jsonData);
		if (request == null) {
			// The else-if order settles overlaps: a string containing both OnRequestForFullScreen
			// and OnGetSavedState becomes a full-screen request.
			if (jsonData.Contains("OnRequestForFullScreen") == true) request = new TelriLiaRequestForFullScreenFunctionStruct(jsonData);
			else if (jsonData.Contains("OnRequestForSkinResize") == true) request = new TelriLiaRequestForSkinResizeFunctionStruct(jsonData);
			else if (jsonData.Contains("OnRequestForUpdateState") == true) request = new TelriLiaRequestForUpdateStateFunctionStruct(jsonData);
			else if (jsonData.Contains("OnGetSavedState") == true) request = new TelriLiaRequestForGetSavedStateFunctionStruct(jsonData);
			if (request != null) {
				requestFunctions = AddArrays(requestFunctions, new TelriLiaRequestFunctionStruct[] { request });
				request.ProcessRequest();
			}
		}
		if (request != null) {
			request.ExecuteRequest();
			// Output appears only after SetPrintExecuteRequestResult(true).
			if (printExecuteRequestResult == true && request != null) {
				Debug.Log(request.GetJson());
				request.PrintResult();
			}
		}
	}

	public void PrintFunctions() {
		// Starts as null, which C# concatenation treats as empty, so one line is built per
		// function; an empty list passes null to Debug.Log.
		string str = null;
		for (int i=0; i<functions.Length; i++) str += functions[i].PrintFunction()+"\n";
		Debug.Log(str);
	}

	// Prints TelriLia JSON.
	public void PrintJson() {
		Debug.Log(GetJson());
	}

	// Set print request result.
	public void SetPrintExecuteRequestResult(bool print) {
		printExecuteRequestResult = print;
	}

	// Get json
	public string GetJson() {
		// Wraps each function's JSON in braces, with a tab, comma and newline between entries and
		// none after the last. For example, two functions give "{\n" + f0 + "\t,\n" + f1 + "}\n",
		// and an empty list gives "{\n}\n".
		string json = string.Empty;
		string sp = "\t";
		json += "{" + "\n";
		for (int i=0; i<functions.Length; i++) {
			json += functions[i].GetJson();
			if (i < functions.Length - 1) json += sp + ",\n";
		}
		json += "}" + "\n";
		return json;
	}

	// Get parameters.
	public object[] GetParameters() {
		// Succeeds only when the list holds exactly one function with a non-empty parameters
		// array, as the plain Add methods leave it. Every other case logs a message and returns
		// null.
		if (functions != null && functions.Length == 1) {
			object[] p = functions[0].GetParameters();
			if (p != null && p.Length > 0) return p;
			Debug.Log("TelriLiaJsonInspector.GetParameters(): Bad Call This function never give data[] result!");
		}
		else Debug.Log("TelriLiaJsonInspector.GetParameters(): Bad Call there is no functtion or more then one!");
		return null;
	}

	// Update.
	public void Update () {

		// Test all functions with inspector test controls.
		if (testModeOn) {
			// Lets each listed function advance every frame before any new ones are added.
			for (int i=0; i<functions.Length; i++) functions[i].Update();

			// Test mode ON. Test all function tests.
			if (addReadyFunction == true) {
				// Each flag is a one-shot trigger: the action runs, then the flag is cleared so it
				// fires once per set.
				AddReadyFunctionTest();
				addReadyFunction = false;
			}
			if (addExecuteWebMenuFunction == true) {
				AddExecuteWebMenuFunctionTest();
				addExecuteWebMenuFunction = false;
			}
			if (addTitleFunction == true) {
				AddTitleFunctionTest();
				addTitleFunction = false;
			}
			if (addFullScreenFunction == true) {
				AddFullScreenFunctionTest();
				addFullScreenFunction = false;
			}
			if (addStartDragFunction == true) {
				AddStartDragFunctionTest();
				addStartDragFunction = false;
			}
			if (addStopDragFunction == true) {
				AddStopDragFunctionTest();
				addStopDragFunction = false;
			}
			if (addFlushInputFunction == true) {
				AddFlushInputFunctionTest();
				addFlushInputFunction = false;
			}
			if (addMeshDropFunction == true) {
				AddMeshDropFunctionTest();
				addMeshDropFunction = false;
			}
			if (addImageDropFunction == true) {
				AddImageDropFunctionTest();
				addImageDropFunction = false;
			}
			if (addExerciseDropFunction == true) {
				AddExerciseDropFunctionTest();
				addExerciseDropFunction = false;
			}
			if (addOpen3DFunction == true) {
				AddOpen3DFunctionTest();
				addOpen3DFunction = false;
			}
			if (printFunctions == true) {
				PrintFunctions();
				printFunctions = false;
			}
			if (printJson == true) {
				PrintJson();
				printJson = false;
			}

			// Request functions test.
			if (testFullScreenRequest == true) {
				// Cleared before the call so that a throwing request does not repeat every frame.
				testFullScreenRequest = false;
				// The value is spliced in as raw JSON text; for example, fullScreenValue "0"
				// yields {"OnRequestForFullScreen":{"fullScreen":0}}. Each distinct value becomes
				// its own cached request.
				ExecuteRequestFunction("{\"OnRequestForFullScreen\":{\"fullScreen\":" + fullScreenValue + "}}");
			}
			if (testSkinResizeRequest == true) {
				testSkinResizeRequest = false;
				ExecuteRequestFunction("{\"OnRequestForSkinResize\":{\"skinSize\":" + skinSizeValue + "}}");
			}
			if (testUpdateStateRequest == true) {
				testUpdateStateRequest = false;
				// The string is fixed, so after the first run this always reuses the same cached
				// handler and skips ProcessRequest.
				ExecuteRequestFunction("{\"OnRequestForUpdateState\":{}}");
			}

		} // End test mode ON.

	}

	// Main.
	public void Main () {

	}
}
