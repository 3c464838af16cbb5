/*
 * Serializable holder tying one project to the previews that display it and to the image cached
 * for it; the link manager creates and updates these.
 */
using System;
using Boo.Lang;

[System.Serializable]
public class Menu3DProjectDataImagePreviewLinkStruct {
	public RenderPlayerMenuProjectData projectData;
	public Menu3DImagePreview[] previews = new Menu3DImagePreview[0];
	public UnityEngine.Texture2D image;
	public Menu3DProjectDataImagePreviewLinkStruct(RenderPlayerMenuProjectData projectData, Menu3DImagePreview[] previews) {
		this.projectData = projectData;
		this.previews = previews;
	}
}
