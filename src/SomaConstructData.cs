/*
 * Keeps a shape construct's references filled in, in the editor as well as in play. Each Update
 * calls UpdateReferences, which finds the child transform named "pivot" if none is set, collects
 * child SomaShapeData components when the list is empty, and pads order with ascending indices
 * until it is at least as long as shapes. GetShape maps an index through an order array.
 * OnDrawGizmos outlines the construct on the pivot.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class SomaConstructData : MonoBehaviour
{
    public float 			constructSize 		= 1.0f;
    public Color 			color 				= Color.white;

    public GameObject pivot;

    public SomaShapeData[] shapes				= new SomaShapeData[0];
    public int[] 			order				= new int[0];

    /// <summary>
    /// Uses the order array only when its length matches the shape count; otherwise shapes come
    /// back in plain index order.
    /// </summary>
    public virtual SomaShapeData GetShape(int index, int[] usedOrder)
    {
        if(usedOrder.Length != shapes.Length)
        {
            return shapes[index];
        }
        else
        {
            return shapes[usedOrder[index]];
        }
    }

    public virtual SomaShapeData GetShape(int index)
    {
        return GetShape(index, order);
    }

    public virtual void Start()
    {

    }

    public virtual void Update()
    {
        UpdateReferences();
    }

    public virtual void OnDrawGizmos()
    {
        Gizmos.color = color;

        // The cube's centre is raised by half its size so its bottom face sits on the pivot; for
        // example, size 1 puts the centre 0.5 above.
        if(pivot != null) Gizmos.DrawWireCube(pivot.transform.position + Vector3.up * (constructSize * 0.5f) , Vector3.one * constructSize);
            
    }

    /// <summary>
    /// Fills missing references each frame: the child named "pivot" and, if the shape list is
    /// empty, all child shapes.
    /// </summary>
    public virtual void UpdateReferences()
    {
        Component[] tempComponents = null;

        if(pivot == null)
        {
            // GetComponentsInChildren includes this object's own transform, so this object would
            // match if it were itself named "pivot".
            tempComponents  = gameObject.GetComponentsInChildren( typeof(Transform) );		
            foreach(Transform tempT in tempComponents) 
            {                 
                if(tempT.name == "pivot") 
                {
                    pivot = tempT.gameObject;
                    break;    
                }                               
            }
        }

        // If there are no child shapes the list stays empty, so this search runs again every
        // frame.
        if(shapes.Length == 0)
        {
            tempComponents  = gameObject.GetComponentsInChildren( typeof(SomaShapeData) );		
            foreach(SomaShapeData tempSSD in tempComponents) shapes = (SomaShapeData[])RuntimeServices.AddArrays(typeof(SomaShapeData), shapes, new SomaShapeData[]{tempSSD} );
        }

        while(order.Length < shapes.Length) order = (int[])RuntimeServices.AddArrays(typeof(int), order, new int[]{order.Length});        
    }	
}
