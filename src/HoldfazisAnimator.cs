/*
 * Two text displays that update kText2D components every frame. One shows which of 29 equal slices
 * of a looping animation state is playing. The other shows a time value with a fixed number of
 * decimals, optionally wrapped in prefix and postfix text.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class AnimatedTextHoldfazisok : MonoBehaviour
{
	public GameObject hold;
	private AnimationState anim;
	private kText2D text;
	
	public AnimatedTextHoldfazisok () 
	{
	}

	public virtual void Start()
	{
		// hold must have an Animation with a state named "idle", or Update has no state to read.
		anim = hold.GetComponent<Animation>()["idle"];
		text = gameObject.GetComponent("kText2D") as kText2D;
	}
	
	public virtual void Update()
	{
		float f = 29f;
		// time % length wraps looped playback into one cycle, which is split into 29 equal steps;
		// adding one makes the shown number run from 1 to 29. Example: length 29 and time 40 give
		// 11 / 1 = 11, shown as "12. ".
		int step = UnityBuiltins.parseInt((anim.time % anim.length) / (anim.length / f));
		step++;
		text.SetText(step + ". ");
	}
}

[System.Serializable]
public class AnimatedTimeDisplayMuholdasNavigacio : MonoBehaviour
{
	public int decimalPrecision = 4;
	public float time;
	public kText2D[] numberText = new kText2D[0];
	public kText2D[] prefixText = new kText2D[0];
	public kText2D[] postfixText = new kText2D[0];
	
	public AnimatedTimeDisplayMuholdasNavigacio () 
	{
	}

	public virtual void Start()
	{
	}
	
	public virtual void Update()
	{
		// Rounds to decimalPrecision places and formats with a '.' separator whatever the locale,
		// then pads with zeros until exactly that many digits follow the point. Example: 1.5 at
		// precision 4 becomes "1.5000", and 2 becomes "2.0000".
		float f = Mathf.Pow(10f, decimalPrecision);
		float f1 = Mathf.Round(time * f) / f;
		string s = f1.ToString(System.Globalization.CultureInfo.InvariantCulture);
		int decimalIndex = s.IndexOf(".");
		if (decimalIndex == -1)
		{
			s += ".";
			decimalIndex = s.IndexOf(".");
		}
		if (decimalIndex > -1)
		{
			while (s.Length - decimalIndex <= decimalPrecision)
			{
				s += "0";
			}
		}
		int i = 0;
		// Only indices present in all three arrays are updated. The prefix and postfix wrap the
		// number only when both are set, and the hint comes from the prefix alone.
		for(;i < numberText.Length && i < prefixText.Length && i < postfixText.Length;i++)
		{
			if(numberText[i])
			{
				string str = s;
				if(postfixText[i] && prefixText[i])
					str = prefixText[i].GetText() + str + postfixText[i].GetText();

				numberText[i].SetText(str);
				if(prefixText[i])
					numberText[i].SetHint(prefixText[i].GetHint());
			}
		}
	}
}
