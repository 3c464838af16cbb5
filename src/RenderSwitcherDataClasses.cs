/*
 * Serializable records for switching visibility per camera. They hold groups of cameras, objects
 * and texts, and lists for each text, camera and object of which cameras show or hide it, with the
 * last VisibilitySettings applied. The text and object records can recompute their visible flag
 * from the enabled state of their children. GroupCombinationData builds a readable name from its
 * groups' cameras.
 */
using System;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

[Serializable]
public class GroupSwitchRendererSettings {
	public Material[] materials = new Material[0];
}

[Serializable]
public class GroupData {
	[HideInInspector]
	public string label;
	public string name;
	public Camera[] cameras = new Camera[0];
	public GameObject[] objects = new GameObject[0];
	public GameObject[] texts = new GameObject[0];
	public bool objectGroupVisible;
	[HideInInspector]
	public int[] objectDataIndexes = new int[0];
}

[Serializable]
public class RenderSwitcherTextData {
	public string name;
	public GameObject text;
	public Camera[] camerasHidden = new Camera[0];
	public Camera[] camerasVisible = new Camera[0];
	public bool textVisible;
	public kText2D[] text2Ds = new kText2D[0];
	public kText3D[] text3Ds = new kText3D[0];
	public VisibilitySettings lastVisibilitySetting = VisibilitySettings.None;

	public virtual void UpdateVisibility() {
		textVisible = false;
		 // The text counts as visible when any kText2D under text is enabled. kText3D components
		 // and inactive GameObjects are not checked.
		 Component[] children = text.GetComponentsInChildren(typeof(kText2D));
		foreach (kText2D textTemp in children) {
			if (textTemp.enabled) {
				textVisible = true;
			}
		}
	}
}

[Serializable]
public class RenderSwitcherCameraData {
	public string name;
	public Camera camera;
	public GameObject[] objectsHidden = new GameObject[0];
	public GameObject[] objectsVisible = new GameObject[0];
	public Renderer[] renderersHidden = new Renderer[0];
	public Renderer[] renderersVisible = new Renderer[0];
	/// <summary>
	/// The visible and hidden lists each keep their own last setting, so the two can be tracked
	/// apart.
	/// </summary>
	public VisibilitySettings lastVisibleObjectsVisibilitySetting = VisibilitySettings.None;
	public VisibilitySettings lastHiddenObjectsVisibilitySetting = VisibilitySettings.None;
}

[Serializable]
public class RenderSwitcherObjectData {
	public string name;
	public GameObject @object;
	public Camera[] camerasHidden = new Camera[0];
	public Camera[] camerasVisible = new Camera[0];
	public bool objectVisible;
	public Renderer[] renderers = new Renderer[0];
	public VisibilitySettings lastVisibilitySetting = VisibilitySettings.None;
	public LayerMask layerMask;

	public virtual void UpdateVisibility() {
		objectVisible = false;
		 Component[] children = @object.GetComponentsInChildren(typeof(Renderer));
		foreach (Renderer rendererTemp in children) {
			// Renderers whose GameObject has a LineRenderer, including the LineRenderer itself,
			// are skipped, so lines alone never make the object count as visible. The cast to bool
			// is Unity's null check.
			if (!(bool)(LineRenderer)rendererTemp.gameObject.GetComponent(typeof(LineRenderer))) {
				if (rendererTemp.enabled) {
					objectVisible = true;
				}
			}
		}
	}
}
    
[Serializable]
public class RenderSwitcherTextSettingsData {
	public RenderSwitcherTextData textData;
	public bool visible;
	public bool hasBeenSet;
	
	public RenderSwitcherTextSettingsData(RenderSwitcherTextData _textData, bool _visible) {
		textData = _textData;
		visible = _visible;
		hasBeenSet = false;
	}
}

[Serializable]
public class GroupCombinationData {
	[HideInInspector]
	public string name;
	public GroupRenderSwitcherData[] groupData = new GroupRenderSwitcherData[0];
	
	public GroupCombinationData(GroupRenderSwitcherData[] _groups) {
		// The array is new but holds the same group references as _groups.
		groupData = new GroupRenderSwitcherData[_groups.Length];
		int i;
		int cameraCount;
		name = string.Empty;
		// For example, groups with cameras A and B, then C, give the name "[ A B ] [ C ] ". With
		// no groups the name stays empty.
		for (i = 0; i < _groups.Length; i++) {
			groupData[i] = _groups[i];
			name += "[ ";
			for (cameraCount = 0; cameraCount < _groups[i].cameras.Length; cameraCount++) {
				name += _groups[i].cameras[cameraCount].name + " ";
			}
			name += "] ";
		}
	}
}
