/*
 * While the assigned player is enabled, writes number with two decimals into a kText2D, together
 * with the localised label and an "X", and sets the speed of the legacy Animation's clip to the
 * same number. In right-to-left languages the order is reversed. The label stays empty until
 * OnReady or OnLanguageChanged fills it.
 */
using System;
using UnityEngine;

/// <summary>
/// Animate felhajtoero label.
/// </summary>
[Serializable]
public class AnimateFelhajtoeroLabel : MonoBehaviour {

	//Variables
	public kText2D text;
	public float number;
	public Animation animSpeed;
	public kAnimationPlayer player;
	private String label = String.Empty;

	public virtual void Awake () {
		if(text) {
			// The text is composed entirely here, so neither data-file loading nor automatic
			// right-to-left handling is applied.
			text.loadFromDataFile = false;
			text.ignoreRightToLeft = true;
		}
	}
	
	public virtual void Update () {
		if(player && player.enabled) {
			// Rounds to hundredths, then pads short strings: "1" becomes "1.00" and "1.5" becomes
			// "1.50".
			String numberString = Mathf.Round(number*100)/100+"";
			if(numberString.Length < 2) {
				numberString += ".00";
			} else if(numberString.Length < 3) {
				numberString += "00";
			} else if(numberString.Length < 4) {
				numberString += "0";
			}
			
			if(text) {
				if(k.data.IsRightToLeft()) {
					text.SetText("X "+kConverter.TextToRTL(numberString)+" "+label);
				} else {
					text.SetText(label+" "+numberString+" X");
				}
			}
			if(animSpeed) {
				animSpeed[animSpeed.clip.name].speed = number;
			}
		}
	}

	public virtual void OnLanguageChanged () {
		// Reads the label from the language data at the text's own parent and child indices.
		label = k.textManager.GetTextData(kData.language.dataXML, text.xmlParentIndex, text.xmlChildIndex).text;
	}

	public virtual void OnReady () {
		label = k.textManager.GetTextData(kData.language.dataXML, text.xmlParentIndex, text.xmlChildIndex).text;
	}

}
