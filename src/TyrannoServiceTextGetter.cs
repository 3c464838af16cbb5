/*
 * Loads localized minigame texts and passes them to other components on this GameObject.
 * SetGameTextsFromJson waits for GetJson, then calls SetTexts. GetJson takes the language
 * service's "minigame" entry. SetTexts reads three keys from it, converts them for right-to-left
 * languages, and sends each one by message.
 */
using System;
using System.Collections;
using LitJson;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class TyrannoServiceTextGetter : MonoBehaviour
{
	public string movementHelpText;

	public string jumpHelpText;

	public string scoreText;

	private SupportedLanguageStruct[] supportedLanguages;

	private string service;

	private string serviceDefault;

	private JsonData json;

	public TyrannoServiceTextGetter()
	{
		supportedLanguages = new SupportedLanguageStruct[0];
		service = string.Empty;
		serviceDefault = string.Empty;
	}

	public virtual void Awake()
	{
	}

	public virtual void Start()
	{
	}

	public virtual IEnumerator SetGameTextsFromJson()
	{
		yield return StartCoroutine_Auto(GetJson());
		SetTexts();
	}

	public virtual void SetTexts()
	{
		// A failing key stops the reads; keys read earlier keep their new values and the rest keep
		// their old ones.
		try
		{
			movementHelpText = kJson.JsonToString(json["movement_help"]);
			jumpHelpText = kJson.JsonToString(json["jump_help"]);
			scoreText = kJson.JsonToString(json["score"]);
		}
		catch (Exception)
		{
		}
		// The RTL flag is sent before the texts, so receivers know the direction before they get
		// the strings.
		if (kData.language.textDirection == TextDirection.RightToLeft)
		{
			SendMessage("SetRTL", true);
			scoreText = kConverter.TextToRTL(scoreText, false, false, false, null);
			movementHelpText = kConverter.TextToRTL(movementHelpText, false, false, false, null);
			jumpHelpText = kConverter.TextToRTL(jumpHelpText, false, false, false, null);
		}
		else
		{
			SendMessage("SetRTL", false);
		}
		SendMessage("SetMovementHelpText", movementHelpText);
		SendMessage("SetJumpHelpText", jumpHelpText);
		SendMessage("SetScoreText", scoreText);
	}

	public virtual IEnumerator GetJson()
	{
		try
		{
			json = kData.language.service["minigame"];
		}
		catch (Exception)
		{
		}
		// Yields one frame after the lookup, whether or not it succeeded.
		yield return null;
	}
}
