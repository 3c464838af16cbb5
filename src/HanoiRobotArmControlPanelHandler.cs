/*
 * Turns presses on a panel of physical buttons into rod-to-rod moves on a HanoiRobotArmHandler.
 * Each entry in functions ties a button renderer to a source and a target rod. Update refreshes
 * whether each move is legal and swaps all button materials when the panel switches between usable
 * and not. A press flashes a right or wrong material for a quarter second, and a legal press asks
 * the handler for a move after the same delay.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class HanoiRobotArmControlPanelHandlerFunctionStruct {
	
	public Renderer button;
	
	public bool active;
	
	public Animation pushAnimation;
	public AudioSource pushSound;
	
	public HanoiRobotArmHandlerRod rodFrom;
	public HanoiRobotArmHandlerRod rodTo;
	
	public Material activeButton;
	public Material inactiveButton;
	public Material rightButton;
	public Material wrongButton;
}

[System.Serializable]
[ExecuteInEditMode]
public class HanoiRobotArmControlPanelHandler : MonoBehaviour {
	
	public AudioSource beepSound;
	public HanoiRobotArmHandler handler;
	
	public HanoiRobotArmControlPanelHandlerFunctionStruct[] functions = new HanoiRobotArmControlPanelHandlerFunctionStruct[0];
	
	HanoiRobotArmHandlerMode previousHandlerMode;
	
	bool buttonsActive;
	bool lastButtonsActive;
	
	/// <summary>
	/// Message entry point where item 0 is the pressed button's GameObject; a press counts only
	/// while no transition runs, the handler is in Manual mode and the arm ready value is exactly
	/// 1.
	/// </summary>
	public void ButtonPush(object[] _params) {
		if(_params.Length > 0) {
			GameObject buttonObject = _params[0] as GameObject;
			for(int i = 0; i < functions.Length; i ++) {
				if(functions[i].button.gameObject == buttonObject) {
					if(!handler.TransitionInPorgress() && handler.handlerMode == HanoiRobotArmHandlerMode.Manual && handler.animationControl.GetArmReady() == 1f) {
						ButtonPush(functions[i]);
						Debug.Log("ButtonPush - function " + i);
					}
				}
			}
		}
	}
	
    public void Start () {
		if(handler != null) previousHandlerMode = handler.handlerMode;
	}
	
	/// <summary>
	/// Application.isPlaying is passed as animateStep, so in edit mode the rods change at once
	/// instead of through an animated step.
	/// </summary>
	public IEnumerator DelayedMove(HanoiRobotArmControlPanelHandlerFunctionStruct functionStruct, float delay) {
		yield return new WaitForSeconds(delay);
		handler.DoMove(functionStruct.rodFrom, functionStruct.rodTo, Application.isPlaying);
	}
	
	/// <summary>
	/// In play mode this writes material, which gives the renderer its own instance; in edit mode
	/// it writes sharedMaterial, setting the material asset itself.
	/// </summary>
	public void SetButtonMaterial(Renderer button, Material material) {
		Debug.Log(gameObject.name + " - SetButtonMaterial");
		if(Application.isPlaying) button.material = material;
		else button.sharedMaterial = material;
	}
	
	/// <summary>
	/// Shows a material for 0.25 s, then restores active or inactive by the value of buttonsActive
	/// at that moment.
	/// </summary>
	public IEnumerator SetButtonMaterial(HanoiRobotArmControlPanelHandlerFunctionStruct functionStruct, Material material) {
		SetButtonMaterial(functionStruct.button, material);
		yield return new WaitForSeconds(0.25f);
		SetButtonMaterial(functionStruct.button, !buttonsActive ? functionStruct.inactiveButton : functionStruct.activeButton);
	}
	
	public void ButtonPush(HanoiRobotArmControlPanelHandlerFunctionStruct functionStruct) {
		Debug.Log(gameObject.name + " - ButtonPush");
		
		if(handler != null) {
			if(functionStruct.pushAnimation != null) functionStruct.pushAnimation.Play();
			if(functionStruct.pushSound != null) functionStruct.pushSound.Play();
			// active is the CanMove result refreshed each frame in Update, so illegal presses only
			// beep and flash the wrong material.
			if(functionStruct.active) {
				StartCoroutine(DelayedMove(functionStruct, 0.25f));
				StartCoroutine(SetButtonMaterial(functionStruct, functionStruct.rightButton));
			} else {
				if(beepSound != null) beepSound.Play();
				StartCoroutine(SetButtonMaterial(functionStruct, functionStruct.wrongButton));
			}
		}
	}
	
	public void SetFunctionsButtonActive(bool _active) {
		for(int i = 0; i < functions.Length; i ++) {
			if(_active) StartCoroutine(SetButtonMaterial(functions[i], functions[i].activeButton));
			else StartCoroutine(SetButtonMaterial(functions[i], functions[i].inactiveButton));
		}
	}
	
	public void Update () {
		for(int i = 0; i < functions.Length; i ++) {
			// Legality is recomputed every frame so a press reads the current rod stacks.
			if(handler != null) functions[i].active = handler.CanMove(functions[i].rodFrom, functions[i].rodTo);
		}
		
		// Buttons are usable only in Manual mode with the arm In and no transition; materials are
		// swapped only when this changes, so the swap coroutines start once per change rather than
		// every frame.
		buttonsActive = (handler.handlerMode == HanoiRobotArmHandlerMode.Manual && handler.handlerState == HanoiRobotArmHandlerState.In && !handler.TransitionInPorgress());
		if(lastButtonsActive != buttonsActive) {
			SetFunctionsButtonActive(buttonsActive);
			lastButtonsActive = buttonsActive;
		}
	}
}
