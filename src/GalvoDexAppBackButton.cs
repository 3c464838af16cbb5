/*
 * Keeps a bounded history of app screens as AppStatus entries and maps the Escape key to the right
 * way back. Push appends a status unless it matches the current top, and Pop drops the top and
 * returns the entry below it. Update closes dialogs, pickers and panels first, unwinds this
 * history only when none of those is open, and quits when nothing is left.
 */
using RenderSharp;
using System;
using System.Linq;

[Serializable]
public class ReturnStruct{
	public bool value;
	public UnityEngine.GameObject obj;

	public ReturnStruct (){
		this.value = false;
		this.obj = null;
	}
}

[Serializable]
public class AppStatus{
	public MainActivity activity;
	public string extra;

	public AppStatus(MainActivity activity, string extra){
		this.activity = activity;
		this.extra = extra;
	}
		

	/// <summary>
	/// Two statuses match when both activity and extra are equal; the string comparison here is by
	/// value.
	/// </summary>
	public virtual bool IsEqual(AppStatus a){
		bool returnValue = true;
		if (this.activity != a.activity)
			returnValue = false;
		if (this.extra != a.extra)
			returnValue = false;
		return returnValue;
	}
}

[Serializable]
public class GalvoDexAppBackButton : UnityEngine.MonoBehaviour{
	
	/// <summary>
	/// Index 0 is the oldest entry and the last index is the current screen.
	/// </summary>
	public AppStatus[ ] statusHistoryStack;
	public int stackMaxDepth = 5;

	public virtual void Start ( ){
		if ( statusHistoryStack.Length == 0 ){
			this.statusHistoryStack = statusHistoryStack.Concat(new AppStatus[ ] { new AppStatus(MainActivity.MainPage, string.Empty) }).ToArray();
		}
	} 
	
	public virtual void Push ( AppStatus s  ){
		if ( s.activity != MainActivity.Search )
			app.details.keywordSearchActive = false;

		// Category "ALL" is stored as the main page, which mutates the caller's object, so it
		// dedupes against main-page entries.
		if (s.activity == MainActivity.Category && s.extra == "ALL") {
			s.activity = MainActivity.MainPage;
			s.extra = string.Empty;
		}
		
		// Length may reach stackMaxDepth + 1: with the default 5, a push at length 5 gives 6.
		// Later pushes drop index 1 and then append, so the length stays at 6 and index 0 is
		// always kept.
		if ( statusHistoryStack.Length <= stackMaxDepth ){
			if ( statusHistoryStack.Length == 0  || (!s.IsEqual(statusHistoryStack[ statusHistoryStack.Length-1]))){
				this.statusHistoryStack = statusHistoryStack.Concat(new AppStatus[ ] { s }).ToArray();
			}

		}
		else{
			this.statusHistoryStack[ 1 ]= (null as AppStatus);
			this.statusHistoryStack = CleanArray( statusHistoryStack );
			if (!s.IsEqual(statusHistoryStack[statusHistoryStack.Length-1])){
				this.statusHistoryStack = statusHistoryStack.Concat(new AppStatus[ ] { s }).ToArray();
			}
		}
	}
	
	/// <summary>
	/// With [Main, A, B], A is read, both A and B are cleared and index 0 is replaced by a fresh
	/// main page, leaving [Main] and returning A. With only one entry the stack is left untouched.
	/// </summary>
	public virtual AppStatus Pop ( ){
		AppStatus result;
		if ( statusHistoryStack.Length > 1 ){
			AppStatus tempStatus = statusHistoryStack[ statusHistoryStack.Length-2 ];
			this.statusHistoryStack[ statusHistoryStack.Length-1 ]= (null as AppStatus);
			this.statusHistoryStack[ statusHistoryStack.Length-2 ]= (null as AppStatus);
			this.statusHistoryStack[ 0 ]= new AppStatus(MainActivity.MainPage, string.Empty);
			this.statusHistoryStack = CleanArray( statusHistoryStack );
			result = tempStatus;
		}
		else{
			result = new AppStatus(MainActivity.MainPage, string.Empty);
		}
		return result;
	}
	
	/// <summary>
	/// Returns a new array of the non-null entries in their original order.
	/// </summary>
	private AppStatus[ ] CleanArray ( AppStatus[ ] status  ){
		AppStatus[ ] returnArray = new AppStatus[ 0 ];
		{
			AppStatus[] statusArray = status;
			int index = 0;
			for ( ; index < statusArray.Length; ++index ){
				AppStatus s = (AppStatus)statusArray[index];
				if (!ReferenceEquals(s, null)){
					returnArray = returnArray.Concat(new AppStatus[ ] { s }).ToArray();
				}
			}
		}
		return returnArray;
	}
	 
	
	
    public virtual void Update ( ){
		// Ignored during panel transitions, while buttons are disabled or while loading; each
		// press handles only the first matching case below.
		if ( UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Escape) && !app.panels.isTransitioning && !app.utilities.buttonDisabled && !app.manager.IsLoading() ){
			ReturnStruct dialog = DialogBoxActive();
			ReturnStruct picker = PickerActive();
			if ( dialog.value ){
			    Debug.Log("DIALOG");
				GalvoDexAppDialog.DismissCallback();
			}
			else 
			if ( picker.value ){
			    Debug.Log("PICKER");
				((GalvoDexAppPickerPanel)((UnityEngine.GameObject)picker.obj).GetComponent<GalvoDexAppPickerPanel>()).FaderTurnOff();
			}
			else
			if ( app.panels.IsPanelActive() ){
			    Debug.Log("PANEL");
				app.panels.PanelHistory(true);
			}
			else 
			if ( app.details.keywordSearchActive ){
				app.details.keywordSearchActive = false;
				app.panels.PanelTransitionByName("DetailsSheet");
			}
			else 
			if ( statusHistoryStack.Length > 1 ){
			    Debug.Log("STATUS");
				app.manager.LoadFromStatusHistory(Pop());
			}
			else 
			if ( app.panels.CheckForPanels() ){
			    Debug.Log("PANEL");
				app.panels.PanelHistory(true);
			}
			else{
			    Debug.Log("QUIT");
				app.utilities.QuitApplicationWithPopup();
			}
		}
    }
	
	public virtual ReturnStruct DialogBoxActive ( ){
		ReturnStruct returnVal = new ReturnStruct();
		if ( !ReferenceEquals(GalvoDexAppDialog.activateDialog, null) ){
			returnVal.value = true;
			returnVal.obj = ((UnityEngine.Component)GalvoDexAppDialog.activateDialog.entity).gameObject;
		}
		return returnVal;
	}
	
	public virtual ReturnStruct PickerActive ( ){
		ReturnStruct returnVal = new ReturnStruct();
		// Only the first picker found is reported.
		GalvoDexAppPickerPanel[ ] pickers = (GalvoDexAppPickerPanel[])(UnityEngine.Object.FindObjectsOfType(typeof(GalvoDexAppPickerPanel)));
		if ( pickers.Length > 0 ){
			returnVal.value = true;
			returnVal.obj = ((UnityEngine.Component)pickers[0]).gameObject;
		}
		return returnVal;
	}
	
	/// <summary>
	/// Requires at least one entry, which Start provides when the stack starts empty.
	/// </summary>
	public virtual AppStatus CurrentStatus ( ){
		return statusHistoryStack[ statusHistoryStack.Length-1 ];
	}
	
	public virtual void DoPop ( ){
		app.manager.LoadFromStatusHistory(Pop());
	}
}
