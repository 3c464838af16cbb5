/*
 * Handles a draggable object's part of a drag-and-drop export. Highlight and MouseExit show or
 * hide an outline on the cached materials, using the outline colour from the ExportManager on the
 * GameObject named "Export Manager". MouseDrag starts the drag or moves an on-screen icon while
 * the camera is frozen. MouseUp ends the drag and, if the cursor moved and was released at the
 * screen edge, exports the object through SendDrags. The start and stop of each drag are reported
 * through k.telriLiaJsonInspector and k.service.
 */
using System;
using UnityEngine;

[Serializable]
public class DragComponent : MonoBehaviour
{
	[HideInInspector]
	public Texture2D		dragIkon;
	public ColliderPlace	colliderPlace = ColliderPlace.Renderers;
	public ColliderType		colliderType = ColliderType.Box;
	public float			colliderScale = 0.8f;
	
	private kCameraControl	tempCamera;
	private GameObject		fo;
	private Vector2			tempMos;
	private float			outline;
	private Material[,]		tempMaterials;
	
	private float			tempTime;
	private bool			timeMode;
	
	private object[]		temp;
	
	[HideInInspector]
	public bool				highlighted;
	
		
	
	public virtual  void Awake()
	{
		Renderer[] r = GetComponentsInChildren<Renderer>();
		
		if(r != null)
		{
			// Rows are renderers and columns are material slots, with room for 20 per renderer.
			// Slots a renderer does not fill stay null, and Highlight and MouseExit skip them.
			tempMaterials = (Material[,])Array.CreateInstance(typeof(Material), r.Length, 20);
			
			for(int i = 0; i < r.Length; i++)
				for(int j = 0; j < r[i].materials.Length; j++)
					tempMaterials[i,j] = r[i].materials[j];
		}
	}
	
	public virtual  void SmoothNormals()
	{
     	Component[] meshFilters = GetComponentsInChildren(typeof(MeshFilter));
		
		if(meshFilters != null)
     	foreach (MeshFilter meshFilter in meshFilters) 
     	{      
			Vector3[] verticies = meshFilter.mesh.vertices;
			Vector3[] normals = meshFilter.mesh.normals;
		
			// Each pair of vertices at the same position gets the normalized sum of their normals,
			// so split vertices along a seam shade smoothly. Unity's Vector3 equality allows a
			// small tolerance. Every pair is compared, so the cost grows with the square of the
			// vertex count.
			for(int i = 0; i < verticies.Length; i++)
			for(int j = i; j < verticies.Length; j++)
			{
				if(verticies[i] == verticies[j])
				{
					normals[i] = (normals[i] + normals[j]).normalized;
					normals[j] = normals[i];
				}
			}
         
         	meshFilter.mesh.normals = normals;
     	}
	}
	
	public virtual  void MouseExit()
	{
		Color tempValue;
		
		ExportManager tempCollider = GameObject.Find("Export Manager").GetComponent("ExportManager") as ExportManager; 
		
		highlighted = false;
		
		if(tempCollider != null && tempMaterials != null)
		{
			Material tempMaterial;		
			
			foreach(object tempObject in tempMaterials)
			{
				tempMaterial = tempObject as Material;
				tempValue = tempCollider.outlineColor;
				// Alpha 0 hides the outline but keeps its colour; Highlight uses the same colour
				// with alpha 1.
				tempValue.a = 0;
				if(tempMaterial != null)
					tempMaterial.SetColor("_DragOutlineColor", tempValue); 
			}
		}
	}

