/*
 * Moves a CharacterController from keyboard axes, an external joystick or click-to-walk, and turns
 * a first-person view from mouse drags, turn buttons or a VR input transform. Awake and Start
 * prepare the look target, look limits, controller originals and an auto-walk icon placed under
 * the controller. LateUpdate does the work each frame: icon upkeep, joystick and arrow toggling,
 * then either a scripted walk toward a clicked point or free movement with damped rotation. WalkTo
 * fills the walking state and StopWalking clears it. UpdateLocalEulerAngles then brings the
 * rotation fields back in line with the transform.
 */
using System;
using UnityEngine;

[Serializable]
[AddComponentMenu ("Teltatix Assets NG/Cameras/CameraFirstPerson")]
public class kCameraFirstPerson : kCameraControl{
	
	/// <summary>
	/// LateUpdate moves this controller. Its transform is the parent of the auto-walk icon and of
	/// any temp target made in Awake.
	/// </summary>
	public CharacterController controller;
	
	/// <summary>
	/// Rate for the LerpAngle smoothing, applied as deltaTime * damping * 1.25; at 60 fps a value
	/// of 7 gives t≈0.146 per frame. Zero or less makes rotation jump straight to the desired
	/// value.
	/// </summary>
	public float damping = 7f;
	/// <summary>
	/// Subtracted from moveDirection.y every frame. Because moveDirection persists between frames,
	/// the fall speed builds up while not grounded.
	/// </summary>
	public  float gravity = 20f;
	public  float jumpSpeed;

	/// <summary>
	/// Look limits in degrees; X is yaw and Y is pitch. A pair is clamped only when neither bound
	/// sits at ±360, so leaving either bound at its extreme leaves that axis unlimited.
	/// </summary>
	public float lookMinimumX = -360f;
	public float lookMaximumX = 360f;
	public float lookMinimumY = -60f;
	public float lookMaximumY = 60f;
	/// <summary>
	/// Scales the Turn axis and external turn input, together with deltaTime * 15.
	/// </summary>
	public float turnSpeed = 5f;

	/// <summary>
	/// Free-movement speed, doubled while Accelerate is held.
	/// </summary>
	public float walkSpeed = 5f;
	
	public FpsClickSettings clickSettings = new FpsClickSettings();

	/// <summary>
	/// Controller world position and rotation, captured in Awake and UpdateCameraOriginals and put
	/// back by ResetCamera.
	/// </summary>
	private ControllerOriginalsStruct controllerOriginals = new ControllerOriginalsStruct();
	
	/// <summary>
	/// Take the same input as the desired rotations but are never clamped by the look limits; they
	/// drive unconstrainedTransform.
	/// </summary>
	protected float unconstrainedDesiredRotationX;
	protected float unconstrainedDesiredRotationY;
	/// <summary>
	/// Target yaw and pitch in degrees, as offsets from the permanentOriginals camera angles; the
	/// current rotation chases them.
	/// </summary>
	private float desiredRotationX;
	private float desiredRotationY;

	private float currentRotationX;
	private float currentRotationY;

	protected float unconstrainedRotationX;
	protected float unconstrainedRotationY;

	/// <summary>
	/// Taken from the Below flag of the last Move. Only while it is true does input rewrite
	/// horizontal movement or allow a jump.
	/// </summary>
	private bool grounded = false;

    private Vector3 moveDirection = Vector3.zero;
	/// <summary>
	/// True while either the external move or the external turn is nonzero. In that state keyboard
	/// movement and drag or Turn rotation are skipped.
	/// </summary>
	private bool externalControlled;
	private Vector2 externalMove = Vector2.zero;
	private Vector2 externalTurn = Vector2.zero;

	private WalkingStruct walkingStruct = new WalkingStruct();
	private bool isWalking;

    /// <summary>
    /// Freeze state seen in the previous frame, so the joystick and arrow are switched only when it
    /// changes.
    /// </summary>
    private bool lastFreezed;
	/// <summary>
	/// smoothTime feeds SmoothStep to blend the walk rotation. timeoutTime holds the last moment
	/// the controller moved faster than velocityThreshold.
	/// </summary>
	private float smoothTime;
	private float timeoutTime;

    /// <summary>
    /// A press becomes a walk only if the pointer stays within clickDistance and is released within
    /// clickDelay.
    /// </summary>
    private bool clicked;
    private float clickTime;
    private Vector2 clickPosition = Vector2.zero;

	protected GameObject tempTarget;

	/// <summary>
	/// -1 means unset. Any other value is added to the click-walk raycast mask.
	/// </summary>
	protected LayerMask ignoreLayer = -1;

	/// <summary>
	/// Pitch threshold for the icon: the icon's alpha ramps over the 20 degrees below 70, and
	/// crossing past 70 while looking down flips toggleMove.
	/// </summary>
	private bool toggleMove;
	private float toggleMoveAngle = 70f;
	private float toggleMoveFadeAngle = 20f;
	private float lastXAngle;

