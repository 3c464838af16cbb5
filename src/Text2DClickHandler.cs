/*
 * Extends ColliderClickHandler with hover and click messages for a kText2D label on the same
 * object. Awake registers the object with k.events as a broadcast receiver and caches the label.
 * Update compares the text that k.input reports under the mouse with the previous frame's to fire
 * the enter, stay and exit lists. OnText2DClick, received as a message, fires the click lists.
 * Every message goes through the base DoSendMessage as a fresh object built by GetMessageData.
 */
using UnityEngine;
using System;
using Boo.Lang.Runtime;

[System.Serializable]
public class Text2DClickHandler : ColliderClickHandler {
	
	public ColliderClickHandlerMessageData[] onText2dEnterEvents;
	public ColliderClickHandlerMessageData[] onText2dOverEvents;
	public ColliderClickHandlerMessageData[] onText2dExitEvents;
	public ColliderClickHandlerMessageData[] onText2dClickEvents;
	public ColliderClickHandlerMessageData[] onText2dClickSelectedEvents;
	public ColliderClickHandlerMessageData[] onText2dClickDeselectedEvents;
	
	public Text2DClickHandler () {
		onText2dEnterEvents = new ColliderClickHandlerMessageData[0];
		onText2dOverEvents = new ColliderClickHandlerMessageData[0];
		onText2dExitEvents = new ColliderClickHandlerMessageData[0];
		onText2dClickEvents = new ColliderClickHandlerMessageData[0];
		onText2dClickSelectedEvents = new ColliderClickHandlerMessageData[0];
		onText2dClickDeselectedEvents = new ColliderClickHandlerMessageData[0];
	}

	private kText2D textComponent;

	private kText2D currentText;

	private kText2D lastText;

	/// <summary>
	/// Builds a new message object with the same target, sending method, function name and
	/// parameter arrays. The arrays are assigned by reference, so the copy shares them with the
	/// trigger data.
	/// </summary>
	public override  ColliderClickHandlerMessageData GetMessageData (ColliderClickHandlerMessageData triggerData) {
		ColliderClickHandlerMessageData newData = new ColliderClickHandlerMessageData();
		newData.@object = triggerData.@object;
		newData.sendingMethod = triggerData.sendingMethod;
		newData.functionName = triggerData.functionName;
		newData.booleanParameters = triggerData.booleanParameters;
		newData.intParameters = triggerData.intParameters;
		newData.floatParameters = triggerData.floatParameters;
		newData.stringParameters = triggerData.stringParameters;
		newData.gameObjectParameters = triggerData.gameObjectParameters;
		return newData;
	}

	public override  void Awake () {
		base.Awake();
		// Registration happens only when k.events exists.
		if (typeof(k) != null && (bool)k.events) {
			k.events.AddToReceivers(gameObject, MessageSendingMethod.Broadcast, false);
		}
		textComponent = (kText2D)GetComponent(typeof(kText2D));
	}

	public override  void Update () {
		base.Update();
		if ((bool)k.input) {
			currentText = k.input.GetText2DUnderMouse();
			// Enter fires only when the text under the mouse becomes this label, exit only when it
			// leaves this label. Stay fires while the text under the mouse remains this label.
			if (currentText != lastText) {
				if (currentText == textComponent) {
					OnText2DEnter();
				} else if (lastText == textComponent) {
					OnText2DExit();
				}
			} else if (currentText == textComponent) {
				OnText2DStay();
			}
			// lastText is stored even when it is another label or null, so moving from one label
			// to another still counts as a change.
			lastText = currentText;
		}
	}

	/// <summary>
	/// The hover lists are sent only while the component is enabled, but Update keeps tracking
	/// lastText while it is disabled.
	/// </summary>
	public virtual  void OnText2DEnter () {
		if (enabled) {
			for (int i = 0; i<onText2dEnterEvents.Length; i++) {
				DoSendMessage(GetMessageData(onText2dEnterEvents[i]));
			}
		}
	}

	public virtual  void OnText2DExit () {
		if (enabled) {
			for (int i = 0; i<onText2dExitEvents.Length; i++) {
				DoSendMessage(GetMessageData(onText2dExitEvents[i]));
			}
		}
	}

	public virtual  void OnText2DStay () {
		if (enabled) {
			for (int i = 0; i<onText2dOverEvents.Length; i++) {
				DoSendMessage(GetMessageData(onText2dOverEvents[i]));
			}
		}
	}

	/// <summary>
	/// _params[0] is the clicked kText2D and _params[1] its TextRegion. Only a click on the Text
	/// region of this label, with the component enabled, fires anything. The selected list fires
	/// when the label's state is Normal and the deselected list when it is None, both read at click
	/// time, so any other state fires neither.
	/// </summary>
	public virtual  void OnText2DClick (object[] _params) {
		kText2D clicked = ((kText2D)_params[0]);
		TextRegion region = ((TextRegion)_params[1]);
		if (enabled && region == TextRegion.Text) {
			for (int i = 0; i<onText2dClickEvents.Length; i++) {
				if (textComponent == clicked) {
					DoSendMessage(GetMessageData(onText2dClickEvents[i]));
				}
			}
			for (int i = 0; i<onText2dClickSelectedEvents.Length; i++) {
				if (textComponent == clicked && clicked.GetSelectedState() == TextSelectedState.Normal) {
					DoSendMessage(GetMessageData(onText2dClickSelectedEvents[i]));
				}
			}
			for (int i = 0; i<onText2dClickDeselectedEvents.Length; i++) {
				if (textComponent == clicked && clicked.GetSelectedState() == TextSelectedState.None) {
					DoSendMessage(GetMessageData(onText2dClickDeselectedEvents[i]));
				}
			}
		}
	}
}
