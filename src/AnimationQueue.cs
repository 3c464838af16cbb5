/*
 * Plays an ordered list of clips through the Animation component on the same object, queuing each
 * clip as many times as its multiplier says. Awake clears the component's default clip and, if it
 * plays automatically, runs ResetAnimation, which calls Stop and then Play. The private nowPlaying
 * flag stops Play from queuing the list again until Stop clears it.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class AnimationQueueClass
{
	public AnimationQueueClass()
	{
		multiplier = 1;
	}

	public AnimationClip animationClip;
	public int multiplier;
	public bool moveElementUp;
	public bool moveElementDown;
}

[Serializable]
[AddComponentMenu("Accessories/Misc/AnimationQueue")]
[ExecuteInEditMode]
public class AnimationQueue : MonoBehaviour
{
	public AnimationQueue()
	{
		animationQueue = new AnimationQueueClass[0];
	}

	public virtual void Awake()
	{
		if (GetComponent<Animation>())
		{
			GetComponent<Animation>().clip = null;
			if (GetComponent<Animation>().playAutomatically)
			{
				ResetAnimation();
			}
		}
	}

	public virtual void Play()
	{
		if (GetComponent<Animation>() && !nowPlaying)
		{
			nowPlaying = true;
			GetComponent<Animation>().Stop();
			for (int i = 0; i < animationQueue.Length; i++)
			{
				// A multiplier of 3 queues the clip three times in a row, while zero or less skips
				// the clip.
				for (int j = 0; j < animationQueue[i].multiplier; j++)
				{
					GetComponent<Animation>().PlayQueued(animationQueue[i].animationClip.name);
				}
			}
		}
	}

	public virtual void Stop()
	{
		if (GetComponent<Animation>())
		{
			nowPlaying = false;
			GetComponent<Animation>().Stop();
		}
	}

	public virtual void ResetAnimation()
	{
		Stop();
		Play();
	}

	public virtual void Main()
	{
	}

	public bool debugPlay;
	public bool debugStop;
	public bool debugReset;
	public AnimationQueueClass[] animationQueue;
	private bool nowPlaying;
}
