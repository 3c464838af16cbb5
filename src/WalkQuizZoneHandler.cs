/*
 * Hidden trigger volume that calls EnterZone on the walking quiz when something enters it, but
 * only while triggering is on and a logic is set.
 */
using UnityEngine;

[System.Serializable]
public class WalkQuizZoneHandler : MonoBehaviour
{
	public bool triggering;

	private Logic logic;

	public virtual void SetLogic (Logic _logic)
	{
		logic = _logic;
	}

	public virtual void Awake ()
	{
		if(gameObject.GetComponent<Collider>())
			gameObject.GetComponent<Collider>().isTrigger = true;
		if(GetComponent<Renderer>())
			GetComponent<Renderer>().enabled = false;
		// Layer 2 (Ignore Raycast) keeps the zone from blocking icon click rays.
		gameObject.layer = 2;
	}

	public virtual void OnTriggerEnter ()
	{
		if(triggering && logic)
			(logic as LogicQuizWalk).EnterZone(this);
	}

	public virtual void SetVisible (bool _visible)
	{
		if(gameObject && gameObject.GetComponent<Renderer>())
			gameObject.GetComponent<Renderer>().enabled = _visible;
	}

	public virtual void SetTriggering (bool _triggering)
	{
		triggering = _triggering;
	}
}
