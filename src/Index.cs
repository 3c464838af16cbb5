/*
 * Serializable x, y, z integer triple used as a grid coordinate, where -1 on every axis marks the
 * unset state. It can be reset, copied from three values or from another Index, and compared with
 * either form.
 */
using UnityEngine;

[System.Serializable]
public class Index {
	public int x;
	public int y;
	public int z;

	//---------------------------------------------------------

	public Index () {
		// -1 on each axis is the unset state, which ResetIndex restores.
		x = -1;
		y = -1;
		z = -1;
	}

	//---------------------------------------------------------

	public virtual void ResetIndex () { x = y = z = -1; }

	//---------------------------------------------------------

	public virtual void CopyValueFrom (int _x, int _y, int _z) {
		x = _x; 
		y = _y;
		z = _z;
	}

	public virtual void CopyValueFrom (Index source) {
		// A null source throws before any field changes.
		CopyValueFrom (source.x, source.y, source.z);
	}

	//---------------------------------------------------------

	public virtual bool IsEqual (Index source) {
		// Short-circuits, so y and z are compared only while the earlier axes match; a null source
		// throws.
		bool result = x == source.x;
		if (result) { result = y == source.y; } 
		if (result) { result = z == source.z; } 
		return result;
	}

	public virtual bool IsEqual (int _x, int _y, int _z) {
		bool result = x == _x;
		if (result) { result = y == _y; } 
		if (result) { result = z == _z; } 
		return result;
	}

	//---------------------------------------------------------
}
