/*
 * MonoBehaviour base component whose only member is an empty, overridable Main method.
 */
using System;
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Base Classes/Common")]
public class kCommon : MonoBehaviour {

	public virtual void Main() {}

}
