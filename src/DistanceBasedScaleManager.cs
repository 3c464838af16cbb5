/*
 * Scales objects by how far an active camera is from its target. Start stores each object's
 * original scale. Each Update outside a flight lets every enabled camera that has a kCameraControl
 * target blend all objects toward their original scale plus an offset. The offset grows the scale
 * past farDistance, shrinks it below closeDistance and is zero between the two. When scaled ends a
 * frame false, objects snap back to their original scale.
 */
using UnityEngine;

[System.Serializable]
public class DistanceBasedScaleManager : MonoBehaviour {

		public Camera[] cameras = new Camera[0];
		
		public GameObject[] objects = new GameObject[0];
		
		public float closeDistance;
		
		public float farDistance = 100;
		
		public float strength = 0.1f;
		
		public float smoothness = 10f;
		
		protected Vector3[] origScale = new Vector3[100];

		protected bool scaled = false;
		
		
		public virtual void  Start (){
			
			for (int i = 0; i < objects.Length; i++)
				origScale[i] = objects[i].transform.localScale;
		}
		
		public virtual void  Update (){
			
			if (k.cameraManager.IsFlying() == false ) {
				
				scaled = false;
				
				for (int i = 0; i < cameras.Length; i++) {
					
					if (cameras[i].enabled) {
						
						scaled = true;
						
						Vector3 camPosition = cameras[i].transform.position;
						
						kCameraControl cameraControl = null;
						
						cameraControl = (kCameraControl) cameras[i].GetComponent("kCameraControl");
						
						if ((cameraControl) && (cameraControl.target)) {
							
							Transform target = cameraControl.target;
							
							float distance = Vector3.Distance(target.position, camPosition);
							
							for (int j = 0; j < objects.Length; j++) {
								
								Vector3 scaleOffset = new Vector3(0,0,0);
								
								if (distance > farDistance) {
									
									// Example: farDistance 100, strength 0.1, distance 120 and
									// original x 1 give an offset of 2, so the target x is 3.
									scaleOffset.x = Mathf.Abs(distance - farDistance) * strength * origScale[j].x;
									
									scaleOffset.y = Mathf.Abs(distance - farDistance) * strength * origScale[j].y;
									
									scaleOffset.z = Mathf.Abs(distance - farDistance) * strength * origScale[j].z;
									
								}
								
								if (distance < closeDistance) {
									
									// Example: closeDistance 10, distance 4, strength 0.1 and
									// original x 1 give -0.6, so the target x is 0.4.
									scaleOffset.x = -1 * Mathf.Abs(distance - closeDistance) * strength * origScale[j].x;
									
									scaleOffset.y = -1 * Mathf.Abs(distance - closeDistance) * strength * origScale[j].y;
									
									scaleOffset.z = -1 * Mathf.Abs(distance - closeDistance) * strength * origScale[j].z;
									
								}
								
								objects[j].transform.localScale = Vector3.Lerp(objects[j].transform.localScale, (origScale[j] + scaleOffset), Time.time / Mathf.Max(smoothness, 0.001f));
								
							}
							
						}
						
					}
					
				}
				
			}
			
			if (scaled == false) {
				
				for (int i = 0; i < objects.Length; i++)
					
					objects[i].transform.localScale = origScale[i];
				
			}
			
		}
		
	}
