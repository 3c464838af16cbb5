/*
 * Drives a LogicControl found on this object or an ancestor, through inspector booleans that act
 * as one-shot triggers or a typed five-key sequence that opens the debug window. Awake finds the
 * LogicControl once, and Update then checks keys and fires each set flag in order.
 */
using UnityEngine;
using System;
using Boo.Lang.Runtime;

[System.Serializable]
public class DebugLogicControl : MonoBehaviour {
	public bool resetLogicAtStart;
	public bool doStartQueue;
	public bool doEndQueue;
	public bool doEnterLogic;
	public bool doExitLogic;
	public bool debugLogicWindow;

	private LogicControl logicControl;
	/// <summary>
	/// The keys must be released in this order. Any other key is ignored and does not reset
	/// progress.
	/// </summary>
	KeyCode[] debugLogicWindowKeyCodes;
	KeyCode[] pressedKeys;
	int listenToKeyIndex;
	float listenToKeyTime;
	/// <summary>
	/// This is the number of seconds allowed between correct key releases before progress is
	/// dropped.
	/// </summary>
	float listenToKeyInterval;

	public DebugLogicControl(){
		debugLogicWindowKeyCodes = new KeyCode[]{ KeyCode.I, KeyCode.D, KeyCode.D, KeyCode.Q, KeyCode.D };
		pressedKeys = new KeyCode[]{  };
		listenToKeyInterval = 0.5f;
	}

	public void Awake() {
		if (!logicControl) {
			// Walks up from this transform through its parents and keeps the first LogicControl
			// found. If none is found, Update does nothing.
			for (Transform parentObj = transform; parentObj; parentObj = parentObj.parent) {
				logicControl = (LogicControl)parentObj.gameObject.GetComponent(typeof(LogicControl));

				if (logicControl) return;
			}
		}
	}

	public void Update () {
		if (logicControl) {
			if (Input.GetKeyUp( debugLogicWindowKeyCodes[ listenToKeyIndex ] )) {
				pressedKeys = (KeyCode[])RuntimeServices.AddArrays( typeof(KeyCode), pressedKeys, new KeyCode[]{ debugLogicWindowKeyCodes[ listenToKeyIndex ] } );

				listenToKeyIndex += 1;
				listenToKeyTime = Time.time + listenToKeyInterval;

				if (listenToKeyIndex >= ((KeyCode[])debugLogicWindowKeyCodes).Length && RuntimeServices.op_Equality( pressedKeys, debugLogicWindowKeyCodes ))
				{
					listenToKeyIndex = 0;
					listenToKeyTime = 0;
					pressedKeys = new KeyCode[]{  };

					debugLogicWindow = true;
				}
			}
			else if (!(listenToKeyTime >= Time.time) && !(listenToKeyTime <= 0))
			{
				listenToKeyIndex = 0;
				listenToKeyTime = 0;
				pressedKeys = new KeyCode[]{  };
			}

			// Each flag calls its method once and clears itself, so ticking it in the inspector
			// gives exactly one call.
			if (resetLogicAtStart) {
				logicControl.ResetLogicAtStart();
				resetLogicAtStart = false;
			}

			if (doStartQueue) {
				logicControl.DoStartQueue();
				doStartQueue = false;
			}

			if (doEndQueue) {
				logicControl.DoEndQueue();
				doEndQueue = false;
			}

			if (doEnterLogic) {
				logicControl.DoEnterLogic();
				doEnterLogic = false;
			}

			if (doExitLogic) {
				logicControl.DoExitLogic();
				doExitLogic = false;
			}

			if (debugLogicWindow) {
				logicControl.DebugLogicWindow();
				debugLogicWindow = false;
			}
		}
	}

	public void Main () {
	}

}
