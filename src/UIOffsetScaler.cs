/*
 * Places a UI element at originalOffset scaled by kGlobals.skinSize.
 */
using UnityEngine;

[System.Serializable]
public class UIOffsetScaler : MonoBehaviour {
	public Vector2 originalOffset = new Vector2(0,0);
	private RectTransform rectTransform;
	private bool listenerSet = false;

	public void Awake() {
		rectTransform = GetComponent<RectTransform>();
	}

	public void Update () {
		// Registers once, on the first frame k.events exists, then applies the offset immediately.
		if(!listenerSet && k.events) {
			k.events.AddToReceivers(gameObject, MessageSendingMethod.Broadcast, false);
			listenerSet = true;
			UpdateOffsetBySkinSize();
		}
	}

	public void UpdateOffsetBySkinSize()
	{
		// Always recomputed from originalOffset, so repeated skin changes never compound; for
		// example, (10,-20) at skinSize 1.5 gives (15,-30).
		rectTransform.anchoredPosition = originalOffset * kGlobals.skinSize;
	}

	public void OnSkinChanged()
	{
		UpdateOffsetBySkinSize();
	}
}
