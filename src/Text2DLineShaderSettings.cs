/*
 * An inspector toggle that, once ticked, puts one shader on every material of each listed line's
 * renderer. It skips lines that have no renderer, then clears itself so it runs only once.
 */
using UnityEngine;
	
[System.Serializable]
public class Text2DLineShaderSettings : MonoBehaviour {
	public bool setShader = false;
	public Shader shader;
	public kLine[] lines = new kLine[0];
	
	public virtual void SetShader() {
		int i;
		int j;
		for(i = 0; i < lines.Length; i++) {
			if(lines[i].GetComponent<Renderer>()) {
				for(j = 0; j < lines[i].GetComponent<Renderer>().materials.Length; j++) {
					lines[i].GetComponent<Renderer>().materials[j].shader = shader;
				}
			}
		}
	}
	
	public virtual void Update() {
		if(setShader) {
			SetShader();
			setShader = false;
		}
		
	}
}
