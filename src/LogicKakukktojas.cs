/*
 * Quiz logic in which the player clicks the items listed in kakukktojasok. While active, Update
 * raycasts from the current camera on each left click and passes the nearest hit to Click. A hit
 * on a listed item counts as a right answer, disables every item's collider and hides the clicked
 * item with a fade. Entering the logic shows the items and enables their colliders, exiting hides
 * them, and continuing re-enables the colliders.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class LogicKakukktojas : LogicQuiz {
	public GameObject[] kakukktojasok = new GameObject[0];

	protected CommonClickHandler commonClickHandler;
	protected ObjectFadeHandler objectFadeHandler;

	public override void DoEnterLogic(bool needReset) {
		base.DoEnterLogic(needReset);
		SetActive(true, false);
		if(objectFadeHandler)
			objectFadeHandler.UpdateFadeObjects(false);
		
		SetCollider(true);
	}

	/// <summary>
	/// The fade handler is refreshed after each item change, so the array overload refreshes it
	/// once per item.
	/// </summary>
	public virtual void SetActive(GameObject kakukktojasokItem, bool _active, bool fade) {
		kakukktojasokItem.SetActive(_active);

		if(objectFadeHandler)
			objectFadeHandler.UpdateFadeObjects(fade);
	}
	
	public virtual void SetActive(bool _active, bool fade) {
		foreach(GameObject kakukktojasokItem in kakukktojasok)
			SetActive(kakukktojasokItem, _active, fade);
	}

	public virtual void SetActive(bool _active) {
		SetActive(_active, true);
	}

	/// <summary>
	/// Items without a Collider are skipped.
	/// </summary>
	public virtual void SetCollider(GameObject kakukktojasokItem, bool _active) {
		if(kakukktojasokItem.GetComponent< Collider >())
			kakukktojasokItem.GetComponent< Collider >().enabled = _active;
	}
	
	public virtual void SetCollider(bool _active) {
		foreach(GameObject kakukktojasokItem in kakukktojasok)
			SetCollider(kakukktojasokItem, _active);
	}

	public override void DoExitLogic(bool needReset) {
		base.DoExitLogic(needReset);
		SetActive(false, false);
		if(objectFadeHandler)
			objectFadeHandler.UpdateFadeObjects(false);
	}

	public override void DoContinueLogic() {
		base.DoContinueLogic();
		SetCollider(true);
	}

	public override void DoGetCurrentQuestion() {
		base.DoGetCurrentQuestion();
	}

	public override void DoStartCurrentQuestion() {
		base.DoStartCurrentQuestion();
	}

	public override void Awake() {
		base.Awake();
		commonClickHandler = new CommonClickHandler(10, 0.025f);
		objectFadeHandler = FindObjectOfType(typeof(ObjectFadeHandler)) as ObjectFadeHandler;
	}

	public override void Start() {
		base.Start();
	}

	public override void Click(GameObject clickedObject) {
		if(IsGameObjectInArray(clickedObject, this.kakukktojasok)) {
			DoRight();
			// Colliders on all items are turned off, so no further click registers until
			// DoContinueLogic turns them back on.
			SetCollider(false);
			SetActive(clickedObject, false, true);
		}
	}
	
	public override bool IsGameObjectInArray(GameObject go, GameObject[] array) {
		foreach(GameObject item in array) {
			if(item == go) {
				return true;
			}
		}
		return false;
	}

	public override void Update() {
		base.Update();
		if(isActive) {
			commonClickHandler.Update();
			if(commonClickHandler.leftButton.click) {
				kCameraControl camera = k.cameraManager.GetCurrentCamera();
				RaycastHit[] hits = null;

				// RaycastAll returns hits in no set order, so the loop below picks the smallest
				// distance. The camera's culling mask limits which layers can be hit.
				hits = Physics.RaycastAll(camera.GetComponent< Camera >().ScreenPointToRay(Input.mousePosition), Mathf.Infinity, camera.GetComponent< Camera >().cullingMask);
				float last = float.PositiveInfinity;
				int index = -1;
				for(int i = 0;i < hits.Length;i++) {
					RaycastHit tempHit = hits[i];
					if(tempHit.collider && tempHit.distance < last)  {
						last = tempHit.distance;
						index = i;
					}
				}

				// With no hits, index stays -1 and nothing is clicked.
				if(index > -1) {
					Click(hits[index].collider.gameObject);
				}
			}
			// Click state is cleared every active frame so that a click is not handled twice.
			commonClickHandler.Reset();
		}
	}

	public override void ResetLogic() {
		base.ResetLogic();
	}

	public override void ResetData() {
		base.ResetData();
	}

	public override void ResetWindows() {
		base.ResetWindows();
	}
}
