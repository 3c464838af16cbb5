/*
 * Builds a grid of collider cells with marker crosses at their shared inner corners, and lets the
 * user click a cross to glide the scene lights there. Update also runs in the editor: it rounds
 * size, draws debug crosses, honours the one-shot create flag and enables only the light set of
 * the current lightMode. In play mode, UpdateInput raycasts from the current camera and marks the
 * hit cells and the cross nearest a hit point. A click starts a timed light move, which later
 * UpdateInput passes carry on. Update also shows only the object group chosen by objectIndex and
 * aims directional lights at it.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
[ExecuteInEditMode]
public class ColliderGridManager : MonoBehaviour
{
	public ColliderGridElement colliderPrototype;

	public GameObject colliderParent;

	public GameObject lightCross;

	public ColliderGridCrossElement crossElementPrototype;

	public GameObject crossElementParent;

	public ColliderGridElement[] colliders = new ColliderGridElement[0];

	public ColliderGridCrossElement[] crossElements = new ColliderGridCrossElement[0];

	public bool create;

	public bool updateCrossElements;

	public bool drawConnections;

	public bool drawCrosses;

	public Vector3 size;

	public float gridScale = 1f;

	public float crossScale = 0.5f;

	public float crossTransitionSpeed = 5f;

	public float crossScaleSelected = 0.75f;

	public Light[] directionalLights = new Light[0];

	public float pointLightMaxDistance;

	public Light[] pointLights = new Light[0];

	public ColliderGridManagerLightMode lightMode = ColliderGridManagerLightMode.Directonal;

	public ColliderGridManagerObject[] objectData = new ColliderGridManagerObject[0];

	public int objectIndex;

	public float lightMoveTimeInterval = 1f;

	protected CommonClickHandler commonClickHandler;

	protected kCameraControl activeCamera;

	protected kCameraOrbit activeCameraOrbit;

	protected RaycastHit[] hits;

	protected int minIndex;

	protected float minDistance;

	protected float lightMoveTimeEnd;

	protected Vector3 lightStartPosition;

	protected Vector3 lightDesiredPosition;

	protected Vector3 lightInterpolatedPosition;

	public virtual void Awake()
	{
		// Created once here, then advanced and reset on every UpdateInput pass so click flags
		// cover a single frame.
		commonClickHandler = new CommonClickHandler(10f, 0.025f);
	}

	public virtual void Update()
	{
		int i = default(int);
		int j = default(int);
		int l = default(int);
		// The grid loops count cells with integer comparisons, so fractional sizes are snapped
		// first, e.g. 2.6 becomes 3 cells.
		size = new Vector3(Mathf.Round(size.x), Mathf.Round(size.y), Mathf.Round(size.z));
		if (drawCrosses)
		{
			DrawDebugLines();
		}
		UpdateInput();
		// create acts as an inspector trigger that also works in edit mode; clearing it makes the
		// rebuild happen once per toggle.
		if (create)
		{
			Create();
			create = false;
		}
		// Each light is switched off and then back on only when its set matches lightMode, so the
		// other set stays dark.
		for (l = 0; l < directionalLights.Length; l++)
		{
			directionalLights[l].enabled = false;
			if (lightMode == ColliderGridManagerLightMode.Directonal)
			{
				directionalLights[l].enabled = true;
			}
		}
		for (l = 0; l < pointLights.Length; l++)
		{
			pointLights[l].enabled = false;
			if (lightMode == ColliderGridManagerLightMode.Point)
			{
				pointLights[l].enabled = true;
			}
		}
		if (!Application.isPlaying)
		{
			return;
		}
		i = 0;
		while (i < objectData.Length)
		{
			j = 0;
			while (j < objectData[i].objects.Length)
			{
				// The modulo wraps the index, e.g. objectIndex 5 with 3 groups shows group 2. A
				// negative objectIndex gives a negative remainder, which matches no group, so
				// every group is hidden.
				if (i == objectIndex % objectData.Length)
				{
					objectData[i].objects[j].GetComponent<Renderer>().enabled = true;
					l = 0;
					while (l < directionalLights.Length)
					{
						// Only lights whose culling mask contains the object's layer are aimed.
						// With several visible objects, the last one processed sets the final
						// rotation.
						if (directionalLights[l] && typeof(k) != null && (bool)k.cameraManager && k.cameraManager.IsLayerOnLayerMask(objectData[i].objects[j].gameObject.layer, directionalLights[l].cullingMask))
						{
							directionalLights[l].transform.rotation = Quaternion.LookRotation(objectData[i].objects[j].transform.position - directionalLights[l].transform.position);
						}
						l++;
					}
				}
				else
				{
					objectData[i].objects[j].GetComponent<Renderer>().enabled = false;
				}
				j++;
			}
			i++;
		}
	}

	public virtual void UpdateInput()
	{
		// Skips picking and the light move entirely outside play mode or while k.input reports the
		// mouse or touch as busy.
		if (!Application.isPlaying || !k.input.IsMouseFree() || !k.input.IsTouchFree())
		{
			return;
		}
		int i = default(int);
		int j = default(int);
		ColliderGridElement element = null;
		ColliderGridCrossElement selectedCross = null;
		commonClickHandler.Update();
		activeCamera = k.cameraManager.GetCurrentCamera();
		if ((bool)activeCamera)
		{
			activeCameraOrbit = (kCameraOrbit)activeCamera.gameObject.GetComponent(typeof(kCameraOrbit));
		}
		// Every hit along the mouse ray is collected, limited to the camera's culling mask; with
		// no current camera the list is empty.
		hits = (!activeCamera) ? new RaycastHit[0] : Physics.RaycastAll(activeCamera.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition), float.PositiveInfinity, activeCamera.GetComponent<Camera>().cullingMask);
		minDistance = float.PositiveInfinity;
		// minIndex only serves as a flag that some hit has a collider; ties in distance keep the
		// earlier hit.
		minIndex = -1;
		for (i = 0; i < hits.Length; i++)
		{
			if ((bool)hits[i].collider && !(hits[i].distance >= minDistance))
			{
				minDistance = hits[i].distance;
				minIndex = i;
			}
		}
		// Selection is rebuilt from scratch each pass, so only cells and crosses under the cursor
		// this frame stay marked.
		for (i = 0; i < colliders.Length; i++)
		{
			colliders[i].selected = false;
		}
		for (i = 0; i < crossElements.Length; i++)
		{
			crossElements[i].selected = false;
		}
		if (minIndex > -1)
		{
			ColliderGridCrossElement nearestCross = null;
			float minCrossDistance = float.PositiveInfinity;
			// Every hit grid cell is selected, not only the nearest one. The single cross picked
			// is the closest to its own cell's hit point across all hit cells.
			for (i = 0; i < hits.Length; i++)
			{
				if (!hits[i].collider)
				{
					continue;
				}
				element = (ColliderGridElement)hits[i].collider.gameObject.GetComponent(typeof(ColliderGridElement));
				if (!element)
				{
					continue;
				}
				for (j = 0; j < element.crossElements.Length; j++)
				{
					float distance = Vector3.Distance(element.crossElements[j].transform.position, hits[i].point);
					if (!(distance >= minCrossDistance))
					{
						minCrossDistance = distance;
						nearestCross = element.crossElements[j];
					}
				}
				element.selected = true;
			}
			if ((bool)nearestCross)
			{
				nearestCross.selected = true;
				selectedCross = nearestCross;
			}
		}
		// The move starts from the first light of the active mode. The marker object jumps to the
		// cross at once, while the lights follow over lightMoveTimeInterval seconds.
		if (commonClickHandler.leftButton.click && (bool)selectedCross)
		{
			lightMoveTimeEnd = Time.time + lightMoveTimeInterval;
			if (lightMode == ColliderGridManagerLightMode.Directonal)
			{
				lightStartPosition = directionalLights[0].transform.position;
			}
			else if (lightMode == ColliderGridManagerLightMode.Point)
			{
				lightStartPosition = pointLights[0].transform.position;
			}
			lightDesiredPosition = selectedCross.transform.position;
			lightCross.transform.position = selectedCross.transform.position;
		}
		commonClickHandler.Reset();
		// Progress is 1 minus remaining/interval, e.g. interval 1 s with 0.25 s left gives t =
		// 0.75. When time runs out, the lights snap to the target, and zeroing both fields marks
		// the move idle.
		if (!(lightMoveTimeEnd <= 0f) && !(lightDesiredPosition == Vector3.zero))
		{
			if (lightMoveTimeEnd > Time.time)
			{
				lightInterpolatedPosition = Vector3.Lerp(lightStartPosition, lightDesiredPosition, 1f - (lightMoveTimeEnd - Time.time) / lightMoveTimeInterval);
			}
			else
			{
				lightInterpolatedPosition = lightDesiredPosition;
				lightMoveTimeEnd = 0;
				lightDesiredPosition = Vector3.zero;
			}
			// Lights of both sets are moved, whatever the current mode.
			for (i = 0; i < directionalLights.Length; i++)
			{
				directionalLights[i].transform.position = lightInterpolatedPosition;
			}
			for (i = 0; i < pointLights.Length; i++)
			{
				pointLights[i].transform.position = lightInterpolatedPosition;
			}
		}
	}

	/// <summary>
	/// DestroyImmediate is used because Destroy does not work in edit mode. Emptying the arrays
	/// makes Create's count checks instantiate fresh elements.
	/// </summary>
	public virtual void DestroyElements()
	{
		int i = default(int);
		for (i = 0; i < colliders.Length; i++)
		{
			UnityEngine.Object.DestroyImmediate(colliders[i].gameObject);
		}
		for (i = 0; i < crossElements.Length; i++)
		{
			UnityEngine.Object.DestroyImmediate(crossElements[i].gameObject);
		}
		colliders = new ColliderGridElement[0];
		crossElements = new ColliderGridCrossElement[0];
	}

	/// <summary>
	/// Receives event parameters as an object array; the first item must be a boxed int.
	/// </summary>
	public virtual void SetObjectIndex(object[] @params)
	{
		objectIndex = RuntimeServices.UnboxInt32(@params[0]);
	}

	public virtual void SetLightDirectonal()
	{
		lightMode = ColliderGridManagerLightMode.Directonal;
	}

	public virtual void SetLightPoint()
	{
		lightMode = ColliderGridManagerLightMode.Point;
	}

	/// <summary>
	/// The offset starts at minus half the size, so the grid is centred on this transform, and each
	/// cell centre sits half a cell further. For example, size 2 and gridScale 1 give centres at
	/// -0.5 and 0.5. Crosses are made only where x, y and z are all below size-1, at the corner
	/// shared by eight cells, so a 3x3x3 grid gets 27 colliders and 8 crosses. Nothing is built
	/// unless both parents and both prototypes are set.
	/// </summary>
	public virtual void Create()
	{
		DestroyElements();
		int x = default(int);
		int y = default(int);
		int z = default(int);
		Vector3 offset = new Vector3(size.x * -0.5f, size.y * -0.5f, size.z * -0.5f);
		Vector3 startOffset = offset;
		int colliderCount = 0;
		int crossCount = 0;
		for (x = 0; x < size.x; x++)
		{
			for (y = 0; y < size.y; y++)
			{
				for (z = 0; z < size.z; z++)
				{
					Vector3 position = base.transform.position + offset * gridScale + Vector3.one * gridScale * 0.5f;
					if ((bool)colliderParent && (bool)colliderPrototype && (bool)crossElementParent && (bool)crossElementPrototype)
					{
						if (colliderCount >= colliders.Length)
						{
							ColliderGridElement newCollider = UnityEngine.Object.Instantiate(colliderPrototype);
							newCollider.gameObject.SetActive(true);
							colliders = (ColliderGridElement[])RuntimeServices.AddArrays(typeof(ColliderGridElement), colliders, new ColliderGridElement[1] { newCollider });
							// The name is the prefix followed by the three offset values run
							// together.
							newCollider.gameObject.name = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("collider_", offset.x), offset.y), offset.z);
							newCollider.gameObject.layer = colliderParent.layer;
							newCollider.transform.parent = colliderParent.transform;
							newCollider.transform.position = position;
						}
						if (!(x >= size.x - 1f) && !(y >= size.y - 1f) && !(z >= size.z - 1f))
						{
							if (crossCount >= crossElements.Length)
							{
								ColliderGridCrossElement newCross = UnityEngine.Object.Instantiate(crossElementPrototype);
								newCross.gameObject.SetActive(true);
								crossElements = (ColliderGridCrossElement[])RuntimeServices.AddArrays(typeof(ColliderGridCrossElement), crossElements, new ColliderGridCrossElement[1] { newCross });
								newCross.gameObject.name = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("cross_", offset.x), offset.y), offset.z);
								newCross.gameObject.layer = crossElementParent.layer;
								newCross.transform.parent = crossElementParent.transform;
								newCross.transform.position = position + Vector3.one * gridScale * 0.5f;
							}
							crossCount++;
						}
					}
					offset.z += 1f;
					colliderCount++;
				}
				offset.y += 1f;
				offset.z = startOffset.z;
			}
			offset.x += 1f;
			offset.y = startOffset.y;
		}
	}

	/// <summary>
	/// Walks the same cell centres as Create and draws a six-armed cross of half-length
	/// gridScale*crossScale at each. Debug lines last one frame, so Update redraws them.
	/// </summary>
	public virtual void DrawDebugLines()
	{
		int x = default(int);
		int y = default(int);
		int z = default(int);
		Vector3 offset = new Vector3(size.x * -0.5f, size.y * -0.5f, size.z * -0.5f);
		Vector3 startOffset = offset;
		for (x = 0; x < size.x; x++)
		{
			for (y = 0; y < size.y; y++)
			{
				for (z = 0; z < size.z; z++)
				{
					Vector3 center = base.transform.position + offset * gridScale + Vector3.one * gridScale * 0.5f;
					Debug.DrawLine(center, center + Vector3.up * gridScale * crossScale);
					Debug.DrawLine(center, center - Vector3.up * gridScale * crossScale);
					Debug.DrawLine(center, center + Vector3.right * gridScale * crossScale);
					Debug.DrawLine(center, center - Vector3.right * gridScale * crossScale);
					Debug.DrawLine(center, center + Vector3.forward * gridScale * crossScale);
					Debug.DrawLine(center, center - Vector3.forward * gridScale * crossScale);
					offset.z += 1f;
				}
				offset.y += 1f;
				offset.z = startOffset.z;
			}
			offset.x += 1f;
			offset.y = startOffset.y;
		}
	}
}
