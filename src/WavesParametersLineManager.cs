/*
 * Builds an AnimationCurve that maps an unwrapped rotation angle to an x position, from a
 * hierarchy of offset and frequency transforms, and then places a row of wave transforms along x
 * by sampling that curve at whole turns. UpdateReferences runs once whenever updateReferences is
 * ticked, in edit mode too. It collects every descendant at offsetDepth as an entry and pairs it
 * with its first child at depth one. Each unpaused Update rebuilds the curve from the entries'
 * summed z rotations and offset x positions. waveTransformIndexOffset then rotates which transform
 * takes which sample, with skipOffsetCorrection and a time gate limiting how often it shifts.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
[ExecuteInEditMode()]
public class WavesParametersLineManager : MonoBehaviour
{
	public bool paused = false;

	/// <summary>
	/// Replaced by a new curve on every UpdateObjects, so values set in the Inspector do not last.
	/// </summary>
	public AnimationCurve dataCurve = new AnimationCurve();

	/// <summary>
	/// Inspector switch that is cleared after one rebuild.
	/// </summary>
	public bool updateReferences = false;

	public int offsetDepth = 3;

	public WavesParametersLineManagerData[] data = (WavesParametersLineManagerData[])(new WavesParametersLineManagerData[0]);

	public Transform[] waveTransforms = (Transform[])(new Transform[0]);

	protected WavesParametersLineManagerData tempData;

	protected Transform tempParent;

	protected int tempDepth = 0;

	protected Keyframe tempKeyframe;

	/// <summary>
	/// Grows by 360 each time an entry's rotation sum drops below the previous one, so curve times
	/// keep increasing.
	/// </summary>
	protected float rotationSumBase;

	protected float lastRotationSum;

	/// <summary>
	/// Slope of the segment to the next entry; the last entry reuses the slope left from the
	/// segment before it.
	/// </summary>
	protected float inTangent = 0;

	protected float outTangent = 0;

	protected Vector2 pointPrevious;

	protected Vector2 pointCurrent;

	protected Vector2 pointNext;

	protected Vector2 pointDelta;

	/// <summary>
	/// The first wave transform is placed at the curve value for 360·waveFrontIndex.
	/// </summary>
	protected int waveFrontIndex = 1;

	protected int waveTransformIndex = 0;

	protected int waveTransformIndexOffset = 0;

	protected float maxPositionXBase = 23f;

	protected float maxPositionX = 23f;

	protected bool skipOffsetCorrection = false;

	/// <summary>
	/// Only the x components are filled.
	/// </summary>
	protected Vector3[] waveFrontPositions = (Vector3[])(new Vector3[10]);

	protected Vector3[] lastWaveFrontPositions = (Vector3[])(new Vector3[10]);

	protected float skipOffsetCorrectionTime = 0;

	protected float skipOffsetCorrectionInterval = 0.1f;

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		if (this.updateReferences)
		{
			this.UpdateReferences();
			this.updateReferences = false;
		}

		// The limit is the base plus the spacing of the first two transforms: base 23 and spacing
		// 5 give 28.
		if (this.waveTransforms.Length > 1) this.maxPositionX = this.maxPositionXBase + Vector3.Distance(this.waveTransforms[0].position, this.waveTransforms[1].position);
		if (!(this.paused)) this.UpdateObjects();
	}

	public virtual void UpdateObjects()
	{
		int i = 0;
		this.rotationSumBase = 0;
		this.lastRotationSum = 0;
		this.dataCurve = new AnimationCurve();
		for (i = 0; i < this.data.Length; i++)
		{
			if ((this.data[i].offsetObject != null && this.data[i].frequencyObject != null))
			{
				// Example: offset 350° and frequency 20° give 10.
				this.data[i].rotationSum = (this.data[i].offsetObject.localEulerAngles.z + this.data[i].frequencyObject.localEulerAngles.z) % 360;
				this.data[i].name = RuntimeServices.op_Addition(RuntimeServices.op_Addition(this.data[i].offsetObject.name, " "), this.data[i].rotationSum);
			}

			// Unwrapping: sums 300 then 20 give the second entry a time of 380.
			if ((this.data[i].rotationSum < this.lastRotationSum)) this.rotationSumBase += 360;
			if ((i < this.data.Length - 1))
			{
				this.pointPrevious = new Vector2(this.data[i].rotationSum + this.rotationSumBase, this.data[i].offsetObject.position.x);
				// When the next sum wraps, 360 more is added, so the segment runs forward in time.
				if ((this.data[i + 1].rotationSum < this.data[i].rotationSum)) this.pointCurrent = new Vector2(this.data[i + 1].rotationSum + this.rotationSumBase + 360, this.data[i + 1].offsetObject.position.x); else this.pointCurrent = new Vector2(this.data[i + 1].rotationSum + this.rotationSumBase, this.data[i + 1].offsetObject.position.x);
				this.pointDelta = this.pointCurrent - this.pointPrevious;
				this.inTangent = this.pointDelta.y / this.pointDelta.x;
				this.outTangent = this.pointDelta.y / this.pointDelta.x;
			}

			this.dataCurve.AddKey(new Keyframe(this.data[i].rotationSum + this.rotationSumBase, this.data[i].offsetObject.position.x, this.inTangent, this.outTangent));
			this.lastRotationSum = this.data[i].rotationSum;
		}

		if (this.dataCurve.keys.Length >= 2)
		{
			// An extra key 100 segment-lengths past the last continues the last trend: keys (340,
			// 2) and (380, 4) add (4380, 204), so samples beyond the data are not clamped.
			float extraRotation = this.dataCurve.keys[this.dataCurve.keys.Length - 1].time + (this.dataCurve.keys[this.dataCurve.keys.Length - 1].time - this.dataCurve.keys[this.dataCurve.keys.Length - 2].time) * 100f;
			float extraFactor = this.dataCurve.keys[this.dataCurve.keys.Length - 1].value + (this.dataCurve.keys[this.dataCurve.keys.Length - 1].value - this.dataCurve.keys[this.dataCurve.keys.Length - 2].value) * 100f;
			this.dataCurve.AddKey(new Keyframe(extraRotation, extraFactor, this.inTangent, this.outTangent));
		}

		// Both arrays are kept the same length before copying.
		if (this.lastWaveFrontPositions.Length != this.waveFrontPositions.Length) this.lastWaveFrontPositions = new Vector3[this.waveFrontPositions.Length];
		for (i = 0; i < this.waveFrontPositions.Length; i++) this.waveFrontPositions[i].x = this.dataCurve.Evaluate(360 * (i + 1));
		for (i = 0; i < this.waveFrontPositions.Length; i++) this.lastWaveFrontPositions[i] = this.waveFrontPositions[i];
		for (i = 0; i < this.waveTransforms.Length; i++)
		{
			// The offset rotates the assignment: with 4 transforms and offset 1, slot 0 maps to
			// transform 3; the Max keeps the start from going negative when the offset exceeds the
			// count.
			this.waveTransformIndex = (i + Mathf.Max(0, this.waveTransforms.Length - this.waveTransformIndexOffset)) % this.waveTransforms.Length;
			if ((this.waveTransforms[this.waveTransformIndex] != null))
			{
				// For the first slot only: when its target lies behind the transform's current x
				// and correction is not suppressed, the offset moves by one so the next transform
				// takes the slot.
				if ((i == 0)) if ((this.dataCurve.Evaluate(360 * (this.waveFrontIndex + i)) < this.waveTransforms[this.waveTransformIndex].position.x && !this.skipOffsetCorrection))
					{
						this.waveTransformIndexOffset++;
						this.waveTransformIndex = (i + Mathf.Max(0, this.waveTransforms.Length - this.waveTransformIndexOffset)) % this.waveTransforms.Length;
					}

				// Suppression is cleared once the first turn's target falls behind the transform,
				// but only after the interval has passed.
				if ((i == 0)) if ((this.dataCurve.Evaluate(360) < this.waveTransforms[this.waveTransformIndex].position.x && this.SkipOffsetCorrectionToggleInTime())) this.SetSkipOffsetCorrection(false);
				float waveTransformPositionX = this.dataCurve.Evaluate(360 * (this.waveFrontIndex + i));
				Vector3 wavePosition = this.waveTransforms[this.waveTransformIndex].position;
				wavePosition.x = waveTransformPositionX;
				// Only x is changed; y and z stay as they are.
				this.waveTransforms[this.waveTransformIndex].position = wavePosition;
				// When the second transform passes the limit, the offset resets, and further
				// offset shifts are suppressed until the first front's target falls behind it
				// again (the next wrap). Each toggle waits at least skipOffsetCorrectionInterval seconds.
				if ((this.waveTransforms.Length < this.waveTransformIndexOffset)) this.waveTransformIndexOffset = 0; else if ((this.waveTransforms.Length > 1 && this.waveTransforms[1].position.x > this.maxPositionX && this.SkipOffsetCorrectionToggleInTime()))
				{
					this.waveTransformIndexOffset = 0;
					this.SetSkipOffsetCorrection(true);
				}

				// Red marks each placed transform and yellow marks the x limit.
				Debug.DrawLine(this.transform.position + this.waveTransforms[this.waveTransformIndex].position, this.transform.position + this.waveTransforms[this.waveTransformIndex].position + Vector3.up * 100, Color.red);
				Debug.DrawLine(Vector3.right * this.maxPositionX, Vector3.right * this.maxPositionX + Vector3.up * 100, Color.yellow);
			}

		}

	}

	public virtual void SetSkipOffsetCorrection(bool _skipOffsetCorrection)
	{
		this.skipOffsetCorrection = _skipOffsetCorrection;
		// The toggle time is recorded so SkipOffsetCorrectionToggleInTime can gate the next
		// change.
		this.skipOffsetCorrectionTime = UnityEngine.Time.time;
	}

	public virtual bool SkipOffsetCorrectionToggleInTime()
	{
		// True only when more than skipOffsetCorrectionInterval seconds have passed since the last
		// toggle.
		return (Time.time <= this.skipOffsetCorrectionTime + this.skipOffsetCorrectionInterval ? false : true);
	}

	public virtual bool SkipOffsetCorrection()
	{
		return this.skipOffsetCorrection;
	}

	public virtual float GetMaxPositionX()
	{
		return this.maxPositionX;
	}

	public virtual void UpdateReferences()
	{
		// Earlier entries are discarded, and the entries follow the order in which children are
		// returned, which the unwrapping in UpdateObjects depends on.
		this.data = new WavesParametersLineManagerData[0];
		Component[] transforms = this.gameObject.GetComponentsInChildren(typeof(Transform));
		for (int i = 0; i < transforms.Length; ++i)
		{
			Transform child = (Transform)transforms[i];
			if ((this.GetObjectDepth(child, this.transform) == this.offsetDepth))
			{
				this.tempData = new WavesParametersLineManagerData(child);
				this.GetFrequencyObject(this.tempData);
				this.data = (WavesParametersLineManagerData[])(RuntimeServices.AddArrays(typeof(WavesParametersLineManagerData), this.data, new WavesParametersLineManagerData[] { this.tempData }));
			}

		}

	}

	public virtual void GetFrequencyObject(WavesParametersLineManagerData _data)
	{
		// The search includes the object itself at depth 0; the first transform at depth 1 wins,
		// and frequencyObject stays null when there is none.
		Component[] transforms = _data.offsetObject.gameObject.GetComponentsInChildren(typeof(Transform));
		for (int i = 0; i < transforms.Length; ++i)
		{
			Transform child = (Transform)transforms[i];
			if ((this.GetObjectDepth(child, _data.offsetObject) == 1))
			{
				_data.frequencyObject = child;
				break;
			}

		}

	}

	public virtual int GetObjectDepth(Transform _object, Transform parentTransform)
	{
		this.tempDepth = 0;
		// Counts steps up to parentTransform: a grandchild gives 2 and the object itself gives 0;
		// if parentTransform is not an ancestor, it counts every level up to the root.
		for (this.tempParent = _object;(this.tempParent != null && this.tempParent != parentTransform);this.tempParent = this.tempParent.parent)this.tempDepth++;
		return this.tempDepth;
	}

}
