/*
 * Shows a number on four animated digit wheels; each frame the number is split into zero-padded
 * digits and each digit clip is scrubbed toward its value.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class HanoiRobotArmCounterPanelHandler : MonoBehaviour {
	
	public HanoiRobotArmCounterPanelHandlerType type;
	public HanoiRobotArmStartPanelHandler hanoiRobotArmStartPanelHandler;
	public HanoiRobotArmHandler hanoiRobotArmHandler;
	
	public int displayedNumber;
	
	public int[] digits = new int[4];
	
	public Animation counterDigit1;
	public Animation counterDigit2;
	public Animation counterDigit3;
	public Animation counterDigit4;
	
	public float digitSpeed = 1;
	
	string stepIndexString;
	
    public void Start () {
	
	}
	
	/// <summary>
	/// Pads to four characters, e.g. 42 becomes "0042" and digits becomes [0, 0, 4, 2]; the array
	/// is recreated if its length differs from 4.
	/// </summary>
	public void UpdateStepIndex () {
		if(digits.Length != 4) digits = new int[4];
		stepIndexString = displayedNumber + "";
		if(displayedNumber < 10) stepIndexString = "000" + stepIndexString;
		else if(displayedNumber < 100) stepIndexString = "00" + stepIndexString;
		else if(displayedNumber < 1000) stepIndexString = "0" + stepIndexString;
		for(int i = 0; i < digits.Length; i ++) digits[i] = (int) char.GetNumericValue(stepIndexString[i]);
		UpdateDigitAnimation(counterDigit1, 0);
		UpdateDigitAnimation(counterDigit2, 1);
		UpdateDigitAnimation(counterDigit3, 2);
		UpdateDigitAnimation(counterDigit4, 3);
	}
	
	/// <summary>
	/// The clip is frozen at speed 0 and used as a scrub track where time d shows digit d; each
	/// frame its time moves Time.deltaTime * digitSpeed of the way toward the target.
	/// </summary>
	public void UpdateDigitAnimation (Animation digitAnimation, int digitIndex) {
		if(digitAnimation != null) {
			digitAnimation[digitAnimation.clip.name].enabled = true;
			digitAnimation[digitAnimation.clip.name].speed = 0;
			digitAnimation[digitAnimation.clip.name].time = Mathf.Lerp(digitAnimation[digitAnimation.clip.name].time, digits[digitIndex], Time.deltaTime * digitSpeed);
		}
	}
	
	public void Update () {
		UpdateStepIndex();
	}
}
