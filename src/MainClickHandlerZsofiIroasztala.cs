/*
 * Polls a CommonClickHandler each frame and exposes per-button click queries. The overloads that
 * take a component answer true only once per click for each asking component, by recording the
 * askers. Click state, the askers and the frame counter are cleared together by Reset. Reset runs
 * in Update or in LateUpdate, depending on resetOnLateUpdate, once click flags have been seen on
 * more than waitUpdateCount frames. While the pointer is inside the screen, its positions and
 * left-button states are also recorded into ring buffers.
 */
using System;
using UnityEngine;

[Serializable]
public class MainClickHandlerZsofiIroasztala : MonoBehaviour {
	public CommonClickHandler commonClickHandler = new CommonClickHandler();
	public bool resetOnLateUpdate = false;
	private int waitUpdateCount = 1;
	/// <summary>
	/// Counts only the frames on which any button reports a click; with waitUpdateCount at 1, the
	/// reset comes on the second such frame.
	/// </summary>
	private int updateCount = 0;
	/// <summary>
	/// The components that have already received the current click; emptied by Reset.
	/// </summary>
	private Component[] leftClickAskingComponents = {};
	private Component[] rightClickAskingComponents = {};
	private Component[] middleClickAskingComponents = {};

	public int debugMousePositionIndexMax = 100;
	public int debugMousePositionIndex = 0;
	public Vector2[] debugMousePositions;
	public int[] debugMouseStates;
	public int[] debugMousePositionDraws;



	public virtual bool IsComponentInArray (Component component, Component[] array) {
		for (int i = 0; i < array.Length; i++) {
			if (component == array[i]) {
				return true;
			}
		}
		return false;
	}

	public virtual bool LeftClick () {
		return commonClickHandler.leftButton.click && enabled;

	}

	/// <summary>
	/// A component is added to the askers only when a click is present, so repeated calls before a
	/// click keep returning false without being recorded.
	/// </summary>
	public virtual bool LeftClick (Component component) {
		if (!IsComponentInArray(component, leftClickAskingComponents)) {
			if (commonClickHandler.leftButton.click) {
				leftClickAskingComponents = (Component[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Component), leftClickAskingComponents, new Component[1]{component});
			}
			return commonClickHandler.leftButton.click && enabled;
		} else {
			return false;
		}
	}

	public virtual bool RightClick () {
		return commonClickHandler.rightButton.click;
	}

	public virtual bool RightClick (Component component) {
		if (!IsComponentInArray(component, rightClickAskingComponents)) {
			if (commonClickHandler.rightButton.click) {
				rightClickAskingComponents = (Component[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Component), rightClickAskingComponents, new Component[1]{component});
			}
			return commonClickHandler.rightButton.click && enabled;
		} else {
			return false;
		}
	}

	public virtual bool MiddleClick () {
		return commonClickHandler.middleButton.click && enabled;
	}

	public virtual bool MiddleClick (Component component) {
		if (!IsComponentInArray(component, middleClickAskingComponents)) {
			if (commonClickHandler.middleButton.click) {
				middleClickAskingComponents = (Component[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Component), middleClickAskingComponents, new Component[1]{component});
			}
			return commonClickHandler.middleButton.click && enabled;
		} else {
			return false;
		}
	}


	public virtual void Update () {
		commonClickHandler.Update();

		if (commonClickHandler.leftButton.click || commonClickHandler.rightButton.click || commonClickHandler.middleButton.click) { 
			updateCount++;
		}
		if (!resetOnLateUpdate && updateCount > waitUpdateCount) {
			Reset();
		}


		if (Input.mousePosition.x >= 0 && Input.mousePosition.x <= Screen.width && Input.mousePosition.y >= 0 && Input.mousePosition.y <= Screen.height) {
			// The buffers are reallocated whenever they are missing or shorter than
			// debugMousePositionIndexMax, which discards the samples they held.
			if (debugMousePositions == null || debugMousePositions.Length < debugMousePositionIndexMax) {
				debugMousePositions = new Vector2[debugMousePositionIndexMax];
			}
			if (debugMouseStates == null || debugMouseStates.Length < debugMousePositionIndexMax) {
				debugMouseStates = new int[debugMousePositionIndexMax];
			}
			if (debugMousePositionDraws == null || debugMousePositionDraws.Length < debugMousePositionIndexMax) {
				debugMousePositionDraws = new int[debugMousePositionIndexMax];
			}
			debugMousePositions[debugMousePositionIndex] = Input.mousePosition;
			debugMousePositionDraws[debugMousePositionIndex] = 0;
			// 2 marks a left click, 1 a left drag and 0 neither.
			debugMouseStates[debugMousePositionIndex] = (commonClickHandler.leftButton.click ? 2 : (commonClickHandler.leftButton.drag ? 1 : 0));
			debugMousePositionIndex++;
			// The write index wraps around, so the buffers keep the most recent samples.
			if (debugMousePositionIndex >= debugMousePositions.Length) {
				debugMousePositionIndex = 0;
			}
			// A right click marks every stored state as -1.
			if (commonClickHandler.rightButton.click) {
				for (int i = 0; i < debugMousePositionDraws.Length; i++) {
					debugMouseStates[i] = -1;
				}
			}
			
		}

	}

	public virtual void Reset () {
		updateCount = 0;
		commonClickHandler.Reset();
		leftClickAskingComponents = new Component[0];
		rightClickAskingComponents = new Component[0];
		middleClickAskingComponents = new Component[0];
	}

	public virtual void LateUpdate () {
		if (resetOnLateUpdate && updateCount > waitUpdateCount) {
			Reset();
		}
	}
	public virtual void Main () { }
}
