/*
 * Keeps one link object per project id that groups the preview components registered for that
 * project with the image last cached from it. Previews register through
 * AddProjectDataImagePreviewLink. UpdateImagePlane then refreshes the cached image from the
 * project data and tells each registered preview to redraw. GetPreloadedImage hands back the
 * cached image. The hashtable is the lookup path, and the array is a fallback list searched by
 * project reference when an id misses.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;

[System.Serializable]
public class Menu3DProjectDataImagePreviewLinkManager : UnityEngine.MonoBehaviour {
	/// <summary>
	/// Every link ever created, in creation order; GetProjectDataImagePreviewLinks scans it when
	/// the table has no entry for an id.
	/// </summary>
	private Menu3DProjectDataImagePreviewLinkStruct[] projectDataImagePreviewLinks = new Menu3DProjectDataImagePreviewLinkStruct[0];
	/// <summary>
	/// Maps project id to its link object; an absent key reads back as null.
	/// </summary>
	private System.Collections.Hashtable projectDataImagePreviewLinkTable = new System.Collections.Hashtable();
	public virtual void Start() {
	}

	public virtual void Update() {
	}

	public virtual void AddProjectDataImagePreviewLink(RenderPlayerMenuProjectData projectData, Menu3DImagePreview thisPreview) {
		// First preview for this id: the link is created with a one-element preview array and
		// recorded in both the table and the array.
		if (RuntimeServices.EqualityOperator(projectDataImagePreviewLinkTable[projectData.id], null)) {
			Menu3DProjectDataImagePreviewLinkStruct projectDataImagePreviewLink = new Menu3DProjectDataImagePreviewLinkStruct(projectData, new Menu3DImagePreview[] {
				thisPreview
			});
			projectDataImagePreviewLinkTable[projectData.id] = projectDataImagePreviewLink;
			projectDataImagePreviewLinks = (Menu3DProjectDataImagePreviewLinkStruct[])(Menu3DProjectDataImagePreviewLinkStruct[])RuntimeServices.AddArrays(typeof(Menu3DProjectDataImagePreviewLinkStruct), projectDataImagePreviewLinks, new Menu3DProjectDataImagePreviewLinkStruct[] {
				projectDataImagePreviewLink
			});
		} else {
			Menu3DProjectDataImagePreviewLinkStruct projectDataImagePreviewLink = projectDataImagePreviewLinkTable[projectData.id] as Menu3DProjectDataImagePreviewLinkStruct;
			projectDataImagePreviewLink.projectData = projectData;
			bool found = false;
			// Every null slot receives the new preview, so several empty slots are all filled with
			// it; only when no slot was null is the array grown by one.
			for (int i = 0; i < ((System.Array)projectDataImagePreviewLink.previews).Length; i++) {
				if (projectDataImagePreviewLink.previews[i] == null) {
					projectDataImagePreviewLink.previews[i] = thisPreview;
					found = true;
				}
			}
			if (!found && !RuntimeServices.EqualityOperator(projectDataImagePreviewLink.previews, null)) {
				projectDataImagePreviewLink.previews = (Menu3DImagePreview[])(Menu3DImagePreview[])RuntimeServices.AddArrays(typeof(Menu3DImagePreview), projectDataImagePreviewLink.previews, new Menu3DImagePreview[] {
					thisPreview
				});
			}
		}
	}

	public virtual Menu3DProjectDataImagePreviewLinkStruct GetProjectDataImagePreviewLinks(RenderPlayerMenuProjectData projectData) {
		if (RuntimeServices.EqualityOperator(projectDataImagePreviewLinkTable[projectData.id], null)) {
			for (int i = 0; i < ((System.Array)projectDataImagePreviewLinks).Length; i++) {
				// Match is by reference to the same project object; a hit is written back into the
				// table so later calls take the table path.
				if (projectDataImagePreviewLinks[i].projectData == projectData) {
					projectDataImagePreviewLinkTable[projectData.id] = projectDataImagePreviewLinks[i];
					return projectDataImagePreviewLinks[i];
				}
			}
		} else {
			Menu3DProjectDataImagePreviewLinkStruct links = projectDataImagePreviewLinkTable[projectData.id] as Menu3DProjectDataImagePreviewLinkStruct;
			return links;
		}
		// Null when neither the table nor the array knows the project.
		return null;
	}

	public virtual void UpdateImagePlane(Menu3DImagePreview downloadLowImage) {
		if (downloadLowImage != null) {
			// A preview whose data is not a project yields null here, which the overload below
			// ignores.
			RenderPlayerMenuProjectData projectData = downloadLowImage.data as RenderPlayerMenuProjectData;
			UpdateImagePlane(projectData);
		}
	}

	public virtual void UpdateImagePlane(RenderPlayerMenuProjectData projectData) {
		if (projectData != null) {
			Menu3DProjectDataImagePreviewLinkStruct links = GetProjectDataImagePreviewLinks(projectData);
			if (!RuntimeServices.EqualityOperator(links, null)) {
				if (links.projectData != null) {
					// The cached image is refreshed from the project before the previews redraw;
					// GetPreloadedImage returns this value.
					links.image = links.projectData.image;
				}
				if (!RuntimeServices.EqualityOperator(links, null) && !RuntimeServices.EqualityOperator(links.previews, null)) {
					int i = 0;
					for (; i < ((System.Array)links.previews).Length; i++) {
						if (links.previews[i] != null) {
							links.previews[i].UpdateImagePlane();
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Looks only in the table, not the fallback array, and returns null for ids with no entry.
	/// </summary>
	public virtual UnityEngine.Texture2D GetPreloadedImage(RenderPlayerMenuProjectData projectData) {
		UnityEngine.Texture2D image;
		if (!RuntimeServices.EqualityOperator(projectDataImagePreviewLinkTable[projectData.id], null)) {
			Menu3DProjectDataImagePreviewLinkStruct links = projectDataImagePreviewLinkTable[projectData.id] as Menu3DProjectDataImagePreviewLinkStruct;
			image = links.image;
		} else {
			image = null;
		}
		return image;
	}
}
