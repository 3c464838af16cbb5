/*
 * Moves one scale weight. It fades its colour on selection, follows a single target or a path of
 * targets, and steers away from logic.evadeColliders. While selected it records a trail of
 * positions, which it can retrace back to fixPosition. Update does nothing until logic is set. A
 * desiredPosition of Vector3.zero means no target; Move sets targets, and ResetDesiredPosition or
 * ResetPosition clears them.
 */
using UnityEngine;

[System.Serializable]
public class ScaleWeightHandler : MonoBehaviour
{
	public bool selected;
	public LogicScaleWeightType weightType= LogicScaleWeightType.Normal;
	public float colorLerpSpeed = 1;
	public float moveSpeed = 1;
	public Color originalColor;
	public Color currentColor;
	public Color desiredColor;
	public bool colorLerp;
	public float colorLerpProgress;
	public Vector3 startPosition;
	/// <summary>
	/// Return point: set to the start in Awake and Reset, and to the current position each time the
	/// weight is selected.
	/// </summary>
	public Vector3 fixPosition;
	public Vector3 desiredPosition;
	public Vector3[] desiredPositions;
	public Transform startParent;
	public LogicScale logic;
	/// <summary>
	/// While true, Update walks moveHistory backwards from moveHistoryIndex down to -1, then snaps
	/// to fixPosition and clears the trail.
	/// </summary>
	public bool resetPosition;
	public int moveHistoryIndex;
	public Vector3[] moveHistory= new Vector3[0];
	public virtual void Awake()
	{
		if (GetComponent<Renderer>() && GetComponent<Renderer>().material)
			originalColor = GetComponent<Renderer>().material.color;
		startPosition = transform.position;
		fixPosition = transform.position;
		startParent = transform.parent;
	}
	public virtual void SetSelection(bool _selected)
	{
		if (selected != _selected)
		{
			// A new selection starts a fresh trail, with the current position as its first sample.
			if (_selected)
			{
				moveHistory = new Vector3[0];
				moveHistory = (Vector3[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Vector3), moveHistory, new Vector3[] {transform.position});
			}
			if (GetComponent<Renderer>() && GetComponent<Renderer>().material)
			{
				if (_selected)
				{
					fixPosition = transform.position;
					desiredColor = Color.red;
				}
				else
					desiredColor = originalColor;
				// The fade starts from the material's current colour, so a change in the middle of
				// a fade continues from there.
				currentColor = GetComponent<Renderer>().material.color;
				colorLerpProgress = 0;
				colorLerp = true;
			}
			selected = _selected;
		}
	}
	public virtual void Move(Vector3[] toArray)
	{
		desiredPositions = toArray;
		// Only the first point becomes the target; Update advances along the rest.
		Move(desiredPositions[0]);
	}
	public virtual void Move(Vector3 to)
	{
		desiredPosition = to;
	}
	public virtual void ResetPosition()
	{
		transform.position = fixPosition;
		ResetDesiredPosition();
	}
	public virtual void ResetDesiredPosition()
	{
		desiredPosition = Vector3.zero;
		desiredPositions = new Vector3[0];
	}
	public virtual void Reset()
	{
		SetSelection(false);
		weightType = LogicScaleWeightType.Normal;
		fixPosition = startPosition;
		ResetPosition();
	}
	public virtual void OnDrawGizmos()
	{
		int i = 0;
		Gizmos.color = Color.green;
		if (desiredPositions.Length > 1)
		{
			for (i = 0; i<desiredPositions.Length-1;i++)
				Gizmos.DrawLine(desiredPositions[i], desiredPositions[i+1]);
		}
		Gizmos.color = Color.yellow;
		if (weightType == LogicScaleWeightType.Heavy)
			Gizmos.DrawLine(transform.position, transform.position - Vector3.up);
		else if (weightType == LogicScaleWeightType.Light)
			Gizmos.DrawLine(transform.position, transform.position + Vector3.up);
	}
	public virtual void Update()
	{
		int i = 0;
		if (logic)
		{
			if (resetPosition)
			{
				if (moveHistoryIndex > -1 && moveHistoryIndex < moveHistory.Length)
				{
					// Lerps ten times faster than normal movement. Within
					// logic.minimumMoveDistance of a sample, it moves on to the earlier sample.
					transform.position = Vector3.Lerp(transform.position, moveHistory[moveHistoryIndex], Time.deltaTime * moveSpeed * 10);
					if (Vector3.Distance(transform.position, moveHistory[moveHistoryIndex]) < logic.minimumMoveDistance)
						moveHistoryIndex--;
				}
				else
				{
					resetPosition = false;
					desiredPosition = Vector3.zero;
					transform.position = fixPosition;
					moveHistory = new Vector3[0];
				}
			}
			for (i=0;i<logic.evadeColliders.Length;i++)
			{
				var vectorEvade = new Vector3(logic.evadeColliders[i].transform.position.x, 0, logic.evadeColliders[i].transform.position.z);
				var vectorThis = new Vector3(transform.position.x, 0, transform.position.z);
				var directionFromEvade = vectorThis - vectorEvade;

				// Sum of the unit direction toward the target and the unit direction away from the
				// collider; the latter is measured on x and z only.
				var directionToFixAndReverseEvade = (desiredPosition - transform.position).normalized + directionFromEvade.normalized;
				// Applies only inside the collider's radius and only while the weight has a
				// target.
				if (directionFromEvade.magnitude < logic.evadeColliders[i].radius)
					if (desiredPosition != Vector3.zero)
				{
					Debug.DrawLine(transform.position, transform.position + directionToFixAndReverseEvade*directionFromEvade.magnitude* logic.evadeSpeed, Color.red);
					// On a path, the weight is shifted at once. With a single target, the target
					// itself moves instead, and the Lerp below carries the weight there.
					if (desiredPositions.Length > 0)
						transform.position = transform.position + directionToFixAndReverseEvade*directionFromEvade.magnitude* logic.evadeSpeed;
					else
						desiredPosition = transform.position + directionToFixAndReverseEvade*directionFromEvade.magnitude* logic.evadeSpeed;
				}
			}
			if (selected)
			{
				// logic.moveHistorySampleTime is one clock shared through logic. Each due frame
				// adds one sample, skipped when the weight has not moved since the last one.
				if (Time.time > logic.moveHistorySampleTime)
				{
					if (moveHistory.Length==0 || transform.position != moveHistory[moveHistory.Length - 1])
						moveHistory = (Vector3[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Vector3), moveHistory, new Vector3[] {transform.position});
					logic.moveHistorySampleTime += logic.moveHistorySampleInterval;
				}
			}
			if (moveHistory.Length > 1)
			{
				for (i=1; i<moveHistory.Length; i++)
					Debug.DrawLine(moveHistory[i - 1], moveHistory[i], Color.green);
			}
			if (desiredPosition != Vector3.zero)
			{
				Debug.DrawLine(transform.position, desiredPosition, Color.red);
				// Lerp by deltaTime * moveSpeed eases in and never arrives exactly, so arrival is
				// judged by logic.minimumMoveDistance.
				transform.position = Vector3.Lerp(transform.position, desiredPosition, Time.deltaTime * moveSpeed);
				if (Vector3.Distance(transform.position, desiredPosition) < logic.minimumMoveDistance)
				{
					// Example: with path A, B, C and target B, arrival switches the target to C
					// and returns early, skipping this frame's colour fade. Arrival at C clears
					// the path. A target set by Move(Vector3) while desiredPositions is empty is
					// kept.
					for (i = 0; i<desiredPositions.Length; i++)
					{
						if (desiredPosition == desiredPositions[i])
						{
							if (i < desiredPositions.Length-1)
							{
								desiredPosition = desiredPositions[i + 1];
								return;
							}
						}
					}
					if (desiredPositions.Length > 0)
						if (desiredPosition == desiredPositions[desiredPositions.Length-1])
							ResetDesiredPosition();
				}
			}
			if (colorLerp)
			{
				colorLerpProgress += Time.deltaTime * colorLerpSpeed;
				GetComponent<Renderer>().material.color = Color.Lerp(currentColor, desiredColor, colorLerpProgress);
				// Color.Lerp clamps progress above 1, so the fade ends exactly on desiredColor
				// before the flag is cleared.
				if (colorLerpProgress > 1)
				{
					colorLerp = false;
					colorLerpProgress = 0;
				}
			}
		}
	}
}
