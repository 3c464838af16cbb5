/*
 * On start, stops and replays the movie texture on this renderer's material from the beginning,
 * applying the loop flag first; the material's main texture must be a MovieTexture.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayMovie : MonoBehaviour
{
	public bool loop;
	public Material fallbackMaterial;

	public virtual void Start()
	{
		Play();
	}

	public virtual void Play()
	{
		((MovieTexture)GetComponent<Renderer>().material.mainTexture).Stop();
		((MovieTexture)GetComponent<Renderer>().material.mainTexture).loop = loop;
		((MovieTexture)GetComponent<Renderer>().material.mainTexture).Play();
	}
}
