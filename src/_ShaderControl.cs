/*
 * Holds a shader LOD value and two ramp textures; its Awake and Update bodies are empty.
 */
using UnityEngine;

public class _ShaderControl : MonoBehaviour {
	public int maxShaderLOD = 200;
	
	public Texture2D specularRamp;
	public Texture2D fresnelRamp;
		
	private int ms;
	private int fps;
	private int step;

	void  Awake (){
	}
	
	void Update(){
	}

}
