/*
 * Groups one Animation component with default, right, wrong, perfect and verybad clips, set in the
 * inspector.
 */
using UnityEngine;

using System;

[Serializable]
public class Animations {
	public Animation animatingObject;
	public AnimationClip defaultClip;
	public AnimationClip rightClip;
	public AnimationClip wrongClip;
	public AnimationClip perfectClip;
	public AnimationClip verybadClip;
}
