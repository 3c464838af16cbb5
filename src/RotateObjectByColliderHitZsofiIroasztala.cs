/*
 * Lets the user turn an object by left-dragging on its collider. When the user is not dragging,
 * the object eases so that its down side lines up with the nearest of six camera-relative axes.
 * Update runs only while mainClickHandler is set. Each frame it casts a ray from the current
 * camera through the mouse and watches the left-button drag flag for changes. Dragging turns the
 * object's parent, so the object must have one. A mouse move of more than 10 pixels picks the
 * single axis the drag controls.
 */
using UnityEngine;

[System.Serializable]
public class RotateObjectByColliderHitZsofiIroasztala : MonoBehaviour
{
	public GameObject @object;
	public Collider objectCollider;
	public MainClickHandlerZsofiIroasztala mainClickHandler;
	public float rotationSpeed = 1;
	/// <summary>
	/// Captured in Start only when the object has a parent; ResetRotation restores it.
	/// </summary>
	Quaternion startRotation;
	bool lastLeftDrag;
	Vector3 startHitLocation;
	Quaternion startHitRotation;
	Vector2 lastMousePosition;
	bool horizontalDrag;
	bool dragging;
	GameObject objectParent;
	GameObject objectParentRotateAround;
	public virtual void Start()
	{
		if (@object && @object.transform.parent)
		{
			objectParent = @object.transform.parent.gameObject;
			if (objectParent && objectParent.transform.parent)
				objectParentRotateAround = objectParent.transform.parent.gameObject;
			startRotation = @object.transform.rotation;
		}
	}
	public virtual void ResetRotation()
	{
		@object.transform.rotation = startRotation;
	}
	public virtual void Update()
	{
		if (mainClickHandler)
		{
			var raycastHit = new RaycastHit();
			Camera camera = ((Component) k.cameraManager.GetCurrentCamera()).GetComponent<Camera>();
			var ray = camera.ScreenPointToRay(Input.mousePosition);
			bool raycast = Physics.Raycast(ray, out raycastHit);
			// Runs only on the frame the drag flag flips. A hit on any collider records the hit
			// point and parent rotation, but dragging starts only when the press lands on
			// objectCollider.
			if (lastLeftDrag != mainClickHandler.commonClickHandler.leftButton.drag)
			{
				if (raycast && raycastHit.collider)
				{
					startHitLocation = raycastHit.point;
					startHitRotation = @object.transform.parent.rotation;
					if (mainClickHandler.commonClickHandler.leftButton.drag)
						if (objectCollider == raycastHit.collider)
							dragging = true;
				}
				lastLeftDrag = mainClickHandler.commonClickHandler.leftButton.drag;
				// A non-zero lastMousePosition marks the first phase of a drag, before its axis is
				// chosen; zero marks the second phase.
				if (mainClickHandler.commonClickHandler.leftButton.drag)
					lastMousePosition = Input.mousePosition;
				else
					lastMousePosition = Vector2.zero;
			}
			if (!mainClickHandler.commonClickHandler.leftButton.drag)
				dragging = false;
			if (objectCollider == raycastHit.collider)
				if (dragging)
				{
					Debug.DrawLine(raycastHit.point, startHitLocation, Color.red);
					if (lastMousePosition != Vector2.zero)
					{
						var mouseMovement = Input.mousePosition - (Vector3) lastMousePosition;
						// Example: a move of (15, 4) pixels has a magnitude of about 15.5, which
						// passes the threshold. Because x dominates, horizontalDrag becomes false,
						// which below selects a turn about y.
						if (mouseMovement.magnitude > 10)
						{
							if (Mathf.Abs(mouseMovement.x) > Mathf.Abs(mouseMovement.y))
								horizontalDrag = false;
							else
								horizontalDrag = true;
							lastMousePosition = Vector2.zero;
							// Detaching and reattaching lets the parent be aimed at the hit point
							// without turning the object itself, so the drag continues from where
							// the pointer is.
							@object.transform.parent=null;
							objectParent.transform.rotation = Quaternion.LookRotation(raycastHit.point - objectParent.transform.position);
							@object.transform.parent=objectParent.transform;
							startHitRotation = objectParent.transform.rotation;
						}
					}
					else
					{
						var rotation = Quaternion.LookRotation(raycastHit.point - objectParent.transform.position);
						var lookAt = new Quaternion();
						// Keeps one Euler component of the direction toward the pointer, scaled by
						// rotationSpeed: x after a mostly vertical start, y after a mostly
						// horizontal one.
						if (horizontalDrag)
							lookAt = Quaternion.Euler(rotation.eulerAngles.x * rotationSpeed, 0, 0);
						else
							lookAt = Quaternion.Euler(0, rotation.eulerAngles.y * rotationSpeed, 0);
						@object.transform.parent.rotation = lookAt;
					}
				}
			if (!dragging)
			{
				var axes = new Vector3[] { Vector3.up, -Vector3.up, Vector3.right, -Vector3.right, Vector3.forward, -Vector3.forward };
				var closestAxisIndex = -1;
				var closestAxisDistance = float.PositiveInfinity;
				// Frame facing from the object toward the camera; the six axes below are expressed
				// in it.
				Quaternion rotationRotateAroundCamera = Quaternion.LookRotation(camera.transform.position - @object.transform.position, camera.transform.up);
				// A point one unit below the object. The axis whose tip lies nearest to it is the
				// one best aligned with the object's down direction.
				Vector3 pointA = @object.transform.position - @object.transform.up;
				if (objectCollider == raycastHit.collider)
					DrawCross(pointA, Color.red, 0.1f);
				for (int i = 0; i < axes.Length; i++)
				{
					Vector3 pointB = @object.transform.position + (rotationRotateAroundCamera * axes[i]);
					var distanceAB = Vector3.Distance(pointA, pointB);
					if (distanceAB < closestAxisDistance)
					{
						closestAxisDistance = distanceAB;
						closestAxisIndex = i;
					}
					if (objectCollider == raycastHit.collider)
						DrawCross(pointB, Color.green, 0.05f);
				}
				// LookRotation puts forward on the chosen axis, and the -90 degree x turn maps up
				// to minus forward, so the target lays the object's down along that axis. Lerping
				// by deltaTime eases toward it each frame.
				if (closestAxisIndex > -1)
					@object.transform.rotation = Quaternion.Lerp(@object.transform.rotation, rotationRotateAroundCamera * Quaternion.LookRotation(axes[closestAxisIndex]) * Quaternion.Euler(-90, 0, 0), Time.deltaTime);
			}
		}
	}
	/// <summary>
	/// Draws six short debug lines from point, tilted 45 degrees on each axis and scaled by size.
	/// </summary>
	public virtual void DrawCross(Vector3 point, Color color, float size)
	{
		var axes = new Vector3[] { Vector3.up, -Vector3.up, Vector3.right, -Vector3.right, Vector3.forward, -Vector3.forward };
		foreach (Vector3 axis in axes)
			Debug.DrawLine(point, point + Quaternion.Euler(45, 45, 45) * axis * size, color);
	}
}
