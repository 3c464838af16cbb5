/*
 * Each frame copies the red, green, blue and alpha fields into the colors of the assigned Image
 * and Text, skipping any that is unassigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimateOwnColor : MonoBehaviour {

	#region Public Vars
	public float red;
	public float green;
	public float blue;
	public float alpha;
	public Image image;
	public Text text;
	#endregion

	void Update () {
		// background image color animation
		if(image != null){
			image.color = new Color(red,green,blue,alpha);
		}
		if (text != null) {
			text.color = new Color (red, green, blue, alpha);
		}
	}
}
