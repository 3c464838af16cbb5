/*
 * Drives one clickable quiz icon each frame once a logic is assigned. It spins, eases to a stop
 * when asked to face a target, and fades its material alpha toward a goal. On a click over its
 * collider it calls AutoMove on the walking quiz. Its setters and fade calls only change state
 * that Update acts on, and hiding also disables the collider.
 */
using UnityEngine;

[System.Serializable]
public class WalkQuizIconHandler : MonoBehaviour
{
	public bool occlusion = false;
	public bool rotating = false;
	public bool fading = false;
	public float fadingSpeed = 2.5f;

	private Vector3 clickPosition = new Vector3();
	private CommonClickHandler commonClickHandler;
	private bool mouseOver = false;
	private Transform faceTowards = null;
	private float baseRotationSpeed = 100;
	private float rotationSpeedModifier = 1;
	private float angleToCam = 0;
	private float lastAngleToCam = 0;
	private bool rotatingOnWard = false;
	private int origLayer;
	/// <summary>
	/// Material alpha read in Awake and restored by ResetAlpha.
	/// </summary>
	private float origAlpha = 1;
	private float desiredAlpha = 1;
	private Logic logic;

	public virtual void SetLogic (Logic _logic)
	{
		logic = _logic;
	}

	public virtual Vector3 GetClickPosition ()
	{
		return clickPosition;
	}

	public virtual void ResetClickPosition ()
	{
		clickPosition = Vector3.zero;
	}

	public virtual bool IsFading ()
	{
		return fading;
	}

	public virtual void FadeOut ()
	{
		desiredAlpha = 0;
		fading = true;
	}

	public virtual void FadeIn ()
	{
		desiredAlpha = 1;
		fading = true;
	}

	public virtual void Awake ()
	{
		origLayer = gameObject.layer;
		if(GetComponent<Renderer>() && GetComponent<Renderer>().material)
			origAlpha = GetComponent<Renderer>().material.color.a;
		commonClickHandler = new CommonClickHandler(10, 0.025f);
	}

	public virtual void Update ()
	{
		if(logic)
		{
			if(rotating)
				transform.Rotate(Vector3.up * Time.deltaTime * baseRotationSpeed * rotationSpeedModifier);

			if(faceTowards)
			{
				var objForward = transform.rotation * Vector3.forward;
				var dirToTarget = Quaternion.LookRotation(faceTowards.transform.position - transform.position) *  Vector3.forward;
				
				Debug.DrawLine(transform.position + (Vector3.up * 0.25f), transform.position + objForward + (Vector3.up * 0.25f),Color.red);
				Debug.DrawLine(transform.position + (Vector3.up * 0.25f), transform.position + dirToTarget + (Vector3.up * 0.25f),Color.green);

				// Folded into 0 to 90 degrees so either face of the icon counts: 120 degrees
				// becomes 60.
				angleToCam = Vector3.Angle(objForward, dirToTarget);

				if(Vector3.Angle(objForward, dirToTarget) > 90)
					angleToCam = Mathf.Abs(180 - Vector3.Angle(objForward, dirToTarget));
				
				// -1 marks the first frame with a target, when there is no previous angle to
				// compare.
				if(lastAngleToCam != -1)
				{
					if(lastAngleToCam > angleToCam)
					{
						// Speed scales with the remaining angle, with 45 degrees giving half
						// speed. It stops shrinking once at or below 0.1, so the icon still turns
						// past the target.
						if(rotationSpeedModifier > 0.1F)
							rotationSpeedModifier = angleToCam / 90;
						
						Debug.DrawLine(transform.position , transform.position + (Vector3.up * 10), Color.green);
						rotatingOnWard = true;
					}
					else
					{
						// The angle grew after shrinking, so the icon has just passed facing the
						// target: spinning stops and the target is cleared.
						if(rotatingOnWard)
						{
							rotating = false;
							faceTowards = null;
							rotationSpeedModifier = 1;
						}
						
						Debug.DrawLine(transform.position , transform.position + (Vector3.up * 10), Color.red);
						rotatingOnWard = false;	
					}
				}
				lastAngleToCam = angleToCam;
			}
			else
			{
				rotationSpeedModifier = 1;
				lastAngleToCam = -1;
			}
			
			if(fading)
			{
				// Each frame closes a deltaTime * fadingSpeed share of the gap, about 4% at 60
				// frames per second with the default 2.5.
				SetAlpha(Mathf.Lerp(GetAlpha(), desiredAlpha, Time.deltaTime * fadingSpeed));
				// Fading finishes within 0.01 of the goal. A completed fade-out
				// hides the icon and disables clicks.
				if(CloseEnough(GetAlpha(), desiredAlpha))
				{
					SetAlpha(desiredAlpha);
					if(desiredAlpha == 0)
					{
						SetVisible(false);
						SetOcclusion(false);
					}
					fading = false;
				}
			}

			// Clicks count only while clicks are enabled and the pointer is over this collider;
			// clickPosition is where the mouse ray hits it.
			if(occlusion && mouseOver)
			{
				if(logic.mainCamera)
				{
					var _raycastHit = new RaycastHit();
					var _rayPath = logic.mainCamera.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
					var _detectHit = Physics.Raycast(_rayPath, out _raycastHit);

					if(_detectHit && _raycastHit.collider && _raycastHit.collider == GetComponent<Collider>())
						clickPosition = _raycastHit.point;
				}

				commonClickHandler.Update();
				if(commonClickHandler.leftButton.click)
					DoClick();
				commonClickHandler.Reset();
			}
		}
	}

