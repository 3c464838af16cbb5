/*
 * Links a sub wall to the main wall by adding camera data to the scene's CameraMovementManager.
 * Start does this once, only when both walls are assigned, and then has the wall refresh its
 * closest category image. AddFieldMatchData pairs each of two transforms with one camera. It
 * appends one camera entry per pair and one match entry that covers both transforms to the
 * manager's shared arrays.
 */
using UnityEngine;

[System.Serializable]
public class Menu3DCameraTransformField : MonoBehaviour {
	public Transform pivot;
	public Transform reference;
	public Transform original;
	public Menu3DCategory category;
	public RenderPlayerMenuSyntheticCategoryData syntheticCategory;
	public Menu3DWall wall;
	
	public Menu3DWall mainWall;
	public void Start() {
		if(wall && mainWall) {
			AddFieldMatchData(wall, mainWall);
			wall.UpdateClosestCategoryImage();
		}
	}
	public void Update() {
	}
	public void SetWall(Menu3DWall wall) {
		this.wall = wall;
	}
	public void AddFieldMatchData(Menu3DWall subWall, Menu3DWall mainWall) {
		Transform[] twoTransforms = new Transform[] { reference, original };
		// Index 0 pairs reference with the wall's camera and index 1 pairs original with the main
		// wall's camera, so the two arrays must stay in this order.
		kCameraControl[] twoCameras = new Menu3DCamera[] { wall.menu3DCamera, mainWall.menu3DCamera };
		
		int i;
		
		// A CameraMovementManager must exist in the scene, because FindObjectOfType returns null
		// when none is found.
		CameraMovementManager cameraMovementManager = (CameraMovementManager) Object.FindObjectOfType(typeof(CameraMovementManager));
		CameraMovementManagerFieldMatchStruct newCameraMovementManagerFieldMatchData = new CameraMovementManagerFieldMatchStruct();
		for(i = 0; i < twoTransforms.Length && i < twoCameras.Length; i++) {
			newCameraMovementManagerFieldMatchData.matchingFieldTransforms = (Transform[]) ArrayUtility.AddInArray(newCameraMovementManagerFieldMatchData.matchingFieldTransforms, twoTransforms[i]);
			
			CameraMovementManagerFieldCameraStruct newCameraMovementManagerFieldCameraData = new CameraMovementManagerFieldCameraStruct();
			newCameraMovementManagerFieldCameraData.fieldTransform = twoTransforms[i];
			newCameraMovementManagerFieldCameraData.cameras = new kCameraControl[1];
			newCameraMovementManagerFieldCameraData.cameras[0] = twoCameras[i];
			
			// Each transform gets its own camera entry that holds exactly one camera.
			cameraMovementManager.fieldCameraData = (CameraMovementManagerFieldCameraStruct[]) ArrayUtility.AddInArray(cameraMovementManager.fieldCameraData, newCameraMovementManagerFieldCameraData);
		}
		
		// Added once after the loop, so both transforms share a single match entry.
		cameraMovementManager.fieldMatchData = (CameraMovementManagerFieldMatchStruct[]) ArrayUtility.AddInArray(cameraMovementManager.fieldMatchData, newCameraMovementManagerFieldMatchData);
		
	}
}