	/// <summary>
	/// Starts as the controller height; Start replaces it with the camera's distance to the floor
	/// when a floor is found below.
	/// </summary>
	private float controllerHeight;

	private bool autoWalkIconVisible;
	private bool autoWalkIconFading;
	private GameObject autoWalkIconObject;
	private Material autoWalkIconEnabledMaterial;
	private Material autoWalkIconDisabledMaterial;

	public override void Awake(){

		// A target at the camera position gives no look direction, so a point one unit ahead is
		// used instead. If the target is the camera itself or holds a CharacterController, moving
		// it would move that object, so a new object is made and parented to the controller to
		// travel with it.
		if (target && target.position == transform.position){

			if (target == transform || target.gameObject.GetComponent(typeof(CharacterController)) != null){

				tempTarget = new GameObject("tempTarget");
				tempTarget.transform.position = transform.position + transform.forward;
				if (controller != null) tempTarget.transform.parent = controller.transform;

				target = tempTarget.transform;

			} else target.position = transform.position + transform.forward;

			// Logged in both branches, after the target has been repaired.
			Debug.LogError("<color=#FF0000>A " + gameObject.name + kLogMessages.ERR_CAM_TARGET_POSITION + "</color>");
				
		}

		base.Awake();

        // Seeded here so the first LateUpdate does not see a false freeze change.
        lastFreezed = freezed;
		if (controller == null) Debug.LogError(kLogMessages.ERR_CAM_FPS_NOCONTROLLER, this);
		if (controller != null) StoreControllerOriginals();

		// Keeps min ≤ 0 ≤ max; for example, a lookMinimumY of 30 becomes 0.
		lookMinimumX = Mathf.Clamp(lookMinimumX, -360, 0);
		lookMaximumX = Mathf.Clamp(lookMaximumX, 0, 360);
		lookMinimumY = Mathf.Clamp(lookMinimumY, -360, 0);
		lookMaximumY = Mathf.Clamp(lookMaximumY, 0, 360);
		
		AddFlag(CameraFlag.JoystickNavigated);

		vrFieldOfView = kConstants.CAMERA_VR_FOV_WALKING;

	}
	
	public override void SetVRWalkIconLayer(){

		if (autoWalkIconObject != null){

			// A negative layer from GetFirstCullingLayer falls back to the camera's own layer.
			int layer = GetFirstCullingLayer();
			autoWalkIconObject.layer = (layer > -1) ? layer : gameObject.layer;

		}

	}

	public override void Start(){

		base.Start();

		// The null checks stop Start from loading a second copy when the field is already set.
		if (autoWalkIconEnabledMaterial == null) autoWalkIconEnabledMaterial = (Material)Instantiate(UnityEngine.Resources.Load("Materials/Auto Walk Icon Enabled", typeof(Material)) as Material);
		if (autoWalkIconDisabledMaterial == null) autoWalkIconDisabledMaterial = (Material)Instantiate(UnityEngine.Resources.Load("Materials/Auto Walk Icon Disabled", typeof(Material)) as Material);

		if (autoWalkIconObject == null) autoWalkIconObject = (GameObject)Instantiate(UnityEngine.Resources.Load("Prefabs/Auto Walk Icon/Auto Walk Icon", typeof(GameObject)) as GameObject);
		if (autoWalkIconObject != null){
			
			autoWalkIconObject.name = "Auto Walk Icon";
			
			if (controller != null){

				autoWalkIconObject.transform.parent = controller.transform;

				controllerHeight = controller.height;

				// Default icon scale when no floor lies below: 10% of the controller height.
				float scale = controller.height * 0.1f;

				Ray ray = new Ray(transform.position, Vector3.down);
				RaycastHit hit = new RaycastHit();
				
				if (Physics.Raycast(ray, out hit, Mathf.Infinity, (int)clickSettings.floorLayer)){
				
					controllerHeight = hit.distance;

					// The other leg, sqrt(hyp²−h²) = h/tan(70°), is the floor distance at which a
					// 70° downward look meets the floor. The scale is 0.2 of that; for h=1.7,
					// hyp≈1.809, leg≈0.619 and scale≈0.124.
					float hypotenuse = hit.distance / Mathf.Sin(toggleMoveAngle * Mathf.PI / 180);
					scale = 0.2f * Mathf.Sqrt(Mathf.Pow(hypotenuse, 2) - Mathf.Pow(hit.distance, 2));
					autoWalkIconObject.transform.position = new Vector3(transform.position.x, transform.position.y - hit.distance, transform.position.z);
					
				}else{

					autoWalkIconObject.transform.localPosition = new Vector3(0, controller.center.y - controller.height * 0.5f, 0);
                    
				}
				
				// Zeroing local x and z keeps the icon directly under the controller origin; only
				// its height is kept.
				autoWalkIconObject.transform.localPosition = new Vector3(0, autoWalkIconObject.transform.localPosition.y, 0);

				// Dividing by the parent's scale keeps the icon's world size equal to scale.
				autoWalkIconObject.transform.localScale = new Vector3(scale / controller.transform.localScale.x, scale / controller.transform.localScale.y, scale / controller.transform.localScale.z);

				SetVRWalkIconLayer();
				// Recorded so that Update re-layers the icon only when the culling mask changes.
				lastCullingMask = gameObject.GetComponent<Camera>().cullingMask;

			}
			
		}

		autoWalkIconObject.SetActive(kGlobals.vrVisible && kGlobals.vr);
	}
	
