/*
 * Holds one narration language: its name, its audio clip and the ordered phases that go with it,
 * built either from ready phase objects or from a plain array of phase start values.
 */
using System;
using System.Linq;
using UnityEngine;

//-Serializable-//
[System.Serializable]
public class NarrationLanguageData
{
	[HideInInspector] public string name;
	public NarrationPhaseData[] phaseData = new NarrationPhaseData[0];
	[HideInInspector] public AudioClip audioClip;
	public AudioSource audioSource;
	[HideInInspector] public AnimationClip dummyAnimationClip;

	public NarrationLanguageData(string _name, NarrationPhaseData[] _phaseData, AudioClip _audioClip)
	{
		name = _name;
		phaseData = _phaseData;
		audioClip = _audioClip;
	}

	public NarrationLanguageData(string _name, float[] _phaseArray, AudioClip _audioClip)
	{
		name = _name;
		phaseData = new NarrationPhaseData[0];
		// Each value becomes one phase whose from is that value, kept in array order; an empty
		// array gives no phases.
		for (var n = 0; n < _phaseArray.Length; ++n)
			phaseData = phaseData.Concat(new NarrationPhaseData[] { new NarrationPhaseData(_phaseArray[n]) }).ToArray();
		audioClip = _audioClip;
	}
}
