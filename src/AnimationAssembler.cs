/*
 * Holds a list of editable animation curves, each a path, type and property name with an array of
 * keyframe records, and runs edit-time passes over that list. The passes drop empty curves, merge
 * curves that target the same property, remove keys that share a time, and turn per-key tangent
 * types into slopes. They edit the shared curves field and the KeyframeStruct objects inside it in
 * place, so each pass sees what an earlier one changed; for example, SetTangents no longer touches
 * keys that SmoothTangents has switched to Free. GetCurves hands out copies of the curve records,
 * and CreateCurveFromKeys builds a Unity AnimationCurve from a record's keys. Helper methods
 * resolve hierarchy paths relative to a root transform, and the Arrays class does every array
 * append by concatenation.
 */
using System;
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class AnimationAssembler : MonoBehaviour {
	
	public Animation anim;
	public AnimationClip clip;
	public Animation targetAnim;
	public AnimationClip targetClip;
	
	/// <summary>
	/// Every pass below reads this array and either edits it or replaces it, so its order and
	/// contents change as the passes run.
	/// </summary>
	public AnimationCurveStruct[] curves = new AnimationCurveStruct[]{};
	public AnimationEvent[] animationEvents = new AnimationEvent[]{};
	
	private bool convertTransformToAbsolute = false;
	public bool setTangents = false;
	public bool smoothTangents = false;
	public bool createAnimation = false;
	public bool readAnimation = false;
	public bool printAnimation = false;

	private string clipPath = "Assets/External/Animations/";
	
	public virtual void ReadAnimation()
	{
	}
	
	/// <summary>
	/// Copies time, value and both tangent slopes into a Unity Keyframe; the in and out tangent
	/// types are not carried over.
	/// </summary>
	public virtual Keyframe CreateKeyFrame(KeyframeStruct keyframeStruct)
	{
		return new Keyframe(keyframeStruct.time, keyframeStruct.value, keyframeStruct.inTangent, keyframeStruct.outTangent);
	}
	
	public virtual void CreateClip(string clipName)
	{
	}
	
	public virtual void CreateTargetClip(string clipName)
	{
	}
	
	public virtual AnimationClip CreateAnimationClip(string fullClipPath)
	{
		return null;
	}
	
	/// <summary>
	/// Keeps curves that have at least one key, in their original order, by building a fresh array.
	/// Every entry and its keys array must be non-null.
	/// </summary>
	public virtual void RemoveEmptyCurves()
	{
		AnimationCurveStruct[] newCurves = new AnimationCurveStruct[]{};
		for(int j = 0;j < curves.Length;j++)
		{
			if(curves[j].keys.Length > 0)
			{
				newCurves = Arrays.AddArrays(newCurves, new AnimationCurveStruct[]{curves[j]});
			}
		}
		curves = newCurves;
	}
	
	/// <summary>
	/// Curves are equivalent when propertyName, type and path all match. The first such curve takes
	/// the later ones' keys, appended after its own and not re-sorted by time, and each absorbed
	/// curve is set to null so the outer loop skips it. Example: for curves A, B, C where A and C
	/// match, the result is A (A's keys, then C's), then B.
	/// </summary>
	public virtual void MergeEquivalentCurves()
	{			
		AnimationCurveStruct[] mergedCurves = new AnimationCurveStruct[]{};
		for(int j = 0;j < curves.Length;j++)
		{
			if(curves[j] != null)
			{
				int[] equivalents = new int[]{};
				for(int i = 0;i < curves.Length;i++)
				{
					if(curves[i] != null)
					{
						if(j != i)
						{
							if(curves[j].propertyName == curves[i].propertyName && curves[j].type == curves[i].type && curves[j].path == curves[i].path)
							{
								equivalents = Arrays.AddArrays(equivalents, new int[]{i});
							}
						}
					}
				}
				if(equivalents.Length > 0)
				{
					for(int i = 0;i < equivalents.Length;i++)
					{
						int equivalentIndex = equivalents[i];
						curves[j].keys = Arrays.AddArrays(curves[j].keys, curves[equivalentIndex].keys);
						curves[equivalentIndex] = null;
					}
				}
				mergedCurves = Arrays.AddArrays(mergedCurves, new AnimationCurveStruct[]{curves[j]});
			}
		}
		curves = new AnimationCurveStruct[]{};
		for(int j = 0;j < mergedCurves.Length;j++)
		{
			curves = Arrays.AddArrays(curves, new AnimationCurveStruct[]{mergedCurves[j]});
		}
	}
	
	/// <summary>
	/// For each curve, keeps only the first key at each time, comparing times by exact float
	/// equality, and keeps the survivors in their original order. Example: times 0, 1, 1, 2 become
	/// 0, 1, 2, keeping the earlier of the two keys at 1.
	/// </summary>
	public virtual void TrimRedundantKeys()
	{
		for(int j = 0;j < curves.Length;j++)
		{
			for(int k = 0;k < curves[j].keys.Length;k++)
			{
				for(int m = 0;m < curves[j].keys.Length;m++)
				{
					if(m != k)
					{
						if(curves[j].keys[k] != null && curves[j].keys[m] != null)
						{
							// Key k is non-null here, so the duplicates it nulls are skipped when
							// the outer loop reaches them; the lowest index at a given time wins.
							if(curves[j].keys[k].time == curves[j].keys[m].time)
							{
								curves[j].keys[m] = null;
							}
						}
					}
				}
			}
			KeyframeStruct[] newKeys = new KeyframeStruct[]{};
			int nullCounter = 0;
			for(int m = 0;m < curves[j].keys.Length;m++)
			{
				if(curves[j].keys[m] != null)
				{
					newKeys = Arrays.AddArrays(newKeys, new KeyframeStruct[]{curves[j].keys[m]});
				}
				else
				{
					nullCounter++;
				}
			}
			curves[j].keys = new KeyframeStruct[]{};
			for(int m = 0;m < newKeys.Length;m++)
			{
				curves[j].keys = Arrays.AddArrays(curves[j].keys, new KeyframeStruct[]{newKeys[m]});
			}
		}
	}
	
	public virtual void SmoothTangents()
	{
		SmoothTangents( new string[]{} );
	}
	
	public virtual void SmoothTangents(string[] propertyNames)
	{
		for(int j = 0;j < curves.Length;j++)
		{
			// An empty name list matches every curve; otherwise only curves whose propertyName is
			// in the list are smoothed.
			if(propertyNames.Length == 0 || IsStringInArray(curves[j].propertyName, propertyNames))
			{
				SmoothTangents( curves[j].keys );
			}
		}
	}
	
	/// <summary>
	/// Only keys whose in and out types are both Linear change. Both tangents become their mean and
	/// both types become Free, so SetTangents will no longer recompute them from neighbours.
	/// Example: in 2 and out 4 give 3 on both sides. The KeyframeStruct objects are edited in
	/// place, so the curves that hold them change too.
	/// </summary>
	public virtual void SmoothTangents(KeyframeStruct[] keys)
	{
		for(int j = 0;j < keys.Length;j++)
		{
			if(keys[j].inTangentType == KeyframeStructTangentTpye.Linear && keys[j].outTangentType == KeyframeStructTangentTpye.Linear)
			{
				float meanTangent = ( keys[j].inTangent + keys[j].outTangent ) / 2;
				keys[j].inTangent = meanTangent;
				keys[j].outTangent = meanTangent;
				keys[j].inTangentType = KeyframeStructTangentTpye.Free;
				keys[j].outTangentType = KeyframeStructTangentTpye.Free;
			}
		}
	}
	
	/// <summary>
	/// Uses string ==, so this is an ordinal value comparison, and a null s matches only a null
	/// entry.
	/// </summary>
	public virtual bool IsStringInArray(string s, string[] array)
	{
		for(int j = 0;j < array.Length;j++)
		{
			if(s == array[j])
			{
				return true;
			}
		}
		return false;
	}
	
	public virtual void SetTangents()
	{
		for(int j = 0;j < curves.Length;j++)
		{
			SetTangents(curves[j]);
		}
	}
	
	public virtual void SetTangents(AnimationCurveStruct curveStruct)
	{
		//Remove keys which occur more than once.
		KeyframeStruct[] newKeys = new KeyframeStruct[]{};
		// A key survives only if the next key's time is strictly greater; the last key always
		// survives. In a run of equal times only the last is kept, and a key followed by an
		// earlier time is dropped too. Example: times 0, 1, 1, 2 keep 0, the second 1, and 2.
		for(int j = 0;j < curveStruct.keys.Length;j++)
		{
			if(j < curveStruct.keys.Length - 1)
			{
				if(curveStruct.keys[j].time < curveStruct.keys[j+1].time)
				{
					newKeys = Arrays.AddArrays(newKeys, new KeyframeStruct[]{curveStruct.keys[j]});
				}
			}
			else
			{
				newKeys = Arrays.AddArrays(newKeys, new KeyframeStruct[]{curveStruct.keys[j]});
			}
		}
		if(newKeys.Length != curveStruct.keys.Length)
		{
			curveStruct.keys = newKeys;
		}
		
		// Constant spreads to neighbours. An interior key with a Constant in side makes the
		// previous key's out side Constant, and a Constant out side makes the next key's in side
		// Constant. The first and last keys are never used as sources, but they can change as
		// neighbours.
		for(int j = 1;j < curveStruct.keys.Length-1;j++)
		{
			if(curveStruct.keys[j].inTangentType == KeyframeStructTangentTpye.Constant)
			{
				curveStruct.keys[j-1].outTangentType = KeyframeStructTangentTpye.Constant;
			}
			if(curveStruct.keys[j].outTangentType == KeyframeStructTangentTpye.Constant)
			{
				curveStruct.keys[j+1].inTangentType = KeyframeStructTangentTpye.Constant;
			}
		}
		
		SetTangents(curveStruct.keys);
	}
	
	/// <summary>
	/// Turns tangent types into slopes. Flat gives 0 and Constant gives positive infinity. Linear
	/// or BrokenLinear give the straight-line slope to the previous key on the in side and to the
	/// next key on the out side. Free and any other type keep their stored value. Example: a
	/// previous key at (time 0, value 0) and this key at (2, 4) give an in tangent of 4 / 2 = 2.
	/// </summary>
	public virtual void SetTangents(KeyframeStruct[] keys)
	{
		for(int j = 0;j < keys.Length;j++)
		{
			if(keys[j].inTangentType == KeyframeStructTangentTpye.Flat)
			{
				keys[j].inTangent = 0;
			}
			if(keys[j].inTangentType == KeyframeStructTangentTpye.Linear || keys[j].inTangentType == KeyframeStructTangentTpye.BrokenLinear)
			{
				// The first key has no previous key, so a Linear in side keeps its stored value.
				if(j > 0)
				{
					Vector2 prevVect = new Vector2(keys[j-1].time, keys[j-1].value);
					Vector2 myVect = new Vector2(keys[j].time, keys[j].value);
					Vector2 myOffset = myVect - prevVect;
					// Equal times would divide by zero, so the slope is set to infinity instead.
					if(myOffset.x == 0)
					{
						keys[j].inTangent = Mathf.Infinity;
					}
					else if(myOffset.y == 0)
					{
						keys[j].inTangent = 0;
					}
					else
					{
						keys[j].inTangent = (myOffset.y/myOffset.x);
					}
				}
			}
			if(keys[j].inTangentType == KeyframeStructTangentTpye.Constant)
			{
				keys[j].inTangent = Mathf.Infinity;
			}


			if(keys[j].outTangentType == KeyframeStructTangentTpye.Flat)
			{
				keys[j].outTangent = 0;
			}
			if(keys[j].outTangentType == KeyframeStructTangentTpye.Linear || keys[j].outTangentType == KeyframeStructTangentTpye.BrokenLinear)
			{
				// Likewise, the last key keeps its stored out tangent.
				if(j < keys.Length-1)
				{
					Vector2 nextVect = new Vector2(keys[j+1].time, keys[j+1].value);
					Vector2 myVect = new Vector2(keys[j].time, keys[j].value);
					Vector2 myOffset = nextVect - myVect;
					if(myOffset.x == 0)
					{
						keys[j].outTangent = Mathf.Infinity;
					}
					else if(myOffset.y == 0)
					{
						keys[j].outTangent = 0;
					}
					else
					{
						keys[j].outTangent = (myOffset.y/myOffset.x);
					}
				}
			}
			if(keys[j].outTangentType == KeyframeStructTangentTpye.Constant)
			{
				keys[j].outTangent = Mathf.Infinity;
			}
		}
	}
	
	public virtual void CreateAnimation()
	{
	}
	
	public virtual void PrintAnimation()
	{
	}

	/// <summary>
	/// Returns new curve records with fresh key arrays. The KeyframeStruct objects and the
	/// AnimationCurve are still shared with the originals, so editing a returned key also edits
	/// this component's key.
	/// </summary>
	public virtual AnimationCurveStruct[] GetCurves()
	{
		AnimationCurveStruct[] newCurves = new AnimationCurveStruct[]{};
		for(int j = 0;j < curves.Length;j++)
		{
			newCurves = Arrays.AddArrays(newCurves, new AnimationCurveStruct[]{new AnimationCurveStruct(curves[j])});
		}
		return newCurves;
	}
	
	public virtual GameObject GetGameObject(string path, Transform rootTransform)
	{
		return GetGameObject(path, rootTransform, false);
	}
	/// <summary>
	/// Compares path with the relative path of every transform under rootTransform, including the
	/// root itself, whose relative path is empty; if several match, the last one found wins.
	/// Inactive objects are not searched, because GetComponentsInChildren is called without
	/// includeInactive. If nothing matches and findAlsoByName is set, it falls back to the last
	/// transform named like the final '/'-separated segment, so "Arm/Hand" finds any object named
	/// "Hand".
	/// </summary>
	public virtual GameObject GetGameObject(string path, Transform rootTransform, bool findAlsoByName)
	{
		GameObject returnGameObject = null;
		Component[] transformsInParent = rootTransform.gameObject.GetComponentsInChildren(typeof(Transform));
		foreach(Transform objectTransform in transformsInParent)
		{
			string relPath = GetRelativePath(objectTransform.gameObject, rootTransform);
			if(path == relPath)
			{
				returnGameObject = objectTransform.gameObject;
			}
		}
		if(!returnGameObject)
		{
			if(findAlsoByName)
			{
				string objectName = string.Empty;
				string[] split = path.Split("/"[0]);
				if(split.Length > 0)
				{
					objectName = split[split.Length-1];
				}
				// An empty last segment, as in a path ending with '/', skips the name search.
				if(objectName != string.Empty)
				{
					foreach(Transform objectTransform in transformsInParent)
					{
						if(objectTransform.name == objectName)
						{
							returnGameObject = objectTransform.gameObject;
						}
					}
				}
			}
		}
		return returnGameObject;
	}
	
	/// <summary>
	/// True when go is rootTransform itself or any descendant of it, found by walking up the parent
	/// chain; a null go gives false.
	/// </summary>
	public virtual bool IsParent(GameObject go, Transform rootTransform) 
	{ 
		if(go)
		{
			Transform curr = go.transform;
			while(curr)
			{
				if(curr == rootTransform)
				{
					return true;
				}
				curr = curr.parent;
			}
		}
		return false;
	}

	/// <summary>
	/// Joins names from go up to, but not including, rootTransform with '/'. Example: root/Body/Arm
	/// gives "Body/Arm", and root itself gives an empty string. If go is not under rootTransform,
	/// the walk runs to the top of the hierarchy and returns the full path; a missing rootTransform
	/// gives an empty string.
	/// </summary>
	public virtual string GetRelativePath(GameObject go, Transform rootTransform)
	{
		string retStr = string.Empty;
		if(rootTransform)
		{
			Transform curr = go.transform;
			while(curr && curr != rootTransform)
			{
				if(retStr != string.Empty)
				{
					retStr = curr.name + "/" + retStr;
				}
				else
				{
					retStr = curr.name;
				}
				curr = curr.parent;
			}
		}
		return retStr;
	}

	public virtual void Update()
	{
	}

	/// <summary>
	/// Replaces curveStruct.curve with a new AnimationCurve that has one Keyframe per key. Only the
	/// stored slopes are carried over, so tangent types take effect only through slopes that
	/// SetTangents wrote earlier.
	/// </summary>
	public virtual void CreateCurveFromKeys(AnimationCurveStruct curveStruct)
	{
		curveStruct.curve = new AnimationCurve();
		for(int j = 0;j < curveStruct.keys.Length;j++)
		{
			curveStruct.curve.AddKey(new Keyframe(
				curveStruct.keys[j].time,
				curveStruct.keys[j].value,
				curveStruct.keys[j].inTangent,
				curveStruct.keys[j].outTangent
				));
		}
	}
}

