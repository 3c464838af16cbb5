/*
 * Each frame, sets one material slot's color to the color read at Start, multiplied channel by
 * channel by a color built from colorObject's local x, y, z and alphaObject's local z, times
 * multiplier.
 */
using UnityEngine;

public class SetColorFromTransform : MonoBehaviour {
	public float multiplier = 1;
	public Transform colorObject;
	public Transform alphaObject;
	public int matID=0;
	
	private Color thisColor;
	void  Start (){
		thisColor = this.renderer.materials[matID].color;
	}
	void  Update (){
		float x=0,y=0,z=0;
		if (colorObject){
			x = colorObject.localPosition.x;
			y = colorObject.localPosition.y;
			z = colorObject.localPosition.z;
		}
		
		float a=0;
		if (alphaObject){
			a = alphaObject.localPosition.z;
		}
		
		// An unassigned object leaves its channels at 0. For example, colorObject at (1, 0.5, 0)
		// with multiplier 2 doubles red, keeps green and zeroes blue.
		var effectColor = new Color(x,y,z,a);
		
		this.renderer.materials[matID].color = thisColor*(effectColor*multiplier);
	}
}