	public virtual  void MouseDrag()
	{
		if(enabled)
		{
			// If a "dragIkon" object exists, the drag is already under way and only the icon
			// moves, 9 pixels right of the cursor with its top edge 17 pixels below it. Otherwise
			// this is the first call, and the drag is set up.
			if(GameObject.Find("dragIkon") && fo != null)
				((GUITexture)fo.GetComponent(typeof(GUITexture))).pixelInset = new Rect(Input.mousePosition.x + 9, Input.mousePosition.y - dragIkon.height - 17, dragIkon.width, dragIkon.height);
			else
			{
				// The start position is kept so that MouseUp can tell whether the cursor moved.
				tempMos = Input.mousePosition;
				
				k.telriLiaJsonInspector.AddStartDragFunction();
				k.service.SendMsgToTelriLia();
								
				tempCamera = k.cameraManager.GetCurrentCamera(); 
				// The camera and the camera manager are switched off for the drag and switched
				// back on in MouseUp.
				tempCamera.enabled = false;
				k.cameraManager.enabled = false;
				
				fo = new GameObject("dragIkon");
				fo.layer = gameObject.layer;
				
				fo.AddComponent(typeof(GUITexture));
				// Zero x and y scale with a pixelInset places the GUITexture in screen pixels.
				fo.transform.localScale = new Vector3(0,0,1);
				fo.transform.position = new Vector3(0,0,0);
				
				((GUITexture)fo.GetComponent(typeof(GUITexture))).texture = dragIkon as Texture;
				((GUITexture)fo.GetComponent(typeof(GUITexture))).pixelInset = new Rect(Input.mousePosition.x, Input.mousePosition.y - dragIkon.height, dragIkon.width, dragIkon.height);
			}
		}	
	}

	public virtual  void MouseUp()
	{
		if(enabled && GameObject.Find("dragIkon") != null)
		{
			DestroyImmediate(fo);
			
			tempCamera = k.cameraManager.GetCurrentCamera(); 
			tempCamera.enabled = true;
			k.cameraManager.enabled = true;
			
			// Exports only if the cursor moved and was released on or past a screen edge. On a
			// screen 1920 pixels wide, x = 0 or x = 1920 qualifies, but x = 1919 does not.
			if(tempMos != new Vector2(Input.mousePosition.x, Input.mousePosition.y))
			if(Input.mousePosition.x <= 0 || Input.mousePosition.y <= 0 || Input.mousePosition.x >= Screen.width || Input.mousePosition.y >= Screen.height)
			{
				tempTime = Time.realtimeSinceStartup;
				
				SendDrags();
				
				Debug.Log("Export finished. Export time: " + (Time.realtimeSinceStartup - tempTime) + " seconds.\n" + gameObject.name + " exported.");
			}
	
			// The stop message is sent whether or not an export happened.
			k.telriLiaJsonInspector.AddStopDragFunction();
			k.service.SendMsgToTelriLia();
		}
	}

	public virtual  void Highlight()
	{
		Color tempValue;
		
		ExportManager tempCollider = GameObject.Find("Export Manager").GetComponent("ExportManager") as ExportManager; 
		
		highlighted = true;
		
		if(tempCollider != null && tempMaterials != null)
		{			
			Material tempMaterial;
			
			foreach(object tempObject in tempMaterials)
			{
				tempMaterial = tempObject as Material;
				tempValue = tempCollider.outlineColor;
				tempValue.a = 1f;
				if(tempMaterial != null)
					tempMaterial.SetColor("_DragOutlineColor", tempValue); 
			}
		}
	}

	public virtual  void SendDrags()
	{
		// Asset 1 holds a count N, and assets 2 to 2N+1 hold the drag data. For example, N = 3
		// loads assets 2 to 7 into six entries.
		TextAsset res = Resources.Load("Drags/" + gameObject.name + "/1") as TextAsset;
		
	    if(res != null)
	    {
			int dragCount = int.Parse(res.text);
			Debug.Log(dragCount);
			string[] drags = new string[dragCount*2];
			
			for(int i = 0; i < drags.Length; i++)
			{
				res = Resources.Load("Drags/" + gameObject.name + "/" + (i + 2)) as TextAsset;
				
		    	drags[i] = res.text;
			}
			
			k.telriLiaJsonInspector.AddMeshDropFunction(drags);
			k.service.SendMsgToTelriLia();
			
			Debug.Log(gameObject.name + " exported.");		    
	    }
		else 
		if(temp == null)
			temp = DragExporter.GameObjectoMeshToFile(gameObject);
		else
		{
			// Without prepared assets, the first drop only generates mesh data through
			// DragExporter and stores it in temp. Later drops send that data, skipping its first
			// two entries.
			string[] t = new string[temp.Length -2];
			for(int i = 0; i < t.Length; i++)
				t[i] = temp[i + 2] as string;

			k.telriLiaJsonInspector.AddMeshDropFunction(t);
			k.service.SendMsgToTelriLia();
		}
		
		// Cleared here so that ClearDrag allows another object to be highlighted.
		highlighted = false;
	}

	public virtual  void Main()
	{
	}

}
