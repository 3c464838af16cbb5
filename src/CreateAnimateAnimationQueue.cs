/*
 * Empty component with no behaviour; its Main method does nothing.
 */
using UnityEngine;

using System;

[Serializable]
public class CreateAnimateAnimationQueue : MonoBehaviour
{
	public virtual void Main()
	{
	}
}
