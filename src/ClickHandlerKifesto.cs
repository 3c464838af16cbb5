/*
 * Forwards a left click on this object to the scene's LogicKifesto. The mouse callbacks record
 * whether the pointer is over the object. Each frame the click handler is polled, its click is
 * checked against that flag, and then the handler is reset.
 */
using System;
using UnityEngine;

[Serializable]
public class ClickHandlerKifesto : MonoBehaviour {
	public bool occlusion;
	
	protected bool mouseOver = false;
	protected LogicKifesto logic;
	protected CommonClickHandler commonClickHandler;

	public virtual void Awake() {
		logic = FindObjectOfType(typeof(LogicKifesto)) as LogicKifesto;
		commonClickHandler = new CommonClickHandler(10, 0.025f);
	}

	public virtual void Update() {
		commonClickHandler.Update();
		if(commonClickHandler.leftButton.click && mouseOver)
			DoClick();
		commonClickHandler.Reset();
	}

	public virtual void DoClick() {
		// A click is passed on only when a logic object was found, it reports active, and
		// occlusion is set. Otherwise all three conditions are logged so the failing one can be
		// seen.
		if(logic && logic.IsActive() && occlusion) {
			logic.ObjectClick(gameObject);
			Debug.Log(gameObject.name);
		} else
			Debug.Log(gameObject.name + " - " + (logic != null) + " - " + (logic != null && logic.IsActive()) + " - " + occlusion + " ");
	}

	public virtual void OnMouseEnter() {
		mouseOver = true;
	}
	
	public virtual void OnMouseOver() {
		mouseOver = true;
	}
	
	public virtual void OnMouseExit() {
		mouseOver = false;
	}

	public virtual void Main() {
	}
}
