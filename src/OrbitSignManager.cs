/*
 * Scales a set of sign renderers with camera distance, so they grow as an orbiting camera zooms
 * out. Start wraps each renderer in a pivot object placed at its bounds centre and records, for
 * each pivot, the distance to its nearest neighbouring pivot. Update reads the current camera's
 * distance to its target and maps it onto a scale between the two configured extremes. It then
 * caps each pivot's scale by that pivot's neighbour distance, so signs that sit close together
 * stay smaller.
 */
using UnityEngine;

[System.Serializable]
public class OrbitSignManager : MonoBehaviour {
	
	public float scaleAtMinimumDistance = 2f;
	public float scaleAtMaximumDistance = 25f;
	public float currentMaximumScale = 1f;
	public float scaleUnit = 28f;
	public bool useMinimumDistances = true;
	
	public string parentNamePostfix = "";
	
	public Renderer[] signs = new Renderer[0];
	
	private float zoomPositionMinimum;
	private float zoomPositionMaximum;
	private Transform[] signParents = new Transform[0];
	private float[] minimumDistances = new float[0];
	
	//---------------------
	// INIT
	//---------------------
	public virtual void  Start (){
		bool isPivot = false;
		// With no signs assigned, every child renderer is collected. Pivots are built only if at
		// least one of those renderers sits directly under this transform; otherwise the children
		// stay as they are and no pivot scaling happens.
		if (signs.Length == 0){
			isPivot = true;
			Component[] signObjectRenderer = gameObject.GetComponentsInChildren(typeof(Renderer));
			for (int i = 0; i < signObjectRenderer.Length; i++){
				signs = (Renderer[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Renderer), signs, new Renderer[] {(Renderer)signObjectRenderer[i]});
				
				if (signObjectRenderer[i].transform.parent == transform){
					isPivot = false;
				}
			}
		}
		if (!isPivot){
			for (int i = 0; i < signs.Length; i++){
				var signPivotName = "pivot_" + signs[i].name + parentNamePostfix;
				var signPivot = GameObject.Find(signPivotName);
				if (!signPivot)
					signPivot = new GameObject(signPivotName);
				else
					signs[i].transform.parent = transform;
				signPivot.transform.parent = transform;
				// Placing the pivot at the bounds centre before reparenting means later scaling
				// grows the sign about its visual centre rather than about its own origin.
				signPivot.transform.position = signs[i].bounds.center;
				signPivot.transform.rotation = signs[i].transform.rotation;
				signs[i].transform.parent = signPivot.transform;
				signParents = (Transform[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Transform), signParents, new Transform[] {signPivot.transform});
			}
		}
		
		minimumDistances = new float[0];
		for (var i = 0; i < signParents.Length; i++) {
			// Stays Infinity when there is only one pivot, so that pivot is limited by
			// currentMaximumScale alone.
			var minimumDistance = Mathf.Infinity;
			for (var j = 0; j < signParents.Length; j++) {
				if (i != j)
					minimumDistance = Mathf.Min(minimumDistance, Vector3.Distance(signParents[i].position, signParents[j].position));
			}
			minimumDistances = (float[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(float), minimumDistances, new float[] {minimumDistance});
		}
	}
	
	//---------------------
	// UPDATE
	//---------------------
	public virtual void  Update (){
		var camera = k.cameraManager.GetCurrentCamera();
		if (camera && camera.target) {
			var cameraOrbit = (kCameraOrbit)camera.GetComponent(typeof(kCameraOrbit));
			if (cameraOrbit)
				if (zoomPositionMinimum == 0 || zoomPositionMaximum == 0 && cameraOrbit) {
					zoomPositionMaximum = cameraOrbit.zoomPositionMaximum;
					zoomPositionMinimum = cameraOrbit.zoomPositionMinimum;
				}
			var cameraZoomPosition = Vector3.Distance(camera.transform.position, camera.target.position);
			// Example: with limits 1 and 11 and the camera 6 units from its target, zoom is 0.5,
			// and Lerp, which clamps to 0..1, gives 13.5 with the default extremes.
			var zoom = (cameraZoomPosition - zoomPositionMinimum) / (zoomPositionMaximum - zoomPositionMinimum);
			currentMaximumScale = Mathf.Lerp(scaleAtMinimumDistance, scaleAtMaximumDistance, zoom);
			
			for (var i = 0; i < signParents.Length; i++) {
				// Example: a nearest neighbour 0.05 away with scaleUnit 28 caps that pivot's scale
				// at 1.4.
				signParents[i].localScale = Vector3.one * Mathf.Min(currentMaximumScale, scaleUnit * (useMinimumDistances ? minimumDistances[i] : 1));
			}
		}
	}
}