internal static class Arrays
{
	/// <summary>
	/// Returns a new array with first's elements followed by second's, leaving both inputs
	/// unchanged; both must be non-null. Each call copies everything, so the append-in-a-loop
	/// pattern above copies the growing array at every step.
	/// </summary>
	public static T[] AddArrays<T>(T[] first, T[] second)
	{
		T[] result = new T[first.Length + second.Length];
		Array.Copy(first, result, first.Length);
		Array.Copy(second, 0, result, first.Length, second.Length);
		return result;
	}
}

/// <summary>
/// A serializable curve record: target path, type and property name, the editable keys, and a Unity
/// curve built from those keys.
/// </summary>
[System.Serializable]
public class AnimationCurveStruct {
	[HideInInspector]
	public string name;
	public string type;
	public string propertyName;
	public KeyframeStruct[] keys = new KeyframeStruct[]{};	
	public string path;
	public AnimationCurve curve;

	public AnimationCurveStruct()
	{
	}

	/// <summary>
	/// Builds a new keys array but fills it with the same KeyframeStruct objects, and reuses the
	/// same AnimationCurve reference.
	/// </summary>
	public AnimationCurveStruct(AnimationCurveStruct referenceCurve)
	{
		name = referenceCurve.name;
		type = referenceCurve.type;
		propertyName = referenceCurve.propertyName;
		keys = new KeyframeStruct[]{};
		for(int j = 0;j < referenceCurve.keys.Length;j++)
		{
			keys = Arrays.AddArrays(keys, new KeyframeStruct[]{referenceCurve.keys[j]});
		}
		path = referenceCurve.path;
		curve = referenceCurve.curve;
	}
	
