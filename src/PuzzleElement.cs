/*
 * Drives one shadow-puzzle piece both in the editor and in play. In the editor it limits the
 * quarter-turn rotation, rounds surface offsets to the editor's unit, keeps pieces on the ground,
 * and clones a piece into the current layout when it is lifted. Each piece has local upper and
 * lower surface offsets. StatusUpdate snaps a selected piece's lower surfaces onto nearby upper
 * surfaces of other pieces, marks it stable when the connected offsets balance in x and z, and
 * otherwise raycasts upward to find covered upper surfaces. FixedUpdate uses that result to switch
 * the rigidbody between kinematic and dynamic presets after timed delays, or snaps the piece to a
 * grid when physics is off. SetLogic must run first, since nearly every path reads the shared
 * ShadowPuzzleLogic for layers, selection and tuning.
 */
using UnityEngine;
using System;
using Object = UnityEngine.Object;
using Debug = UnityEngine.Debug;
using GameObject = UnityEngine.GameObject;

/// <summary>
/// ExecuteInEditMode makes Update run in the editor too, which is why Update branches on
/// Application.isPlaying and FixedUpdate checks it again.
/// </summary>
[Serializable]
[ExecuteInEditMode]
public class PuzzleElement : MonoBehaviour
{
    bool testMode;
    /// <summary>
    /// When false, the FollowObject added in Awake is enabled and the piece turns with the camera.
    /// Changing it back is caught in FixedUpdate, which restores originalRotation. Physics steering
    /// runs only while this is true.
    /// </summary>
    public bool gameWorld = true;
    /// <summary>
    /// Holds local-space offsets that GetRotatedVector turns into world offsets. Awake sizes the
    /// flag arrays upperIsUsed and lowerIsConnected from these, so resizing the offset arrays later
    /// leaves the flags mismatched.
    /// </summary>
    public ShadowPuzzleElementSurface surfaces = new ShadowPuzzleElementSurface();
    /// <summary>
    /// Null for pieces still in the pieces row. StatusUpdate and the physics branch act only when
    /// this layout's index equals logic.pieces.currentLayoutIndex. The editor clone step assigns
    /// it.
    /// </summary>
    public PuzzleLayoutData puzzleLayoutData;
    /// <summary>
    /// StatusUpdate sets this for the selected piece. While it is true, physics steering turns
    /// gravity off. A neighbour's stable flag is what lets a contact count as gotSurface.
    /// </summary>
    public bool stable;
    /// <summary>
    /// Cleared whenever a placement settles, right before logic.CheckInPlace is asked to
    /// re-evaluate.
    /// </summary>
    public bool inPlace;
    /// <summary>
    /// Set by TeleportPuzzleElement. FixedUpdate treats a teleporting piece like the selected one
    /// until it settles kinematic, which clears the flag.
    /// </summary>
    public bool teleport;
    public bool readjustRotation;
    /// <summary>
    /// The last stay-collision with a kinematic piece recorded while this piece was selected. It is
    /// cleared on the switch to kinematic.
    /// </summary>
    public Collision collidingData;
    /// <summary>
    /// Applied as a rotation by the negated Euler angles before the element's own rotation in
    /// GetRotatedVector. A zero vector skips that extra rotation.
    /// </summary>
    public Vector3 meshRotationOffset = Vector3.zero;
    /// <summary>
    /// Subtracted from every position passed to SetDesiredPoistion.
    /// </summary>
    public Vector3 pivotPositionOffset = Vector3.zero;
    public Vector3 centerOfMassOffset = Vector3.zero;
    public GameObject[] meshObjects = new GameObject[0];//meshes display "holder" object
    /// <summary>
    /// Number of quarter turns about Y, held to 0..3 in the editor; the yaw is 90 * rotated, so 2
    /// means 180 degrees.
    /// </summary>
    public int rotated;
    public Color originalColor;
    private ShadowPuzzleLogic logic;
    /// <summary>
    /// World target the piece moves toward. Vector3.zero means unset, and FixedUpdate then reseeds
    /// it from the current position.
    /// </summary>
    Vector3 desiredPosition;
    /// <summary>
    /// Eased toward desiredPosition every fixed step at logic.puzzleElementSpeed. A kinematic piece
    /// is moved directly onto it.
    /// </summary>
    Vector3 lerpedDesiredPosition;
    /// <summary>
    /// True when a lower surface lies within stick distance of a stable piece's upper surface, or
    /// when the piece has not moved from lastPosition. FixedUpdate will let the piece settle
    /// kinematic only while this is set.
    /// </summary>
    bool gotSurface;
    /// <summary>
    /// Set once the editor has split this piece off into a layout, so the clone-on-lift step runs
    /// only once per piece.
    /// </summary>
    bool cloned;
    /// <summary>
    /// Previous gameWorld value, used to detect a change in FixedUpdate.
    /// </summary>
    bool lastGameWorld = true;
    /// <summary>
    /// Captured in Awake from the local rotation. FixedUpdate eases back toward it, and
    /// GetRotatedVector uses it when asked to ignore the current rotation.
    /// </summary>
    Quaternion originalRotation;
    Vector3 originalRotationVector;
    /// <summary>
    /// The editor pins the piece's x and z to this value. Clones receive theirs through
    /// SetOriginalPosition.
    /// </summary>
    Vector3 originalPosition;
    /// <summary>
    /// Captured in OnEnable along with randomPosition. Only randomPosition is refreshed later, by
    /// SetRandomPosition.
    /// </summary>
    Quaternion randomRotation;
    Vector3 randomPosition;
    /// <summary>
    /// Where the piece last settled. StatusUpdate searches for surfaces only after the transform
    /// has moved away from it.
    /// </summary>
    Vector3 lastPosition;
    /// <summary>
    /// Static, so every PuzzleElement shares the one material that CreateLineMaterial builds.
    /// </summary>
    [NonSerialized]
    static Material lineMaterial;