	public override void Update(){

		if (kGlobals.sceneStarted && autoWalkIconObject != null && lastCullingMask != gameObject.GetComponent<Camera>().cullingMask) SetVRWalkIconLayer();

		base.Update();
    }

	public override void LateUpdate(){

		if (kGlobals.sceneStarted){

			// Visibility follows kGlobals.vr only outside fly and fade transitions, and SetActive
			// is called only when that state changes.
			if (autoWalkIconObject != null && kGlobals.vrVisible && !k.cameraManager.IsFlying() && !k.cameraManager.IsFading()){

				if (kGlobals.vr && !autoWalkIconVisible){

					autoWalkIconObject.SetActive(true);
					autoWalkIconVisible = true;

				}else if (!kGlobals.vr && autoWalkIconVisible){

					autoWalkIconObject.SetActive(false);
					autoWalkIconVisible = false;

				}

			}

			if (autoWalkIconObject != null && autoWalkIconVisible && transform.rotation.eulerAngles.x < 180){
				
				// Pitch is clamped to [50,70] and mapped to 0..1 alpha. Pitch 60 gives (60−50)/20
				// = 0.5, pitch 30 gives 0, pitch 80 gives 1.
				float fade = (Mathf.Clamp(transform.rotation.eulerAngles.x, toggleMoveAngle - toggleMoveFadeAngle, toggleMoveAngle) - (toggleMoveAngle - toggleMoveFadeAngle)) / toggleMoveFadeAngle;
				
				Color autoWalkIconColor = autoWalkIconObject.GetComponent<Renderer>().material.color;
				autoWalkIconColor.a = fade;
				autoWalkIconObject.GetComponent<Renderer>().material.color = autoWalkIconColor;

			}

			// StoreOldAxes here and StoreNewAxes at the end bracket all of this frame's camera
			// changes.
			StoreOldAxes();

			UpdateCameraInputTransform();

            // On a freeze change the joystick and click arrow are attached only when there is no
            // flight, fade or freeze.
            if (lastFreezed != freezed){

                if (!isFlying && !isFading && !freezed){
                    
					SetVirtualJoystickEnabled(true);
					SetFpsClickArrowEnabled(true);

				}else{
					
					SetVirtualJoystickEnabled(false);
					SetFpsClickArrowEnabled(false);

				}
				
				lastFreezed = freezed;

			}

			if (!isFlying && !isFading && !freezed && controller != null && controller.gameObject.activeInHierarchy){
				
				if (controller.enabled == true){
					
					CollisionFlags flags = new CollisionFlags();
				
					if (clickSettings.enabled){

						bool move = false;

						// A Fire1 press starts a click candidate only when IsMouseFree reports the
						// pointer free.
						if (Input.GetButtonDown("Fire1") && !clicked && kService.input.IsMouseFree()){

							clicked = true;
							clickPosition = Input.mousePosition;
							clickTime = Time.time;

						}
				
                        if (clicked){

				            float distance = Vector2.Distance(Input.mousePosition, clickPosition);
				        
				            // Moving past clickDistance turns the press into a drag and drops the
				            // candidate. A timely release within that distance accepts it as a
				            // walk click.
				            if (distance >= clickSettings.clickDistance){
					
					            clicked = false;
					            
					        }else if (distance < clickSettings.clickDistance && Time.time - clickTime <= clickSettings.clickDelay && Input.GetButtonUp("Fire1")){
					        
					            clicked = false;
					            // Clears input for the rest of this frame, so later reads here see
					            // no button or axis.
					            Input.ResetInputAxes();
					            move = true;
					                
					        }
					        
					    }

						// Manual input during a walk ends it and drops any pending click: move
						// axes, Turn, Jump, or a Fire1 drag on screen.
						if ((isWalking && (Input.GetAxis("Horizontal") != 0 || Input.GetAxis("Vertical") != 0 || Input.GetButton("Turn") || Input.GetButton("Jump")))
						     || (Input.GetButton("Fire1") && kService.input.IsMouseOnScreen() && (GetInputAxisX() != 0 || GetInputAxisY() != 0))){
							
							move = false;
							StopWalking(true);

						}

				        if (move){
				            
				            Ray ray = gameObject.GetComponent<Camera>().ScreenPointToRay(clickPosition);
				            // In VR the gaze direction replaces the click direction.
				            if (kGlobals.vr) ray.direction = transform.forward;
				            RaycastHit hit = new RaycastHit();
				            
				            Vector3 finalPosition = Vector3.zero;
				            Vector3 wallPosition = Vector3.zero;
				            
				            int floorLayer = (int)clickSettings.floorLayer;
				            int wallLayer = (int)clickSettings.wallLayer;
							int anotherLayer = (int)ignoreLayer;
							LayerMask mask;
							// Hits on the ignore layer match neither the floor test nor the wall
							// test below, so such a click starts no walk.
							if (anotherLayer != -1) mask = floorLayer | wallLayer | anotherLayer;
							else mask = floorLayer | wallLayer;
				            
				            if (Physics.Raycast(ray, out hit, Mathf.Infinity, mask)){
				                
				                // Shifts the mask right by the hit layer's index and tests the low
				                // bit; for example, layer 8 with mask 256 gives 1.
				                if ((floorLayer >> (hit.collider.gameObject.layer & 0x1F) & 1) == 1){
				                    
				                    // OffsetVector moves the floor hit by floorDistance along the
				                    // vertical line through a point CAMERA_FPS_Y_MODIFIER above
				                    // it, on the side away from that point.
				                    finalPosition = OffsetVector(hit.point, new Vector3(hit.point.x, hit.point.y + kConstants.CAMERA_FPS_Y_MODIFIER, hit.point.z), clickSettings.floorDistance);
									kService.fpsClickArrow.MoveTo(finalPosition);
				                    WalkTo(finalPosition);

				                }else if ((wallLayer >> (hit.collider.gameObject.layer & 0x1F) & 1) == 1){
				                    
				                    RaycastHit rayHit = new RaycastHit();
				                    
				                    // The wall hit is offset along its line to the camera. A
				                    // downward ray from there finds the standing point, offset by
				                    // wallDistance if it lands on a wall layer and by
				                    // floorDistance otherwise.
				                    wallPosition = OffsetVector(hit.point, transform.position, clickSettings.wallDistance);
				                    
				                    if (Physics.Raycast(wallPosition, Vector3.down, out rayHit, Mathf.Infinity, mask)){
				                        
				                        float distance = 0;
				                            
				                        if ((wallLayer >> (rayHit.collider.gameObject.layer & 0x1F) & 1) == 1) distance = clickSettings.wallDistance; else distance = clickSettings.floorDistance;
				                        finalPosition = OffsetVector(rayHit.point, wallPosition, distance);
                                        kService.fpsClickArrow.MoveTo(finalPosition);
				                        WalkTo(finalPosition);

				                    }
				                    
				                }
				                
				            }
				            
				        }
						
					}
		        
					if (isWalking){

						SetVirtualJoystickEnabled(false);

						// Grows by turnSpeed/5 per second; with a turnSpeed of 5, SmoothStep
						// reaches 1 after one second.
						smoothTime += Time.deltaTime * clickSettings.turnSpeed / 5;
						
						if (grounded){
						
							float distance = Vector3.Distance(walkingStruct.toPosition, controller.transform.position);
							
							// Guards the division below when the controller already sits on the
							// target.
							if (distance <= 0) distance = 0.0001f;
					
							moveDirection = walkingStruct.toPosition - controller.transform.position;
							moveDirection.y = 0;
							// Dividing by the full distance scales the vector to roughly walkSpeed
							// units per second, or twice that when running. A target 4 units ahead
							// with walkSpeed 2 gives length 2.
							moveDirection *= clickSettings.walkSpeed * ((!clickSettings.running)? 1 : 2) / distance;
						}

						moveDirection.y -= gravity * Time.deltaTime;
						
						flags = controller.Move(moveDirection * Time.deltaTime);
						
						grounded = (flags & CollisionFlags.Below) != 0;
						
						// Blends from the starting rotation toward the heading from start to
						// target by SmoothStep of smoothTime, with roll cleared. In VR the camera
						// rotation is left to the free-movement block below, which also runs
						// during walks.
						Quaternion rotationQuat = Quaternion.LookRotation(walkingStruct.toPosition - walkingStruct.fromPosition);
						rotationQuat.z = 0;
						rotationQuat.x = 0;
						Quaternion interpolatedRotation = Quaternion.Lerp(walkingStruct.fromRotation, rotationQuat, Mathf.SmoothStep(0, 1, smoothTime));
						Vector3 eulerRotation = interpolatedRotation.eulerAngles;
						eulerRotation.z = 0;
						interpolatedRotation.eulerAngles = eulerRotation;
						if (!kGlobals.vr) transform.localEulerAngles = interpolatedRotation.eulerAngles;
						
						// Keeps the target straight ahead at its current distance.
						if (target) target.position = transform.position - (transform.rotation * Vector3.back) * Vector3.Distance(target.position, transform.position);

						bool checkWalkingFinished = false;
						
						if (clickSettings.velocityLog) Debug.Log("x: " + Mathf.Abs(controller.velocity.x) + " - y: " + Mathf.Abs(controller.velocity.y) + " - z: " + Mathf.Abs(controller.velocity.z));
						
						// A stall check: if every velocity axis stays under its threshold for
						// velocityTimeout seconds, the walk ends. Any faster axis restarts the
						// timeout.
						if (Mathf.Abs(controller.velocity.x) < clickSettings.velocityThreshold.x
						    && Mathf.Abs(controller.velocity.y) < clickSettings.velocityThreshold.y
						    && Mathf.Abs(controller.velocity.z) < clickSettings.velocityThreshold.z){
						    
						    if (Time.time - timeoutTime >= clickSettings.velocityTimeout) checkWalkingFinished = true;
						    
						} else{
						
						    timeoutTime = Time.time;

						}
						
						if (checkWalkingFinished == false){
						    
						    Vector3 moveVector = controller.transform.position;
						    Vector3 endPosition = walkingStruct.toPosition;
						    
						    // Arrival means being within triggerDistance of the target, ignoring
						    // height unless triggerCheckY is set.
						    if (!clickSettings.triggerCheckY){
						        
						        moveVector.y = 0;
						        endPosition.y = 0;
						        
						    }
						    
						    if (Vector3.Distance(moveVector, endPosition) <= clickSettings.triggerDistance) checkWalkingFinished = true;
						    
						}

						if (checkWalkingFinished) StopWalking(true);

					}
					
					// In VR this block also runs during a walk, so head rotation and input still
					// apply.
					if (!isWalking || kGlobals.vr){
						
						SetVirtualJoystickEnabled(true);

						if (grounded){
							
						    if (externalControlled){
						    
						        // External x strafes and y moves forward, in camera space.
						        if (externalMove != Vector2.zero) moveDirection = new Vector3(externalMove.x, 0, externalMove.y);
						        else moveDirection = Vector3.zero;
						    
						    }else moveDirection = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
							
							// Converts to world space and flattens, so looking up or down does not
							// change ground speed.
							moveDirection = transform.TransformDirection(moveDirection);
							moveDirection.y = 0;
							moveDirection *= walkSpeed * ((!Input.GetButton("Accelerate"))? 1 : 2);
							
							// Jump speed is set before gravity is subtracted below.
							if (Input.GetButton("Jump")) moveDirection.y = jumpSpeed;
							
						}
						
						moveDirection.y -= gravity * Time.deltaTime;
					
						flags = controller.Move(moveDirection * Time.deltaTime);
						
						grounded = (flags & CollisionFlags.Below) != 0;
						
					    if (externalControlled){
                                               
                                if (externalTurn != Vector2.zero){
                                    
						            desiredRotationX += externalTurn.x * turnSpeed * Time.deltaTime * 15;
						            unconstrainedDesiredRotationX += externalTurn.x * turnSpeed * Time.deltaTime * 15;
						            desiredRotationY += externalTurn.y * turnSpeed * Time.deltaTime * 15;
						            unconstrainedDesiredRotationY += externalTurn.y * turnSpeed * Time.deltaTime * 15;
						            
						        }
						        
						}else if (Input.GetButton("Fire1") && kService.input.IsMouseFree(new FreeExclude[] {FreeExclude.GUIElement, FreeExclude.Text2D, FreeExclude.Text3D})){
						
						    // Pointer deltas are scaled so that a drag across the full screen
						    // height turns 180 degrees; 540 px on a 1080 px screen gives 90°.
						    desiredRotationX += GetInputAxisX() / Screen.height * 180;
						    unconstrainedDesiredRotationX += GetInputAxisX() / Screen.height * 180;
						    desiredRotationY += GetInputAxisY() / Screen.height * 180;
						    unconstrainedDesiredRotationY += GetInputAxisY() / Screen.height * 180;
						
						} else if (Input.GetButton("Turn")){
						
							desiredRotationX += Input.GetAxis("Turn") * turnSpeed * Time.deltaTime * 15;
							unconstrainedDesiredRotationX += Input.GetAxis("Turn") * turnSpeed * Time.deltaTime * 15;
							
						}
						
						// Only the constrained values are clamped; the unconstrained pair stays
						// free.
						if (lookMinimumX != -360 && lookMaximumX != 360) desiredRotationX = Mathf.Clamp(desiredRotationX, lookMinimumX, lookMaximumX);
						if (lookMinimumY != -360 && lookMaximumY != 360) desiredRotationY = Mathf.Clamp(desiredRotationY, lookMinimumY, lookMaximumY);
						
						// LerpAngle takes the shorter way around 360, so passing 0/360 does not
						// cause a full spin.
						currentRotationX = (damping <= 0)? desiredRotationX : Mathf.LerpAngle(currentRotationX, desiredRotationX, Time.deltaTime * damping * 1.25f);
						currentRotationY = (damping <= 0)? desiredRotationY : Mathf.LerpAngle(currentRotationY, desiredRotationY, Time.deltaTime * damping * 1.25f);

						unconstrainedRotationX = (damping <= 0)? unconstrainedDesiredRotationX : Mathf.LerpAngle(unconstrainedRotationX, unconstrainedDesiredRotationX, Time.deltaTime * damping * 1.25f);
						unconstrainedRotationY = (damping <= 0)? unconstrainedDesiredRotationY : Mathf.LerpAngle(unconstrainedRotationY, unconstrainedDesiredRotationY, Time.deltaTime * damping * 1.25f);

						if (kGlobals.vr && cameraInputTransform != null){

							// Combines the starting yaw with the input transform rotation.
							// LandscapeRight adds a 180° roll.
							if (Screen.orientation != ScreenOrientation.LandscapeRight) transform.rotation = Quaternion.Euler(new Vector3(0, permanentOriginals.cameraTransform.rotation.eulerAngles.y, 0)) * cameraInputTransform.rotation;
							else transform.rotation = Quaternion.Euler(new Vector3(0, permanentOriginals.cameraTransform.rotation.eulerAngles.y, 0)) * cameraInputTransform.rotation * Quaternion.Euler(0, 0, 180);
							
							if (unconstrainedTransform != null) unconstrainedTransform.rotation = transform.rotation;

						} else{

							// Rotations are offsets from the original local angles; pitch is
							// negated because a positive euler x looks down.
							transform.localEulerAngles = permanentOriginals.cameraTransform.localEulerAngles + new Vector3(-currentRotationY, currentRotationX, 0);
							unconstrainedTransform.localEulerAngles = permanentOriginals.cameraTransform.localEulerAngles + new Vector3(-unconstrainedRotationY, unconstrainedRotationX, 0);

						}
						
						unconstrainedTransform.position = transform.position;

						if (autoWalkIconObject != null){

							// toggleMove flips once per crossing into a pitch between 70 and 180
							// from at or below 70, or from 180 and above. The enabled material
							// shows only when toggled on in VR.
							if (transform.rotation.eulerAngles.x > toggleMoveAngle){

								if (transform.rotation.eulerAngles.x < 180){

									if (lastXAngle <= toggleMoveAngle || lastXAngle >= 180){

										toggleMove = !toggleMove;

										if (autoWalkIconEnabledMaterial != null){

											autoWalkIconObject.GetComponent<Renderer>().material = (toggleMove && kGlobals.vr)? autoWalkIconEnabledMaterial : autoWalkIconDisabledMaterial;

										}

									}

								}

							}

						}

						lastXAngle = transform.rotation.eulerAngles.x;

						if (autoWalkIconObject != null){

							// Turns the icon 180 degrees from the camera's local yaw: 30 becomes
							// 210 and 200 becomes 20.
							float rotationY = (transform.localEulerAngles.y < 180)? transform.localEulerAngles.y + 180 : transform.localEulerAngles.y - 180;
							Vector3 autoWalkIconDirection = autoWalkIconObject.transform.localEulerAngles;
							autoWalkIconDirection.y = rotationY;
							autoWalkIconObject.transform.localEulerAngles = autoWalkIconDirection;
		                
						}

						// Places the target ahead at the distance the original target had from the
						// original camera.
						if (target) target.position = transform.position - (transform.rotation * Vector3.back) * Vector3.Distance(originals.targetTransform.position, originals.cameraTransform.position);

					}
					
				}
		        
		    }
			
			if (isWalking){

				// A fly or fade that begins during a walk ends it.
				if (isFlying || isFading){
					
					StopWalking(true);
				}
				
			}
				
		    StoreNewAxes();

			if (!kGlobals.vr) ApplyCameraAngleOffset();
			
		}
    }
	
