/*
 * Tracks the scene's kAnimationPlayer and acts as a progress event for a chosen set of its
 * animation indexes. Each Update marks the event active while the player is enabled and its
 * current animationIndex is listed in animationIndexes, and reports progress as the player's time
 * divided by its length. The play and pause callbacks end the event, subject to mode. eventStarted
 * is set by StartEventSpecific and cleared by RegisterEventEnd and ResetDelay. ConditionalEventEnd
 * only ends the event when update is on or eventStarted is set.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
[ExecuteInEditMode]
public class TemplateEventAnimationPlayer : ProgressEvent
{
	public bool update = true;

	public int[] animationIndexes = new int[0];

	public TemplateEventAnimationPlayerMode mode = TemplateEventAnimationPlayerMode.OnPlay;

	private kAnimationPlayer player;

	private bool eventStarted;

	[HideInInspector]
	public int animationIndex;

	public override void Awake()
	{
		base.Awake();
		// The player is looked up once here. If the scene has no kAnimationPlayer it stays null,
		// so Update never activates the event and both player callbacks do nothing.
		player = (kAnimationPlayer)UnityEngine.Object.FindObjectOfType(typeof(kAnimationPlayer));
		color = new Color(0.5882353f, 0.84313726f, 1f, 0.5f);
		if (update)
		{
			interrupted = false;
		}
	}

	public override void SetName()
	{
		int i;
		i = default(int);
		string indexText = string.Empty;
		i = 0;
		// Joins the indexes with " / "; for example {2, 5} gives "2 / 5".
		while (i < animationIndexes.Length)
		{
			indexText = RuntimeServices.op_Addition(indexText, RuntimeServices.op_Addition((object)animationIndexes[i], string.Empty));
			if (i < animationIndexes.Length - 1)
			{
				indexText = RuntimeServices.op_Addition(indexText, " / ");
			}
			i++;
		}
		gameObject.name = "[Animation Player] ";
		gameObject.name = RuntimeServices.op_Addition(gameObject.name, " ");
		gameObject.name = RuntimeServices.op_Addition(gameObject.name, id);
		details = string.Empty;
		details = RuntimeServices.op_Addition(details, RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("|", "  "), "( animationIndex == "), indexText), " )"));
		details = RuntimeServices.op_Addition(details, RuntimeServices.op_Addition(RuntimeServices.op_Addition("|", "  "), (object)mode));
	}

	public override void Start()
	{
		base.Start();
		UpdateDeprecated();
	}

	public override void UpdateDeprecated()
	{
		// Moves a legacy single index into the array, but only while the array is empty. It is
		// then set to -1 so the move is not repeated; for example animationIndex 3 with an empty
		// array gives {3}.
		if (animationIndex != -1 && animationIndexes.Length == 0)
		{
			animationIndexes = new int[0];
			animationIndexes = (int[])RuntimeServices.AddArrays(typeof(int), animationIndexes, new int[1] { animationIndex });
			animationIndex = -1;
		}
	}

	public override void Update()
	{
		base.Update();
		int i;
		i = default(int);
		bool playerMatches = player != null;
		if (playerMatches)
		{
			playerMatches = player.enabled;
		}
		if (playerMatches)
		{
			playerMatches = IsIntInArray(player.animationIndex, animationIndexes);
		}
		bool nowActive = playerMatches;
		// Linked timings are re-armed whenever activity flips, in either direction.
		// RegisterEventStart is only called on the switch to active.
		if (isActive != nowActive)
		{
			i = 0;
			while (i < linkedEventTimings.Length)
			{
				linkedEventTimings[i].startedAlready = false;
				i++;
			}
			if (nowActive)
			{
				RegisterEventStart();
			}
		}
		isActive = nowActive;
		if (isActive)
		{
			float length = player.GetLength();
			float time = player.GetTime();
			// For example, time 1.5 on a 3 s animation gives progress 0.5.
			progress = time / length;
		}
	}

	public override bool IsIntInArray(int _int, UnityScript.Lang.Array _array)
	{
		bool result = false;
		// A linear scan that stops at the first element equal to _int.
		for (int i = 0; i < _array.length; i++)
		{
			if (RuntimeServices.EqualityOperator(_array[i], _int))
			{
				result = true;
				break;
			}
		}
		return result;
	}

	public override void StartEventSpecific(object[] @params)
	{
		eventStarted = true;
	}

	public override void RegisterEventEnd()
	{
		base.RegisterEventEnd();
		eventStarted = false;
	}

	public override void ResetDelay()
	{
		base.ResetDelay();
		eventStarted = false;
	}

	public override void OnAnimationPlayerPause(object[] @params)
	{
		int i;
		i = default(int);
		startLinkedEvents = false;
		if (player != null)
		{
			i = 0;
			while (i < animationIndexes.Length)
			{
				if (animationIndexes[i] == player.animationIndex)
				{
					if (mode == TemplateEventAnimationPlayerMode.OnPause)
					{
						startLinkedEvents = true;
						ConditionalEventEnd();
						break;
					}
					if (mode == TemplateEventAnimationPlayerMode.OnEnd)
					{
						float length = player.GetLength();
						// In OnEnd mode a pause only counts as the end when the time is back at 0
						// or has reached the length.
						if (player.GetTime() == 0 || !(player.GetTime() < length))
						{
							startLinkedEvents = true;
							ConditionalEventEnd();
							break;
						}
					}
				}
				i++;
			}
		}
	}

	public override void OnAnimationPlayerPlay(object[] @params)
	{
		int i;
		i = default(int);
		startLinkedEvents = false;
		if (player != null && mode == TemplateEventAnimationPlayerMode.OnPlay)
		{
			i = 0;
			while (i < animationIndexes.Length)
			{
				if (animationIndexes[i] == player.animationIndex)
				{
					startLinkedEvents = true;
					ConditionalEventEnd();
					break;
				}
				i++;
			}
		}
	}

	public override void ConditionalEventEnd()
	{
		if (update || eventStarted)
		{
			RegisterEventEnd();
		}
	}

	public override void Main()
	{
	}
}
