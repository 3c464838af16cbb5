/*
 * Finds the first kAnimationPlayer in the scene in Awake. While that player is enabled, writes
 * number with two decimals and the localised label into a kText2D, putting the number first in
 * right-to-left languages. The label is filled by OnReady and OnLanguageChanged.
 */
using System;
using UnityEngine;

/// <summary>
/// Animate mach label concorde.
/// </summary>
[Serializable]
public class AnimateMachLabelConcorde : MonoBehaviour {
	public kText2D text;
	public float number;
	
	private kAnimationPlayer player;
	private String label = String.Empty;

	public virtual void Awake () {
		if(text) {
			text.loadFromDataFile = false;
			text.ignoreRightToLeft = true;
		}
		player = (kAnimationPlayer)FindObjectOfType(typeof(kAnimationPlayer));
	}
	
	public virtual void Update () {
		if(player && player.enabled) {
			// Rounds to hundredths and pads short results, for example "2" becomes "2.00" and
			// "2.5" becomes "2.50".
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
					text.SetText(kConverter.TextToRTL(numberString)+" "+label);
				} else {
					text.SetText(label+" "+numberString);
				}
			}
		}
	}

	public virtual void OnLanguageChanged () {
		// Re-reads the label so that the next Update shows it in the new language.
		label = k.textManager.GetTextData(kData.language.dataXML, text.xmlParentIndex, text.xmlChildIndex).text;
	}

	public virtual void OnReady () {
		label = k.textManager.GetTextData(kData.language.dataXML, text.xmlParentIndex, text.xmlChildIndex).text;
	}

}
