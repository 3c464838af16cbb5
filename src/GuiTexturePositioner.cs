/*
 * Sizes and places a GUITexture from normalized settings, choosing a landscape or portrait
 * settings set by comparing screen width and height. UpdateGuiTexture runs once in Awake and, when
 * updateRealTime is on, every frame. It writes the texture and then the pixelInset rectangle, size
 * first, because the position step subtracts a pivot share of that size. OnGUI can draw a box over
 * the same rectangle for checking, and a mouse release on the texture is forwarded as a message to
 * an optional target object.
 */
using UnityEngine;

/// <summary>
/// Layout for one orientation: position and max size are fractions of the screen, and pivot is a
/// fraction of the texture's own rectangle.
/// </summary>
[System.Serializable]
public class GuiTexturePositionerStructure {
	
	public Texture2D texture;
	
	public Vector2 pivotN = new Vector2(0.5f, 0.5f);
	public Vector2 positionN = new Vector2(0.5f, 0.5f);
	public Vector2 maxSizeN = new Vector2(1, 1);
}

public static class RectExtensions {
	
	/// <summary>
	/// Returns a copy of the rect with only the given components replaced, where null leaves a
	/// component as it is, so one field of a struct property can be changed in a single assignment.
	/// </summary>
	public static Rect set(this Rect rect, float? x, float? y, float? width, float? height) {
		if(x.HasValue) rect.x = x.Value;
		if(y.HasValue) rect.y = y.Value;
		if(width.HasValue) rect.width = width.Value;
		if(height.HasValue) rect.height = height.Value;
		return rect;
	}
}

[System.Serializable]
public class GuiTexturePositioner : MonoBehaviour {
	
	public GuiTexturePositionerStructure landscapeStructure = new GuiTexturePositionerStructure();
	public GuiTexturePositionerStructure portainStructure = new GuiTexturePositionerStructure();
	
	public GameObject callOnGuiTextureEventTarget;
	
	public bool strecthTexture;
	public bool updateRealTime;
	
	public bool testBoxShow;
	
	/// <summary>
	/// Settings set chosen by the last UpdateGuiTexture; OnGUI reads it, so it is only valid after
	/// Awake.
	/// </summary>
	GuiTexturePositionerStructure actual;
	
	[System.NonSerialized] public static string version = "1.1.5";
	
	public void Awake() {
		UpdateGuiTexture();
	}
	
	/// <summary>
	/// GUI rectangles start at the top left while the computed position is measured from the
	/// bottom, so y becomes screen height minus box height minus the bottom-based y.
	/// </summary>
	public void OnGUI() {
		if(!testBoxShow) return;
		Vector2 size = actual.maxSizeN;
		size.x *= Screen.width;
		size.y *= Screen.height;
		GUI.Box(new Rect(Screen.width * actual.positionN.x - actual.pivotN.x * size.x, Screen.height - size.y - (Screen.height * actual.positionN.y - actual.pivotN.y * size.y), size.x, size.y), "Test Rect: " + (Screen.width < Screen.height ? "Portain" : "Landscape"));
	}
	
	public void UpdateGuiTexture() {
		float u, v, r;
		// Square screens count as landscape because the test is >=.
		if(Screen.width >= Screen.height) actual = landscapeStructure;
		else actual = portainStructure;
		GetComponent<GUITexture>().texture = actual.texture;
		// Stretch mode ignores the texture's aspect, e.g. maxSizeN (0.5, 0.25) on an 800x600
		// screen gives 400x150.
		if(strecthTexture) {
			u = actual.maxSizeN.x * Screen.width;
			GetComponent<GUITexture>().pixelInset = GetComponent<GUITexture>().pixelInset.set(null, null, u, null);
			v = actual.maxSizeN.y * Screen.height;
			GetComponent<GUITexture>().pixelInset = GetComponent<GUITexture>().pixelInset.set(null, null, null, v);
		} else {
			// Fits the longer texture side first, scales the other by the same ratio r, and refits
			// to the other side if that overflows. Example on a 1000x500 screen with maxSizeN (1,
			// 1) and a 100x100 texture: width 1000 gives r 10 and height 1000, which exceeds 500,
			// so height becomes 500, r 5 and width 500.
			if(GetComponent<GUITexture>().texture.width >= GetComponent<GUITexture>().texture.height) {
				u = Screen.width * actual.maxSizeN.x;
				r = u / GetComponent<GUITexture>().texture.width;
				GetComponent<GUITexture>().pixelInset = GetComponent<GUITexture>().pixelInset.set(null, null, u, null);
				v = GetComponent<GUITexture>().texture.height * r;
				GetComponent<GUITexture>().pixelInset = GetComponent<GUITexture>().pixelInset.set(null, null, null, v);
				if(GetComponent<GUITexture>().pixelInset.height > actual.maxSizeN.y * Screen.height) {
					v = Screen.height * actual.maxSizeN.y;
					r = v / this.GetComponent<GUITexture>().texture.height;
					GetComponent<GUITexture>().pixelInset = GetComponent<GUITexture>().pixelInset.set(null, null, null, v);
					u = GetComponent<GUITexture>().texture.width * r;
					GetComponent<GUITexture>().pixelInset = GetComponent<GUITexture>().pixelInset.set(null, null, u, null);
				}
			} else {
				// Tall textures fit height first and fall back to fitting width if the result is
				// wider than allowed.
				v = Screen.height * actual.maxSizeN.y;
				r = v / GetComponent<GUITexture>().texture.height;
				GetComponent<GUITexture>().pixelInset = GetComponent<GUITexture>().pixelInset.set(null, null, null, v);
				u = GetComponent<GUITexture>().texture.width * r;
				GetComponent<GUITexture>().pixelInset = GetComponent<GUITexture>().pixelInset.set(null, null, u, null);
				if(GetComponent<GUITexture>().pixelInset.width > actual.maxSizeN.x * Screen.width) {
					u = Screen.width * actual.maxSizeN.x;
					r = u / GetComponent<GUITexture>().texture.width;
					GetComponent<GUITexture>().pixelInset = GetComponent<GUITexture>().pixelInset.set(null, null, u, null);
					v = GetComponent<GUITexture>().texture.height * r;
					GetComponent<GUITexture>().pixelInset = GetComponent<GUITexture>().pixelInset.set(null, null, null, v);
				}	
			}
		}
		// The pivot offset uses the final size; with positionN.x 0.5, pivotN.x 0.5 and a 500-wide
		// inset on a 1000-wide screen, x is 500 - 250 = 250.
		u = Screen.width * actual.positionN.x - actual.pivotN.x * GetComponent<GUITexture>().pixelInset.width;
		GetComponent<GUITexture>().pixelInset = GetComponent<GUITexture>().pixelInset.set(u, null, null, null);
		v = Screen.height * actual.positionN.y - actual.pivotN.y * GetComponent<GUITexture>().pixelInset.height;
		GetComponent<GUITexture>().pixelInset = GetComponent<GUITexture>().pixelInset.set(null, v, null, null);
	}
	
	public void Update() {
		if(updateRealTime) UpdateGuiTexture();
	}
	
	/// <summary>
	/// Sends the event and this positioner as a two-item object array; DontRequireReceiver means a
	/// target without a handler is not an error.
	/// </summary>
	public void OnMouseUpAsButton() {
		if(callOnGuiTextureEventTarget) {
			callOnGuiTextureEventTarget.SendMessage("OnGuiTextureEvent", new object[]{GuiTextureEvent.OnMouseUpAsButton, this}, SendMessageOptions.DontRequireReceiver);
		}
	}
}
