/*
 * Data structures for layout windows: a queued settings change that records which single setting
 * it carries, and a row that builds its items from the children of an XML row node.
 */
using UnityEngine;
using Boo.Lang.Runtime;

[System.Serializable]
public class PendingWindowsLayoutSettingsStruct
{
	public bool setContentIndex;
	public int contentIndex;
	
	public bool setHorizontalAlign;
	public HorizontalAlign horizontalAlign = HorizontalAlign.Left;
	
	public bool setVerticalAlign;
	public VerticalAlign verticalAlign = VerticalAlign.Top;
	
	/// <summary>
	/// Each constructor sets exactly one flag, and ApplyPendingSetting copies only the fields whose
	/// flag is set; the other fields keep their defaults.
	/// </summary>
	public PendingWindowsLayoutSettingsStruct(int _contentIndex) {
		setContentIndex = true;
		contentIndex = _contentIndex;
	}
	
	public PendingWindowsLayoutSettingsStruct(HorizontalAlign _horizontalAlign) {
		setHorizontalAlign = true;
		horizontalAlign = _horizontalAlign;
	}
	
	public PendingWindowsLayoutSettingsStruct(VerticalAlign _verticalAlign) {
		setVerticalAlign = true;
		verticalAlign = _verticalAlign;
	}
}

[System.Serializable]
public class WindowLayoutDataRowStruct
{
	[HideInInspector]
	public string id;
	public WindowLayoutDataItemStruct[] items;
	
	public WindowLayoutDataRowStruct(XMLNode contentNode, int[] indexList, WindowBase windowBase) {
		// The id is one more than the last index in the path, so {0, 2, 3} gives "row #4". Each
		// child item gets the path extended with its own index.
		id = "row #" + (indexList[indexList.Length - 1] + 1);
		
		items = new WindowLayoutDataItemStruct[0];
		
		for (int i = 0; i < contentNode.children.Length; i++) {
			items = (WindowLayoutDataItemStruct[]) RuntimeServices.AddArrays(typeof(WindowLayoutDataItemStruct), items, new WindowLayoutDataItemStruct[]{new WindowLayoutDataItemStruct(contentNode.children[i], (int[]) RuntimeServices.AddArrays(typeof(int), indexList, new int[]{i}), windowBase)});
		}
	}
}
