/*
 * Holds the weights placed on one scale position and, on a support plane, keeps them from
 * overlapping. AddWeight takes a weight out of every position of logic and parents it here, up to
 * five weights. RemoveWeight and Reset drop entries. Each Update pushes apart free weights, those
 * without a desired position, that lie closer than logic.weightSize horizontally.
 */
using Boo.Lang.Runtime;
using UnityEngine;

[System.Serializable]
public class ScalePositionHandler : MonoBehaviour
{
	public Transform supportPlaneTransform;
	public Collider supportPlane;
	public Collider clickPlane;
	public ScaleWeightHandler[] placedWeights= new ScaleWeightHandler[0];
	public LogicScale logic;
	public float supportPlaneRadius=1;
	public virtual void Update()
	{
		int i = 0;
		int j = 0;
		var freeWeights = new ScaleWeightHandler[0];
		// A desiredPosition of zero means no target, so weights that are still moving are not
		// pushed.
		for (i = 0; i < placedWeights.Length; i++)
			if (placedWeights[i].desiredPosition == Vector3.zero)
				freeWeights = (ScaleWeightHandler[])RuntimeServices.AddArrays(typeof(ScaleWeightHandler), freeWeights, new ScaleWeightHandler[] {placedWeights[i]});
		if (supportPlane)
		{
			for (i = 0; i<freeWeights.Length; i++)
			{
				// Every ordered pair is visited, so each pair is pushed twice per frame, once from
				// each side.
				for (j=0; j<freeWeights.Length; j++)
				{
					if (i!=j)
					{
						var dir=freeWeights[i].transform.position - freeWeights[j].transform.position;
						dir.y=0;
						// Small random drift of up to 2 percent of weightSize on x and z, added to
						// both weights of the pair.
						var randomOffset=new Vector3(Random.Range(0, 1f), 0, Random.Range(0, 1f))*logic.weightSize*0.02f;
						if (dir.magnitude < logic.weightSize)
						{
							var distance = Vector3.Distance(freeWeights[i].transform.position, supportPlane.transform.position);
							// Only weights within supportPlaneRadius of the plane centre are
							// pushed, and the partner moves only if its new spot stays within that
							// radius.
							if (distance < supportPlaneRadius)
							{
								freeWeights[i].transform.position = freeWeights[i].transform.position + (dir * logic.weightPushSpeed + randomOffset);
								var newPosition = freeWeights[j].transform.position - dir*logic.weightPushSpeed + randomOffset;
								distance = Vector3.Distance(newPosition, supportPlane.transform.position);
								if (distance < supportPlaneRadius)
									freeWeights[j].transform.position = newPosition;
							}
						}
					}
				}
			}
		}
	}
	public virtual void OnDrawGizmos()
	{
		if (supportPlane)
		{
			Gizmos.DrawLine(transform.position, transform.position + Vector3.right * supportPlaneRadius);
			Gizmos.DrawLine(transform.position, transform.position - Vector3.right * supportPlaneRadius);
			Gizmos.DrawLine(transform.position, transform.position + Vector3.forward * supportPlaneRadius);
			Gizmos.DrawLine(transform.position, transform.position - Vector3.forward * supportPlaneRadius);
		}
	}
	public virtual void AddWeight(ScaleWeightHandler weight)
	{
		int i = 0;
		var weightAlreadyPlaced = false;
		if (logic)
		{
			for (i=0;i<logic.positions.Length;i++)
				logic.positions[i].RemoveWeight(weight);
		}
		for (i=0;i<placedWeights.Length;i++)
			if (placedWeights[i]==weight)
			{
				weightAlreadyPlaced = true;
				break;
			}
		if (!weightAlreadyPlaced)
		{
			// A position holds at most five weights; a sixth is sent back to its fixed position.
			if (placedWeights.Length<5)
			{
				placedWeights =(ScaleWeightHandler[])RuntimeServices.AddArrays(typeof(ScaleWeightHandler), placedWeights, new ScaleWeightHandler[] {weight});
				// Parent priority: supportPlaneTransform, then the support plane's own transform,
				// then the weight's start parent.
				if (supportPlaneTransform)
					weight.transform.parent = supportPlaneTransform;
				else if (supportPlane)
					weight.transform.parent = supportPlane.transform;
				else
					weight.transform.parent = weight.startParent;
			}
			else
				weight.ResetPosition();
		}
	}
	public virtual void RemoveWeight(ScaleWeightHandler weight)
	{
		int i = 0;
		var newPlacedWeights = new ScaleWeightHandler[0];
		// Rebuilds the array without any entry equal to weight; if the weight is absent, the
		// contents stay the same.
		for (i=0;i<placedWeights.Length;i++)
			if (placedWeights[i]!=weight)
				newPlacedWeights=(ScaleWeightHandler[])RuntimeServices.AddArrays(typeof(ScaleWeightHandler), newPlacedWeights, new ScaleWeightHandler[] {placedWeights[i]});
		placedWeights = newPlacedWeights;
	}
	public virtual void Reset()
	{
		placedWeights = new ScaleWeightHandler[0];
	}
	public virtual void SetLogic(LogicScale _logic)
	{
		logic = _logic;
	}
	public virtual bool IsOccupied()
	{
		// A support plane never reports occupied; other positions do once they hold a weight.
		if (supportPlane)
			return false;
		else
			return placedWeights.Length > 0;
	}
}
