/*
 * Passes a main category, sub category and bundle ID to RenderPlayer.OpenSceneFrom3DMenu; the
 * overloads store the values first, and setting open3D triggers the call on the next Update.
 */
using UnityEngine;

[System.Serializable]
public class RenderPlayerMenuControl : MonoBehaviour {
	public string mainCategory;
	public string subCategory;
	public string bundleID;
	
	public bool open3D = false;
	
	public virtual void Update() {
		if(open3D) {
			// Cleared before the call, so each set of the flag opens the scene once.
			open3D = false;
			Open3D();
		}
	}
	
	public virtual void Open3D(object[] @params) {
		mainCategory = (string)@params[0];
		subCategory = (string)@params[1];
		bundleID = (string)@params[2];
		Open3D();
	}
	
	public virtual void Open3D(string mainCategory, string subCategory, string bundleID) {
		this.mainCategory = mainCategory;
		this.subCategory = subCategory;
		this.bundleID = bundleID;
		Open3D();
	}
	
	public virtual void Open3D() {
		RenderPlayer.renderPlayer.OpenSceneFrom3DMenu(mainCategory, subCategory, bundleID);
	}
}
