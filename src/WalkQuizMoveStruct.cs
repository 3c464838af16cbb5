/*
 * Holds one flight's start and end poses, a moving flag and a progress value that LogicQuizWalk
 * advances. Move arms it from zero progress, and ResetData stops it, clearing the poses but
 * leaving progress as it was.
 */
using UnityEngine;

[System.Serializable]
public class WalkQuizMoveStruct
{
	public Vector3 startPosition = new Vector3();
	public Quaternion startRotation = Quaternion.identity;
	public Vector3 endPosition = new Vector3();
	public Quaternion endRotation = Quaternion.identity;
	public bool isMoving = false;
	public float progress = 0f;

	public virtual void Move (Vector3 _startPosition, Quaternion _startRotation, Vector3 _endPosition, Quaternion _endRotation)
	{
		startPosition = _startPosition;
		startRotation = _startRotation;
		endPosition = _endPosition;
		endRotation = _endRotation;
		isMoving = true;
		progress = 0;
	}

	public virtual bool IsMoving ()
	{
		return isMoving;
	}

	public virtual void ResetData ()
	{
		startPosition = new Vector3();
		startRotation = Quaternion.identity;
		endPosition = new Vector3();
		endRotation = Quaternion.identity;
		isMoving = false;
	}
}
