/*
 * Holds a scene ID and a lexikon ID, plus an optional special container and forced child index;
 * the two-argument constructor sets those to an empty string and -1.
 */
using UnityEngine;
using System;
using RenderSharp;

[Serializable]
public class ContainerInfo
{
	public string lexikonID;
	public string sceneID;
	public string specialContainer;
	public int forcedChildIndex;

	public ContainerInfo(string sceneID, string lexikonID){
		this.sceneID = sceneID;
		this.lexikonID = lexikonID;
		specialContainer = string.Empty;
		forcedChildIndex = -1;
	}

	public ContainerInfo(string sceneID, string lexikonID, string specialContainer, int forcedChildIndex){
		this.sceneID = sceneID;
		this.lexikonID = lexikonID;
		this.specialContainer = specialContainer;
		this.forcedChildIndex = forcedChildIndex;
	}
}
