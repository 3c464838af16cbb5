/*
 * Test-mode overlay that loads its GUI skin on Awake and handles camera hotkeys on Update once the
 * scene has started. OnGUI draws FPS readings and a table of name/version notes. AddSystemInfo
 * writes that systemInfos table, and OnGUI reads it on every GUI pass to draw it.
 */
using System;
using UnityEngine;
using RenderSharp;
using Boo.Lang;
using UnityScript.Lang;

/// <summary>
/// <para>Class for representing a system information feature
/// used in the "Test mode".</para>
/// <remarks>The System Info feature is optional, and
/// only works while inside the Unity Editor.</remarks>
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Utils/SystemInfo")]
public class kSystemInfo : kModifiedInput {
	
  private GUISkin skin = null; //The GUI skin for this system info feature
  private string logString = string.Empty; //The log information displayed int the test mode
  private TestModeVersionNote[] systemInfos = new TestModeVersionNote[] {}; //System information table

  public override void Awake()  {
  	skin = (GUISkin)Resources.Load(kConstants.SKIN_TESTMODE, typeof(GUISkin));
	}

  public override void Update() {
  	if (kGlobals.sceneStarted || kGlobals.sceneStartedWithErrors) {
  		StoreOldAxes();
	  	kCameraManager cm = k.cameraManager;
	  	if (cm) {
		  	// Key i of CAMERA_KEYS targets camera i. With either Shift key held it calls Match(i),
		  	// otherwise Switch(i).
		  	for (int i=0; i<kConstants.CAMERA_KEYS.Length; i++)
		  		if (Input.GetKeyDown(kConstants.CAMERA_KEYS[i]))
		  			if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
		  				cm.Match(i);
		  			else
		  				cm.Switch(i);
		  	// Keypad plus and minus step one camera at a time and do nothing at the last or first
		  	// index.
		  	if (Input.GetKeyDown(KeyCode.KeypadPlus) && (cm.cameraIndex < (cm.cameras.Length - 1)))
		  		cm.Switch(cm.cameraIndex + 1);
		  	else if (Input.GetKeyDown(KeyCode.KeypadMinus) && (cm.cameraIndex > 0))
		  		cm.Switch(cm.cameraIndex - 1);
		  }
		}
  }

  /// <summary>
  /// A known name has its version replaced in place and keeps its position. A new name is appended,
  /// so the display follows insertion order.
  /// </summary>
  public override void AddSystemInfo(string _name, string _info) {
  	bool exists = false;
  	for (int i=0; i<systemInfos.Length; i++)
  		if (_name == systemInfos[i].name) {
  			exists = true;
  			systemInfos[i].version = _info;
  			break;
  		}
  	if (!exists)
  		systemInfos = (TestModeVersionNote[])Boo.Lang.Runtime.RuntimeServices
  		       .AddArrays(typeof(TestModeVersionNote), systemInfos,
  		                  new TestModeVersionNote[] { new TestModeVersionNote(this, _name, _info) });
  }
  
  public override void OnGUI() {
		Font saveFont = GUI.skin.font;

    // If the skin failed to load, the current skin stays in use.
    if (skin)
      GUI.skin = skin;
	  
		int originX = kScreen.rect.left + 20;
		int originY = kScreen.rect.top;
		
		if (k.fps.HasFPS()) {
			GUI.Label(new Rect(originX, originY + 20, 200, 25),
			          kConstants.FPS_CURRENT + ": " + k.fps.GetFPSText());
			GUI.Label(new Rect(originX, originY + 40, 200, 25),
			          kConstants.FPS_AVERAGE + ": " + k.fps.GetAverageFPSText());
		}
		
		int offsetY = kScreen.rect.bottom - 30;
		
		// Entries are drawn upward from 30 units above kScreen.rect.bottom in 20-unit steps, with
		// the last entry lowest. With three notes, the third sits at bottom-30 and the first at
		// bottom-70.
		for (int i=systemInfos.Length-1; i>=0; i--) {
			GUI.Label(new Rect(originX, offsetY, kScreen.rect.right - 20, 220),
			          systemInfos[i].name + ": " + systemInfos[i].version);
			offsetY -= 20;
		}
	}
	
  public override void Main() {
	}

}

[System.Serializable]
public class TestModeVersionNote {
  public string name;
  public string version;
  public object owner;
  
  public TestModeVersionNote(object _owner, string _name, string _version) {
  	this.owner = _owner;
  	this.name = _name;
  	this.version = _version;
	}
}
