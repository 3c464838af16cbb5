using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves the dinosaur along local z, jumps on a timer, and refuses movement toward any side whose
/// blocking list is not empty; the lists are filled by TyrannoCollisionDetector.
/// </summary>
public class TyrannoCharacterController : MonoBehaviour {

    public float speed = 10.0f;
    public bool isDead = false;
    public GameObject foot;
    public Transform head;
    public Transform body;

    public List<GameObject> blockingObjectsFromLeft;
    public List<GameObject> blockingObjectsFromRight;
    public List<GameObject> blockingObjectsFromAbove;
    public List<GameObject> blockingObjectsFromBelow;

    public float jumpForce;
    public float jumpDuration;


	private TyrannoGameManager gameManager;
    private Transform thisTransform;
    private Vector3 localScale;
    private Vector3 movement;
    private Animator animator;
    private BoxCollider boxCollider;

    private bool isJumping = false;
    private bool isFalling = false;
    /// <summary>
    /// Holds "none", "left" or "right"; compared by string in Update.
    /// </summary>
    private string direction = "none";
    /// <summary>
    /// An x of -1 means no movement finger is being tracked.
    /// </summary>
    private Vector2 movementStartingPoint;
    private Vector2 jumpStartingPoint;
    private bool isJumpPressed = false;


    void OnFingerDrag(Lean.LeanFinger finger)
    {
        // A finger is identified by its start position, so only the finger that began the movement
        // touch steers.
        if (direction != null && gameManager.isPlaying && finger.StartScreenPosition == movementStartingPoint)
        {
            Vector2 currentPoint = finger.ScreenPosition;
            if (currentPoint.x > movementStartingPoint.x && movementStartingPoint.x > 0)
            {
                direction = "right";
            
            } else if (currentPoint.x < movementStartingPoint.x && movementStartingPoint.x > 0)
            {
                direction = "left";
            }
        }
    }

    void OnFingerDown(Lean.LeanFinger finger)
    {
        //Accept at most 2 fingers, and only below the top part of the screen
        if (gameManager.isPlaying && Lean.LeanTouch.Fingers.Count <= 2 && finger.ScreenPosition.y < Screen.height * .9f) 
        {
	        //Movement side of the screen:
            if ((!gameManager.isPlayerLeftHanded && finger.StartScreenPosition.x > Screen.width / 2) || (gameManager.isPlayerLeftHanded && finger.StartScreenPosition.x < Screen.width / 2))
            {
                // Only the first movement finger is tracked until it lifts, so a second touch on
                // the same half cannot take over.
                if (movementStartingPoint.x == -1)
                {
                    movementStartingPoint = finger.StartScreenPosition;
                }

            }
            //Jump side of the screen:
            else if ((!gameManager.isPlayerLeftHanded && finger.StartScreenPosition.x < Screen.width / 2) || (gameManager.isPlayerLeftHanded && finger.StartScreenPosition.x > Screen.width / 2))
            {
                jumpStartingPoint = finger.StartScreenPosition;
                // A jump request is ignored while airborne so it cannot queue up and fire on
                // landing.
                if (!isJumping && !isFalling)
                {
                    isJumpPressed = true;
                }
            }
        }
    }
    void OnFingerUp(Lean.LeanFinger finger)
    {
        if (gameManager.isPlaying && finger.StartScreenPosition == movementStartingPoint)
        {
            direction = "none";
            movementStartingPoint.x = -1;
        }
    }
    void OnFingerTap(Lean.LeanFinger finger)
    {
        if (gameManager.isPlaying && finger.StartScreenPosition == jumpStartingPoint) 
        {
        }
    }
    void OnFingerHeld(Lean.LeanFinger finger)
    {
        if (gameManager.isPlaying && finger.StartScreenPosition == jumpStartingPoint && !isJumping && !isFalling) 
        {
            isJumpPressed = true;
        }
    }