	/// <summary>
	/// Uses the same 180-degrees-per-screen-height scale as drags. With weighting, the delta is
	/// scaled by frame time over touch time, so 0.016/0.032 gives 0.5; zero, NaN or infinite ratios
	/// fall back to 1.
	/// </summary>
	public override Vector2 GetTouchRotation(Touch touch, bool weightPosition){

		float deltaWeight = 1;
		
		if (weightPosition){

			deltaWeight = Time.deltaTime / touch.deltaTime;
			if (deltaWeight == 0 || float.IsNaN(deltaWeight) || float.IsInfinity(deltaWeight)) deltaWeight = 1;

		}

		return new Vector2(touch.deltaPosition.x / Screen.height * 180 * deltaWeight, touch.deltaPosition.y / Screen.height * 180 * deltaWeight);

	}

	/// <summary>
	/// Clears input, walk and click state and restores the controller before the base reset. It
	/// then resyncs the rotation fields from the transform that results.
	/// </summary>
	public override void ResetCamera(){

        externalControlled = false;
        externalMove = Vector2.zero;
        externalTurn = Vector2.zero;

		// The parameterless overload hides the arrow without fading.
		if (isWalking) StopWalking();
        clicked = false;
        clickTime = 0;
        clickPosition = Vector2.zero;
        
		moveDirection = Vector3.zero;
		grounded = false;
		
		if (controller != null) RestoreControllerOriginals();

		base.ResetCamera();

		UpdateLocalEulerAngles();

	}