	public AnimationCurveStruct(string _type, string _propertyName, string _path)
	{
		type = _type;
		propertyName = _propertyName;
		path = _path;
		// The label is the path, a space, then the property name, so path "Arm" with property "x"
		// gives "Arm x".
		name = path + " " + propertyName;
	}
}

/// <summary>
/// Editable keyframe: time, value, two tangent slopes, and in and out tangent types that the
/// assembler's tangent passes turn into slopes. Types default to Free, and name is a display label
/// rebuilt in every constructor.
/// </summary>
[System.Serializable]
public class KeyframeStruct {
	[HideInInspector]
	public string name;
	public KeyframeStructTangentTpye inTangentType = KeyframeStructTangentTpye.Free;
	public KeyframeStructTangentTpye outTangentType = KeyframeStructTangentTpye.Free;
	public float inTangent;
	public float outTangent;
	public float time;
	public float value;
	
	public KeyframeStruct(Keyframe keyframe)
	{
		inTangent = keyframe.inTangent;
		outTangent = keyframe.outTangent;
		time = keyframe.time;
		value = keyframe.value;
		
		name = value + " @ " + time + " in: " + inTangent + " out: " + outTangent;
	}
	
	public KeyframeStruct(KeyframeStruct keyframe)
	{
		name = keyframe.name;
		inTangent = keyframe.inTangent;
		outTangent = keyframe.outTangent;
		inTangentType = keyframe.inTangentType;
		outTangentType = keyframe.outTangentType;
		time = keyframe.time;
		value = keyframe.value;
		
		name = value + " @ " + time + " in: " + inTangent + " out: " + outTangent;
	}
	
