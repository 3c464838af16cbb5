/*
 * Holds the settings for building a variant of the AnimateAnimation that RequireComponent keeps on
 * the same object; it has fields only and no behaviour of its own.
 */
using System;
using UnityEngine;

/// <summary>
/// Animate animation variant manager.
/// </summary>
[RequireComponent(typeof(AnimateAnimation))]
[ExecuteInEditMode()]
[Serializable]
public class AnimateAnimationVariantManager : MonoBehaviour {

	//Variables
	public AnimationAssembler assembler;
	public GameObject variantParent;
	public AnimateAnimation variant;
	public string postfix = "_variant";
	
	public float offset;
	public float stretchCurveLength;
	public float length;
	public int animationIndex;
	
	public bool updateVariant;
	
	[HideInInspector]
	public AnimateAnimation animateAnimation;
}