	/// <summary>
	/// Attaches the joystick and arrow under the same conditions LateUpdate uses on a freeze
	/// change.
	/// </summary>
	public override void SetEnabled(bool _enabled){

        if (_enabled && !isFlying && !isFading && !freezed){
            
			SetVirtualJoystickEnabled(true);
			SetFpsClickArrowEnabled(true);

		}else{
			
			SetVirtualJoystickEnabled(false);
			SetFpsClickArrowEnabled(false);

		}
		
		base.SetEnabled(_enabled);

	}
	
	public override void SetVirtualJoystickEnabled(bool _enabled){

		// No joystick is attached in split mode.
		if (_enabled && !kService.virtualJoystick.IsAttached() && !kGlobals.split) kService.virtualJoystick.AttachToCamera(this);
		else if (!_enabled && kService.virtualJoystick.IsAttached()) kService.virtualJoystick.DetachFromCamera();

	}

	public override void SetFpsClickArrowEnabled(bool _enabled){
		
		if (_enabled && !kService.fpsClickArrow.IsAttached()) kService.fpsClickArrow.AttachToCamera(this);
		else if (!_enabled && kService.fpsClickArrow.IsAttached()) kService.fpsClickArrow.DetachFromCamera();

	}
	
	public override Vector2 GetDesiredRotation(){

		return new Vector2(desiredRotationX, desiredRotationY);

	}