    Vector3[] boundCorners = new Vector3[0];
    float lerpedEvadeForce;
    /// <summary>
    /// A value of 0 means no switch is pending; otherwise it is the Time.time deadline for the
    /// switch. Arming one timer clears the other, so at most one transition is pending.
    /// </summary>
    float rigidbodyKinematicSwitchTime;
    float rigidbodyDynamicSwitchTime;
    /// <summary>
    /// Scales the evade direction that is added to the steering force. OnCollisionStay grows it and
    /// FixedUpdate decays it.
    /// </summary>
    float collisionFactor;
    /// <summary>
    /// Index into surfaces.lower used by GetDesiredPosition(true). It must stay within that array.
    /// </summary>
    int pivotLowerSuface;
    /// <summary>
    /// Last accepted value of rotated, used to detect inspector edits in the editor branch of
    /// Update.
    /// </summary>
    int lastRotated;
    /// <summary>
    /// Compared with collisionFactor each step. No change means no collision raised it, and that
    /// starts the decay window.
    /// </summary>
    float lastCollisionFactor;
    /// <summary>
    /// A value of 0 means no decay window. Otherwise it is the time after which collisionFactor is
    /// zeroed outright.
    /// </summary>
    float collisionWaitTime;
    /// <summary>
    /// Position at the previous stillness check. It starts at zero, so the first check compares
    /// nothing.
    /// </summary>
    Vector3 lastUpdatePosition;
    float stillnessCheckTime;
    /// <summary>
    /// Checks run every half second. A squared displacement below 0.01, meaning under 0.1 units
    /// moved, counts as still.
    /// </summary>
    float stillnessCheckInterval = 0.5f;
    float stillnessMaxMagnitude = 0.01f;
    /// <summary>
    /// Only picks the colour of the debug line between the targeted positions: red when set, white
    /// otherwise.
    /// </summary>
    bool stickInPlace;
    Vector3 targetedDesiredPosition;
    /// <summary>
    /// Set by TeleportPuzzleElement and cleared by ResetTeleportPosition. Zero means no target.
    /// </summary>
    Vector3 targetedTeleportPosition;
    /// <summary>
    /// Index of the lower surface used as the grab root. Values outside surfaces.lower skip the
    /// grab-root update.
    /// </summary>
    int closestSurface;
    /// <summary>
    /// World-space renderer bounds size, read once in Awake and not refreshed. It feeds grab-root
    /// extents, the clamp minimums and debug line heights.
    /// </summary>
    Vector3 rendererBoundsSize;
    /// <summary>
    /// World offset of the closest lower surface. The four vectors below measure from that point to
    /// the x and z edges of the bounds.
    /// </summary>
    Vector3 grabRootDelta;
    Vector3 grabRootPosition;
    Vector3 grabRootLeft;
    Vector3 grabRootRight;
    Vector3 grabRootBack;
    Vector3 grabRootForward;
    /// <summary>
    /// Recomputed on every clamped SnapPosition call.
    /// </summary>
    float minimumPositionX;
    float minimumPositionZ;
    /// <summary>
    /// Chooses between force-driven steering and direct grid snapping in FixedUpdate.
    /// </summary>
    bool usePhysics;
    /// <summary>
    /// Toggle the rounding and minimum-clamp stages of SnapPosition.
    /// </summary>
    bool doSnap = true;
    bool doClamp = true;
    /// <summary>
    /// Horizontal only, because SetDragPointOffset zeroes y. Update draws it as a white debug line.
    /// </summary>
    Vector3 dragPointOffset;

    /// <summary>
    /// Builds the shared line material on first use only. The hide flags keep it out of the
    /// hierarchy, out of saved scenes and safe from unused-asset unloading.
    /// </summary>
    public static void CreateLineMaterial() {
        if( !lineMaterial ) {
            // Inline shader source with alpha blending, no depth writes, no culling, no fog, and
            // vertex colour bound through, so GL lines take the colour set by GL.Color.
            lineMaterial = new Material( "Shader \"Lines/Colored Blended\" {" + "SubShader { Pass { " + "    Blend SrcAlpha OneMinusSrcAlpha " + "    ZWrite Off Cull Off Fog { Mode Off } " + "    BindChannels {" + "      Bind \"vertex\", vertex Bind \"color\", color }" + "} } }" );
            lineMaterial.hideFlags = HideFlags.HideAndDontSave;
            lineMaterial.shader.hideFlags = HideFlags.HideAndDontSave;
        }
    }

    /// <summary>
    /// Must be called before Update, FixedUpdate or StatusUpdate can do anything, since they read
    /// layers, selection and tuning from this object.
    /// </summary>
    public virtual void SetLogic(ShadowPuzzleLogic l) {
        logic = l;
    }

    /// <summary>
    /// Unity runs OnEnable after Awake, so desiredPosition, which Awake set, ends up zero here, and
    /// FixedUpdate reseeds it from the live position.
    /// </summary>
    public virtual void OnEnable()
    {
        randomPosition = transform.position;
        randomRotation = transform.rotation;
        desiredPosition = Vector3.zero;
        readjustRotation = false;
    }

    /// <summary>
    /// Reads logic.editor, so logic must be set first. Both drawing paths use the current
    /// Gizmos.color.
    /// </summary>
    public virtual void DrawGizmoLine(Vector3 from, Vector3 to)
    {

        CreateLineMaterial();

        if (logic.editor.gizmoGL)
        {
            //create line for selection
            GL.Color(Gizmos.color);
            GL.PushMatrix();

            // SetPass has to come before GL.Begin so the lines are drawn with the blended
            // vertex-colour material.
            lineMaterial.SetPass(0);
            GL.Begin(GL.LINES);

            GL.Vertex3(from.x, from.y, from.z);
            GL.Vertex3(to.x, to.y, to.z);

            GL.End();
            GL.PopMatrix();
        }
        else
        {
            Gizmos.DrawLine(from, to);
        }
    }

    /// <summary>
    /// Must run before any surface code, because AnyUpperSurfaceUsed, UpdateUpperSurfaces and
    /// StatusUpdate index these flag arrays by surface count.
    /// </summary>
    public virtual void Awake()
    {
        surfaces.upperIsUsed = new bool[surfaces.upper.Length];
        surfaces.lowerIsConnected = new bool[surfaces.lower.Length];

        // Snapshot of the starting pose. desiredPosition starts here, and lastPosition at zero
        // forces the first StatusUpdate search.
        originalRotation = transform.localRotation;
        originalRotationVector = transform.eulerAngles;
        originalPosition = transform.position;
        desiredPosition = transform.position;
        lastPosition = Vector3.zero;

        // Runs only in play and only if logic is already set at this point. An existing
        // FollowObject is reused, otherwise one is added.
        if (Application.isPlaying && logic)
        {
            FollowObject followObject = (FollowObject)gameObject.GetComponent(typeof(FollowObject));
            if (!followObject)
            {
                gameObject.AddComponent(typeof(FollowObject));
                followObject = (FollowObject)gameObject.GetComponent(typeof(FollowObject));
            }
            // Points the follower's rotation at the game camera with only the Y flags on, keeping
            // the starting local rotation as the offset. It is enabled only outside the game
            // world.
            followObject.setRotation.offset = transform.localRotation.eulerAngles;
            followObject.setRotation.@object = logic.gameCamera.gameObject;
            followObject.setRotation.rotateX = false;
            followObject.setRotation.rotateY = true;
            followObject.setRotation.rotateZ = false;
            followObject.setRotation.inverseX = false;
            followObject.setRotation.inverseY = true;
            followObject.setRotation.inverseZ = false;
            followObject.enabled = !gameWorld;
        }

        // Seeds the editor's change detection so the stored value of rotated is not treated as an
        // edit.
        lastRotated = rotated;
        if(GetComponent<Renderer>() != null)rendererBoundsSize = GetComponent<Renderer>().bounds.size;
    }

