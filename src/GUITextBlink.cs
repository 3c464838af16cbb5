/*
 * Plays a one-shot blink on the object's GUIText: font size and alpha are eased toward two
 * animation curves, sampled at the time since the blink started, and the GUITexture's alpha
 * follows the text's. Setting doBlink in the inspector starts a blink on the next frame.
 */
using System;
using UnityEngine;

[Serializable]
public class GUITextBlink : MonoBehaviour
{
	public bool doBlink;

	public AnimationCurve blinkCurve;

	public AnimationCurve blinkAlphaCurve;

	public float blinkSpeed;

	public float lerpSpeed;

	private bool blinking;

	private float startTime;

	public GUITextBlink()
	{
		blinkSpeed = 0.5f;
		lerpSpeed = 10f;
	}

	public virtual void Blink()
	{
		blinking = true;
		startTime = Time.time;
	}

	public virtual void Update()
	{
		if (doBlink)
		{
			Blink();
			doBlink = false;
		}
		if (blinking)
		{
			((GUIText)gameObject.GetComponent(typeof(GUIText))).fontSize = (int)Mathf.Lerp(((GUIText)gameObject.GetComponent(typeof(GUIText))).fontSize, blinkCurve.Evaluate(Time.time - startTime), Time.deltaTime * lerpSpeed);
			float blinkAlpha = Mathf.Lerp(((GUIText)gameObject.GetComponent(typeof(GUIText))).material.color.a, blinkAlphaCurve.Evaluate(Time.time - startTime), Time.deltaTime * lerpSpeed);
			Color textColor = ((GUIText)gameObject.GetComponent(typeof(GUIText))).material.color;
			textColor.a = blinkAlpha;
			((GUIText)gameObject.GetComponent(typeof(GUIText))).material.color = textColor;
			// The blink ends once elapsed time times blinkSpeed reaches 1, which is 2 seconds at
			// the default 0.5, and then the text is hidden with alpha 0 and font size 0.
			if ((Time.time - startTime) * blinkSpeed >= 1f)
			{
				blinking = false;
				Color hiddenColor = ((GUIText)gameObject.GetComponent(typeof(GUIText))).material.color;
				hiddenColor.a = 0f;
				((GUIText)gameObject.GetComponent(typeof(GUIText))).material.color = hiddenColor;
				((GUIText)gameObject.GetComponent(typeof(GUIText))).fontSize = 0;
			}
			float textAlpha = ((GUIText)gameObject.GetComponent(typeof(GUIText))).material.color.a;
			Color textureColor = GetComponent<GUITexture>().color;
			textureColor.a = textAlpha;
			GetComponent<GUITexture>().color = textureColor;
		}
	}

	public virtual void Main()
	{
	}
}
