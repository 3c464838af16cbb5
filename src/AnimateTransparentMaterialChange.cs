/*
 * In play mode, whenever alpha changes, gives each listed renderer the opaque material set at
 * exactly 1 and the transparent set otherwise. It then writes alpha into the colour of each of
 * that renderer's materials. Awake records the starting alpha, so no swap happens until alpha
 * first changes.
 */
using System;
using UnityEngine;

/// <summary>
/// Animate transparent material change struct.
/// </summary>
[Serializable]
public class AnimateTransparentMaterialChangeStruct {
	public Renderer[] renderers = new Renderer[0];
	public Material[] opaqueMaterials = new Material[0];
	public Material[] transparentMaterials = new Material[0];
}

/// <summary>
/// Animate transparent material change.
/// </summary>
[Serializable]
[ExecuteInEditMode()]
public class AnimateTransparentMaterialChange : MonoBehaviour {

	//Variables
	[Range(0,1)]
	public float alpha = 1.0f;
	/// <summary>
	/// The renderers in each group share the group's two material arrays.
	/// </summary>
	public AnimateTransparentMaterialChangeStruct[] animatedRenderers = new AnimateTransparentMaterialChangeStruct[0];
	
	private int i;
	private int j;
	private int m;
	private float lastAlpha = 1;

	public virtual void Awake () {
		lastAlpha = alpha;
	}

	public virtual void Update () {
		if(Application.isPlaying && lastAlpha != alpha) {
			lastAlpha = alpha;
			for(i=0; i<animatedRenderers.Length; i++) {
				for(j=0; j<animatedRenderers[i].renderers.Length; j++) {
					if(animatedRenderers[i].renderers[j] != null) {
						// The comparison is exact: 0.999 still selects the transparent set.
						if(alpha == 1) {
							animatedRenderers[i].renderers[j].materials = animatedRenderers[i].opaqueMaterials;
						} else {
							animatedRenderers[i].renderers[j].materials = animatedRenderers[i].transparentMaterials;
						}
						// The renderer's materials property hands back the renderer's own material
						// instances, so the alpha change does not alter the shared material
						// assets.
						for(m=0; m<animatedRenderers[i].renderers[j].materials.Length; m++) {
							Color color = animatedRenderers[i].renderers[j].materials[m].color;
							color.a = alpha;
							animatedRenderers[i].renderers[j].materials[m].color = color;
						}
					}
				}
			}
		}
	}

}