	/// <summary>
	/// Sets only the constrained pair; the look limits clamp it on the next free-movement frame.
	/// </summary>
	public override void SetDesiredRotation(Vector2 _desiredRotation){

		desiredRotationX = _desiredRotation.x;
		desiredRotationY = _desiredRotation.y;

	}

	public override void SetIgnoreLayer(LayerMask _ignoreLayer){
		
		ignoreLayer = _ignoreLayer;
		
	}
	
	/// <summary>
	/// Ignored during a fly, fade or freeze, or without an active controller. It records the start
	/// position and rotation and restarts both timers, so the stall timeout counts from now.
	/// </summary>
	public override void WalkTo(Vector3 position){
	    
	    if (!isFlying && !isFading && !freezed && controller != null && controller.gameObject.activeInHierarchy){
	        
	        walkingStruct.Reset();
	        walkingStruct.fromPosition = controller.transform.position;
	        walkingStruct.toPosition = position;
	        
	        walkingStruct.fromRotation = transform.rotation;
	        
	        timeoutTime = Time.time;
	        smoothTime = 0;
	        
	        isWalking = true;
	        
	    }
	    
	}
	
	/// <summary>
	/// Does nothing when no walk is running. The resync at its end lets free look carry on from the
	/// heading the walk reached.
	/// </summary>
	public override void StopWalking(bool hideArrowWithFading){
	
	    if (isWalking){
	             
	        isWalking = false;
	        
	        walkingStruct.Reset();
	        
	        timeoutTime = 0;
	        smoothTime = 0;
	        
			kService.fpsClickArrow.Hide(hideArrowWithFading);

			UpdateLocalEulerAngles();
			
	    }
	
	}
	
