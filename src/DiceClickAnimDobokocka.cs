/*
 * Turns clicks on a die into a throw animation with a new material set. Update acts only while
 * kamera is the current camera. A fresh Fire1 press whose ray hits dobokocka or one of its
 * children advances diceIndex, shows one random result object, switches to kameraAnim and starts
 * PlayAnim. OnCameraFadedOut applies the materials once the switch toward kameraAnim fades out.
 * PlayAnim waits waitTime and then switches back to kamera, unless OnControlButtonClick has
 * cleared wait and stopped the coroutine first.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class DiceMaterials  {
	
	public Material[] diceMaterials;
	
	public DiceMaterials(){
		
		diceMaterials=new Material[2];
		
	}

}




[System.Serializable]
public class DiceClickAnimDobokocka : MonoBehaviour {

	public kCameraControl kamera;

	public kCameraControl kameraAnim;

	public GameObject dobokocka;

	public GameObject[] dobasok= new GameObject[6] ;

	public Animation kockaAnim;

	public DiceMaterials[] materials;

	public kCustomWindow windowFeladat;

		public string buttonName;

		public float waitTime=3;
		
		
		
		/// <summary>
		/// Set on the press and cleared only when Fire1 is released, so a held button counts once.
		/// </summary>
		private bool mouseDown=false;
		
		private bool wait=false;

		private int diceIndex;


	// Use this for initialization
	
	
	public virtual void  Start (){
		
			Reset(0);
		
	}
	
	
	public virtual void  Reset ( int id  ){

		diceIndex=id;

		ChangeMaterials(diceIndex);


	}

	
	public virtual IEnumerator  PlayAnim ( int id  ){
     		
		k.control.SetRotatingVisible(false);
			
		k.animations.Rewind(kockaAnim.gameObject.name);

		k.animations.Play(kockaAnim.gameObject.name);
	
		wait=true;
		
		yield return new WaitForSeconds(waitTime);
		
		if(wait){
		
		k.cameraManager.Switch(k.cameraManager.GetCameraIndex(kamera),FadingMethod.Texture);
	
		k.control.SetRotatingVisible(true);
		
		diceIndex=id;		
		}
	
	}
	
	public virtual void  ChooseRandomDice (){

		// The int overload excludes 6, so n is 0 to 5, and only the object at index n keeps its
		// renderer on.
		int n = Random.Range(0, 6);
		for(int i=0; i<dobasok.Length; i++)
		{
			if(i==n)
				dobasok[i].GetComponent<Renderer>().enabled=true;

			else
				dobasok[i].GetComponent<Renderer>().enabled=false;
		}
	}
	
	
	public virtual void  ChangeMaterials ( int id  ){

			
		
		dobokocka.GetComponent<Renderer>().materials = materials[id].diceMaterials;
		
		for(int j=0;j<dobasok.Length;j++)
		
			dobasok[j].GetComponent<Renderer>().materials = materials[id].diceMaterials;
	}
	
	
	// Update is called once per frame
	
	public virtual void  Update (){
		
		if(k.cameraManager.GetCurrentCamera()==kamera){
		
		if ( Input.GetButton ("Fire1") && mouseDown==false) {
			
			mouseDown=true;
			
			
			Ray  ray2  = k.cameraManager.GetCurrentCamera().GetComponent<Camera>().ScreenPointToRay ( Input.mousePosition );

			RaycastHit hit;
			if(Physics.Raycast(ray2, out hit, 100) && hit.transform.IsChildOf(dobokocka.transform)){
				
				// With 3 material sets and index 2, the next click gives (2+1) % 3 = 0.
				diceIndex = (diceIndex + 1) % materials.Length;
				ChooseRandomDice();
				k.cameraManager.Switch(k.cameraManager.GetCameraIndex(kameraAnim));
				StartCoroutine ( "PlayAnim" , diceIndex );
				
			}
		}
		
		if ( !Input.GetButton ("Fire1") )
			mouseDown=false;    
		}
	}
	
	public virtual void  OnCameraFadedOut ( object[] @params  ){
	
		kCameraControl  cameraFlyingTo  = (kCameraControl) @params[0];
		
		if (cameraFlyingTo==kameraAnim)
	
			ChangeMaterials( diceIndex);
	}

	public virtual void  OnControlButtonClick ( object[] @params  ){
		
		ControlButtonStruct  controlButton  = (ControlButtonStruct) @params[0];
		
		// The button named buttonName selects set 0; any other button selects set 2.
		if (controlButton.id == buttonName)
		
			Reset(0);
		
			else
			Reset(2);
		
		wait=false;
		
		StopAllCoroutines();
	
	}
}
