/*
 * Lays objects out in centred grids, one grid per hierarchy entry. When play starts, each entry
 * that has a referenceObject gets itemCount clones under the same parent, appended to objects, and
 * the reference itself is deactivated. Each frame during play, every object is placed on its grid
 * cell and scaled by the entry's scale. When a bendTarget is set, z is also offset along a sine
 * curve. Each grid's origin is stored in @base, which must have at least as many entries as
 * hierarchy. In edit mode nothing happens.
 */
using System;
using System.Linq;
using UnityEngine;
[Serializable]
public class HierarchyDataKozepkoriEgyhaz
{
	public GameObject anchor;
	public float scale = 1.0f;
	public int itemCount = 1;
	public int rowCount = 1;
	public GameObject referenceObject;
	public GameObject[] objects = new GameObject[0];
}

[Serializable]
[ExecuteInEditMode()]
public class HierarchyManagerKozepkoriEgyhaz : MonoBehaviour
{
	public HierarchyDataKozepkoriEgyhaz[] hierarchy = new HierarchyDataKozepkoriEgyhaz[0];
	public bool setupHierarchy;
	public float itemSpace = 0.8f;
	public float itemSpaceGap = 0.2f;
	public GameObject bendTarget;
	public float bendBase;
	public Vector2[] @base = new Vector2[0];
	public virtual void Awake (){
		if (Application.isPlaying){
			int i;
			for(i = 0; i < hierarchy.Length; i++){
				if (hierarchy[i].referenceObject){
					int j = 0;
					
					// Clones start at the parent's origin, and Update moves them into their cells.
					for(j = 0; j < hierarchy[i].itemCount; j++){
						GameObject newObject = (GameObject)Instantiate(hierarchy[i].referenceObject);
						newObject.name = hierarchy[i].referenceObject.name + "" + j;
						newObject.transform.parent = hierarchy[i].referenceObject.transform.parent;
						newObject.transform.localPosition = Vector3.zero;
						hierarchy[i].objects = hierarchy[i].objects.Concat(new GameObject[] { newObject }).ToArray();
					}
					hierarchy[i].referenceObject.SetActive(false);
				}
			}
		}
	}
	public virtual void Update (){
		if (Application.isPlaying){
			int i;
			for(i = 0; i < hierarchy.Length; i++){
				// Columns are itemCount divided by rowCount as a float. Example: 6 items, 2 rows,
				// spacing (0.8+0.2) and scale 1 give 3 columns, step 1, originX -1 and originY
				// -0.5. Object 4 then sits at x = -1 + 1*(4%3) = 0 and y = -0.5 + floor(4/3) =
				// 0.5.
				float numColumns = (hierarchy[i].itemCount + 0f) / hierarchy[i].rowCount;
				float step = (itemSpace + itemSpaceGap ) * hierarchy[i].scale;
				float originX = step * numColumns * -0.5f + step * 0.5f;
				float originY = step * hierarchy[i].rowCount * -0.5f + step * 0.5f;
				@base[i].x = originX;
				@base[i].y = originY;
				int j;
				for(j = 0; j < hierarchy[i].objects.Length; j++){
					Vector3 position = hierarchy[i].objects[j].transform.localPosition;
					position.x = originX + step * (j % numColumns);
					hierarchy[i].objects[j].transform.localPosition = position;
					position = hierarchy[i].objects[j].transform.localPosition;
					position.y = originY + step * Mathf.Floor(j / numColumns);
					hierarchy[i].objects[j].transform.localPosition = position;
					if (bendTarget){
						// The local x position, relative to bendBase, is turned into an angle in
						// quarter turns and clamped to ±π. Its sine then scales bendTarget's local
						// z; an object at x equal to bendBase gets a z near zero.
						float angle = (((hierarchy[i].objects[j].transform.localPosition.x - bendBase + 0.001f) / bendBase) * Mathf.PI) * 0.5f;
						angle = Mathf.Clamp(angle,-Mathf.PI,Mathf.PI);
						position = hierarchy[i].objects[j].transform.localPosition;
						position.z = Mathf.Sin(angle) * bendTarget.transform.localPosition.z;
						hierarchy[i].objects[j].transform.localPosition = position;
					}
					hierarchy[i].objects[j].transform.localScale = Vector3.one * hierarchy[i].scale;
				}
			}
		}
	}
}
