/*
 * Turns labels toward the current camera. Awake gathers each descendant whose name starts with
 * textObjectPrefix, including inactive ones and the root itself; objects added later are not
 * gathered. Update turns each gathered object every frame unless it is on layer 8.
 */
using System;
using System.Linq;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

[Serializable]
public class GlobalMoleculeTextFacing : MonoBehaviour {
	public bool isFacing = true;
	public string textObjectPrefix = "text_";
	private GameObject[] texts = new GameObject[0];

	public virtual void Awake() {
		Component[] children = gameObject.GetComponentsInChildren(typeof(Transform), true);
		foreach (Transform child in children) {
			if (child.gameObject.name.IndexOf(textObjectPrefix) == 0) {
				texts = ((GameObject[])texts).Concat(new GameObject[]{child.gameObject}).ToArray();
			}
		}
	}

	public virtual void Update() {
		 Camera cameraComponent = k.cameraManager.GetCurrentCamera().GetComponent<Camera>();
		int i;
		for (i = 0; i < texts.Length; i++) {
			if (texts[i].layer != 8) {
				// The text's forward is set to the camera's backward direction and its up to the
				// camera's up, so the text lies parallel to the view plane.
				texts[i].transform.LookAt(texts[i].transform.position + cameraComponent.transform.rotation * Vector3.back, cameraComponent.transform.rotation * Vector3.up);
			}
		}
	}

	public virtual void Main() {
	}
}