	public override void StopWalking(){

        StopWalking(false);
        
    }
	
	public override bool IsWalking(){

	    return isWalking;
	    
	}
	
	/// <summary>
	/// Works out yaw and pitch offsets from the transform relative to the original angles,
	/// reapplies them, and copies them into every desired field so damping does not swing the view
	/// back. With original pitch 0, a pitch of 30 (looking down) gives −(360−(0−30))%360 = −30, and
	/// 330 gives (360−330)%360 = 30.
	/// </summary>
	public override void UpdateLocalEulerAngles(){
		
		currentRotationX = (transform.localEulerAngles.y - permanentOriginals.cameraTransform.localEulerAngles.y) % 360;
		
		float radicalY = (transform.localEulerAngles.x - permanentOriginals.cameraTransform.localEulerAngles.x) % 360;
		
		if (permanentOriginals.cameraTransform.localEulerAngles.x < 180){

			if (transform.localEulerAngles.x < 180 && radicalY <= 0 || transform.localEulerAngles.x >= 180 && radicalY >= 0) currentRotationY = (360 - transform.localEulerAngles.x + permanentOriginals.cameraTransform.localEulerAngles.x) % 360;
			else currentRotationY = -(360 - (permanentOriginals.cameraTransform.localEulerAngles.x - transform.localEulerAngles.x)) % 360;

		}else{
			
			if (transform.localEulerAngles.x >= 180 && radicalY <= 0) currentRotationY = (360 - transform.localEulerAngles.x + permanentOriginals.cameraTransform.localEulerAngles.x) % 360;
			else currentRotationY = -(360 - (permanentOriginals.cameraTransform.localEulerAngles.x - transform.localEulerAngles.x)) % 360;

		}

		transform.localEulerAngles = permanentOriginals.cameraTransform.localEulerAngles + new Vector3(-currentRotationY, currentRotationX, 0);

		// Uses the unconstrained desired values from before they are overwritten below.
		if (unconstrainedTransform != null) unconstrainedTransform.localEulerAngles = permanentOriginals.cameraTransform.localEulerAngles + new Vector3(-unconstrainedDesiredRotationY, unconstrainedDesiredRotationX, 0);

		desiredRotationX = currentRotationX;
		desiredRotationY = currentRotationY;

		unconstrainedDesiredRotationX = currentRotationX;
		unconstrainedDesiredRotationY = currentRotationY;

	}