    public virtual void SetOriginalColor(Color color)
    {
        originalColor = color;
    }

    /// <summary>
    /// Acts only on game-layer pieces; on other layers the single slot stays null. It builds a
    /// sibling with the same parent and local pose, shares the mesh and material, and hides this
    /// renderer so only the copy draws.
    /// </summary>
    public virtual void CreateMeshObject()
    {
        meshObjects = new GameObject[1];
        if (gameObject.layer == logic.gameLayer)
        {
            meshObjects[0] = new GameObject();
            meshObjects[0].name = gameObject.name + "_mesh";

            meshObjects[0].transform.parent = gameObject.transform.parent;
            meshObjects[0].transform.localRotation = gameObject.transform.localRotation;
            meshObjects[0].transform.localPosition = gameObject.transform.localPosition;

            meshObjects[0].AddComponent(typeof(MeshFilter));
            ((MeshFilter)meshObjects[0].GetComponent(typeof(MeshFilter))).mesh = ((MeshFilter)gameObject.GetComponent(typeof(MeshFilter))).mesh;

            meshObjects[0].AddComponent(typeof(MeshRenderer));
            meshObjects[0].GetComponent<Renderer>().material = GetComponent<Renderer>().material;
            meshObjects[0].GetComponent<Renderer>().enabled = true;

            GetComponent<Renderer>().enabled = false;
        }
    }

    public virtual void SetClosestSurface(int _closestSurface)
    {
        closestSurface = _closestSurface;
    }

    /// <summary>
    /// Turns a local surface offset into a world offset. For example, with yaw 90, other angles
    /// zero and no mesh offset, (1,0,0) becomes (0,0,-1). Passing ignoreElementRotation uses the
    /// Awake rotation instead of the live one.
    /// </summary>
    public virtual Vector3 GetRotatedVector(PuzzleElement element, Vector3 vector, bool ignoreElementRotation)
    {
        Quaternion elementQuaternion = new Quaternion();
        if(ignoreElementRotation)
            elementQuaternion = originalRotation;
        else
            elementQuaternion = transform.rotation;
        return (meshRotationOffset == Vector3.zero ? elementQuaternion * vector : elementQuaternion * Quaternion.Euler(meshRotationOffset * -1) * vector);
    }

    public virtual Vector3 GetRotatedVector(PuzzleElement element, Vector3 vector)
    {
        return GetRotatedVector(element, vector, false);
    }

    public virtual Vector3 GetRotatedVector(Vector3 vector)
    {
        return GetRotatedVector(this, vector);
    }

    public virtual Vector3 GetRotatedVector(Vector3 vector, bool ignoreElementRotation)
    {
        return GetRotatedVector(this, vector, ignoreElementRotation);
    }

