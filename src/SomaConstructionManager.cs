/*
 * Moves a set of shapes from one arrangement (subject) into another (target) and can bake that
 * motion into animation curves. Each frame, in edit mode too, a single progress value in [0,1] is
 * split into consecutive per-shape slices. Each shape whose slice changed is moved along its own
 * three-point path curve while its rotation is eased from start to end. Per-shape state lives in
 * constructionData, indexed like the subject's shapes. Inspector booleans act as one-shot buttons
 * that copy meshes, bake curves or switch the target, and then reset themselves.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

#pragma warning disable 109

[Serializable]
[ExecuteInEditMode]
public class SomaConstructionManager : MonoBehaviour
{
	/// <summary>
	/// One-shot inspector trigger: Update runs SetNextAnimation once and clears it; createAnimation
	/// and updateAllConstructData work the same way.
	/// </summary>
	public bool setNextAnimation = false;
	/// <summary>
	/// Clip duration, divided by keyCount to get the spacing between baked keys, e.g. 60 / 100 =
	/// 0.6.
	/// </summary>
	public float clipLength = 60;
	/// <summary>
	/// Number of key intervals per curve; baking writes keyCount + 1 keys so both ends are sampled.
	/// </summary>
	public int keyCount = 100;
	public bool createAnimation = false;
	/// <summary>
	/// Overall construction progress; it is only redistributed to the shapes when it differs from
	/// lastProgress.
	/// </summary>
	[Range(0F, 1F)] public float progress;
	float lastProgress;
	public bool updateAllConstructData = false;
	/// <summary>
	/// Extra lift for the middle point of every path curve, on top of the target shape's own height
	/// above its pivot.
	/// </summary>
	public float curveHeight = 10;
	/// <summary>
	/// Where the raised middle point sits along the start-to-end line: 0.8 places it 80% of the way
	/// to the end.
	/// </summary>
	public float curveFallRate = 0.8f;
	/// <summary>
	/// Arrangement the shapes move towards; its order decides which subject shape pairs with each
	/// target index.
	/// </summary>
	public SomaConstructData target;
	public SomaConstructData subject;
	public AnimationAssembler animationAssembler;
	public GameObject testCube;
	public MeshFilter testCubeMeshFilter;
	public PathCurve pathCurve;
	/// <summary>
	/// Optional rotation easing, used only when it has at least two keys; otherwise rotation
	/// follows progress linearly.
	/// </summary>
	public AnimationCurve rotationSmoothCurve;
	/// <summary>
	/// Per-shape progress, path curve and preview clone; UpdateReferences grows it to the subject's
	/// shape count but never shrinks it.
	/// </summary>
	public SomaConstructionData[] constructionData = new SomaConstructionData[] { };
	/// <summary>
	/// Cache of the scene's SomaConstructData objects, filled by a scene search only while it is
	/// empty.
	/// </summary>
	public SomaConstructData[] allConstructData = new SomaConstructData[] { };
	public int allConstructDataIndex;

	/// <summary>
	/// Scratch values shared between the steps of UpdateCurveProgress for the shape being
	/// processed.
	/// </summary>
	Quaternion startRotation;
	Quaternion endRotation;
	float rotationProgress;

	KeyframeStruct newKey;

	/// <summary>
	/// Scratch state for CreateAnimation: the binding path and the seven curves being filled for
	/// one shape.
	/// </summary>
	string animatedGameObjectPath = string.Empty;
	AnimationCurveStruct curvePositionX;
	AnimationCurveStruct curvePositionY;
	AnimationCurveStruct curvePositionZ;
	AnimationCurveStruct curveRotationX;
	AnimationCurveStruct curveRotationY;
	AnimationCurveStruct curveRotationZ;
	AnimationCurveStruct curveRotationW;
	/// <summary>
	/// Passed to the relative-transform helpers while baking, so keys are expressed against the
	/// animation root.
	/// </summary>
	bool useAnimationRoot = true;

	// Use this for initialization
	public virtual void Start()
	{

	}

	// Update is called once per frame
	public virtual void Update()
	{
		// References come first, so constructionData has an entry for each subject shape before
		// progress is distributed.
		UpdateReferences();
		UpdateConstruction();
		if (updateAllConstructData)
		{
			UpdateAllConstructData();
			updateAllConstructData = false;
		}
		if (createAnimation)
		{
			CreateAnimation();
			createAnimation = false;
		}
		if (setNextAnimation)
		{
			SetNextAnimation();
			setNextAnimation = false;
		}
	}

	public virtual void OnDrawGizmos()
	{

	}

	/// <summary>
	/// Offset of a shape's animated position from its arrangement's pivot; with useAnimationRoot
	/// the target pivot's local position is added. Example: animated (5,2,0), pivot (3,0,0), target
	/// pivot local (0,1,0) gives (2,3,0).
	/// </summary>
	public virtual Vector3 GetRelativePosition(SomaConstructData constructData, int index, bool useAnimationRoot)
	{
		return useAnimationRoot ? constructData.shapes[index].animatedPosition - constructData.pivot.transform.position + target.pivot.transform.localPosition : constructData.shapes[index].animatedPosition - constructData.pivot.transform.position;
	}

	/// <summary>
	/// Same idea for rotation, done by subtracting Euler angles component by component and
	/// rebuilding a quaternion; with useAnimationRoot the pivot's local rotation is added back.
	/// </summary>
	public virtual Quaternion GetRelativeRotation(SomaConstructData constructData, int index, bool useAnimationRoot)
	{
		return useAnimationRoot ? Quaternion.Euler(constructData.shapes[index].animatedRotation.eulerAngles - constructData.pivot.transform.rotation.eulerAngles + constructData.pivot.transform.localRotation.eulerAngles) : Quaternion.Euler(constructData.shapes[index].animatedRotation.eulerAngles - constructData.pivot.transform.rotation.eulerAngles);
	}

	/// <summary>
	/// Bakes the motion: for each target shape, samples the subject shape at the same index across
	/// the progress range and hands the resulting curves to the assembler. Without an assembler and
	/// an Animation component nothing happens; afterwards progress stays at 1.
	/// </summary>
	public virtual void CreateAnimation()
	{
		float keyframe = clipLength / keyCount;
		var time = 0.0f;

		if (animationAssembler != null && GetComponent<Animation>() != null)
		{
			animationAssembler.anim = GetComponent<Animation>();
			animationAssembler.targetAnim = target.GetComponent<Animation>();

			bool foundAnim = false;
			AnimationState animationState;
			// Looks for an existing clip named after the target object and points the assembler at
			// it.
			foreach (AnimationState animState in GetComponent<Animation>())
			{
				animationState = animState as AnimationState;
				if (animationState.clip.name == target.name)
				{
					animationAssembler.clip = animationState.clip;
					animationAssembler.targetClip = animationState.clip;
					foundAnim = true;
					break;
				}
			}

			int i;
			int j;
			// The target clip is cleared and the curve list emptied before the new curves are
			// built.
			animationAssembler.targetClip = null;
			animationAssembler.curves = new AnimationCurveStruct[] { };
			for (i = 0; i < target.shapes.Length; i++)
			{
				// Curves bind by the path relative to the target root, so the baked clip drives
				// the target's shapes.
				animatedGameObjectPath = animationAssembler.GetRelativePath(target.shapes[i].gameObject, target.gameObject.transform);
				curvePositionX = new AnimationCurveStruct("Transform", "m_LocalPosition.x", animatedGameObjectPath);
				curvePositionY = new AnimationCurveStruct("Transform", "m_LocalPosition.y", animatedGameObjectPath);
				curvePositionZ = new AnimationCurveStruct("Transform", "m_LocalPosition.z", animatedGameObjectPath);
				curveRotationX = new AnimationCurveStruct("Transform", "m_LocalRotation.x", animatedGameObjectPath);
				curveRotationY = new AnimationCurveStruct("Transform", "m_LocalRotation.y", animatedGameObjectPath);
				curveRotationZ = new AnimationCurveStruct("Transform", "m_LocalRotation.z", animatedGameObjectPath);
				curveRotationW = new AnimationCurveStruct("Transform", "m_LocalRotation.w", animatedGameObjectPath);

				time = 0.0f;
				for (j = 0; j <= keyCount; j++)
				{

					// The last key forces progress to exactly 1, because summed keyframe steps may
					// not land exactly on clipLength.
					if (j == keyCount) progress = 1; else progress = time / clipLength;
					// Re-runs the construction at this progress so the subject's animated
					// transforms match the sampled time.
					UpdateConstruction();

					newKey = new KeyframeStruct(time, GetRelativePosition(subject, i, useAnimationRoot).x, KeyframeStructTangentTpye.Linear, KeyframeStructTangentTpye.Linear);
					// Each append allocates a new array one element longer, so each curve ends
					// with keyCount + 1 keys.
					curvePositionX.keys = AddToArray(curvePositionX.keys, newKey);

					newKey = new KeyframeStruct(time, GetRelativePosition(subject, i, useAnimationRoot).y, KeyframeStructTangentTpye.Linear, KeyframeStructTangentTpye.Linear);
					curvePositionY.keys = AddToArray(curvePositionY.keys, newKey);

					newKey = new KeyframeStruct(time, GetRelativePosition(subject, i, useAnimationRoot).z, KeyframeStructTangentTpye.Linear, KeyframeStructTangentTpye.Linear);
					curvePositionZ.keys = AddToArray(curvePositionZ.keys, newKey);

					newKey = new KeyframeStruct(time, GetRelativeRotation(subject, i, useAnimationRoot).x, KeyframeStructTangentTpye.Linear, KeyframeStructTangentTpye.Linear);
					curveRotationX.keys = AddToArray(curveRotationX.keys, newKey);

					newKey = new KeyframeStruct(time, GetRelativeRotation(subject, i, useAnimationRoot).y, KeyframeStructTangentTpye.Linear, KeyframeStructTangentTpye.Linear);
					curveRotationY.keys = AddToArray(curveRotationY.keys, newKey);

					newKey = new KeyframeStruct(time, GetRelativeRotation(subject, i, useAnimationRoot).z, KeyframeStructTangentTpye.Linear, KeyframeStructTangentTpye.Linear);
					curveRotationZ.keys = AddToArray(curveRotationZ.keys, newKey);

					newKey = new KeyframeStruct(time, GetRelativeRotation(subject, i, useAnimationRoot).w, KeyframeStructTangentTpye.Linear, KeyframeStructTangentTpye.Linear);
					curveRotationW.keys = AddToArray(curveRotationW.keys, newKey);

					time += keyframe;
				}
				// Seven curves per shape are appended in a fixed order: position x, y, z, then
				// rotation x, y, z, w.
				animationAssembler.curves = AddToArray(animationAssembler.curves, curvePositionX);
				animationAssembler.curves = AddToArray(animationAssembler.curves, curvePositionY);
				animationAssembler.curves = AddToArray(animationAssembler.curves, curvePositionZ);
				animationAssembler.curves = AddToArray(animationAssembler.curves, curveRotationX);
				animationAssembler.curves = AddToArray(animationAssembler.curves, curveRotationY);
				animationAssembler.curves = AddToArray(animationAssembler.curves, curveRotationZ);
				animationAssembler.curves = AddToArray(animationAssembler.curves, curveRotationW);

			}
			animationAssembler.CreateAnimation();
		}
	}

	/// <summary>
	/// Copies the subject's shape meshes and cube layouts onto the shape at the same index in every
	/// other arrangement. The cubeData array is assigned by reference, so the arrangements end up
	/// sharing it.
	/// </summary>
	public virtual void UpdateAllConstructData()
	{
		if (allConstructData.Length == 0) allConstructData = FindObjectsOfType(typeof(SomaConstructData)) as SomaConstructData[];
		int i;
		int j;
		for (i = 0; i < allConstructData.Length; i++)
		{
			if (allConstructData[i] != subject)
			{
				for (j = 0; j < allConstructData[i].shapes.Length; j++)
				{
					(allConstructData[i].shapes[j].GetComponent(typeof(MeshFilter)) as MeshFilter).sharedMesh = (subject.shapes[j].GetComponent(typeof(MeshFilter)) as MeshFilter).sharedMesh;
					allConstructData[i].shapes[j].mesh = (subject.shapes[j].GetComponent(typeof(MeshFilter)) as MeshFilter).sharedMesh;
					allConstructData[i].shapes[j].cubeData = subject.shapes[j].cubeData;
				}
			}
		}
	}

	/// <summary>
	/// Advances the index with wrap-around, e.g. with 3 entries index 2 becomes 0, and makes that
	/// entry the target unless it is the subject; in that case the target stays but the index has
	/// still moved on.
	/// </summary>
	public virtual void SetNextAnimation()
	{
		int i = 0;
		if (allConstructData.Length == 0) allConstructData = FindObjectsOfType(typeof(SomaConstructData)) as SomaConstructData[];
		allConstructDataIndex++;
		if (allConstructDataIndex >= allConstructData.Length) allConstructDataIndex = i;
		if (allConstructData[allConstructDataIndex] != subject) target = allConstructData[allConstructDataIndex];
	}

	public virtual void UpdateConstruction()
	{
		int i;
		// Slices are recomputed only when the global progress moved, and a shape's curve only when
		// its own progress moved.
		if (progress != lastProgress)
		{
			UpdateStageProgress();
			lastProgress = progress;
		}

		for (i = 0; i < constructionData.Length; i++)
		{
			if (constructionData[i].progress != constructionData[i].GetLastProgress())
			{
				UpdateCurveProgress(i);
				constructionData[i].UpdateLastProgress();
			}
		}
	}

	/// <summary>
	/// Splits progress into equal consecutive slices, one per shape. With 4 shapes (slice 0.25) and
	/// progress 0.6, shapes 0 and 1 get 1, shape 2 gets (0.6 - 0.5) / 0.25 = 0.4, and shape 3 gets
	/// 0.
	/// </summary>
	public virtual void UpdateStageProgress()
	{
		float delayInTotal = 1f / constructionData.Length;

		int i;
		float shapeDelayStart = 0;
		float shapeDelayEnd = 0;
		for (i = 0; i < constructionData.Length; i++)
		{
			shapeDelayEnd += delayInTotal;
			if (progress <= shapeDelayEnd)
			{
				if (progress <= shapeDelayStart)
				{
					constructionData[i].progress = 0;
				}
				else
				{
					// Shapes whose target object is inactive keep their previous progress, except
					// in the zero case above.
					if (target.GetShape(i).gameObject.activeSelf)
						constructionData[i].progress = (progress - shapeDelayStart) / delayInTotal;
				}
			}
			else
			{
				if (target.GetShape(i).gameObject.activeSelf)
					constructionData[i].progress = 1;
			}
			shapeDelayStart = shapeDelayEnd;
		}
	}

	public virtual void UpdateCurveProgress(int index)
	{
		if (subject != null && target != null)
		{

			// Rotation runs from the subject shape paired through the target's order to the target
			// shape's world rotation.
			startRotation = subject.GetShape(index, target.order).transform.rotation;
			endRotation = target.GetShape(index).transform.rotation;

			// Each shape gets its own clone of the template curve, created once and kept under the
			// template's parent.
			if (constructionData[index].pathCurve == null && pathCurve != null)
			{
				constructionData[index].pathCurve = Instantiate(pathCurve) as PathCurve;
				constructionData[index].pathCurve.gameObject.name = "curve_" + subject.GetShape(index).name;
				constructionData[index].pathCurve.transform.parent = pathCurve.transform.parent;
			}


			if (constructionData[index].pathCurve != null)
			{
				// Endpoints are only placed on three-point curves; other curves are used as they
				// are.
				if (constructionData[index].pathCurve.points.Length == 3)
				{
					constructionData[index].pathCurve.points[0].transform.position = subject.GetShape(index, target.order).transform.position;
					// The end point is the target shape moved from the target pivot's frame into
					// the subject pivot's frame.
					constructionData[index].pathCurve.points[2].transform.position = target.GetShape(index).transform.position - target.pivot.transform.position + subject.pivot.transform.position;
					// Middle point: curveFallRate of the way from start to end, lifted by
					// curveHeight and by the target shape's height relative to its pivot.
					constructionData[index].pathCurve.points[1].transform.position = (Vector3.Lerp(constructionData[index].pathCurve.points[0].transform.position, constructionData[index].pathCurve.points[2].transform.position, curveFallRate) + (Vector3.up * curveHeight) + (Vector3.up * GetRelativePosition(target, index, false).y));
				}

				if (testCube != null)
				{
					if (testCubeMeshFilter != null) testCubeMeshFilter.sharedMesh = subject.GetShape(index, target.order).mesh;

					// The preview clone is created on the first pass and is only named, positioned
					// and given the target mesh on later passes.
					if (constructionData[index].testCubeClone == null)
					{
						constructionData[index].testCubeClone = Instantiate(testCube) as GameObject;
						constructionData[index].testCubeClone.transform.parent = transform;
					}
					else
					{
						constructionData[index].testCubeClone.name = target.GetShape(index).name + "_clone";
						if (constructionData[index].testCubeCloneMeshFilter == null) constructionData[index].testCubeCloneMeshFilter = constructionData[index].testCubeClone.GetComponent(typeof(MeshFilter)) as MeshFilter;
						constructionData[index].testCubeCloneMeshFilter.sharedMesh = target.GetShape(index).mesh;
						constructionData[index].testCubeClone.transform.position = constructionData[index].pathCurve.points[2].transform.position;
						constructionData[index].testCubeClone.transform.rotation = endRotation;
						// The clone is shown only once the shape's progress reaches exactly 1.
						if (constructionData[index].testCubeClone.activeSelf && constructionData[index].progress < 1)
							constructionData[index].testCubeClone.SetActive(false);
						if (!constructionData[index].testCubeClone.activeSelf && constructionData[index].progress == 1)
							constructionData[index].testCubeClone.SetActive(true);
					}
				}

					if (rotationSmoothCurve != null && rotationSmoothCurve.keys.Length > 1) rotationProgress = rotationSmoothCurve.Evaluate(constructionData[index].progress); else rotationProgress = constructionData[index].progress;

					// Curve data is refreshed after its points moved and before positions are
					// sampled from it.
					constructionData[index].pathCurve.UpdateCurveData();
					if (constructionData[index].progress > 0 && constructionData[index].progress <= 1)
					{
						subject.GetShape(index, target.order).animatedPosition = constructionData[index].pathCurve.interpolation.GetPosition(constructionData[index].progress);
						subject.GetShape(index, target.order).animatedRotation = Quaternion.Lerp(startRotation, endRotation, rotationProgress);
					}
					else if (constructionData[index].progress == 1)
					{
						subject.GetShape(index, target.order).animatedPosition = constructionData[index].testCubeClone.transform.position;
						subject.GetShape(index, target.order).animatedRotation = constructionData[index].testCubeClone.transform.rotation;
					}
					else
					{
						// At progress 0 the piece stays at its own world transform.
						subject.GetShape(index, target.order).animatedPosition = subject.GetShape(index, target.order).transform.position;
						subject.GetShape(index, target.order).animatedRotation = subject.GetShape(index, target.order).transform.rotation;
					}

				if (testCube != null)
				{
					// The single test cube mirrors whichever shape was updated last.
					testCube.transform.position = constructionData[index].pathCurve.interpolation.GetPosition(constructionData[index].progress);
					testCube.transform.rotation = Quaternion.Lerp(startRotation, endRotation, rotationProgress);
				}
			}
		}
	}

	public virtual void UpdateReferences()
	{
		// Adds fresh entries until constructionData matches the subject's shape count.
		if (subject != null) while (constructionData.Length < subject.shapes.Length) constructionData = AddToArray(constructionData, new SomaConstructionData());
		if (testCube != null && testCubeMeshFilter == null) testCubeMeshFilter = testCube.GetComponent(typeof(MeshFilter)) as MeshFilter;
	}

	/// <summary>
	/// Returns a new array one element longer with item at the end; a null array counts as empty.
	/// </summary>
	static T[] AddToArray<T>(T[] array, T item)
	{
		T[] result = new T[(array == null ? 0 : array.Length) + 1];
		if (array != null) array.CopyTo(result, 0);
		result[result.Length - 1] = item;
		return result;
	}


}