	public virtual void OnMouseEnter ()
	{
		mouseOver = true;
	}

	public virtual void OnMouseExit ()
	{
		mouseOver = false;
	}

	public virtual void DoClick ()
	{
		if(logic)
			(logic as LogicQuizWalk).AutoMove(this);
	}

	public virtual void SetVisible (bool _visible)
	{
		// Each showing starts from a random yaw.
		if(_visible)
			transform.rotation = Quaternion.Euler(0, Random.Range(0, 360), 0);

		if(gameObject && gameObject.GetComponent<Renderer>())
		{
			gameObject.GetComponent<Renderer>().enabled = _visible;
			// Layer 2 is the built-in Ignore Raycast layer, so hidden icons do not block rays;
			// showing restores the layer read in Awake.
			gameObject.layer = _visible ? origLayer : 2;
			if(GetComponent<Collider>())
				GetComponent<Collider>().enabled = _visible;
		}
	}

	public virtual void SetOcclusion (bool _occlusion)
	{
		occlusion = _occlusion;
	}

	public virtual void SetRotating (bool _rotating)
	{
		rotating = _rotating;
	}

	public virtual void SetFacing (Transform target)
	{
		faceTowards = target;
	}

	public virtual void ResetAlpha ()
	{
		fading = false;
		if(GetComponent<Renderer>() && GetComponent<Renderer>().material)
		{
			Color _color = GetComponent<Renderer>().material.color;
			_color.a = origAlpha;
			GetComponent<Renderer>().material.color = _color;
		}
	}
	
	public virtual void SetAlpha (float alpha)
	{
		if(GetComponent<Renderer>() && GetComponent<Renderer>().material)
		{
			Color _color = GetComponent<Renderer>().material.color;
			_color.a = alpha;
			GetComponent<Renderer>().material.color = _color;
		}
	}

	public virtual float GetAlpha ()
	{
		var _return_alpha = 0f;
		// Without a renderer the alpha reads as 0, so a fade-out ends at once.
		if(GetComponent<Renderer>() && GetComponent<Renderer>().material)
			_return_alpha = GetComponent<Renderer>().material.color.a;
		return _return_alpha;
	}
	
	public virtual bool CloseEnough (float a, float b)
	{
		return Mathf.Abs(a - b) < 0.01f ? true : false;
	}
}
