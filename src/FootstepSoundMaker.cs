/*
 * An empty component with no fields or methods.
 */
using System;
using UnityEngine;
[Serializable]
public class FootstepSoundMaker : MonoBehaviour {

}
