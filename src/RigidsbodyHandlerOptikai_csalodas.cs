/*
 * Drives a set of rigidbodies between a frozen, kinematic state and free fall under gravity. Play
 * releases them, Stop freezes them where they are, and Reset freezes them and moves each one back
 * to the matching entry in originalPositions, so both arrays must line up index for index. These
 * actions can be triggered by Inspector flags polled in Update, by Control, or by a mouse click on
 * an object named "Sphere", which performs Reset then Play.
 */
using UnityEngine;

[System.Serializable]
public class ClickHandlerClass
{
	/// <summary>
	/// Click state kept across frames. lastButtonDown holds the previous frame's button state and
	/// lastMousePosition the position at the last press.
	/// </summary>
	public bool onMouseBlink;
	public float delay = 0.3f;
	public float distance = 10;
	public bool buttonDown;
	public bool clicked;
	[HideInInspector] 
	public Vector2 lastMousePosition;
	[HideInInspector] 
	public bool lastButtonDown;
}

[System.Serializable]
public class RigidbodyHandlerOptikai_csalodas : MonoBehaviour
{
	public Animation anim;
	public Transform[] originalPositions;
	public Rigidbody[] rigidbodyObjects;
	public bool play;
	public bool stop;
	public bool reset;
	public ClickHandlerClass clickHandler = new ClickHandlerClass();

	//==============================================================
	public virtual void Play ()
	{
		for (int i = 0; i < rigidbodyObjects.Length; i++) {
			rigidbodyObjects[i].useGravity = true;
			rigidbodyObjects[i].isKinematic = false;
		}
	}

	//==============================================================
	public virtual void Reset ()
	{
		for (int i = 0; i < rigidbodyObjects.Length; i++) {
			rigidbodyObjects[i].isKinematic = true;
			rigidbodyObjects[i].useGravity = false;
			rigidbodyObjects[i].transform.position = originalPositions[i].position;
		}
	}

	//==============================================================
	public virtual void Stop ()
	{
		for (int i = 0; i < rigidbodyObjects.Length; i++) {
			rigidbodyObjects[i].isKinematic = true;
			rigidbodyObjects[i].useGravity = false;
		}
	}

	//==============================================================
	public virtual void Control (object[] @params)
	{
		// Expects three bools in this order: play, reset, stop. Stop runs before Reset and Reset
		// before Play, so passing all three restarts the objects from their original positions.
		bool play = (bool)@params[0];
		bool reset = (bool)@params[1];
		if((bool)@params[2]){
			Stop ();
		}
		if (reset) {
			Reset ();
		}
		if(play){
			Play ();
		}
	}

	//==============================================================
	public virtual void Update ()
	{
		// Each flag is cleared after use, so setting it fires its action once.
		if (play) {
			Play();
			play = false;
		}
		if (stop) {
			Stop();
			stop = false;
		}
		if (reset) {
			Reset();
			reset = false;
		}
		ClickHandler ();
	}

	//==============================================================
	public virtual void ClickHandler ()
	{
		clickHandler.buttonDown = Input.GetButton("Fire1");
		
		Camera camera = k.cameraManager.GetCurrentCamera().GetComponent<Camera>();
		if (camera) {
			Ray ray = camera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit= new RaycastHit();
			bool isHit = Physics.Raycast(ray, out hit, Mathf.Infinity);
			float startClickTime = 0;
			
			// Work only happens on frames where the button state changes; a press records the
			// mouse position and marks a click as pending.
			if (clickHandler.buttonDown != clickHandler.lastButtonDown) {
				if (clickHandler.buttonDown) {
					clickHandler.lastMousePosition = Input.mousePosition;
					clickHandler.clicked = true;
					startClickTime = Time.time;
				}
				clickHandler.lastButtonDown = clickHandler.buttonDown;
				float nowDistance = Vector2.Distance(Input.mousePosition, clickHandler.lastMousePosition);
				if (isHit && nowDistance < clickHandler.distance && Time.time - startClickTime > clickHandler.delay && clickHandler.clicked) {
					if(hit.collider.gameObject.name=="Sphere"){
						Reset();
						Play();
					}
					clickHandler.clicked = false;
				}
			}
		}
	}
	//==============================================================
	public virtual void Main ()
	{
	}
}