	public override void UpdateCameraOriginals() {
		
		// Stores the controller pose before the base class records its originals.
		StoreControllerOriginals();
		base.UpdateCameraOriginals();
		
	}

	public override void SetCharacterControllerEnabled(bool _enabled){
		
		if (controller != null) controller.enabled = _enabled;

	}
	
	private void StoreControllerOriginals(){

		if (controller != null){

			controllerOriginals.position = controller.transform.position;
			controllerOriginals.rotation = controller.transform.rotation;

		}

	}

	private void RestoreControllerOriginals(){

		if (controller != null){

			controller.transform.position = controllerOriginals.position;
			controller.transform.rotation = controllerOriginals.rotation;

		}

	}

	/// <summary>
	/// Returns v1 moved offset units along the direction from v2 to v1. For v1=(0,0,0), v2=(0,2,0)
	/// and offset 0.5 the result is (0,−0.5,0); an offset of zero returns v1 unchanged.
	/// </summary>
	private Vector3 OffsetVector(Vector3 v1, Vector3 v2, float offset){
		
		if (offset == 0) return v1;
		else{
			
			return v1 + (v2 - v1).normalized * -offset;
			
		}
		
	}
	
	public override void OnJoystickMoveTurn(params object[] _params){

        // Only forward move (param 0) and yaw turn (param 1) are set; the other components keep
        // their earlier values.
        externalMove.y = Convert.ToSingle(_params[0]);
        externalTurn.x = Convert.ToSingle(_params[1]);
		
		externalControlled = (externalMove != Vector2.zero || externalTurn != Vector2.zero);
		
	}

	public override void OnJoystickMoveTurn(Vector2 _move, Vector2 _turn){

        externalMove = _move;
        externalTurn = _turn;
		
		externalControlled = (externalMove != Vector2.zero || externalTurn != Vector2.zero);
		
	}

	public override void OnCameraChanged(params object[] _params){
	    
	    kCameraControl oldCamera = _params[0] as kCameraControl;
		kCameraControl newCamera = _params[1] as kCameraControl;
		
        // In split mode click-walk is turned off while this camera is active. The camera being
        // left turns off its controller.
        if (newCamera == this){

			if (kGlobals.split) clickSettings.enabled = false;
			
			if (autoWalkIconObject != null && kGlobals.vr){

				autoWalkIconObject.SetActive(true);
				autoWalkIconVisible = true;

			}

		}
	    
	    if (oldCamera == this && newCamera != this) SetCharacterControllerEnabled(false);

	}

	public override void OnBeforeCameraChange(params object[] _params){

		kCameraControl oldCamera = _params[0] as kCameraControl;
		kCameraControl newCamera = _params[1] as kCameraControl;

		// The camera being left turns click-walk back on in split mode and hides its icon. The
		// incoming camera gets the VR walking field of view and has its controller enabled before
		// the switch.
		if (oldCamera == this){
			
			if (kGlobals.split) clickSettings.enabled = true;
			if (autoWalkIconObject != null){
				autoWalkIconObject.SetActive(false);
				autoWalkIconVisible = false;
			}
			
		}
		
        if (newCamera == this && kGlobals.vr) originals.fieldOfView = kConstants.CAMERA_VR_FOV_WALKING;
		else originals.fieldOfView = permanentOriginals.fieldOfView; 
		
		if (newCamera == this) SetCharacterControllerEnabled(true);

	}

	public override void OnSetAnaglyph(params object[] _params){
		
		base.OnSetAnaglyph(_params);
		
		// Click-walk is turned off while anaglyph is active in split mode.
		if (kGlobals.vrVisible) clickSettings.enabled = !(k.anaglyph.IsActivated() && kGlobals.split);
		
	}
	
}
