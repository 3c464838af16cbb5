/*
 * Carries one scene-access result: validity flags, a refusal reason, the remaining limit and its
 * reset date as text, a shop link and user identifiers. The constructor presets the shop link and
 * sets the other strings to empty rather than null.
 */
#pragma warning disable 109
using System;
using UnityEngine;
[Serializable]
public class GalvoDexSceneAccessDataStruct
{
	public bool valid;

	public bool showDialog;

	public bool accessValid;

	public string accessReason;

	public int limitRemaining;

	public string limitResetDate;

	public string shopUrl;

	public string username;

	public string lexikon_id;

	public GalvoDexSceneAccessDataStruct()
	{
		accessReason = string.Empty;
		limitResetDate = string.Empty;
		shopUrl = "http://shop.example/shop.php?cmd=software_details&type=galvodex";
		username = string.Empty;
		lexikon_id = string.Empty;
	}
}