    // Use this for initialization
    void Start () {
		gameManager = TyrannoGameManager.current;
        thisTransform = gameObject.GetComponent<Transform>();
        localScale = thisTransform.localScale;
        animator = gameObject.GetComponent<Animator>();
        boxCollider = gameObject.GetComponent<BoxCollider>();
        // Marks that no movement finger is tracked yet.
        movementStartingPoint.x = -1;
	}
	
	// Update is called once per frame
	void Update () {
        //Checking if character is not dead before accepting any inputs
        if (!isDead)
        {
            //Resetting animator variables for safety
            animator.SetInteger("dead", 0);
            //Checking if the gameplay is playing currently, before allowing to move.
            if (gameManager.isPlaying)
            {
                if (Input.GetKey(KeyCode.D) || direction == "right")
                {
                    animator.SetFloat("speed", 1);
                    // Left and right are shown by the sign of localScale.z: right forces it
                    // negative, left positive.
                    localScale.z = thisTransform.localScale.z > 0 ? thisTransform.localScale.z * -1 : thisTransform.localScale.z;
                    thisTransform.localScale = localScale;
                    // When blocked, movement keeps last frame's value, so the position stays put
                    // on z.
                    if(blockingObjectsFromRight.Count == 0)
                        movement = new Vector3(thisTransform.localPosition.x, thisTransform.localPosition.y, thisTransform.localPosition.z + Time.deltaTime * speed);

                }
                else if (Input.GetKey(KeyCode.A) || direction == "left")
                {
                    animator.SetFloat("speed", 1);
                    localScale.z = thisTransform.localScale.z < 0 ? thisTransform.localScale.z * -1 : thisTransform.localScale.z;
                    thisTransform.localScale = localScale;
                    if(blockingObjectsFromLeft.Count == 0)
                        movement = new Vector3(thisTransform.localPosition.x, thisTransform.localPosition.y, thisTransform.localPosition.z + (Time.deltaTime * -1.0f) * speed);

                }
                else {
                    animator.SetFloat("speed", 0);
                    movement = transform.localPosition;
                }

                if (Input.GetKey(KeyCode.Space) || isJumpPressed)
                {
                    if (!isJumping && !isFalling)
                    {
                        StartCoroutine("DoJump");
                    }
                }

                // While blocked from above the rise stops, and the next branch only applies once
                // DoJump has switched to falling.
                if (isJumping && blockingObjectsFromAbove.Count == 0)
                {
                    movement.y = movement.y + jumpForce * Time.deltaTime;

                }
                else if (isFalling) {
                    movement.y = movement.y - jumpForce * Time.deltaTime;
                    TryLand();
                }
                else if (transform.localPosition.y != 0 && !isFalling && blockingObjectsFromBelow.Count == 0) {
                    isFalling = true;
                }
                else
                {
                    movement.y = transform.localPosition.y;
                }
                thisTransform.localPosition = movement;
            }
            else {
                direction = "none";
                movementStartingPoint.x = -1;
            }
        }
        else
        {
            //Changing animator parameter to NONE movement (and falling to the ground if it's still in the air.)
            DoDie();
            // A dying dinosaur in the air keeps falling until it lands, even though input is
            // ignored.
            if(isFalling)
            {
                movement.y = movement.y - jumpForce * Time.deltaTime;
                TryLand();
            }
            thisTransform.localPosition = movement;
        }
    }
    /// <summary>
    /// Rises for jumpDuration seconds, then hands over to falling; TryLand ends the fall.
    /// </summary>
    IEnumerator DoJump()
    {
        animator.SetInteger("jump", 1);
        isJumpPressed = false;
        isJumping = true;
        yield return new WaitForSeconds(jumpDuration);
        isJumping = false;
        isFalling = true;
        StopCoroutine("DoJump");
    }

