/*
 * Copies Screen.width and Screen.height into static fields on each Update; ExecuteInEditMode makes
 * this run in the editor too, not only in play.
 */
using System;
using UnityEngine;
[System.Serializable]
[AddComponentMenu ("Teltatix Assets NG/Service/Utils/ExecuteInEditMode")]
[ExecuteInEditMode]//sajnos enélkül nem maradnak meg a változás a paraméterek között editor módban
public class kExecuteInEditMode : kAsset  {

	[System.NonSerialized]
	public static int screenWidth;
	[System.NonSerialized]
	public static int screenHeight;
	
	public override void Update ()
	{
		screenWidth = Screen.width;
		screenHeight = Screen.height;
	}
	public override void Main ()
	{
	}
}
