/*
 * A serializable pairing of a menu texture with the template event it triggers.
 */
using System;
using UnityEngine;

[Serializable]
public class AminoMenuItem  {
	public Texture2D texture;
	public TemplateEvent callTemplate;

	public AminoMenuItem (Texture2D texture, TemplateEvent callTemplate) {
		this.texture = texture;
		this.callTemplate = callTemplate;
	}
}
