/*
 * Blends the colors of the renderer's material slots each frame, from the colors read at Start
 * toward per-slot target colors. The blend factor comes either from the state field or from a
 * dummy transform's local position mapped into dummyLimits. Refresh reloads the material list from
 * the shared materials. It then pushes toggleAll and globalColor into every slot's flag and target
 * color, but only when those fields changed since the previous call.
 */
using UnityEngine;

public class Dummymator : MonoBehaviour{
	
	public Material[] materials;
	
	public bool[] isUsed=new bool[50];
	public Color[] targetColors=new Color[50];
	
	public float state;
	
	public bool useDummy=false;
	public Transform dummyObject;
	public DummyAxis dummyUsedAxis=DummyAxis.y;
	public Vector2 dummyLimits= new Vector2(0,1);
	
	public bool toggleAll=false;
	private bool tempToggleAll=false;
	public Color globalColor;
	private Color tempGlobalColor;
	public int axisIndex;
	public int modeIndex;
	
	private Color[] tempColors = new Color[50];
	
	void Start(){
		for(var i = 0;i<materials.Length;i++){
			// The start colors are read from renderer.materials, the per-instance materials that
			// Update later writes to.
			tempColors[i]=this.renderer.materials[i].color;
		}
	}
	
	void Update () {

		for(var i = 0;i<materials.Length;i++){
			if(isUsed[i]){
				float funkyVar = 0;
				if(useDummy){
					if(dummyUsedAxis == DummyAxis.x){
						// The position is clamped into dummyLimits and scaled to 0..1. With limits
						// (2,6) and x = 5, the factor is |5-2| / |2-6| = 0.75.
						funkyVar = Mathf.Abs(Mathf.Clamp(dummyObject.localPosition.x,dummyLimits.x,dummyLimits.y)-dummyLimits.x)/Mathf.Abs(dummyLimits.x-dummyLimits.y);
					}else if (dummyUsedAxis == DummyAxis.y){
						funkyVar = Mathf.Abs(Mathf.Clamp(dummyObject.localPosition.y,dummyLimits.x,dummyLimits.y)-dummyLimits.x)/Mathf.Abs(dummyLimits.x-dummyLimits.y);
					}else if (dummyUsedAxis == DummyAxis.z){
						funkyVar = Mathf.Abs(Mathf.Clamp(dummyObject.localPosition.z,dummyLimits.x,dummyLimits.y)-dummyLimits.x)/Mathf.Abs(dummyLimits.x-dummyLimits.y);
					}
					this.renderer.materials[i].color = Color.Lerp(tempColors[i],targetColors[i],funkyVar);
				}else{
					this.renderer.materials[i].color = Color.Lerp(tempColors[i],targetColors[i],state);
				}
			}
		}
	}

    public void Refresh()
    {
        materials = this.renderer.sharedMaterials;
		// Comparing with the last applied value means toggleAll overwrites the per-slot isUsed
		// choices only when toggleAll itself changes. Individual edits made after that survive
		// later Refresh calls.
		if(tempToggleAll != toggleAll){
			tempToggleAll = toggleAll;
			for(var i = 0;i<isUsed.Length;i++){
				isUsed[i]=toggleAll;
			}
		}
		if(tempGlobalColor != globalColor){
			tempGlobalColor = globalColor;
			for(var i = 0;i<targetColors.Length;i++){
				targetColors[i]=globalColor;
			}
		}
    }
}