	/// <summary>
	/// Keeps time and value but resets both slopes to 0 and applies the given types, so the slopes
	/// come from SetTangents.
	/// </summary>
	public KeyframeStruct(KeyframeStruct keyframe, KeyframeStructTangentTpye _inTangentType, KeyframeStructTangentTpye _outTangentType)
	{
		name = keyframe.name;
		inTangent = 0;
		outTangent = 0;
		inTangentType = _inTangentType;
		outTangentType = _outTangentType;
		time = keyframe.time;
		value = keyframe.value;
		
		name = value + " @ " + time + " in: " + inTangent + " out: " + outTangent;
	}
	
	public KeyframeStruct(float _time, float _value)
	{
		time = _time;
		value = _value;
		
		name = value + " @ " + time + " in: " + inTangent + " out: " + outTangent;
	}
	
	public KeyframeStruct(float _time, float _value, KeyframeStructTangentTpye _inTangentType, KeyframeStructTangentTpye _outTangentType)
	{
		time = _time;
		value = _value;
		inTangentType = _inTangentType;
		outTangentType = _outTangentType;
		
		// Unlike the other constructors, this label shows the tangent types rather than the slope
		// values.
		name = value + " @ " + time + " in: " + inTangentType + " out: " + outTangentType;
	}
}