    public virtual void Update()
    {
        // Drawn in both modes, from the pivot along the stored drag offset.
        Debug.DrawLine(transform.position, transform.position + dragPointOffset, Color.white);
        if (!Application.isPlaying)
        {
            if (!logic)
            {
                return;
            }

            // Accepts or reverts an inspector edit. A typed 5 is limited to 3; if the editor
            // forbids rotation edits, the previous value is restored instead.
            if (lastRotated != rotated)
            {
                if (rotated < 0)
                {
                    rotated = 0;
                }
                if (rotated > 3)
                {
                    rotated = 3;
                }
                if (!logic.editor.editableRotationValues)
                {
                    rotated = lastRotated;
                }
                else
                {
                    lastRotated = rotated;
                }
            }
            // Rewrites the yaw every editor frame, so turning the piece by hand about Y is
            // overridden; x and z angles are kept.
            if (rotated > 0)
            {
                int newRotation = 90 * rotated;
                transform.eulerAngles = new Vector3(transform.eulerAngles.x, newRotation, transform.eulerAngles.z);
            }
            else
            {
                int newRotation = 0;
                transform.eulerAngles = new Vector3(transform.eulerAngles.x, newRotation, transform.eulerAngles.z);
            }
            float offset = 1;
            // Rounds each coordinate of every upper offset to the nearest multiple of the editor
            // unit. For example, a unit of 0.5 and x = 0.7 gives round(1.4) * 0.5 = 0.5.
            for (int i = 0; i < surfaces.upper.Length; i++)
            {
                if (surfaces.upper[i].x % logic.editor.puzzleElementSurfaceOffsetUnit >= logic.editor.puzzleElementSurfaceOffsetUnit * offset)
                {
                    continue;
                }
                surfaces.upper[i].x = logic.editor.puzzleElementSurfaceOffsetUnit * Mathf.Round(surfaces.upper[i].x / logic.editor.puzzleElementSurfaceOffsetUnit);
            }
            for (int i = 0; i < surfaces.upper.Length; i++)
            {
                if (surfaces.upper[i].y % logic.editor.puzzleElementSurfaceOffsetUnit >= logic.editor.puzzleElementSurfaceOffsetUnit * offset)
                {
                    continue;
                }
                surfaces.upper[i].y = logic.editor.puzzleElementSurfaceOffsetUnit * Mathf.Round(surfaces.upper[i].y / logic.editor.puzzleElementSurfaceOffsetUnit);
            }
            for (int i = 0; i < surfaces.upper.Length; i++)
            {
                if (surfaces.upper[i].z % logic.editor.puzzleElementSurfaceOffsetUnit >= logic.editor.puzzleElementSurfaceOffsetUnit * offset)
                {
                    continue;
                }
                surfaces.upper[i].z = logic.editor.puzzleElementSurfaceOffsetUnit * Mathf.Round(surfaces.upper[i].z / logic.editor.puzzleElementSurfaceOffsetUnit);
            }
            // Same rounding for the lower offsets, so lower and upper points line up exactly when
            // pieces stack.
            for (int i = 0; i < surfaces.lower.Length; i++)
            {
                if (surfaces.lower[i].x % logic.editor.puzzleElementSurfaceOffsetUnit >= logic.editor.puzzleElementSurfaceOffsetUnit * offset)
                {
                    continue;
                }
                surfaces.lower[i].x = logic.editor.puzzleElementSurfaceOffsetUnit * Mathf.Round(surfaces.lower[i].x / logic.editor.puzzleElementSurfaceOffsetUnit);
            }
            for (int i = 0; i < surfaces.lower.Length; i++)
            {
                if (surfaces.lower[i].y % logic.editor.puzzleElementSurfaceOffsetUnit >= logic.editor.puzzleElementSurfaceOffsetUnit * offset)
                {
                    continue;
                }
                surfaces.lower[i].y = logic.editor.puzzleElementSurfaceOffsetUnit * Mathf.Round(surfaces.lower[i].y / logic.editor.puzzleElementSurfaceOffsetUnit);
            }
            for (int i = 0; i < surfaces.lower.Length; i++)
            {
                if (surfaces.lower[i].z % logic.editor.puzzleElementSurfaceOffsetUnit >= logic.editor.puzzleElementSurfaceOffsetUnit * offset)
                {
                    continue;
                }
                surfaces.lower[i].z = logic.editor.puzzleElementSurfaceOffsetUnit * Mathf.Round(surfaces.lower[i].z / logic.editor.puzzleElementSurfaceOffsetUnit);
            }
            // Runs only for pieces outside any layout, not the grid element, and on the pieces
            // layer.
            if (!cloned)
            {
                if (!puzzleLayoutData)
                {
                    if (logic)
                    {
                        if (logic.field)
                        {
                            if (logic.field.gridPuzzleElement != this)
                            {
                                if (gameObject.layer == logic.piecesLayer)
                                {
                                    //move to ground level
                                    transform.position = new Vector3(originalPosition.x, transform.position.y, transform.position.z);
                                    // Pins x and z to originalPosition so the piece can only move
                                    // vertically in the row.
                                    transform.position = new Vector3(transform.position.x, transform.position.y, originalPosition.z);
                                    // With the pieces root at y = 0, a piece at -0.3 is lifted to
                                    // 0, one at 1.2 is cloned into the layout, and anything in
                                    // between is left alone.
                                    if (transform.position.y < logic.pieces.transform.position.y)
                                    {
                                        transform.position = new Vector3(transform.position.x, logic.pieces.transform.position.y, transform.position.z);
                                    }
                                    else if (transform.position.y > logic.pieces.transform.position.y + 1)
                                    {
                                        // Only a valid current layout index leads to a clone.
                                        if (logic.pieces.currentLayoutIndex > -1)
                                        {
                                            if (logic.pieces.currentLayoutIndex < logic.pieces.layoutParents.Length)
                                            {
                                                // The copy takes this piece's old parent and stays
                                                // in the row. This object moves into the current
                                                // layout and switches to the shadow layer.
                                                GameObject newElement = (GameObject)Instantiate(gameObject);
                                                puzzleLayoutData = logic.pieces.layoutParents[logic.pieces.currentLayoutIndex];
                                                newElement.transform.parent = transform.parent;
                                                transform.parent = puzzleLayoutData.transform;
                                                cloned = true;
                                                gameObject.layer = logic.shadowLayer;
                                                if (logic.changeMaterial)
                                                {
                                                    gameObject.GetComponent<Renderer>().material = logic.shadowMaterial;
                                                }
                                                // The copy is set down at the root height at this
                                                // piece's origin and given its origin and logic
                                                // explicitly.
                                                newElement.transform.position = new Vector3(originalPosition.x, logic.pieces.transform.position.y, originalPosition.z);
                                                ((PuzzleElement)newElement.GetComponent(typeof(PuzzleElement))).SetOriginalPosition(newElement.transform.position);
                                                ((PuzzleElement)newElement.GetComponent(typeof(PuzzleElement))).SetLogic(logic);
                                                // Keeps the original name, replacing the suffix
                                                // Instantiate adds.
                                                newElement.name = gameObject.name;
                                                puzzleLayoutData.update = true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Keeps desiredPosition equal to the position in the editor, so StatusUpdate and a
            // later play session start from where the piece stands.
            desiredPosition = transform.position;
            StatusUpdate();
        }
        else
        {
            // Every interval, if a dynamic rigidbody that uses gravity moved less than the
            // threshold since the last check, the dynamic preset is reapplied. The first check is
            // skipped because lastUpdatePosition is still zero.
            if (Time.time > stillnessCheckTime)
            {
                if (logic)
                {
                    if (GetComponent<Rigidbody>())
                    {
                        if (lastUpdatePosition != Vector3.zero)
                        {
                            if (!GetComponent<Rigidbody>().isKinematic)
                            {
                                if (GetComponent<Rigidbody>().useGravity)
                                {
                                    if (Mathf.Abs((transform.position - lastUpdatePosition).sqrMagnitude) < stillnessMaxMagnitude)
                                    {
                                        logic.SetupRigidbody(GetComponent<Rigidbody>(), logic.referenceDynamicRigidBody);
                                    }
                                }
                            }
                        }
                    }
                }
                stillnessCheckTime = Time.time + stillnessCheckInterval;
                lastUpdatePosition = transform.position;
            }
            if (targetedTeleportPosition != Vector3.zero && targetedDesiredPosition != Vector3.zero)
            {
                if (stickInPlace)
                {
                    Debug.DrawLine(targetedDesiredPosition, targetedTeleportPosition, Color.red);
                }
                else
                {
                    Debug.DrawLine(targetedDesiredPosition, targetedTeleportPosition, Color.white);
                }
            }
            // Example: bounds width 2 and grab delta x 0.5 give left = -1 - 0.5 = -1.5 and right =
            // 1 - 0.5 = 0.5.
            if (closestSurface >= 0 && closestSurface < surfaces.lower.Length)
            {
                grabRootDelta = GetRotatedVector(surfaces.lower[closestSurface]);
                grabRootPosition = transform.position + grabRootDelta;
                grabRootLeft = new Vector3((rendererBoundsSize.x * -0.5f) - grabRootDelta.x, 0, 0);
                grabRootRight = new Vector3((rendererBoundsSize.x * 0.5f) - grabRootDelta.x, 0, 0);
                grabRootBack = new Vector3(0, 0, (rendererBoundsSize.z * -0.5f) - grabRootDelta.z);
                grabRootForward = new Vector3(0, 0, (rendererBoundsSize.z * 0.5f) - grabRootDelta.z);
            }
            // Refreshes upper-surface usage every play frame, independent of StatusUpdate's own
            // version.
            UpdateUpperSurfaces();
        }
    }

    /// <summary>
    /// Relies on upperIsUsed being at least as long as upper, which Awake guarantees.
    /// </summary>
    public virtual bool AnyUpperSurfaceUsed()
    {
        for (int i = 0; i < surfaces.upper.Length; i++)
        {
            if (surfaces.upperIsUsed[i])
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Each upper surface counts as used when an upward ray hits anything on the game layer. The
    /// ray starts 0.25 below the rotated surface point and has unlimited length.
    /// </summary>
    public virtual void UpdateUpperSurfaces()
    {
        Ray ray = new Ray();
        RaycastHit hit = new RaycastHit();
        bool hitSomething = false;
        int notUsedCount = 0;

        if (logic)
        {
            for (int i = 0; i < surfaces.upper.Length; i++)
            {
                ray.origin = transform.position + GetRotatedVector(this, surfaces.upper[i]) - (Vector3.up * 0.25f);
                ray.direction = Vector3.up;

                // Masking with 31 keeps the shift inside 0..31. Layer 8, for example, gives mask
                // 256.
                hitSomething = Physics.Raycast(ray, out hit, float.PositiveInfinity, 1 << (logic.gameLayer & 31));

                if (hitSomething)
                {
                    surfaces.upperIsUsed[i] = true;
                }
                else
                {
                    surfaces.upperIsUsed[i] = false;
                    notUsedCount++;
                }
            }
        }
    }

    /// <summary>
    /// Acts only in play, while enabled, with logic set and on the game layer.
    /// </summary>
    public virtual void FixedUpdate()
    {
        Rigidbody rigidbody = (Rigidbody)gameObject.GetComponent(typeof(Rigidbody));
        
        if (Application.isPlaying && enabled && logic && gameObject.layer == logic.gameLayer)
        {
            StatusUpdate();
            // On entering the game world, following stops and the rotation snaps back to
            // originalRotation.
            if (lastGameWorld != gameWorld)
            {
                FollowObject followObject = (FollowObject)gameObject.GetComponent(typeof(FollowObject));
                if (followObject)
                {
                    if (gameWorld)
                    {
                        followObject.enabled = false;
                        transform.rotation = originalRotation;
                    }
                    else
                    {
                        followObject.enabled = true;
                    }
                }
                lastGameWorld = gameWorld;
            }
            // Steering runs only for the current layout's pieces while in the game world and with
            // a rigidbody present.
            if (usePhysics)
            {
                if (puzzleLayoutData && gameWorld)
                {
                    if ((Application.isPlaying && gameObject.layer == logic.gameLayer) || (!Application.isPlaying && gameObject.layer == logic.piecesLayer))
                    {
                        if (logic.pieces.currentLayoutIndex == puzzleLayoutData.index)
                        {
                            if (rigidbody)
                            {
                                // Eases toward the original rotation. At 50 Hz the step is 5 *
                                // 0.02, about 10% of the remaining angle each fixed update.
                                if ((enabled && gameObject.layer == logic.gameLayer && gotSurface) || (gameObject == logic.clickHandler.selectedElement || teleport))
                                {
                                    rigidbody.transform.rotation = Quaternion.Lerp(rigidbody.transform.rotation, originalRotation, Time.deltaTime * 5);
                                }
                                // Only the selected piece or a teleporting one is steered toward
                                // its target.
                                if (gameObject == logic.clickHandler.selectedElement || teleport)
                                {
                                    lerpedDesiredPosition = Vector3.Lerp(lerpedDesiredPosition, desiredPosition, Time.deltaTime * logic.puzzleElementSpeed);
                                    // The piece may settle when it rests on a surface and the
                                    // force is below the minimum. A teleport still more than the
                                    // stick distance from its target keeps it dynamic.
                                    if (gotSurface && logic.puzzleElementForce < logic.puzzleElementForceMin)
                                    {
                                        bool stayKinematic = true;
                                        if (teleport)
                                        {
                                            if (Vector3.Distance(transform.position, desiredPosition) >= logic.editor.puzzleElementStickDistance)
                                            {
                                                stayKinematic = false;
                                            }
                                        }
                                        if (stayKinematic)
                                        {
                                            // Settling waits for the button to be released. The
                                            // first pass arms the timer; with an interval of 0.3 s
                                            // armed at t = 2.0, the switch happens on the first
                                            // step after 2.3.
                                            if (!logic.clickHandler.buttonDown)
                                            {
                                                if (!rigidbody.isKinematic)
                                                {
                                                    if (rigidbodyKinematicSwitchTime == 0)
                                                    {
                                                        rigidbodyKinematicSwitchTime = Time.time + logic.editor.puzzleElementStickTimeInterval;
                                                        rigidbodyDynamicSwitchTime = 0;
                                                    }
                                                    else if (rigidbodyKinematicSwitchTime < Time.time)
                                                    {
                                                        // Counts as a new placement only if the target moved
                                                        // more than a quarter of the stick distance since
                                                        // the last one, or on a teleport. It then deselects
                                                        // the piece, clears teleport, and records and
                                                        // rechecks placement.
                                                        if (Vector3.Distance(desiredPosition, lastPosition) > (logic.editor.puzzleElementStickDistance * 0.25f) || teleport)
                                                        {
                                                            if (logic.selectionSettings.stableSound)
                                                            {
                                                                logic.selectionSettings.stableSound.transform.position = transform.position;
                                                                logic.selectionSettings.stableSound.Play();
                                                            }
                                                            logic.clickHandler.selectedElement = null;

                                                            teleport = !stayKinematic;

                                                            lastPosition = desiredPosition;
                                                            inPlace = false;
                                                            logic.CheckInPlace();
                                                        }
                                                        // The kinematic preset is applied whenever the timer
                                                        // expires, whether or not a new placement was
                                                        // recorded. Collision state is reset with it.
                                                        logic.SetupRigidbody(rigidbody, logic.referenceKinematicRigidBody);
                                                        rigidbodyKinematicSwitchTime = 0;
                                                        print("dynamic -> kinematic");
                                                        collidingData = null;
                                                        collisionFactor = 0;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Not settled: a kinematic body is returned to the dynamic
                                        // preset after the same delay.
                                        if (rigidbody.isKinematic)
                                        {
                                            if (rigidbodyDynamicSwitchTime == 0)
                                            {
                                                rigidbodyDynamicSwitchTime = Time.time + logic.editor.puzzleElementStickTimeInterval;
                                                rigidbodyKinematicSwitchTime = 0;
                                            }
                                            else if (rigidbodyDynamicSwitchTime < Time.time)
                                            {
                                                lerpedEvadeForce = 0;
                                                logic.SetupRigidbody(rigidbody, logic.referenceDynamicRigidBody);
                                                rigidbodyDynamicSwitchTime = 0;
                                                print("kinematic -> dynamic");
                                            }
                                        }
                                    }
                                    // Zero means unset; both targets are seeded from the current
                                    // position.
                                    if (desiredPosition == Vector3.zero)
                                    {
                                        desiredPosition = transform.position;
                                        lerpedDesiredPosition = transform.position;
                                    }
                                    if (lerpedDesiredPosition == Vector3.zero)
                                    {
                                        lerpedDesiredPosition = transform.position;
                                    }
                                    if (rigidbody)
                                    {
                                        // Arriving exactly at the target skips both the force and
                                        // the direct move.
                                        if (desiredPosition != transform.position)
                                        {
                                            if (!rigidbody.isKinematic)
                                            {

                                                // True when the squared movement since the last
                                                // stillness check is at most 0.01.
                                                bool ignoreDynamicness = Mathf.Abs((transform.position - lastUpdatePosition).sqrMagnitude) > stillnessMaxMagnitude ? false : true;
                                                // Dragging or teleporting forces the dynamic preset.
                                                // Otherwise a still piece gets the free preset, and
                                                // a moving one keeps its current preset.
                                                if (logic.clickHandler.dragSelected || teleport)
                                                {
                                                    logic.SetupRigidbody(GetComponent<Rigidbody>(), logic.referenceDynamicRigidBody);
                                                }
                                                else if (ignoreDynamicness)
                                                {
                                                    logic.SetupRigidbody(GetComponent<Rigidbody>(), logic.referenceFreeRigidBody);
                                                }

                                                // A stable piece floats with gravity off; an
                                                // unstable one falls.
                                                if (stable)
                                                {
                                                    GetComponent<Rigidbody>().useGravity = false;
                                                }
                                                else
                                                {
                                                    GetComponent<Rigidbody>().useGravity = true;
                                                }
                                                // Target vector plus the evade direction turned to
                                                // face it, scaled by collisionFactor. Example: a
                                                // target 2 ahead on +z, evade (1,0,0) and factor 0.5
                                                // give (0.5,0,2). The enclosing check keeps the look
                                                // direction non-zero.
                                                Vector3 force = desiredPosition - transform.position;
                                                Debug.DrawLine(transform.position + (Vector3.up * rendererBoundsSize.y * 0.5f), transform.position + (Vector3.up * rendererBoundsSize.y * 0.5f) + force, Color.black);
                                                force += Quaternion.LookRotation(force) * logic.puzzleElementEvadeDirection * collisionFactor;
                                                Debug.DrawLine(transform.position + (Vector3.up * rendererBoundsSize.y * 0.5f), transform.position + (Vector3.up * rendererBoundsSize.y * 0.5f) + force, Color.black);
                                                if (collidingData != null)
                                                {
                                                    Debug.DrawLine(transform.position + (Vector3.up * rendererBoundsSize.y * 0.55f), transform.position + (Vector3.up * rendererBoundsSize.y * 0.55f) + force, Color.green);
                                                }
                                                // An unchanged factor opens a decay window. Inside
                                                // it the factor eases toward zero; once the window
                                                // ends or the factor is at or below the minimum,
                                                // both values are zeroed.
                                                if (collisionFactor == lastCollisionFactor)
                                                {
                                                    if (collisionWaitTime == 0)
                                                    {
                                                        collisionWaitTime = Time.time + logic.puzzleElementCollisionFactorDecreaseTime;
                                                    }
                                                }
                                                if (collisionWaitTime > 0)
                                                {
                                                    if (collisionFactor > logic.puzzleElementCollisionFactorMin)
                                                    {
                                                        if (Time.time < collisionWaitTime)
                                                            collisionFactor = Mathf.Lerp(collisionFactor, 0, Time.deltaTime * logic.puzzleElementCollisionFactorDecreaseSpeed);
                                                        else
                                                        {
                                                            collisionFactor = 0;
                                                            collisionWaitTime = 0;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        collisionFactor = 0;
                                                        collisionWaitTime = 0;
                                                    }
                                                }
                                                lastCollisionFactor = collisionFactor;

                                                // Only the direction is kept. Acceleration mode
                                                // applies puzzleElementForce regardless of mass.
                                                if (force != Vector3.zero && !(logic.puzzleElementForce <= 0))
                                                {
                                                    rigidbody.AddForce(force.normalized * logic.puzzleElementForce, ForceMode.Acceleration);
                                                }
                                                // With zero force the target collapses onto the
                                                // current position, so the piece stops chasing it.
                                                if (logic.puzzleElementForce == 0)
                                                {
                                                    desiredPosition = transform.position;
                                                }
                                            }
                                            else
                                            {
                                                // Kinematic bodies ignore forces, so the transform
                                                // follows the smoothed target directly.
                                                transform.position = lerpedDesiredPosition;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Without physics, gravity is turned off and the target is snapped to a 0.5 grid
                // and clamped, then applied directly while the rotation eases back.
                Debug.DrawLine(transform.position, desiredPosition, Color.green);
                GetComponent<Rigidbody>().useGravity = false;
                if (desiredPosition == Vector3.zero)
                {
                    desiredPosition = transform.position;
                    lerpedDesiredPosition = transform.position;
                }
                desiredPosition = SnapPosition(desiredPosition, 0.5f);
                transform.position = desiredPosition;
                transform.rotation = Quaternion.Lerp(transform.rotation, originalRotation, Time.deltaTime * 5);
            }
            if (GetComponent<Renderer>())
            {
                if (gameObject == logic.clickHandler.selectedElement)
                {
                    if (!Application.isPlaying)
                    {
                        Vector3 boundsMin = GetComponent<Renderer>().bounds.min;
                        Vector3 boundsMax = GetComponent<Renderer>().bounds.max;
                        boundCorners = new Vector3[]{
						    new Vector3(boundsMin.x, boundsMin.y, boundsMin.z),
						    new Vector3(boundsMin.x, boundsMin.y + rendererBoundsSize.y, boundsMin.z),
						    new Vector3(boundsMin.x + rendererBoundsSize.x, boundsMin.y, boundsMin.z),
						    new Vector3(boundsMin.x, boundsMin.y, boundsMin.z + rendererBoundsSize.z),

						    new Vector3(boundsMax.x, boundsMax.y, boundsMax.z),
						    new Vector3(boundsMax.x, boundsMax.y - rendererBoundsSize.y, boundsMax.z),
						    new Vector3(boundsMax.x - rendererBoundsSize.x, boundsMax.y, boundsMax.z),
						    new Vector3(boundsMax.x, boundsMax.y, boundsMax.z - rendererBoundsSize.z),
					    };
                    }
                }
            }
        }
    }

    public virtual Vector3 GetDragPointOffset()
    {
        return dragPointOffset;
    }

    /// <summary>
    /// Flattens the offset to the ground plane.
    /// </summary>
    public virtual void SetDragPointOffset(Vector3 _dragPoint)
    {
        dragPointOffset = _dragPoint;
        dragPointOffset.y = 0;
    }

    /// <summary>
    /// Rounds x and z to the nearest multiple of size, with ties rounding up; y is untouched.
    /// Example: size 0.5 and x = 1.3 give floor(2.6) = 2, so candidates 1.0 and 1.5; the distances
    /// are 0.3 and 0.2, so the result is 1.5.
    /// </summary>
    public virtual Vector3 SnapPosition(Vector3 position, float size)
    {
        if (doSnap)
        {
            float sizedPosition;
            float sizedPositionMin;
            float sizedPositionMax;

            sizedPosition = Mathf.Floor(position.x / size);
            sizedPositionMin = size * sizedPosition;
            sizedPositionMax = sizedPositionMin + size;
            if (position.x - sizedPositionMin < sizedPositionMax - position.x)
            {
                position.x = sizedPositionMin;
            }
            else
            {
                position.x = sizedPositionMax;
            }

            sizedPosition = Mathf.Floor(position.z / size);
            sizedPositionMin = size * sizedPosition;
            sizedPositionMax = sizedPositionMin + size;
            if (position.z - sizedPositionMin < sizedPositionMax - position.z)
            {
                position.z = sizedPositionMin;
            }
            else
            {
                position.z = sizedPositionMax;
            }
        }

        // x and z may not drop below the larger of size and half the bounds. A bounds width of 3
        // with size 0.5 sets the minimum x to 1.5.
        if (doClamp)
        {
            minimumPositionX = Mathf.Max(size, Mathf.Abs(rendererBoundsSize.x * 0.5f));
            position.x = Mathf.Max(position.x, minimumPositionX);
            minimumPositionZ = Mathf.Max(size, Mathf.Abs(rendererBoundsSize.z * 0.5f));
            position.z = Mathf.Max(position.z, minimumPositionZ);
        }

        return position;
    }

    public virtual void SetPivotLowerSurface(int to)
    {
        pivotLowerSuface = to;
    }

    public virtual int GetPivotLowerSurface()
    {
        return pivotLowerSuface;
    }

    /// <summary>
    /// Works only on pieces of the current layout, in the game world and off the pieces layer. The
    /// selected piece, or an editor shadow piece, snaps onto surfaces; any other piece recomputes
    /// its upper-surface usage.
    /// </summary>
    public virtual void StatusUpdate()
    {
        if (puzzleLayoutData)
        {
            if (gameWorld)
            {
                if (gameObject.layer != logic.piecesLayer)
                {
                    if (logic.pieces.currentLayoutIndex == puzzleLayoutData.index)
                    {
                        if (gameObject == logic.clickHandler.selectedElement || (!Application.isPlaying && gameObject.layer == logic.shadowLayer))
                        {
                            bool onSelected = gameObject == logic.clickHandler.selectedElement;
                            int i = 0;
                            // The search runs only after the piece has moved from where it last
                            // settled. A piece that has not moved counts as supported.
                            if (lastPosition != transform.position)
                            {
                                gotSurface = false;
                                if (onSelected)
                                {
                                    // Only the selected piece rebuilds its connection flags, since
                                    // only it evaluates stability afterwards.
                                    for (i = 0; i < surfaces.lower.Length; i++)
                                    {
                                        surfaces.lowerIsConnected[i] = false;
                                    }
                                }
                                for (int j = 0; j < puzzleLayoutData.puzzleElements.Length; j++)
                                {
                                    // Null entries are skipped and the layout is flagged for
                                    // update.
                                    if (puzzleLayoutData.puzzleElements[j] == null)
                                    {
                                        puzzleLayoutData.update = true;
                                        continue;
                                    }
                                    Vector3 checkVector = puzzleLayoutData.puzzleElements[j].transform.position;
                                    for (int y = 0; y < puzzleLayoutData.puzzleElements[j].surfaces.upper.Length; y++)
                                    {
                                        if (puzzleLayoutData.puzzleElements[j] == this)
                                        {
                                            continue;
                                        }

										Vector3 checkSurface = puzzleLayoutData.puzzleElements[j].surfaces.upper[y];
										Vector3 checkPosition = checkVector + puzzleLayoutData.puzzleElements[j].GetRotatedVector(checkSurface);
                                        // The editor tests the live position; play tests the
                                        // target, so a dragged piece snaps by its intended spot.
                                        Vector3 comparePosition = Application.isPlaying == false ? transform.position : desiredPosition;
                                        float stickDistanceMultiplier = 1.0f;
                                        for (i = 0; i < surfaces.lower.Length; i++)
                                        {
                                            // A lower surface within stick distance snaps so that
                                            // it sits on the upper point. Example: upper point
                                            // (1,1,0) and rotated lower offset (0,-0.5,0) put the
                                            // piece at (1,1.5,0). In play this happens only after
                                            // release.
                                            if (Vector3.Distance((comparePosition + GetRotatedVector(surfaces.lower[i])), checkPosition) < logic.editor.puzzleElementStickDistance * stickDistanceMultiplier)
                                            {
                                                if (!(Vector3.Distance(comparePosition + GetRotatedVector(surfaces.lower[i]), checkPosition) < 0))
                                                {
                                                    if (!Application.isPlaying)
                                                    {
                                                        transform.position = checkPosition - GetRotatedVector(surfaces.lower[i]);
                                                    }
                                                    else if (!logic.clickHandler.buttonDown)
                                                    {
                                                        desiredPosition = checkPosition - GetRotatedVector(surfaces.lower[i]);
                                                        lerpedDesiredPosition = checkPosition - GetRotatedVector(surfaces.lower[i]);
                                                    }
                                                }

                                                // Contact with an unstable piece still snaps but
                                                // does not count as support.
                                                if (puzzleLayoutData.puzzleElements[j].stable)
                                                {
                                                    gotSurface = true;
                                                }
                                                if (onSelected)
                                                    surfaces.lowerIsConnected[i] = true;

                                            }
                                            // Unselected pieces stop at the first supporting
                                            // contact. The selected piece scans everything to
                                            // record each connected lower surface.
                                            if (gotSurface)
                                                if (!onSelected)
                                                    break;
                                        }
                                        if (gotSurface)
                                            if (!onSelected)
                                                break;
                                    }
                                    if (gotSurface)
                                        if (!onSelected)
                                            break;
                                }

                            }
                            else
                            {
                                gotSurface = true;
                            }
                            // Editor tint: dark grey when supported, red otherwise. sharedMaterial
                            // changes every renderer using that material.
                            if (!Application.isPlaying)
                            {
                                if (this != logic.field.gridPuzzleElement)
                                {
                                    if (logic.selectionSettings.changeColor)
                                    {
                                        if (gotSurface)
                                        {
                                            GetComponent<Renderer>().sharedMaterial.color = new Color(0.2f, 0.2f, 0.2f, 1);
                                        }
                                        else
                                        {
                                            GetComponent<Renderer>().sharedMaterial.color = Color.red;
                                        }
                                    }
                                }
                            }
                            // Sums the connected lower offsets. For example, (-0.5,0,0) and
                            // (0.5,0,0) balance and make the piece stable, while (0.5,0,0) alone
                            // does not.
                            if (onSelected)
                            {
                                Vector3 averageChecks = Vector3.zero;
                                for (i = 0; i < surfaces.lowerIsConnected.Length; i++)
                                {
                                    if (surfaces.lowerIsConnected[i])
                                    {
                                        averageChecks += surfaces.lower[i];
                                    }
                                }
                                if (averageChecks.x == 0 && averageChecks.z == 0 && gotSurface)
                                {
                                    stable = true;
                                    if (logic.selectionSettings.changeColor)
                                    {
                                        if (gameObject == logic.clickHandler.selectedElement)
                                        {
                                            GetComponent<Renderer>().material.color = logic.selectionSettings.stableColor;
                                        }
                                        else
                                        {
                                            GetComponent<Renderer>().material.color = logic.selectionSettings.originalColor;
                                        }
                                    }
                                }
                                else
                                {
                                    stable = false;
                                    if (logic.selectionSettings.changeColor)
                                    {
                                        if (gameObject == logic.clickHandler.selectedElement)
                                        {
                                            GetComponent<Renderer>().material.color = logic.selectionSettings.selectedColor;
                                        }
                                        else
                                        {
                                            GetComponent<Renderer>().material.color = logic.selectionSettings.originalColor;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            //upper
                            Ray ray = new Ray();
                            RaycastHit hit = new RaycastHit();
                            bool hitSomething = false;
                            // Four rays at ±0.2 corners around each upper point. The surface
                            // counts as free when every ray misses or hits the selected piece;
                            // anything else covering a corner marks it used.
                            float diff = 0.2f;
                            int notUsedCount = 0;
                            Vector3[] barriers = new Vector3[]{
							    new Vector3(diff * -1, 0, diff * -1),
							    new Vector3(diff, 0, diff * -1),
							    new Vector3(diff * -1, 0, diff),
							    new Vector3(diff, 0, diff),
						    };
                            for (int i = 0; i < surfaces.upper.Length; i++)
                            {
                                int barriersUsedCount = 0;
                                for (int j = 0; j < barriers.Length; j++)
                                {
                                    ray.origin = barriers[j] + transform.position + GetRotatedVector(surfaces.upper[i]) - (Vector3.up * 0.25f);
                                    ray.direction = Vector3.up;

                                    hitSomething = Physics.Raycast(ray, out hit, float.PositiveInfinity, 1 << (logic.gameLayer & 31));
                                    if (hitSomething)
                                    {
                                        if (logic.clickHandler.selectedElement)
                                        {
                                            if (hit.collider.gameObject == logic.clickHandler.selectedElement)
                                            {
                                                barriersUsedCount++;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        barriersUsedCount++;
                                    }
                                }
                                // Guards against the flag array being shorter than the surface
                                // array.
                                if (i < surfaces.upperIsUsed.Length)
                                {
                                    if (barriersUsedCount >= barriers.Length)
                                    {
                                        surfaces.upperIsUsed[i] = false;
                                    }
                                    else
                                    {
                                        surfaces.upperIsUsed[i] = true;
                                        notUsedCount++;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// With the flag set, adds the world offset of the pivot lower surface, so the result is that
    /// surface's target point.
    /// </summary>
    public virtual Vector3 GetDesiredPosition(bool returnPivotLowerSurface)
    {
        return returnPivotLowerSurface == false ? desiredPosition : desiredPosition + GetRotatedVector(surfaces.lower[pivotLowerSuface]);
    }

    public virtual Vector3 GetDesiredPosition()
    {
        return GetDesiredPosition(false);
    }

    public virtual Vector3 GetRandomPosition()
    {
        return randomPosition;
    }

    public virtual void SetRandomPosition()
    {
        randomPosition = transform.position;
    }

    public virtual void SetDesiredPoistion(Vector3 vector)
    {
        float factor = 0;
        if (factor > 0)
        {
            vector.x = Mathf.Round(vector.x * factor);
            vector.y = Mathf.Round(vector.y * factor);
            vector.z = Mathf.Round(vector.z * factor);
            desiredPosition = vector / factor;
        }
        else
        {
            desiredPosition = vector;
        }

        // The pivot offset is removed last, after any rounding.
        desiredPosition -= pivotPositionOffset;
    }

    public virtual void ResetTeleportPosition()
    {
        targetedTeleportPosition = Vector3.zero;
    }

    public virtual void SetOriginalPosition(Vector3 vector)
    {
        originalPosition = vector;
    }

    public virtual void SetMeshRotationOffset(Vector3 vector)
    {
        meshRotationOffset = vector;
    }

    public virtual void OnCollisionExit(Collision collision)
    {
    }

    /// <summary>
    /// Reacts only to other PuzzleElements with kinematic rigidbodies. Only the selected piece
    /// stores the collision; every piece grows its factor.
    /// </summary>
    public virtual void OnCollisionStay(Collision collision)
    {
        if ((PuzzleElement)collision.collider.gameObject.GetComponent(typeof(PuzzleElement)))
        {
            if (logic)
            {
                if (collision.collider.gameObject.GetComponent<Rigidbody>().isKinematic)
                {
                    if (gameObject == logic.clickHandler.selectedElement)
                    {
                        collidingData = collision;
                        Debug.DrawLine(transform.position, transform.position + (collision.relativeVelocity * 10), new Color(1, 1, 1, 1));
                    }
                    else
                    {
                        Debug.DrawLine(transform.position, transform.position + (collision.relativeVelocity * 10), new Color(1, 1, 1, 0.5f));
                    }
                    // Growth example with min 0.1, acc 2 and max 1: 0.1, 0.2, 0.4, 0.8, 1.6, then
                    // +0.1 each step (1.7, 1.8).
                    if (collisionFactor == 0)
                        collisionFactor = logic.puzzleElementCollisionFactorMin;
                    else if (collisionFactor < logic.puzzleElementCollisionFactorMax)
                        collisionFactor *= logic.puzzleElementCollisionFactorAcc;
                    else
                        collisionFactor += 0.1f;
                }
            }
        }
    }

    public virtual Color GetOriginalColor()
    {
        return originalColor;
    }

    public virtual Vector3 GetTeleportPosition()
    {
        return targetedTeleportPosition;
    }

    public virtual bool IsStickingInPlace()
    {
        return false;
    }

    public virtual void SetStickingInPlace(bool _stick)
    {
        stickInPlace = _stick;
    }

    /// <summary>
    /// Defaults to aligning a lower surface with the given point.
    /// </summary>
    public virtual void TeleportPuzzleElement(Vector3 vector)
    {
        TeleportPuzzleElement(vector, true);
    }

    /// <summary>
    /// Switches to dynamic immediately and picks the lower surface horizontally closest to the
    /// pivot; the first one wins ties. It needs at least one lower surface when useSurfacePosition
    /// is set.
    /// </summary>
    public virtual void TeleportPuzzleElement(Vector3 vector, bool useSurfacePosition)
    {
        lerpedEvadeForce = 0;
        logic.SetupRigidbody((Rigidbody)gameObject.GetComponent(typeof(Rigidbody)), logic.referenceDynamicRigidBody);
        rigidbodyDynamicSwitchTime = 0;

        int closestElementSurface = 0;
        float closestDistance = Mathf.Infinity;
        for (int i = 0; i < surfaces.lower.Length; i++)
        {
            float dist = Vector3.Distance(Vector3.zero, new Vector3(surfaces.lower[i].x, 0, surfaces.lower[i].z));
            if (dist < closestDistance)
            {
                closestElementSurface = i;
                closestDistance = dist;
            }
        }
        teleport = true;
        if (useSurfacePosition)
        {
            // Subtracting that rotated offset places the chosen surface, not the pivot, on the
            // given point.
            targetedTeleportPosition = vector - GetRotatedVector(surfaces.lower[closestElementSurface]);
        }
        else
        {
            targetedTeleportPosition = vector;
        }
    }

    public virtual void Main()
    {
    }
}
