/*
 * Groups three single-button click detectors for the "Fire1", "Fire2" and "Fire3" input buttons
 * and gives them one movement distance and one minimum press delay. Callers run Update once per
 * frame to poll all three buttons, then Reset to clear their click flags.
 */
using System;

[Serializable]
public class CommonClickHandler
{
	public float distance;

	public float delay;

	public SingleClickHandler leftButton;

	public SingleClickHandler rightButton;

	public SingleClickHandler middleButton;

	private bool alk;

	public CommonClickHandler()
	{
		// alk is false in every new instance, so the defaults are always applied here.
		if (!alk)
		{
			distance = 10f;
			delay = 0.025f;
			leftButton = new SingleClickHandler();
			rightButton = new SingleClickHandler();
			middleButton = new SingleClickHandler();
			alk = true;
		}
		Setup();
	}

	public CommonClickHandler(float _distance, float _delay)
	{
		if (!alk)
		{
			distance = 10f;
			delay = 0.025f;
			leftButton = new SingleClickHandler();
			rightButton = new SingleClickHandler();
			middleButton = new SingleClickHandler();
			alk = true;
		}
		// The arguments override the defaults just set, before Setup copies them to each button.
		distance = _distance;
		delay = _delay;
		Setup();
	}

	public virtual void Setup()
	{
		leftButton.SetDistance(distance);
		leftButton.SetDelay(delay);
		leftButton.SetButtonName("Fire1");
		rightButton.SetDistance(distance);
		rightButton.SetDelay(delay);
		rightButton.SetButtonName("Fire2");
		middleButton.SetDistance(distance);
		middleButton.SetDelay(delay);
		middleButton.SetButtonName("Fire3");
	}

	public virtual bool IsCursorInMovement()
	{
		// When several buttons are held, left wins over right and right over middle; with none
		// held this returns false.
		if (leftButton.buttonDown)
		{
			return leftButton.IsCursorInMovement();
		}
		if (rightButton.buttonDown)
		{
			return rightButton.IsCursorInMovement();
		}
		return middleButton.buttonDown && middleButton.IsCursorInMovement();
	}

	public virtual void PreventClickEvent()
	{
		leftButton.PreventClickEvent();
		rightButton.PreventClickEvent();
		middleButton.PreventClickEvent();
	}

	public virtual void Update()
	{
		leftButton.UpdateClickHandler();
		rightButton.UpdateClickHandler();
		middleButton.UpdateClickHandler();
	}

	public virtual void Reset()
	{
		leftButton.ResetClickHandler();
		rightButton.ResetClickHandler();
		middleButton.ResetClickHandler();
	}

	public virtual void SetFreeExclude(FreeExclude[] _exclude)
	{
		leftButton.SetFreeExclude(_exclude);
		rightButton.SetFreeExclude(_exclude);
		middleButton.SetFreeExclude(_exclude);
	}
}
