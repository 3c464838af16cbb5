/*
 * On Awake, collects the Transforms under the object named "HastingsManagerObject" whose names
 * match objectNames. Then, every LateUpdate, it raycasts straight down onto terrainLayerMask and
 * moves each one to the height of the hit. The list is built once, so objects added later are
 * ignored until CollectSoldiers runs again.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[System.Serializable]
public class SoldierAnimatorHastingsiCsata : MonoBehaviour
{
	public string[] 	objectNames 		= new string[0];
	
	public LayerMask 	terrainLayerMask;
	public float 		yModifier;
	
	private Transform[] soldiers 			= new Transform[0];
	
	private string PARENT_OBJECT 			= "HastingsManagerObject";
	private float RAYCAST_DISTANCE 			= 1000.0f;
	
	public virtual void Awake()
	{
		CollectSoldiers();
	}
	
	public virtual bool IsStringInArray(string s, string[] strings)
	{
		bool isStringInArray = false;
		for(int i = 0; i < strings.Length; i ++)
		{
			if(strings[i] == s) 
			{
				isStringInArray = true;
				break;
			}
		}
		
		return isStringInArray;
	}
	
	public virtual int TryParseInt(string s)
	{
		int i = 0;

		try
		{
			i = int.Parse(s);
		}
		catch (Exception)
		{	
			// Any text that int.Parse rejects gives -1, so an input of "-1" cannot be told apart
			// from a failed parse.
			i = -1;
		}
		
		return i;
	}
	
	public virtual void CollectSoldiers()
	{

		soldiers 				= new Transform[0];
		GameObject parentObject	= GameObject.Find(PARENT_OBJECT);
		if(parentObject)
		{
			string currentObjectName;

			// The results can include the parent's own Transform, so the parent is matched by name
			// too.
			Component[] temporaryComponents 	= parentObject.GetComponentsInChildren( typeof(Transform) );		
			foreach(Transform temporaryComponent in temporaryComponents)
			{
				currentObjectName 				= temporaryComponent.gameObject.name;

				// Only names with exactly one underscore and a non-negative integer prefix are
				// stripped, e.g. "12_Rifleman" becomes "Rifleman", while "A_B" and "1_2_C" are
				// kept whole.
				var chunks 						= currentObjectName.Split("_"[0]);		
				if(chunks.Length == 2)
				{
							
					if(TryParseInt(chunks[0]) > -1)
					{
						currentObjectName 		= chunks[1];				
					}
					
				}
				
				
				if(IsStringInArray(currentObjectName, objectNames))
				{
					soldiers 					= (Transform[])RuntimeServices.AddArrays(typeof(Transform), soldiers, new Transform[]{temporaryComponent} );
				}
				
			}
		}
	}
	
	public virtual void LateUpdate()
	{
		for(int i = 0; i < soldiers.Length; i ++)
		{
			RaycastHit ray;
			
			Vector3 soldierPosition 		= (soldiers[i] as Transform).position;
			 	// The ray starts at a fixed height of 1000 above the origin, so terrain above that
			 	// height is missed.
			 	soldierPosition.y 			= RAYCAST_DISTANCE;
			
			// When nothing is hit, the position is left unchanged for that frame.
			if ( Physics.Raycast(soldierPosition, -Vector3.up, out ray, Mathf.Infinity, terrainLayerMask.value) )
			{
				
				// The hit height equals the start height minus the ray length, e.g. 1000 - 990 =
				// 10, and yModifier is then added on top.
				float usedTerrainHeight 		  = RAYCAST_DISTANCE - ray.distance + yModifier;	
				
				(soldiers[i] as Transform).position  			= new Vector3( (soldiers[i] as Transform).position.x, usedTerrainHeight, (soldiers[i] as Transform).position.z );				
	            
	        }
    	}
		
	}
}
