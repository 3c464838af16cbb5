/*
 * Serializable pair of an action type and an id, both filled in by the constructor.
 */
using UnityEngine;
using System;

[Serializable]
public class TemplateEventActionData
{
	public TemplateEventActionType type;
	public string id;
	public TemplateEventActionData(TemplateEventActionType _type, string _id)
	{
		type = _type;
		id = _id;
	}
}
