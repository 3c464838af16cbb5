/*
 * Mirrors a Unity TextAnchor for right-to-left or left-to-right layout, and tests which row
 * (Upper, Middle, Lower) or column (Left, Center, Right) of the 3x3 anchor grid it belongs to.
 * ConvertGUIElementAlignment uses CheckGUIElementAlignment first to find the column and then the
 * row, and builds the mirrored anchor from them. Center anchors pass through unchanged in both
 * directions.
 */
using UnityHelpers = UnityScript.Lang.UnityBuiltins;
using RuntimeServices = Boo.Lang.Runtime.RuntimeServices;
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[System.Serializable]
public class GUIElementRenderData {
	
	/// <summary>
	/// When isRTL is true, a Left-column anchor moves to the Right column in the same row, so
	/// MiddleLeft becomes MiddleRight. When isRTL is false, a Right-column anchor moves to Left, so
	/// UpperRight becomes UpperLeft. Anchors in the Center column, and anchors already on the
	/// target side, are returned unchanged.
	/// </summary>
	public virtual TextAnchor ConvertGUIElementAlignment(TextAnchor alignment, bool isRTL) {
		
		if (isRTL == true) {
			// Left to right -> the right is Left 
			if (CheckGUIElementAlignment(alignment, GUIElementAlignment.Left) == true) {
				if (CheckGUIElementAlignment(alignment, GUIElementAlignment.Upper) == true) {
					alignment = TextAnchor.UpperRight;
				}
				else if (CheckGUIElementAlignment(alignment, GUIElementAlignment.Middle) == true) {
					alignment = TextAnchor.MiddleRight;
				}
				else if (CheckGUIElementAlignment(alignment, GUIElementAlignment.Lower) == true) {
					alignment = TextAnchor.LowerRight;
				}
			}
		}
		else {
			if (CheckGUIElementAlignment(alignment, GUIElementAlignment.Right) == true) {
				if (CheckGUIElementAlignment(alignment, GUIElementAlignment.Upper) == true) {
					alignment = TextAnchor.UpperLeft;
				}
				else if (CheckGUIElementAlignment(alignment, GUIElementAlignment.Middle) == true) {
					alignment = TextAnchor.MiddleLeft;
				}
				else if (CheckGUIElementAlignment(alignment, GUIElementAlignment.Lower) == true) {
					alignment = TextAnchor.LowerLeft;
				}
			}
		}
		return alignment;
	}
	
	public virtual bool CheckGUIElementAlignment(TextAnchor alignment, GUIElementAlignment check) {
		return CheckGUIElementAlignment(alignment, new GUIElementAlignment[] { check });
	}
	
	/// <summary>
	/// Returns true if the anchor matches any entry of check, so the array is an OR of conditions.
	/// For example, {Right, Center} matches LowerCenter. An empty array returns false.
	/// </summary>
	public virtual bool CheckGUIElementAlignment(TextAnchor alignment, GUIElementAlignment[] check) {
	
		bool foundValid = true;
		bool valid = false;
		foreach (GUIElementAlignment c in check) {
			if (c == GUIElementAlignment.Upper) {
				if (alignment == TextAnchor.UpperLeft || alignment == TextAnchor.UpperCenter || alignment == TextAnchor.UpperRight) {
					valid = true;
				}
			}
			else if (c == GUIElementAlignment.Middle) {
				if (alignment == TextAnchor.MiddleLeft || alignment == TextAnchor.MiddleCenter || alignment == TextAnchor.MiddleRight ) {
					valid = true;
				}			
			}
			else if (c == GUIElementAlignment.Lower) {
				if (alignment == TextAnchor.LowerLeft || alignment == TextAnchor.LowerCenter || alignment == TextAnchor.LowerRight) {
					valid = true;
				}	
			}
			else if (c == GUIElementAlignment.Left) {
				if (alignment == TextAnchor.UpperLeft || alignment == TextAnchor.MiddleLeft || alignment == TextAnchor.LowerLeft) {
					valid = true;
				}			
			}
			else if (c == GUIElementAlignment.Center) {
				if (alignment == TextAnchor.UpperCenter || alignment == TextAnchor.MiddleCenter || alignment == TextAnchor.LowerCenter) {
					valid = true;
				}			
			}
			else if (c == GUIElementAlignment.Right) {
				if (alignment == TextAnchor.UpperRight || alignment == TextAnchor.MiddleRight || alignment == TextAnchor.LowerRight) {
					valid = true;
				}			
			}
			// foundValid is always true and valid never goes back to false, so this stops the loop
			// at the first matching entry.
			if (valid == foundValid) {
				break;
			}		
		}	
		return valid;
	}
}
