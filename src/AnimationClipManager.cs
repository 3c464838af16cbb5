/*
 * Empty component that also runs in edit mode, with no members.
 */
using UnityEngine;

[ExecuteInEditMode]
[System.Serializable]
public class AnimationClipManager : MonoBehaviour {
	}
