/*
 * Lays out DragAndDropClick items inside this object's box. Items can be tilted at random, sorted
 * by bounding volume, and packed into rows that run along primaryDirection and stack along
 * secondaryDirection. Update runs RotateItems or ArrangeItems once when its flag is set. Awake
 * empties the list, so AddItems must supply the items after it runs. ArrangeItems rebuilds the
 * private row fields on every call and uses them for sorting, packing and final placement.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Boo.Lang.Runtime;
using LitJson;

[System.Serializable]
public class DragAndDropBounds : MonoBehaviour {
    public Vector3 primaryDirection;
    public Vector3 secondaryDirection;
	public DragAndDropClick[] items;
	public Vector3 randomRotationBounds;
	public float itemBoundsBorder;
	public bool rotateItems;
	public bool arrangeItems;
	public bool drawOnSelected;
	public SortBySize sortBySize;

	/// <summary>
	/// Holds the offset of each placed item's centre from the box corner, in placement order.
	/// </summary>
	private Vector3[] itemPositions;
	private int rowIndex;
	/// <summary>
	/// startIndexes, itemsWidth and itemsHeight are parallel per-row arrays: the row's first item
	/// index, the width used so far, and the tallest item so far.
	/// </summary>
	private int[] startIndexes;
	private float[] itemsWidth;
	private float[] itemsHeight;
	private float boundWidth;
	private float boundHeight;

	public DragAndDropBounds(){
        primaryDirection = Vector3.right;
        secondaryDirection = -Vector3.up;
		items = new DragAndDropClick[]{  };
		randomRotationBounds = new Vector3( 10, 10, 10 );
		itemBoundsBorder = 0.5f;
		sortBySize = SortBySize.Descending;
	}

	public virtual void Awake () {
		// Discards any items set before Awake, so AddItems has to be called afterwards.
		items = new DragAndDropClick[]{  };
	}

	public virtual void Update () {
		if (rotateItems) {
			this.RotateItems();
			rotateItems = false;
		}

		if (arrangeItems) {
			this.ArrangeItems();
			arrangeItems = false;
		}
	}

	public void AddItems ( DragAndDropClick[] _items ) {
		items = _items;
	}

    public virtual void RotateItems() {
        int i = 0;
        for (; i < ((DragAndDropClick[])items).Length; i++) {
            Vector3 axis = new Vector3(
				UnityEngine.Random.Range( -randomRotationBounds.x, randomRotationBounds.x ),
				UnityEngine.Random.Range( -randomRotationBounds.y, randomRotationBounds.y ),
				UnityEngine.Random.Range( -randomRotationBounds.z, randomRotationBounds.z )
			);
            // Adds a random Euler offset within ±randomRotationBounds to each item's parent, so
            // each item needs a parent transform. Bounds are rebuilt after the turn.
            items[i].transform.parent.rotation = Quaternion.Euler(items[i].transform.parent.eulerAngles + axis);

            items[i].CreateMeshBounds(itemBoundsBorder);
            items[i].SetRandomTransform();
        }
    }

    public void ArrangeItems() {
        int i;
        int a = 0;
        itemPositions = new Vector3[]{};
        rowIndex = 0;
        startIndexes = new int[]{ 0 };
        itemsWidth = new float[]{ 0 };
        itemsHeight = new float[]{ 0 };
        // The box size is read from localScale on the axis each direction mostly points along. The
        // directions are used as given and are not rotated with the transform.
        boundWidth = GetSize(primaryDirection, transform.localScale);
        boundHeight = GetSize(secondaryDirection, transform.localScale);

        float[] itemVolumes = new float[items.Length];
        i = 0;
        Vector3 extends;
        for( ; i < ((DragAndDropClick[])items).Length; i++ ) {
            extends = items[i].GetBounds().extents;
            // Volume is computed from extents (half sizes). Only the relative order is used.
            itemVolumes[ i ] = extends.x * extends.y * extends.z;
        }

        DragAndDropClick[] sortedItems = new DragAndDropClick[items.Length];
        int sortedItemIndex = 0;
        float smallestVolume;
        int smallestVolumeIndex = 0;
        i = 0;
        if (sortBySize == SortBySize.Ascending) {
            for( ; i < ((DragAndDropClick[])items).Length; i++ ) {
                // Selection sort: each pass takes the smallest remaining positive volume and
                // zeroes it so it is never picked again. A pass that finds no positive volume ends
                // the sort.
                smallestVolumeIndex = -1;
                smallestVolume = Mathf.Infinity;

                int j = 0;
                for(; j < ((float[])itemVolumes).Length; j++ ) {
                    if (
                        itemVolumes[ j ] <= smallestVolume &&
                        itemVolumes[ j ] > 0
                    ) {
                        smallestVolume = itemVolumes[ j ];
                        smallestVolumeIndex = j;
                    }
                }

                if (smallestVolumeIndex > -1) {
                    sortedItems[ sortedItemIndex ] = items[ smallestVolumeIndex ];
                    itemVolumes[ smallestVolumeIndex ] = 0;

                    sortedItemIndex++;
                }
                else {
                    break;
                }
            }
        }
        else if (sortBySize == SortBySize.Descending) {
            // Same selection, taking the largest instead. Because of >=, ties go to the later
            // index.
            for (i = 0; i < ((DragAndDropClick[])items).Length; i++ ) {
                int largestVolumeIndex = -1;
                float largestVolume = -1;

                int j = 0;
                for(; j < ((float[])itemVolumes).Length; j++ ) {
                    if (
                        itemVolumes[ j ] >= largestVolume &&
                        itemVolumes[ j ] > 0
                    ) {
                        largestVolume = itemVolumes[ j ];
                        largestVolumeIndex = j;
                    }
                }

                if (largestVolumeIndex > -1) {
                    sortedItems[ sortedItemIndex ] = items[ largestVolumeIndex ];
                    itemVolumes[ largestVolumeIndex ] = 0;

                    sortedItemIndex++;
                }
                else {
                    break;
                }
            }
        }

        int sortedItemCount = 0;
        i = 0;
        for( ; i < ((DragAndDropClick[])sortedItems).Length; i++ ) {
            if (sortedItems[ i ] != null) {
                sortedItemCount++;
            }
        }

        // Items are reordered only when every slot was filled, meaning all volumes were positive.
        // Otherwise the old order is kept.
        if (smallestVolumeIndex != -1 && sortedItemCount == ((DragAndDropClick[])sortedItems).Length) {
            items = sortedItems;
        }

        // Each pass fills one row from its start index. An item that would push the row past
        // boundWidth opens a new row starting at that item. For example, with boundWidth 4 and
        // widths 1.5, 1.5 and 2, the first two go in row 0 (width 3) and row 1 starts at the
        // third. The loop stops when every item has a position, when the row count reaches the
        // item count, or after more than 100 inner steps.
        while (((Vector3[])itemPositions).Length < items.Length && rowIndex < ((DragAndDropClick[])items).Length) {
            i = startIndexes[ rowIndex ];
            for( ; i < ((DragAndDropClick[])items).Length; i++ ) {
                if (items[ i ] != null) {
                    // Extents are half sizes, so doubling them gives the full width and height
                    // along each direction.
                    float itemWidth = GetSize(primaryDirection, items[ i ].GetBounds().extents) * 2;
                    float itemHeight = GetSize(secondaryDirection, items[ i ].GetBounds().extents) * 2;

                    if (itemsWidth[ rowIndex ] + itemWidth > boundWidth) {
                        startIndexes = (int[])RuntimeServices.AddArrays( typeof(int), startIndexes, new int[]{ i } );
                        itemsWidth = (float[])RuntimeServices.AddArrays( typeof(float), itemsWidth, new float[] { 0 } );
                        itemsHeight = (float[])RuntimeServices.AddArrays( typeof(float), itemsHeight, new float[] { 0 } );

                        rowIndex++;

                        break;
                    }

                    float itemOffsetY = 0;
                    // This row starts after the summed heights of all earlier rows.
                    for(int j = 0; j < rowIndex; j++ ) {
                        itemOffsetY += itemsHeight[ j ];
                    }

					// Row height is the tallest item placed so far in this row.
					itemsHeight[ rowIndex ] = Mathf.Max( itemsHeight[ rowIndex ], itemHeight );

                    // Shifts shorter items by a random amount within the row's current height, so
                    // they don't all line up on the row's starting edge.
                    float randomizeHeight = UnityEngine.Random.Range( 0, itemsHeight[ rowIndex ] - itemHeight );

                    itemPositions = (Vector3[])RuntimeServices.AddArrays( typeof(Vector3), itemPositions, new Vector3[]{ ( primaryDirection * ( itemsWidth[ rowIndex ] + itemWidth * 0.5f) ) + ( secondaryDirection * ( itemOffsetY + itemHeight * 0.5f + randomizeHeight ) ) } );
                    itemsWidth[ rowIndex ] = itemsWidth[ rowIndex ] + itemWidth;
                }

                a++;
            }

            if (a > 100) {
                break;
            }
        }

        // Moves the origin from the box centre to its corner, half a width back along
        // primaryDirection and half a height back along secondaryDirection, because positions were
        // built from zero.
        Vector3 offset = transform.position - ( primaryDirection * boundWidth * 0.5f ) - ( secondaryDirection * boundHeight * 0.5f );
        i = 0;
        // Only items that received a position are moved.
        for( ; i < ((DragAndDropClick[])items).Length && i < ((Vector3[])itemPositions).Length; i++ ) {
            items[ i ].transform.parent.position = offset + itemPositions[ i ];
            items[ i ].SetRandomTransform();
        }
    }

    /// <summary>
    /// Returns the component of scaleVector on the axis where directionVector has the largest
    /// absolute value, with ties going to the later axis. For example, (0,-1,0) gives
    /// scaleVector.y.
    /// </summary>
    public float GetSize(Vector3 directionVector, Vector3 scaleVector) {
        directionVector.x = Mathf.Abs( directionVector.x );
        directionVector.y = Mathf.Abs( directionVector.y );
        directionVector.z = Mathf.Abs( directionVector.z );

        return directionVector.x <= directionVector.y ? ( directionVector.y <= directionVector.z ? scaleVector.z : scaleVector.y ) : ( directionVector.x <= directionVector.z ? scaleVector.z : scaleVector.x );
    }

    public void OnDrawGizmos() {
    }

	public void FixRotation () {
		transform.localRotation = Quaternion.identity;
	}

	public Vector3 GetMinAxis () {
		// Returns the transform axis of the smallest localScale component (forward for z, up for
		// y, right for x), with ties going to the later axis.
		return transform.localScale.x >= transform.localScale.y ? ( transform.localScale.y >= transform.localScale.z ? transform.forward : transform.up ) : ( transform.localScale.x >= transform.localScale.z ? transform.forward : transform.right );
	}

	/// <summary>
	/// Snaps to -1, 0 or 1, and exactly ±0.5 gives 0. DiscretizeVector applies this to each
	/// component, so (0.7,-0.2,-0.6) becomes (1,0,-1).
	/// </summary>
	public float DiscretizeNumber ( float number ) {
		if (number < -0.5f) {
			number = -1;
		}
		else if (number > 0.5f) {
			number = 1;
		}
		else {
			number = 0;
		}

		return number;
	}

	public Vector3 DiscretizeVector ( Vector3 vector ) {
		return new Vector3( DiscretizeNumber( vector.x ), DiscretizeNumber( vector.y ), DiscretizeNumber( vector.z ) );
	}

	public void Main () {
	}

}
