/*
 * Tracks one input button frame by frame and decides whether a press and release counts as a click
 * or a drag. UpdateClickHandler must run once per frame. It records the button state in a
 * five-frame history and starts a press only when the input manager reports mouse and touch free
 * of the exclude list. On release it judges the press by how long it lasted and how far the cursor
 * travelled. ResetClickHandler clears the click flag after the frame's consumers have read it.
 */
using System;
using UnityEngine;

[Serializable]
public class SingleClickHandler
{
	public bool instantClick;

	public bool buttonDown;

	public bool click;

	public bool drag;

	[HideInInspector]
	public float distance;

	[HideInInspector]
	public float delay;

	[HideInInspector]
	public bool clickInbound;

	[HideInInspector]
	public bool clickRelease;

	[HideInInspector]
	public float currentDistance;

	public ClickHandlerButtonState buttonState;

	private bool realtiveMaximumDistance;

	private string buttonName;

	private float clickTime;

	private bool lastButtonDown;

	private Vector2 lastMousePosition;

	private FreeExclude[] exclude;

	/// <summary>
	/// The oldest state is at index 0 and the newest at the last index.
	/// </summary>
	private bool[] buttonDownHistory;

	private bool receiveClick;

	private bool isClick;

	public SingleClickHandler()
	{
		buttonState = ClickHandlerButtonState.None;
		distance = 10f;
		delay = 0.025f;
		realtiveMaximumDistance = true;
		buttonName = string.Empty;
		lastMousePosition = Vector2.zero;
		exclude = new FreeExclude[0];
		buttonDownHistory = new bool[5];
	}

	public virtual void SetButtonName(string _buttonName)
	{
		buttonName = _buttonName;
	}

	public virtual string GetButtonName()
	{
		return buttonName;
	}

	public virtual void SetDistance(float _distance)
	{
		distance = _distance;
	}

	public virtual float GetDistance()
	{
		return distance;
	}

	public virtual void SetDelay(float _delay)
	{
		delay = _delay;
	}

	public virtual float GetDelay()
	{
		return delay;
	}

	public virtual void ResetClickHandler()
	{
		click = false;
	}

	public virtual void SetFreeExclude(FreeExclude[] _exclude)
	{
		exclude = _exclude;
	}

	public virtual void PreventClickEvent()
	{
		clickInbound = false;
	}

	public virtual bool IsCursorInMovement()
	{
		if (realtiveMaximumDistance)
		{
			// The limit scales with screen height and replaces any value that was set: a
			// 1080-pixel screen gives 18 pixels.
			distance = ((float)Screen.height + 0f) / 60f;
		}
		return !(currentDistance < distance);
	}

	public virtual bool[] UpdateButtonDownHistory(bool newBoolean)
	{
		int frameIndex = default(int);
		for (frameIndex = 0; frameIndex < buttonDownHistory.Length - 1; frameIndex++)
		{
			buttonDownHistory[frameIndex] = buttonDownHistory[frameIndex + 1];
		}
		buttonDownHistory[buttonDownHistory.Length - 1] = newBoolean;
		return buttonDownHistory;
	}

	/// <summary>
	/// True only when the newest frame is up, the one before it is down and no earlier frame was
	/// down: [F,F,F,T,F] qualifies, [F,F,T,T,F] does not. A hit clears the history so it fires
	/// once.
	/// </summary>
	public virtual bool GotInstantClick()
	{
		int pressedCount = 0;
		for (int frameIndex = 0; frameIndex < buttonDownHistory.Length; frameIndex++)
		{
			if (!buttonDownHistory[frameIndex])
			{
				if (pressedCount == 1 && buttonDownHistory[frameIndex - 1] && frameIndex == buttonDownHistory.Length - 1)
				{
					ResetButtonDownHistory();
					return true;
				}
			}
			else
			{
				pressedCount++;
			}
		}
		return false;
	}

	public virtual void ResetButtonDownHistory()
	{
		buttonDownHistory = new bool[buttonDownHistory.Length];
	}

	public virtual void UpdateClickHandler()
	{
		if (!(buttonName != string.Empty))
		{
			return;
		}
		buttonDown = Input.GetButton(buttonName);
		buttonDownHistory = UpdateButtonDownHistory(buttonDown);
		instantClick = GotInstantClick();
		if (buttonDown != lastButtonDown)
		{
			// Mouse and touch freedom are checked only when the button changes state.
			this.receiveClick = (k.input.IsMouseFree(exclude) && k.input.IsTouchFree(exclude));
			if (buttonDown && receiveClick)
			{
				clickInbound = true;
				lastMousePosition = (Vector2)Input.mousePosition;
				clickRelease = false;
				clickTime = Time.time;
				currentDistance = 0f;
				drag = true;
				buttonState = ClickHandlerButtonState.Drag;
			}
			else
			{
				clickRelease = true;
			}
			lastButtonDown = buttonDown;
		}
		if (clickRelease || instantClick)
		{
			isClick = instantClick;
			// A release counts as a click when the press lasted longer than delay and less than
			// one second, started in a free area, and moved less than the limit; on a 1080-pixel
			// screen, a press held 0.3 s that moved 5 pixels is a click.
			if (!(Time.time - clickTime >= 1f) && clickInbound && !IsCursorInMovement() && !(Time.time - clickTime <= delay))
			{
				isClick = true;
			}
			clickRelease = false;
			clickInbound = false;
			drag = false;
			if (isClick)
			{
				click = true;
				buttonState = ClickHandlerButtonState.Click;
			}
			else
			{
				click = false;
				buttonState = ClickHandlerButtonState.None;
			}
		}
		if (buttonDown)
		{
			// Movement adds up along the whole path, so moving away and back still counts.
			currentDistance += Vector2.Distance((Vector2)Input.mousePosition, lastMousePosition);
			lastMousePosition = (Vector2)Input.mousePosition;
		}
	}
}