    /// <summary>
    /// Lands either at ground level y=0, clamping any overshoot, or on top of a piece listed as
    /// below.
    /// </summary>
    void TryLand()
    {
        if (movement.y <= 0)
        {
            movement.y = 0;
            isFalling = false;
            animator.SetInteger("jump", 0);
        }
        else if (blockingObjectsFromBelow.Count != 0)
        {
            isFalling = false;
            animator.SetInteger("jump", 0);
        }
    }

    void DoDie()
    {
        animator.SetInteger("dead", 1);
        animator.SetFloat("speed", 0);
        direction = "none";
        movementStartingPoint.x = -1;
        // isFalling is set whenever nothing is below, even at y=0; TryLand then clears it on the
        // next frame.
        if (transform.position.y >= 0 && blockingObjectsFromBelow.Count == 0)
        {
            isFalling = true;
        }
    }
		
    /// <summary>
    /// Lean Touch handlers are added and removed at the end of the frame through coroutines.
    /// </summary>
    public void AllowLean(bool allow){
        if(allow){
            StartCoroutine("LeanYes");
        }
        else {
			// Drops the tracked finger right away so no stale start position survives while input
			// is off.
			movementStartingPoint.x = -1;
            StartCoroutine("LeanNo");
        }
    }
		
    IEnumerator LeanYes(){
        yield return new WaitForEndOfFrame();
        //Subscribing to events related to fingers (mouse and touch, for debugging)
        //Function OnFingerDrag will be called repretadly while the finger is being dragged on the screen
        Lean.LeanTouch.OnFingerDrag += OnFingerDrag;
        //Function OnFingerDown is called once when a finger touches the screen
        Lean.LeanTouch.OnFingerDown += OnFingerDown;
        //Function OnFingerUp is called once when a finger stops touching the screen
        Lean.LeanTouch.OnFingerUp += OnFingerUp;
        //Function OnFingerTap is called when a finger touches the screen and stops touching the screen in a short amount of time still consderig it a tap.
        Lean.LeanTouch.OnFingerTap += OnFingerTap;
        //Function OnFingerHeldSet is called constantly when a finger's screenPress is identical to the one being checked in the function.
        Lean.LeanTouch.OnFingerHeldSet += OnFingerHeld;
        StopCoroutine("LeanYes");
    }

    IEnumerator LeanNo()
    {
        yield return new WaitForEndOfFrame();
        //Unsubscribing from events related to fingers (mouse and touch, for debugging)
        //Function OnFingerDrag will be called repretadly while the finger is being dragged on the screen
        Lean.LeanTouch.OnFingerDrag -= OnFingerDrag;
        //Function OnFingerDown is called once when a finger touches the screen
        Lean.LeanTouch.OnFingerDown -= OnFingerDown;
        //Function OnFingerUp is called once when a finger stops touching the screen
        Lean.LeanTouch.OnFingerUp -= OnFingerUp;
        //Function OnFingerTap is called when a finger touches the screen and stops touching the screen in a short amount of time still consderig it a tap.
        Lean.LeanTouch.OnFingerTap -= OnFingerTap;
        //Function OnFingerHeldSet is called constantly when a finger's screenPress is identical to the one being checked in the function.
        Lean.LeanTouch.OnFingerHeldSet -= OnFingerHeld;
        StopCoroutine("LeanNo");
    }

    /// <summary>
    /// Clearing waits for the end of the frame, after this frame's Update calls have filled the
    /// lists.
    /// </summary>
    public void ClearBlockingLists()
    {
        StartCoroutine("ClearYes");
    }

    IEnumerator ClearYes()
    {
        yield return new WaitForEndOfFrame();
        blockingObjectsFromAbove.Clear();
        blockingObjectsFromRight.Clear();
        blockingObjectsFromBelow.Clear();
        blockingObjectsFromLeft.Clear();
        StopCoroutine("ClearYes");
    }

    public void Reset()
    {
		direction = "none";
        movementStartingPoint.x = -1;
        animator.SetFloat("speed", 0);
        animator.SetInteger("dead", 0);
        animator.SetInteger("jump", 0);	
    }

}
