/*
 * Keeps a set of invisible box colliders laid out around the screen, with local units matching
 * screen pixels. Four strips sit along the screen edges, and eight boxes fill the rectangles in a
 * Text2DStickAreaManager's rectData. The owner must pass its manager through
 * SetText2DStickAreaManager before it calls Update, because Update reads rectData and
 * UpdateReferences creates nothing until a manager is set. Each Update first creates any missing
 * collider under the manager's colliderParent, then sizes and places every one from Screen,
 * kScreen.rect and the rects.
 */
using UnityEngine;
[System.Serializable]
public class Text2DStickAreaManagerColliderData{
	public Collider leftCollider;
	public Collider rightCollider;
	public Collider topCollider;
	public Collider bottomCollider;
	public Collider leftTopCornerCollider;
	public Collider rightTopCornerCollider;
	public Collider leftBottomCornerCollider; 
	public Collider rightBottomCornerCollider;
	public Collider leftCenterCollider;
	public Collider rightCenterCollider;
	public Collider topCenterCollider;
	public Collider bottomCenterCollider;
	private Text2DStickAreaManager text2DStickAreaManager;
	/// <summary>
	/// Update recomputes this from gapSize, so a gap of 20 gives 40.
	/// </summary>
	private float colliderSize=2f;
	/// <summary>
	/// Each rect collider is shifted outward by half this value along its direction.
	/// </summary>
	private int gapSize=20;
	public virtual void SetText2DStickAreaManager(Text2DStickAreaManager _text2DStickAreaManager){
		text2DStickAreaManager=_text2DStickAreaManager;
	}
	public virtual void Update(){
		UpdateReferences();
		colliderSize=gapSize*2f;
		if(leftCollider!=null){
			// Side strips are colliderSize thick and centred on the screen edge, so half of each
			// lies outside the screen.
			leftCollider.transform.localScale=new Vector3(colliderSize,Screen.height,colliderSize);
			leftCollider.transform.localPosition=new Vector3(0,Screen.height*.5f,0);
		}
		if(rightCollider!=null){
			rightCollider.transform.localScale=new Vector3(colliderSize,Screen.height,colliderSize);
			rightCollider.transform.localPosition=new Vector3(Screen.width,Screen.height*.5f,0);
		}
		if(topCollider!=null){
			// Centred on y 0 with a height of twice kScreen.rect.top, the strip reaches from the
			// edge down to rect.top. The bottom strip does the same from rect.bottom to
			// Screen.height: 1080 and 1000 give a height of 160 centred at 1080.
			topCollider.transform.localScale=new Vector3(Screen.width,kScreen.rect.top*2,1);
			topCollider.transform.localPosition=new Vector3(Screen.width*.5f,0,0);
		}
		if(bottomCollider!=null){
			bottomCollider.transform.localScale=new Vector3(Screen.width,(Screen.height-kScreen.rect.bottom)*2,1);
			bottomCollider.transform.localPosition=new Vector3(Screen.width*.5f,Screen.height,0);
		}
		// The sign pairs set each box's shift direction; corner boxes move on both axes, centre
		// boxes on one.
		SetCollider(leftTopCornerCollider,text2DStickAreaManager.rectData.leftTopRect,1,1);
		SetCollider(rightTopCornerCollider,text2DStickAreaManager.rectData.rightTopRect,-1,1);
		SetCollider(leftBottomCornerCollider,text2DStickAreaManager.rectData.leftBottomRect,1,-1);
		SetCollider(rightBottomCornerCollider,text2DStickAreaManager.rectData.rightBottomRect,-1,-1);
		SetCollider(leftCenterCollider,text2DStickAreaManager.rectData.leftRect,1,0);
		SetCollider(rightCenterCollider,text2DStickAreaManager.rectData.rightRect,-1,0);
		SetCollider(topCenterCollider,text2DStickAreaManager.rectData.topRect,0,1);
		SetCollider(bottomCenterCollider,text2DStickAreaManager.rectData.bottomRect,0,-1);
	}
	public virtual void SetCollider(Collider collider,Rect rect,int directionX,int directionY){
		if(collider!=null){
			// A rect of zero or negative width or height disables the collider and leaves its last
			// size and position as they were.
			if(!(rect.width<=0) && !(rect.height<=0)){
				collider.enabled=true;
				collider.transform.localScale=new Vector3(rect.width,rect.height,colliderSize);
				// The box is placed at the rect centre plus a half-gap shift: rect (0,0,100,50)
				// with direction (1,1) and gap 20 lands at (60,35).
				collider.transform.localPosition=new Vector3(rect.x+rect.width*.5f+gapSize*.5f*directionX,rect.y+rect.height*.5f+gapSize*.5f*directionY,0);
			}else{
				collider.enabled=false;
			}
		}
	}
	public virtual void UpdateReferences(){
		if(text2DStickAreaManager!=null){
			// Unity's null check is also true for destroyed colliders, so they are recreated here.
			if(leftCollider==null)leftCollider=CreateCollider("leftCollider",text2DStickAreaManager.colliderParent);
			if(rightCollider==null)rightCollider=CreateCollider("rightCollider",text2DStickAreaManager.colliderParent);
			if(topCollider==null)topCollider=CreateCollider("topCollider",text2DStickAreaManager.colliderParent);
			if(bottomCollider==null)bottomCollider=CreateCollider("bottomCollider",text2DStickAreaManager.colliderParent);
			if(leftTopCornerCollider==null)leftTopCornerCollider=CreateCollider("leftTopCornerCollider",text2DStickAreaManager.colliderParent);
			if(rightTopCornerCollider==null)rightTopCornerCollider=CreateCollider("rightTopCornerCollider",text2DStickAreaManager.colliderParent);
			if(leftBottomCornerCollider==null)leftBottomCornerCollider=CreateCollider("leftBottomCornerCollider",text2DStickAreaManager.colliderParent);
			if(rightBottomCornerCollider==null)rightBottomCornerCollider=CreateCollider("rightBottomCornerCollider",text2DStickAreaManager.colliderParent);
			if(leftCenterCollider==null)leftCenterCollider=CreateCollider("leftCenterCollider",text2DStickAreaManager.colliderParent);
			if(rightCenterCollider==null)rightCenterCollider=CreateCollider("rightCenterCollider",text2DStickAreaManager.colliderParent);
			if(topCenterCollider==null)topCenterCollider=CreateCollider("topCenterCollider",text2DStickAreaManager.colliderParent);
			if(bottomCenterCollider==null)bottomCenterCollider=CreateCollider("bottomCenterCollider",text2DStickAreaManager.colliderParent);
		}
	}
	public virtual Collider CreateCollider(string name,Transform parent){
		// A cube primitive carries a BoxCollider and a renderer; disabling the renderer leaves an
		// invisible collider.
		Collider collider=GameObject.CreatePrimitive(PrimitiveType.Cube).GetComponent<BoxCollider>();
		collider.gameObject.name=name;
		collider.transform.SetParent(parent);
		collider.gameObject.GetComponent<Renderer>().enabled=false;
		return collider;
	}
}
