/*
 * An empty serializable MonoBehaviour with no fields or methods, so it adds no behaviour.
 */
using UnityEngine;

[System.Serializable]
public class ParticleAndSoundAnimatorConverter : MonoBehaviour
{
}
