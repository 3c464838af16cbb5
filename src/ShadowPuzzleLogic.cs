/*
 * Runs a puzzle in which the player moves pieces onto the positions of a hidden reference layout,
 * whose elements are coloured black. A copy of the chosen layout becomes the playable game pool,
 * and the pool is scattered on a tray. StartGame begins a round by starting CreateGamePool and
 * ScatterGamePool together; the scatter waits on gamePoolReady until the pool exists. Each frame,
 * Update reads one-shot control flags and runs ClickHandler and DoRaycast to follow the selection
 * and pointer hits. It then moves the dragged piece, and CheckInPlace runs after a drag or a
 * teleport. When the round ends or the solution is asked for, control.isPlaying turns false, and
 * Update flies the pieces one by one onto their targets instead.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// ExecuteInEditMode makes Awake and Update run in the editor as well. The Application.isPlaying
/// checks keep the play-mode work out of edit mode, while the environment switch at the end of
/// Update runs in both modes.
/// </summary>
[Serializable]
[ExecuteInEditMode]
public class ShadowPuzzleLogic : Logic {

  /// <summary>
  /// Update consumes the flags on this object (showSolution, doNext, play, stop, reset) once each
  /// and clears them. isPlaying chooses between interactive play and the solution animation.
  /// </summary>
  public PuzzleLogicControl control = new PuzzleLogicControl();
  public ShadowPuzzleEditor editor = new ShadowPuzzleEditor();
  public ShadowPuzzleGameSettings gameSettings = new ShadowPuzzleGameSettings();
  
  /// <summary>
  /// Scales the snap range in PutInPlaceInRange, which is the smaller horizontal bounds size of the
  /// selected piece. 1 keeps that size; 0.5 halves it.
  /// </summary>
  public float putInPlaceRangeModifier = 1.0f;
  public Camera gameCamera;
  [HideInInspector]
  public float desiredGameCameraFOV = 25;
  public Camera endGameCamera;
  public AudioSource endGameSound;
  public Camera piecesCamera;
  public GUISkin skin;
  public Texture2D textureNextButton;
  /// <summary>
  /// Layer indexes used both to place objects and to build raycast masks. Pool pieces go on
  /// gameLayer and surface colliders go on hitplaneLayer; DoRaycast sorts pointer hits by these
  /// layers.
  /// </summary>
  public int shadowLayer = 8;
  public int gameLayer = 9;
  /// <summary>
  /// A pointer hit on this layer makes DoRaycast cast a second ray straight down from the hit
  /// point.
  /// </summary>
  private int redirectLayer = 14;
  public int piecesLayer = 10;
  public int hitplaneLayer = 11;
  /// <summary>
  /// While a round is playing, Update copies this into Physics.gravity whenever the two differ.
  /// </summary>
  public Vector3 gravity = new Vector3(0.0f, -9.8f, 0.0f);
  public PuzzleFieldData field;
  public PuzzlePiecesData pieces;
  public bool changeMaterial = true;
  public Material shadowMaterial;
  /// <summary>
  /// A pool piece takes the material of the first entry whose types list holds an object with the
  /// same name as the piece.
  /// </summary>
  public ShadowPuzzleGameMaterial[] gameMaterials = new ShadowPuzzleGameMaterial[0];
  public PhysicMaterial physicMaterial;
  /// <summary>
  /// Templates copied by SetupRigidbody. The kinematic one is used when the pool is built and when
  /// a solved piece lands; the free one is used when pieces are scattered.
  /// </summary>
  public Rigidbody referenceKinematicRigidBody;
  public Rigidbody referenceDynamicRigidBody;
  public Rigidbody referenceFreeRigidBody;
  /// <summary>
  /// Cloned once for each upper surface of a pool piece and of the grid element. The clones go on
  /// hitplaneLayer, so clicks and drags can land on them.
  /// </summary>
  public Collider surfaceCollider;
  /// <summary>
  /// One-shot triggers, for example from the inspector. Update performs the matching action once
  /// and then clears the flag.
  /// </summary>
  public bool checkInPlace = false;
  public bool createGamePool = false;
  public bool scatterGamePool = false;
  public GameObject gamePoolsParent;
  public GameObject gamePool;
  /// <summary>
  /// Pieces of the current pool, filled by CreateGamePool. ScatterGamePool shuffles this array in
  /// place, so its order changes each scatter.
  /// </summary>
  public PuzzleElement[] gamePoolItems;

  /// <summary>
  /// Copied from the kCameraOrbit on the game camera in Start.
  /// </summary>
  [HideInInspector]
  public float gameCamXMinLimit;
  [HideInInspector]
  public float gameCamXMaxLimit;
  [HideInInspector]
  public float gameCamYMinLimit;
  [HideInInspector]
  public float gameCamYMaxLimit;
  
  /// <summary>
  /// Recomputed each frame for the selected piece while it is dragged or teleporting. Values above
  /// puzzleElementForceMax are capped, and values below puzzleElementForceMin drop to 0.
  /// </summary>
  public float puzzleElementForce = 10;
  public float puzzleElementForceMin = 10;
  public float puzzleElementForceMax = 100;
  /// <summary>
  /// Multiplies the teleport force, which is puzzleElementForceMax times the distance the piece
  /// still has to cover.
  /// </summary>
  public float puzzleElementTeleportForceScale = 1.0f;
  public Vector3 puzzleElementEvadeDirection = Vector3.up;
  public float puzzleElementCollisionFactorMin = 0.0001f;
  public float puzzleElementCollisionFactorMax = 1000000000000.0f;
  public float puzzleElementCollisionFactorAcc = 1.1f;
  public float puzzleElementCollisionFactorDecreaseSpeed = 0.1f;
  public float puzzleElementCollisionFactorDecreaseTime = 1.0f;

  /// <summary>
  /// Holds the selection colours, the curves, the select sound and the queue of colour fades.
  /// Update advances the queue while it is non-empty.
  /// </summary>
  public SelectionSettingsData selectionSettings = new SelectionSettingsData();

  public string puzzleWindowType;
  public string puzzleEvaluateWindowType;
  public GameObject dynaimcHitPlane;

  /// <summary>
  /// Stays false until the first StartGame; every later start picks a random environment.
  /// </summary>
  private bool isStarted = false;
  /// <summary>
  /// Cleared when CreateGamePool begins and set when it ends. ScatterGamePool(true) polls this flag
  /// before placing pieces.
  /// </summary>
  private bool gamePoolReady = false;
  private object puzzleWindow;
  private object puzzleEvaluateWindow;
  /// <summary>
  /// Every ShadowPuzzleLogic in the scene, gathered in Start so that StartGame can stop the others.
  /// </summary>
  ShadowPuzzleLogic[] puzzleLogics;
  /// <summary>
  /// Indexes of layouts already played, appended by CreateGamePool. GetNewlayout skips them until
  /// every layout of the difficulty has been used.
  /// </summary>
  private int[] seenLayouts;
  /// <summary>
  /// Applies only when there is no quiz window: OnGUI draws its own next button while this is set.
  /// buttonNextMouseDown tracks a press that started on that button.
  /// </summary>
  private bool buttonNextVisible = false;
  private bool buttonNextMouseDown = false;
  /// <summary>
  /// Rotated offset of the chosen lower surface of the selected piece. It is subtracted from the
  /// aim point when the drag force is measured.
  /// </summary>
  private Vector3 closestSurfaceOffset;
  private Ray colliderRay;
  private RaycastHit colliderHit;
  private RaycastHit[] colliderHits;
  private bool gotCollider = false;
  /// <summary>
  /// Highest hitplane point found this frame under the lower surfaces of the dragged piece, or -1
  /// when none was found.
  /// </summary>
  private float highestY = 0.0f;
  private bool teleportPuzzleElement = true;
  private bool raiseHitPoint = true;
  public float puzzleElementSpeed = 1.0f;
  /// <summary>
  /// Point the dragged piece aims for. It is set to the raised hit point during a drag, and on a
  /// selection change to the piece position or to zero.
  /// </summary>
  private Vector3 puzzleElementPosition;
  /// <summary>
  /// Index of the lower surface of the selected piece nearest the pointer. It is picked once when a
  /// drag or teleport begins, and reset to -1 when neither is going on.
  /// </summary>
  private int puzzleElementClosestSurface = -1;
  
  /// <summary>
  /// Solution animation pairs, indexed by layout element. Column 0 is the target layout element and
  /// column 1 is the pool piece flown onto it. A second dimension of length 0 means no animation is
  /// running.
  /// </summary>
  private PuzzleElement[,] poolShadowObjectPairs = new PuzzleElement[0,0];
  /// <summary>
  /// Pair indexes in the order they are flown, lowest weighted distance first.
  /// </summary>
  private int[] poolShadowObjectPairsOrder = new int[0];
  /// <summary>
  /// Two moving points per pair. Interpolating between them traces a curve from the start, pulled
  /// toward a raised centre, to the target; zero means the point is not set yet.
  /// </summary>
  private Vector3[,] poolShadowObjectCurveControlPoints = new Vector3[0,0];
  private Vector3[] poolShadowObjectCurveStartPoints = new Vector3[0];
  /// <summary>
  /// Progress from 0 to 1 of the single pair now flying. It is shared by all pairs and reset each
  /// time one lands.
  /// </summary>
  private float poolShadowObjectCurveProgress;
  /// <summary>
  /// Curve progress gained per second. With 6, each piece lands in about a sixth of a second.
  /// </summary>
  private float poolShadowObjectPairLerpSpeed = 6.0f;
  /// <summary>
  /// Marks pairs whose piece has landed.
  /// </summary>
  private bool[] poolShadowObjectInPlace;
  /// <summary>
  /// Records that a drag is going on, so the drag start logic runs once and CheckInPlace runs when
  /// the drag ends.
  /// </summary>
  private bool lastLeftButtonDrag = false;
  public ShadowPuzzleClickHandler clickHandler = new ShadowPuzzleClickHandler();
  /// <summary>
  /// The second parameter is compared with the game camera's name. The pieces camera is shown only
  /// when they match.
  /// </summary>
  public override void OnCameraChange(object[] @params) {
    if ( object.Equals(@params[1], gameCamera.name) ) {
        if ( piecesCamera != null ) piecesCamera.enabled = true;
    } else if ( piecesCamera != null ) piecesCamera.enabled = false;
  }

  /// <summary>
  /// Entering this logic starts a round; exiting resets the round and then stops it.
  /// </summary>
  public override void DoEnterLogic(bool needReset) {
    base.DoEnterLogic(needReset);
    StartGame();
  }

  public override void DoExitLogic(bool needReset) {
    base.DoExitLogic(needReset);
    ResetGame();
    StopGame();
  }

  public override void DoGetQuestions() {
  }

  public override void DoContinueLogic() {
    base.DoContinueLogic();
  }

  /// <summary>
  /// In play mode, stores the camera's field of view as the target for Update's easing and disables
  /// the component of each reference layout element, so the hidden layout pieces stay inert. In
  /// edit mode, fills in default selection curves and links pieces and field to this logic.
  /// </summary>
  public override void Awake() {
    if ( Application.isPlaying ) {
      if ( gameCamera != null ) desiredGameCameraFOV = gameCamera.fieldOfView;
      if ( piecesCamera != null ) piecesCamera.enabled = false;
      
      if ( pieces != null ) {
        pieces.SetLogic(this);
        // Null entries in a layout's element list are skipped.
        for ( int i = 0; i < pieces.layoutParents.Length; i++ ) {
          for ( int n = 0; n < pieces.layoutParents[i].puzzleElements.Length; n++ ) if ( pieces.layoutParents[i].puzzleElements[n] ) pieces.layoutParents[i].puzzleElements[n].enabled = false;
        }
      }
    } else {
      
      // A curve with fewer than two keys is replaced: the select curve by a ramp rising from 0 to
      // 1, the deselect curve below by one falling from 1 to 0.
      if ( selectionSettings.selectCurve.length < 2 ) {
        selectionSettings.selectCurve = AnimationCurve.Linear(0, 0, 1, 1);
        selectionSettings.selectCurve.SmoothTangents(0, 0);
        selectionSettings.selectCurve.SmoothTangents(0, 1);
      }

      if ( selectionSettings.deselectCurve.length < 2 ) {
        selectionSettings.deselectCurve = AnimationCurve.Linear(0, 1, 1, 0);
        selectionSettings.deselectCurve.SmoothTangents(0, 0);
        selectionSettings.deselectCurve.SmoothTangents(0, 1);
      }

      if ( pieces != null ) pieces.SetLogic(this);
      if ( field != null ) field.SetLogic(this);
    }
    print(gameObject.name + ": drawSurfaceGizmos: " + editor.drawSurfaceGizmos);
  }
  
  /// <summary>
  /// In play mode, requires a kCameraOrbit on the game camera and copies its orbit limits into the
  /// hidden limit fields. It also resets the layout history.
  /// </summary>
  public override void Start() {
    if ( Application.isPlaying ) {
      kCameraOrbit gameCameraOrbit = (kCameraOrbit)gameCamera.gameObject.GetComponent(typeof(kCameraOrbit));
      gameCamXMinLimit = gameCameraOrbit.orbitMinimumX;
      gameCamXMaxLimit = gameCameraOrbit.orbitMaximumX;
      gameCamYMinLimit = gameCameraOrbit.orbitMinimumY;
      gameCamYMaxLimit = gameCameraOrbit.orbitMaximumY;
      
      if ( piecesCamera != null ) piecesCamera.enabled = true;
      if ( puzzleWindowType != string.Empty ) {
      }
    }
    // FindObjectsOfType also returns this instance; StartGame skips it when stopping the others.
    puzzleLogics = FindObjectsOfType(typeof(ShadowPuzzleLogic)) as ShadowPuzzleLogic[];
    seenLayouts = new int[0];
  }
  
  /// <summary>
  /// Colours every element of the current reference layout that has a Renderer. CreateGamePool
  /// calls it with black.
  /// </summary>
  public override void SetShadowElementsColor(Color color) {
    for ( int i = 0; i < pieces.layoutParents[pieces.currentLayoutIndex].puzzleElements.Length; i++ ) {
        if ( 
          pieces.layoutParents[pieces.currentLayoutIndex].puzzleElements[i] != null &&
          pieces.layoutParents[pieces.currentLayoutIndex].puzzleElements[i].gameObject.GetComponent<Renderer>() != null
        ) {
          pieces.layoutParents[pieces.currentLayoutIndex].puzzleElements[i].gameObject.GetComponent<Renderer>().material.color = color;
        }
    }
  }
  
  /// <summary>
  /// Linear search; an empty array gives false. ShowSolution relies on the -1 fill of its order
  /// array never matching a real index.
  /// </summary>
  public override bool IsIntInArray(int num, int[] array) {
    for ( int i = 0; i < array.Length; i++ ) if ( array[i] == num ) return true;
    return false;
  }
  
  /// <summary>
  /// Shuffles in place and returns the same array. Walking i down from the length, it swaps the
  /// last unshuffled slot with a random slot at or below it. For length 3: a j from 0 to 2 is
  /// swapped into slot 2, then a j from 0 to 1 into slot 1, then slot 0 is swapped with itself.
  /// </summary>
  public override int[] Randomize(int[] array) {
    for ( int i = array.Length; i > 0; ) {
      int j = int.Parse(UnityEngine.Random.Range(0, i).ToString());
      --i;
      int t = array[i];
      array[i] = array[j];
      array[j] = t;
    }
    return array;
  }
  
  /// <summary>
  /// Same in-place shuffle for pieces. ScatterGamePool uses it to vary the order pieces are placed
  /// in.
  /// </summary>
  public override PuzzleElement[] Randomize(PuzzleElement[] array) {
    for ( int i = array.Length; i > 0; ) {
      int j = int.Parse(UnityEngine.Random.Range(0, i).ToString());
      --i;
      PuzzleElement t = array[i];
      array[i] = array[j];
      array[j] = t;
    }
    return array;
  }
  
  /// <summary>
  /// Only the first parameter is read. A round restarts only when the difficulty actually changes.
  /// </summary>
  public override void SetDifficulty(int[] @params) {
    if ( @params[0] != gameSettings.difficulty ) {
      gameSettings.difficulty = (int)@params[0];
      StartGame();
    }
  }
  
  /// <summary>
  /// Picks a random layout of the current difficulty that is not in seenLayouts and stores it as
  /// pieces.currentLayoutIndex. The shuffled index list is walked in order, so the first unseen
  /// match wins. The log line lists the seen indexes skipped and the chosen one in brackets. It
  /// does not record the choice itself; CreateGamePool appends it after calling this.
  /// </summary>
  public override void GetNewlayout() {
    int[] indexes = new int[pieces.layoutParents.Length];
    for ( int i = 0; i < indexes.Length; i++ ) indexes[i] = i;
    int[] randomized = Randomize(indexes);
    bool found = false;
    string line = string.Empty;
    for ( int i = 0; i < randomized.Length; i++ ) {
      if ( pieces.layoutParents[randomized[i]].difficulty == gameSettings.difficulty ) {
        if ( !IsIntInArray(randomized[i], seenLayouts) ) {
          found = true;
          pieces.currentLayoutIndex = randomized[i];
          line += "(" + randomized[i] + ")";
          break;
        } else {
          line += randomized[i] + ", ";
        }
      }
    }
    // When every layout of this difficulty has been seen, the history is cleared down to the most
    // recent entry, so the layout just played does not come straight back, and the pick is
    // retried. If the history holds at most one entry, it is cleared fully, so a sole layout may
    // return. At least one layout of this difficulty must exist; otherwise the retry recurses
    // without end.
    if ( !found ) {
      line += "all seen ...";
      if ( seenLayouts.Length > 1 ) {
      // Example: a history of (2, 5, 3) becomes (3), so layout 3 is passed over on the retry.
      int lastIndex = seenLayouts[seenLayouts.Length-1];
      seenLayouts = new int[0];
      seenLayouts = (int[])Boo.Lang.Runtime.RuntimeServices.AddArrays(
        typeof(int), seenLayouts, new int[] { lastIndex }
      );
      } else seenLayouts = new int[0];
      GetNewlayout();
    }
    Debug.Log(line);
  }
  
  /// <summary>
  /// Entry point for callers that cannot start a coroutine; it always builds with a new layout.
  /// </summary>
  public override void CreateGamePool() {
    StartCoroutine(CreateGamePool(true));
  }

  /// <summary>
  /// Builds the playable pool as a copy of the layout and then rebuilds the hit surfaces.
  /// gamePoolReady stays false until the very end, and ScatterGamePool(true) waits for that. With
  /// newLayout false, the current layout index is reused and is still appended to seenLayouts.
  /// </summary>
  public override IEnumerator CreateGamePool(bool newLayout) {
    gamePoolReady = false;
    // The previous pool is removed before its replacement is made.
    if ( gamePool ) Destroy(gamePool);
    if ( newLayout ) GetNewlayout();
    
    seenLayouts = (int[])Boo.Lang.Runtime.RuntimeServices.AddArrays(
      typeof(int), seenLayouts, new int[] { pieces.currentLayoutIndex }
    );

    // The copy sits under gamePoolsParent at the world origin with no rotation. Its pieces keep
    // their local offsets from the layout parent.
    GameObject thisGamePool = (GameObject)Instantiate(pieces.layoutParents[pieces.currentLayoutIndex].gameObject);
    gamePoolItems = new PuzzleElement[0];
    thisGamePool.name = "gamePool" + pieces.currentLayoutIndex;
    thisGamePool.transform.parent = gamePoolsParent.transform;
    thisGamePool.transform.position = Vector3.zero;
    thisGamePool.transform.rotation = Quaternion.identity;
    Component[] gamePoolItemArray = thisGamePool.GetComponentsInChildren(typeof(PuzzleElement));
    
    // Each piece gets the game layer, a link to this logic, a convex MeshCollider with
    // physicMaterial and a Rigidbody set up from the kinematic reference; missing components are
    // added. Convex matters because a selected piece becomes a non-kinematic body, and Unity only
    // allows convex mesh colliders on those.
    for ( int i = 0; i < gamePoolItemArray.Length; i++ ) {
      ((PuzzleElement)gamePoolItemArray[i]).gameObject.layer = gameLayer;
      ((PuzzleElement)gamePoolItemArray[i]).SetLogic(this);
      if ( ((PuzzleElement)gamePoolItemArray[i]).gameObject.GetComponent(typeof(MeshCollider)) == null ) ((PuzzleElement)gamePoolItemArray[i]).gameObject.AddComponent(typeof(MeshCollider));
      MeshCollider compMeshCollider = (MeshCollider)((PuzzleElement)gamePoolItemArray[i]).gameObject.GetComponent(typeof(MeshCollider));
      compMeshCollider.sharedMaterial = physicMaterial;
      compMeshCollider.convex = true;
      if ( ((PuzzleElement)gamePoolItemArray[i]).gameObject.GetComponent(typeof(Rigidbody)) == null ) ((PuzzleElement)gamePoolItemArray[i]).gameObject.AddComponent(typeof(Rigidbody));
      SetupRigidbody((Rigidbody)((PuzzleElement)gamePoolItemArray[i]).gameObject.GetComponent(typeof(Rigidbody)), referenceKinematicRigidBody);
      
      // Materials are matched by comparing the piece's name with each type entry, and null entries
      // are skipped. The gotMaterial break leaves both loops at the first match.
      if ( changeMaterial ) {
        bool gotMaterial = false;
        for ( int j = 0; j < gameMaterials.Length; j++ ) {
          for ( int k = 0; k < gameMaterials[j].types.Length; k++ )
            if ( ((PuzzleElement)gamePoolItemArray[i]) != null && gameMaterials[j].types[k] != null && ((PuzzleElement)gamePoolItemArray[i]).name == gameMaterials[j].types[k].name ) {
              ((PuzzleElement)gamePoolItemArray[i]).gameObject.GetComponent<Renderer>().material = gameMaterials[j].material;
              ((PuzzleElement)gamePoolItemArray[i]).SetOriginalColor(gameMaterials[j].material.color);
              gotMaterial = true;
              break;
            }
          if ( gotMaterial ) break;
        }
      }
      ((PuzzleElement)gamePoolItemArray[i]).gameObject.GetComponent<Renderer>().enabled = false;
      ((PuzzleElement)gamePoolItemArray[i]).OnEnable();
      // The renderer is hidden here, and ScatterGamePool shows each piece once it is placed. The
      // pool array grows by one piece per pass.
      gamePoolItems = (PuzzleElement[])Boo.Lang.Runtime.RuntimeServices.AddArrays(
        typeof(PuzzleElement), gamePoolItems, new PuzzleElement[] { (PuzzleElement)gamePoolItemArray[i] }
      );
    }
    
    // Collects the lower surfaces of pieces resting on the grid, as offsets from the grid element.
    // These can become the grid's own upper surfaces.
    Vector3[] gridSurfaceOffsets = new Vector3[0];
    
    //creating surfaces
    for ( int i = 0; i < gamePoolItems.Length; i++ ) {
      // Adds one hitplane collider per upper surface, placed at the surface's world position. The
      // position is set before parenting, and assigning transform.parent keeps the world position,
      // so the clone stays on the surface and then moves with the piece.
      for ( int j = 0; j < gamePoolItems[i].surfaces.upper.Length; j++ ) {
        GameObject thisSurfaceCollider = (GameObject)Instantiate(surfaceCollider.gameObject);
        thisSurfaceCollider.name = surfaceCollider.gameObject.name + "_" + j;
        thisSurfaceCollider.transform.localRotation = Quaternion.identity;
        thisSurfaceCollider.transform.localPosition = gamePoolItems[i].transform.position + gamePoolItems[i].GetRotatedVector(gamePoolItems[i], gamePoolItems[i].surfaces.upper[j]);
        thisSurfaceCollider.gameObject.layer = hitplaneLayer;
        thisSurfaceCollider.transform.localScale = surfaceCollider.gameObject.transform.localScale;
        thisSurfaceCollider.transform.parent = gamePoolItems[i].transform;
      }
      // if elements have the same Y position as the grid element then it is connected to grid
      if ( !(Mathf.Abs(gamePoolItems[i].transform.position.y - field.gridPuzzleElement.transform.position.y) >= editor.puzzleElementStickDistance) ) {
        for ( int j = 0; j < gamePoolItems[i].surfaces.lower.Length; j++ ) {
          gridSurfaceOffsets = (Vector3[])Boo.Lang.Runtime.RuntimeServices.AddArrays(
            typeof(Vector3), gridSurfaceOffsets, 
            new Vector3[] { gamePoolItems[i].transform.position + gamePoolItems[i].GetRotatedVector(gamePoolItems[i].surfaces.lower[j]) - field.gridPuzzleElement.transform.position }
          );
        }
      }
    }
    
    // With reduceGridSurface, the grid accepts pieces only where the layout had pieces resting on
    // it; otherwise the grid keeps its own surface list.
    if ( field.reduceGridSurface ) field.gridPuzzleElement.surfaces.upper = gridSurfaceOffsets;
    gamePool = thisGamePool;
    // GetComponentsInChildren returns the grid's own transform, which is skipped, and every
    // descendant. As a result, all old grid surface colliders are destroyed.
    Component[] previousSurfaceColliders = field.gridPuzzleElement.GetComponentsInChildren(typeof(Transform));
    for ( int i = 0; i < previousSurfaceColliders.Length; i++ ) if ( (Transform)previousSurfaceColliders[i] != field.gridPuzzleElement.transform ) Destroy(((Transform)previousSurfaceColliders[i]).gameObject);
    SetShadowElementsColor(Color.black);
    // Destroy takes effect only at the end of the frame; this pause lets the old colliders go
    // before the new ones are made.
    yield return new WaitForSeconds(0.25f);
    for ( int i = 0; i < field.gridPuzzleElement.surfaces.upper.Length; i++ ) {
      GameObject thisSurfaceCollider = (GameObject)Instantiate(surfaceCollider.gameObject);
      thisSurfaceCollider.name = surfaceCollider.gameObject.name + "_" + i;
      thisSurfaceCollider.transform.localRotation = Quaternion.identity;
      // Grid colliders are flattened to a near-zero height so that they act as a thin plane.
      thisSurfaceCollider.transform.localScale = new Vector3(1, 0.00001f, 1);
      thisSurfaceCollider.transform.localPosition = field.gridPuzzleElement.transform.position + field.gridPuzzleElement.GetRotatedVector(field.gridPuzzleElement, field.gridPuzzleElement.surfaces.upper[i]);
      thisSurfaceCollider.gameObject.layer = hitplaneLayer;
      thisSurfaceCollider.transform.parent = field.gridPuzzleElement.transform;
    }
    gamePoolReady = true;
  }

  /// <summary>
  /// For each element of the layout, keeps only the upper surfaces that a lower surface of some
  /// element at the same height or higher touches within half the stick distance. Each element is
  /// compared with itself too. Example: with a stick distance of 0.2, surfaces must lie within 0.1.
  /// A surface touched by several lower surfaces is kept more than once. Each class then shares its
  /// members' surfaces.
  /// </summary>
  public override void TrimSurfaces(int index) {
    PuzzleLayoutData pLayout = pieces.layoutParents[index];
    for ( int i = 0; i < pLayout.puzzleElements.Length; i++ ) {
      Vector3[] upperSurfaces = new Vector3[0];
      Vector3[] lowerSurfaces = new Vector3[0];
      PuzzleElement element = pLayout.puzzleElements[i];
      for ( int ii = 0; ii < pLayout.puzzleElements.Length; ii++ ) {
        PuzzleElement connectedTo = pLayout.puzzleElements[ii];
        if ( element.transform.position.y <= connectedTo.transform.position.y ) {
          for ( int j = 0; j < connectedTo.surfaces.lower.Length; j++ ) {
            Vector3 lowerOffset = connectedTo.transform.position + connectedTo.GetRotatedVector(connectedTo.surfaces.lower[j]);
            for ( int iii = 0; iii < element.surfaces.upper.Length; iii++ ) {
              Vector3 upperOffset = element.transform.position + element.GetRotatedVector(element.surfaces.upper[iii]);
              if ( Vector3.Distance(upperOffset, lowerOffset) < editor.puzzleElementStickDistance * 0.5f ) {
                upperSurfaces = (Vector3[])Boo.Lang.Runtime.RuntimeServices.AddArrays(
                  typeof(Vector3), upperSurfaces, new Vector3[] { element.surfaces.upper[iii] }
                );
                lowerSurfaces = (Vector3[])Boo.Lang.Runtime.RuntimeServices.AddArrays(
                  typeof(Vector3), lowerSurfaces, new Vector3[] { connectedTo.surfaces.lower[j] }
                );
              }
            }
          }
        }
      }
      element.surfaces.upper = upperSurfaces;
    }
    ShareUpperSurfacesWithinClasses(index);
  }
  
  /// <summary>
  /// Builds, per class, the union of its elements' upper surface offsets without duplicates. It
  /// then assigns that one array to every element of the class, so a piece can take a piece on top
  /// wherever any piece with the same name could. The elements then share a single array object.
  /// </summary>
  public override void ShareUpperSurfacesWithinClasses(int index) {
    PuzzleLayoutData pLayout = pieces.layoutParents[index];
    for ( int i = 0; i <  pLayout.puzzleElementClasses.Length; i++ ) {
      LayoutElementClass puzzleElementClass = pLayout.puzzleElementClasses[i];
      Vector3[] upperSurfaces = new Vector3[0];
      for ( int ii = 0; ii < puzzleElementClass.puzzleElements.Length; ii++ ) {
        for ( int iii = 0; iii < puzzleElementClass.puzzleElements[ii].surfaces.upper.Length; iii++ ) {
          if ( !IsVector3InArray(puzzleElementClass.puzzleElements[ii].surfaces.upper[iii], upperSurfaces) )
            upperSurfaces = (Vector3[])Boo.Lang.Runtime.RuntimeServices.AddArrays(
              typeof(Vector3), upperSurfaces, new Vector3[] { puzzleElementClass.puzzleElements[ii].surfaces.upper[iii] }
            );
        }
      }
      for ( int ii = 0; ii < puzzleElementClass.puzzleElements.Length; ii++ ) puzzleElementClass.puzzleElements[ii].surfaces.upper = upperSurfaces;
    }
  }
  
  /// <summary>
  /// Uses Unity's Vector3 equality, which treats vectors a tiny distance apart as equal.
  /// </summary>
  public override bool IsVector3InArray(Vector3 v, Vector3[] array) {
    for ( int i = 0; i < array.Length; i++ ) if ( array[i] == v ) return true;
    return false;
  }
  
  /// <summary>
  /// Copies physics settings from the reference body. The centre of mass comes from the
  /// PuzzleElement on the same object, which has to exist.
  /// </summary>
  public override void SetupRigidbody(Rigidbody compRigidbody, Rigidbody reference) {
    compRigidbody.mass = reference.mass;
    compRigidbody.drag = reference.drag;
    compRigidbody.angularDrag = reference.angularDrag;
    compRigidbody.useGravity = reference.useGravity;
    compRigidbody.isKinematic = reference.isKinematic;
    compRigidbody.interpolation = reference.interpolation;
    compRigidbody.collisionDetectionMode = reference.collisionDetectionMode;
    compRigidbody.constraints = reference.constraints;
    compRigidbody.centerOfMass = ((PuzzleElement)compRigidbody.gameObject.GetComponent(typeof(PuzzleElement))).centerOfMassOffset;
  }
  
  /// <summary>
  /// Re-scatters the existing pool without waiting for a rebuild.
  /// </summary>
  public override void ScatterGamePool() {
    StartCoroutine(ScatterGamePool(false));
  }

  /// <summary>
  /// With newGamePool true, it waits up to 2 seconds for CreateGamePool to finish and quietly stops
  /// if it has not. With false, it starts play and parks every pool piece far away first. In both
  /// cases the pieces are then shuffled and placed one every 0.01 seconds: into tray slots matched
  /// by name, or along two lines through the scatter point.
  /// </summary>
  public override IEnumerator ScatterGamePool(bool newGamePool) {
    int i;int j;
    Component[] gamepoolItems = null;
    PuzzleElement puzzleElement = null;
    if ( newGamePool ) {
      float scatterTimeout = 2.0f;
      float scatterStartTime = Time.time;
      int tryCount = 20;
      // Polls 20 times, waiting 2 / 20 = 0.1 seconds between checks.
      for ( j = 0; j < tryCount; j++ ) {
        if ( gamePoolReady ) break;
        yield return new WaitForSeconds(scatterTimeout / tryCount);
      }
      if ( !gamePoolReady ) yield break;
    } else {
      control.isPlaying = true;
      gamepoolItems = gamePoolsParent.GetComponentsInChildren(typeof(PuzzleElement));
      int puzzleElementIndex = 0;
      foreach ( PuzzleElement item in gamePoolItems ) {
        puzzleElement = (PuzzleElement)item;
        clickHandler.selectedElement = null;

        puzzleElement.GetComponent<Renderer>().enabled = false;
        puzzleElement.inPlace = false;
        puzzleElement.stable = false;
        // Parked pieces are stacked downward at twice their height apart, so they do not touch
        // while hidden.
        puzzleElement.transform.position = new Vector3(9999.0f, 9999.0f - puzzleElementIndex * puzzleElement.GetComponent<Renderer>().bounds.size.y * 2.0f, 9999.0f);

        puzzleElementIndex++;
      }
      // Turns collisions between every pair of pool pieces back on, undoing the IgnoreCollision
      // calls made when the solution animation lands pieces.
      for ( i = 0; i < gamePoolItems.Length; i++ ) 
        for ( j = 0; j < gamePoolItems.Length; j++ ) 
          if ( i != j ) Physics.IgnoreCollision(gamePoolItems[i].GetComponent<Collider>(), gamePoolItems[j].GetComponent<Collider>(), false);
      yield return new WaitForSeconds(0.1f);
    }
    // Drops any selection, restoring its colour when colour change is on.
    if ( clickHandler.selectedElement && clickHandler.selectedElement.GetComponent<Renderer>() ) {
      if ( selectionSettings.changeColor ) clickHandler.selectedElement.GetComponent<Renderer>().material.color = selectionSettings.originalColor;
      clickHandler.selectedElement = null;
      clickHandler.lastSelectedElement = null;
    }
    
    // Only the count of this lookup matters below: it splits placement into two halves.
    gamepoolItems = gamePoolsParent.GetComponentsInChildren(typeof(PuzzleElement));
    int currentIndex = 0;
    int itemCount = gamepoolItems.Length;
    gamePoolItems = Randomize(gamePoolItems);
    foreach ( Component item in gamePoolItems ) {
      puzzleElement = (PuzzleElement)item;
      puzzleElement.GetComponent<Renderer>().enabled = false;
      puzzleElement.inPlace = false;
    }
    // Tray slot indexes already taken, filled from the front. -1 marks a free entry, so the scan
    // stops at the first -1, and that is also where the next taken slot is written.
    int[] usedTrayLayoutItemIndexes = new int[field.trayLayout.Length];
    for ( j = 0; j < usedTrayLayoutItemIndexes.Length; j++ ) usedTrayLayoutItemIndexes[j] = -1;
    foreach ( Component item in gamePoolItems ) {
      puzzleElement = (PuzzleElement)item;
      if ( puzzleElement != null ) {
        puzzleElement.enabled = false;
        
        Rigidbody compRigidbody = (Rigidbody)puzzleElement.gameObject.GetComponent(typeof(Rigidbody));
        // Pieces become free bodies copied from the free reference.
        if ( compRigidbody != null ) SetupRigidbody(compRigidbody, referenceFreeRigidBody);
        
        // Tray slots are used only when there are at least as many slots as pieces. Each piece
        // takes the first unused slot with its own name, so two pieces with the same name end up
        // in two different slots.
        if ( field.trayLayout.Length >= gamePoolItems.Length ) {
          for ( i = 0; i < field.trayLayout.Length; i++ ) {
            if ( field.trayLayout[i].name == puzzleElement.name ) {
              bool alreadyUsed = false;
              for ( j = 0; j < usedTrayLayoutItemIndexes.Length; j++ ) {
                if ( usedTrayLayoutItemIndexes[j] == -1 ) break;
                if ( usedTrayLayoutItemIndexes[j] == i ) {
                  alreadyUsed = true;
                  break;
                }
              }
              if ( !alreadyUsed ) {
                usedTrayLayoutItemIndexes[j] = i;
                puzzleElement.transform.position = field.trayLayout[i].transform.position;
                break;
              }
            }
          }
        } else {
          // Without enough slots, the first half of the pieces spread along z from +width/2 toward
          // -width/2 with a random x offset. The rest spread along x from -width/2 toward +width/2
          // with a random z offset. Example with 6 pieces and width 2: pieces 0 to 2 get z offsets
          // 1, 0.33 and -0.33; pieces 3 to 5 get x offsets -1, -0.33 and 0.33.
          float trayWidth = field.scatterPoint.transform.localScale.z;
          float randomOffset1 = UnityEngine.Random.Range(trayWidth * -1, trayWidth);
          float randomOffset2 = UnityEngine.Random.Range(trayWidth * -1, trayWidth);
          if ( currentIndex < itemCount / 2 ) {
          puzzleElement.transform.position = new Vector3(
            field.scatterPoint.transform.position.x + randomOffset1,
            field.scatterPoint.transform.position.y, 
            Mathf.Lerp(
              field.scatterPoint.transform.position.z + trayWidth / 2.0f, 
              field.scatterPoint.transform.position.z - trayWidth / 2.0f, 
              ( currentIndex + 0.0f ) / ( itemCount * 0.5f )
            )
          );
          } else {
          puzzleElement.transform.position = new Vector3(
            Mathf.Lerp(
              field.scatterPoint.transform.position.x - trayWidth / 2.0f, 
              field.scatterPoint.transform.position.x + trayWidth / 2.0f, 
              ( currentIndex - itemCount / 2 + 0.0f ) / ( itemCount * 0.5f )
            ),
            field.scatterPoint.transform.position.y, 
            field.scatterPoint.transform.position.z + randomOffset2
          );
          }
        }
        // The piece is shown and enabled only after it is placed, then SetRandomPosition is called
        // on it. The 0.01 second wait spaces pieces one per step.
        puzzleElement.GetComponent<Renderer>().enabled = true;
        puzzleElement.enabled = true;
        puzzleElement.SetRandomPosition();  
        currentIndex++;
        yield return new WaitForSeconds(0.01f);
      }
    }
  }
  
  /// <summary>
  /// Example: {3, 1} gives "3 1 " with a trailing space.
  /// </summary>
  public override string IntArrayToString(int[] array) {
      string line = string.Empty;
      foreach ( int val in array )
        line += val + " ";
      return line;
  }
  
  /// <summary>
  /// Compares each pool piece with every layout element of the class that has its name, using the
  /// stick distance. With rotateSolutionOrigo set, the piece position is also tried rotated by 0,
  /// 90, 180 and 270 degrees about that point and axis. The round ends only when one rotation
  /// matches as often as there are pieces. Without an origin, each match adds one, and the round
  /// ends when the count equals the piece count.
  /// </summary>
  public override void CheckInPlace() {
    int pieceCount = 0;
    int[] rotatedInPlaceCount = new int[4];
    for ( int i = 0; i < gamePoolItems.Length; i++ ) {
      for ( int j = 0; j < pieces.layoutParents[pieces.currentLayoutIndex].puzzleElementClasses.Length; j++ ) {
        if ( pieces.layoutParents[pieces.currentLayoutIndex].puzzleElementClasses[j].name == gamePoolItems[i].gameObject.name ) {
          for ( int k = 0; k < pieces.layoutParents[pieces.currentLayoutIndex].puzzleElementClasses[j].puzzleElements.Length; k++ ) {
            if ( field.rotateSolutionOrigo ) {
              GameObject tempGo = new GameObject();
              // The temporary object is reset to the piece position for each angle, so only the
              // position moved by RotateAround matters.
              for ( int l = 0; l < 4; l++ ) {
                tempGo.transform.position = gamePoolItems[i].transform.position;
                tempGo.transform.RotateAround(field.rotateSolutionOrigo.transform.position, field.rotateSolutionAxisVector, 90 * l);
                if ( Vector3.Distance(tempGo.transform.position, pieces.layoutParents[pieces.currentLayoutIndex].puzzleElementClasses[j].puzzleElements[k].transform.position) < editor.puzzleElementStickDistance ) {
                  rotatedInPlaceCount[l]++;
                }
              }
              Destroy(tempGo);
            } else {
              if ( Vector3.Distance(gamePoolItems[i].transform.position, pieces.layoutParents[pieces.currentLayoutIndex].puzzleElementClasses[j].puzzleElements[k].transform.position) < editor.puzzleElementStickDistance ) {
                gamePoolItems[i].inPlace = true;
                pieceCount++;
              } else {
                gamePoolItems[i].inPlace = false;
              }
            }
          }
        }
      }
    }
    string line = string.Empty;
    if ( field.rotateSolutionOrigo ) {
      // Example with 3 pieces and per-rotation counts (1, 3, 0, 2): the largest count is 3, so
      // every piece is marked in place and DoEndGame starts.
      if ( Mathf.Max(rotatedInPlaceCount) == gamePoolItems.Length ) {
        for ( int i = 0; i < gamePoolItems.Length; i++ ) gamePoolItems[i].inPlace = true;
        StartCoroutine(DoEndGame());
      } else {
        for ( int i = 0; i < gamePoolItems.Length; i++ ) gamePoolItems[i].inPlace = false;
      }
      line += "In place : ";
      for ( int l = 0; l < 4; l++ ) line += "(" + rotatedInPlaceCount[l] + ")";
      line += " / " + gamePoolItems.Length;
    } else {
      if ( pieceCount == gamePoolItems.Length ) StartCoroutine(DoEndGame());
      line +=  "In place : " + pieceCount + " / " + gamePoolItems.Length;
    }
    print(line);
  }

  /// <summary>
  /// Moving on to the next puzzle starts a new round.
  /// </summary>
  public override void DoNext() {
    StartGame();
  }
  
  public override void ShowSolution() {
    ShowSolution(false);
  }
  
  /// <summary>
  /// The parameterless overloads reuse the stored speed, which a call with an explicit speed may
  /// have changed.
  /// </summary>
  public override void ShowSolution(bool isDone) {
    ShowSolution(isDone, poolShadowObjectPairLerpSpeed);
  }

  public override void OnReady() {
    LoadButtonTextures();
  }

  public override void OnLanguageChanged() {
    base.OnLanguageChanged();
    LoadButtonTextures();
  }

  /// <summary>
  /// Loads the next button texture whose name is the skin prefix and the constant, followed by "
  /// RTL" or " LTR" for the current reading direction.
  /// </summary>
  protected override void LoadButtonTextures() {
    SkinStruct skin = kSkinManager.skin;
    string language = skin.prefix + kConstants.BUTTON_TEXTURE_NEXT;
    if ( kService.data.IsRightToLeft() ) {
      textureNextButton = k.skinManager.LoadAsset(language + " RTL", typeof(Texture2D)) as Texture2D;
    } else {
      textureNextButton = k.skinManager.LoadAsset(language + " LTR", typeof(Texture2D)) as Texture2D;
    }
  }

  /// <summary>
  /// With isDone, it only moves the view to the end game camera. Otherwise, during play, it pairs
  /// every pool piece with a layout element of the same name and orders the pairs. It then sets
  /// isPlaying false, so Update runs the fly-in animation instead of input. The speed argument is
  /// stored and also applies to later calls.
  /// </summary>
  public override void ShowSolution(bool isDone, float objectMoveSpeed) {
    poolShadowObjectPairLerpSpeed = objectMoveSpeed;
    if ( isDone ) {
      if ( endGameCamera ) k.cameraManager.Match(endGameCamera.name);
    } else {
      if ( !control.isPlaying ) return;
      // alreadyFound lets each layout element take only one pool piece, so pieces with the same
      // name pair with different elements.
      bool[] alreadyFound = new bool[pieces.layoutParents[pieces.currentLayoutIndex].puzzleElements.Length];
      poolShadowObjectPairs = new PuzzleElement[gamePoolItems.Length, 2];
      poolShadowObjectInPlace = new bool[gamePoolItems.Length];
      poolShadowObjectCurveControlPoints = new Vector3[gamePoolItems.Length, 2];
      poolShadowObjectPairsOrder = new int[gamePoolItems.Length];
      float[] elementdistances = new float[gamePoolItems.Length];
      // Centre of the field in x and z, from its position plus half its scale. It is used when no
      // rotation origin is set.
      Vector3 tmpPos = Vector3.Lerp(field.transform.position, field.transform.position + new Vector3(field.transform.localScale.x, 0, field.transform.localScale.z), 0.5f);
      for ( int i = 0; i < gamePoolItems.Length; i++ ) {
        poolShadowObjectPairsOrder[i] = -1;
        // Layout elements are read by pool index, so the layout needs at least as many elements as
        // the pool. The distance is scaled by height plus 0.1, so lower pieces come first.
        // Example: two pieces 2 away, at heights 0 and 1, weigh 0.2 and 2.2.
        elementdistances[i] = Vector3.Distance(pieces.layoutParents[pieces.currentLayoutIndex].puzzleElements[i].transform.position, ( field.rotateSolutionOrigo ? field.rotateSolutionOrigo.transform.position : tmpPos ));
        elementdistances[i] *= ( pieces.layoutParents[pieces.currentLayoutIndex].puzzleElements[i].transform.position.y + 0.1f );
      }
      int index = 0;
      // Selection sort: each pass takes the smallest weight whose index is not yet in the order
      // array. The -1 fill keeps index 0 from counting as already taken.
      for ( int i = 0; i < gamePoolItems.Length; i++ ) {
        float smallestDistance = Mathf.Infinity;
        int smallestDistanceIndex = -1;
        for ( int ii = 0; ii < gamePoolItems.Length; ii++ ) {
          // search for smallest weighted distance from rotate origo or field center
          if ( !IsIntInArray(ii, poolShadowObjectPairsOrder) && elementdistances[ii] < smallestDistance ) {
            smallestDistance = elementdistances[ii];
            smallestDistanceIndex = ii;
          }
        }

        if ( smallestDistanceIndex > -1 ) {
          poolShadowObjectPairsOrder[index] = smallestDistanceIndex;
          index++;
        }
      }
      poolShadowObjectCurveStartPoints = new Vector3[gamePoolItems.Length];
      for ( int i = 0; i < gamePoolItems.Length; i++ ) {
        for ( int j = 0; j < pieces.layoutParents[pieces.currentLayoutIndex].puzzleElements.Length; j++ ) {
          if ( alreadyFound[j] ) continue;
          if ( gamePoolItems[i].name == pieces.layoutParents[pieces.currentLayoutIndex].puzzleElements[j].name ) {
            alreadyFound[j] = true;
            // The piece's own behaviour and gravity are switched off while it is flown.
            gamePoolItems[i].enabled = false;
            ((Rigidbody)gamePoolItems[i].GetComponent(typeof(Rigidbody))).useGravity = false;
            // Start points and pairs are stored under the layout element index j, not the pool
            // index i.
            poolShadowObjectCurveStartPoints[j] = gamePoolItems[i].transform.position;
            poolShadowObjectPairs[j, 0] = pieces.layoutParents[pieces.currentLayoutIndex].puzzleElements[j];
            poolShadowObjectPairs[j, 1] = gamePoolItems[i];
            control.isPlaying = false;
            break;
          }
        }
      }
      poolShadowObjectCurveProgress = 0;
    }
  }
  
  /// <summary>
  /// Restarts only while a round is playing.
  /// </summary>
  public override void RestartGame() {
    if ( control.isPlaying ) StartGame();
  }

  /// <summary>
  /// Stops every other puzzle logic in the scene, then starts pool creation and scattering
  /// together. Collisions inside the game layer are switched off for the round; they come back on
  /// when a solution animation finishes.
  /// </summary>
  public override void StartGame() {
    if ( isStarted ) gameSettings.environmentIndex = UnityEngine.Random.Range(0, gameSettings.environments.Length);
    for ( int i = 0; i < puzzleLogics.Length; i++ ) if ( puzzleLogics[i] != this ) puzzleLogics[i].StopGame();
    StartCoroutine(CreateGamePool(true));
    StartCoroutine(ScatterGamePool(true));
    // Coming from the end game view, the camera is matched back to the game camera. Otherwise it
    // switches only when no transition is running and the game camera is already current.
    if ( endGameCamera && k.cameraManager.GetCurrentCamera().GetComponent<Camera>() == endGameCamera ) {
      if ( gameCamera ) k.cameraManager.Match(gameCamera.name);
    } else {
      TransitionStruct transition = k.cameraManager.GetCurrentTransition();
      if ( gameCamera && (object)transition == null && k.cameraManager.GetCurrentCamera().camera == gameCamera ) k.cameraManager.Switch(gameCamera.name);
    }
    control.isPlaying = true;
    HideNextButton();
    // Clearing the pairs stops any solution animation in progress.
    poolShadowObjectPairs = new PuzzleElement[0,0];
    Physics.IgnoreLayerCollision(gameLayer, gameLayer, true);
    isStarted = true;
  }
  
  public override void StopGame() {
    control.isPlaying = false;
  }

  public override void ResetGame() {
  }
  
  /// <summary>
  /// Stops play and moves to the end camera. After one second it plays the sound, shows the next
  /// button, queues a fade of the selected piece back to its original colour and clears the
  /// selection.
  /// </summary>
  public virtual IEnumerator DoEndGame() {
    StopGame();
    ShowSolution(true);
    yield return new WaitForSeconds(1.0f);
    if ( endGameSound ) endGameSound.Play();
    ShowNextButton();
    selectionSettings.lerpColors = (LerpColorData[])Boo.Lang.Runtime.RuntimeServices.AddArrays(
      typeof(LerpColorData), selectionSettings.lerpColors, new LerpColorData[] { new LerpColorData(clickHandler.selectedElement, selectionSettings.originalColor, false) }
    );
    clickHandler.selectedElement = null;
  }
  
  public override void DoRestartGame() {
    StartGame();
  }

  public override void CheckRigidBody() {
    if ( gamePoolReady ) foreach ( PuzzleElement puzzleElement in gamePoolItems ) if ( puzzleElement.GetComponent<Rigidbody>().isKinematic ) continue;
  }
  
  /// <summary>
  /// In play mode, eases the field of view, handles one-shot flags and colour fades, then runs
  /// either interactive play or the solution animation. The solution animation runs only when play
  /// is off and pairs exist. The environment switch at the end runs in edit mode too.
  /// </summary>
  public override void Update() {
    int i;
    if ( Application.isPlaying ) {
      if ( gameCamera && gameCamera.fieldOfView != desiredGameCameraFOV ) {
        // Lerp by deltaTime closes a fraction of the gap each frame, so the change slows near the
        // target. kCameraControl is told after each step.
        gameCamera.fieldOfView = Mathf.Lerp(gameCamera.fieldOfView, desiredGameCameraFOV, Time.deltaTime);
        ((kCameraControl)gameCamera.GetComponent(typeof(kCameraControl))).UpdateCameraOriginals();
      }
      // Each flag acts at most once and is then cleared. play and stop act only when they change
      // the state, and reset acts only during play.
      if ( control.showSolution ) {
        ShowSolution();
        control.showSolution = false;
      }
      if ( control.doNext ) {
        DoNext();
        control.doNext = false;
      }
      if ( control.play ) {
        if ( !control.isPlaying ) StartGame();
        control.play = false;
      }
      if ( control.stop ) {
        if ( control.isPlaying ) StopGame();
        control.stop = false;
      }
      if ( control.reset ) {
        if ( control.isPlaying ) ResetGame();
        control.reset = false;
      }
      if ( selectionSettings.lerpColors.Length > 0 ) selectionSettings.LerpColor();
      if ( createGamePool ) {
        CreateGamePool();
        createGamePool = false;
      }
      if ( scatterGamePool ) {
        ScatterGamePool();
        scatterGamePool = false;
      }
      if ( control.isPlaying ) {
        if ( Physics.gravity != gravity ) Physics.gravity = gravity;
        if ( checkInPlace ) {
          CheckInPlace();
          checkInPlace = false;
        }

        CheckRigidBody();

        // ClickHandler updates the selection and pointer hits before the selected piece is read
        // below.
        ClickHandler();

        Camera cam = k.cameraManager.GetCurrentCamera().GetComponent<Camera>();
        PuzzleElement thisPuzzleElement = (clickHandler.selectedElement ? (PuzzleElement)clickHandler.selectedElement.GetComponent(typeof(PuzzleElement)) : null);
        PuzzleElement lastPuzzleElement = (clickHandler.lastSelectedElement ? (PuzzleElement)clickHandler.lastSelectedElement.GetComponent(typeof(PuzzleElement)) : null);
        if ( thisPuzzleElement && cam ) {
          // Snapping into place is tried only while the piece is not being dragged.
          if ( !clickHandler.dragSelected ) PutInPlaceInRange();
          
          // A pending teleport position becomes the desired position once and is followed by an
          // in-place check.
          if ( teleportPuzzleElement && !clickHandler.dragSelected && thisPuzzleElement.GetTeleportPosition() != Vector3.zero ) {
            thisPuzzleElement.SetDesiredPoistion(thisPuzzleElement.GetTeleportPosition());
            thisPuzzleElement.ResetTeleportPosition();
            CheckInPlace();
          }

          if ( clickHandler.dragSelected || thisPuzzleElement.teleport ) {
            // The lower surface nearest the pointer's object hit is chosen once and kept for the
            // whole drag or teleport.
            if ( puzzleElementClosestSurface == -1 ) {
              float closestDistance = Mathf.Infinity;
              for ( int j = 0; j < thisPuzzleElement.surfaces.lower.Length; j++ ) {
                float dist = Vector3.Distance(clickHandler.objectHit.point, thisPuzzleElement.transform.position + thisPuzzleElement.GetRotatedVector(thisPuzzleElement.surfaces.lower[j]));
                if ( dist < closestDistance ) {
                  puzzleElementClosestSurface = j;
                  closestDistance = dist;
                }
              }
            }
            if ( clickHandler.selectedElement != null && thisPuzzleElement != null ) {
              thisPuzzleElement.SetClosestSurface(puzzleElementClosestSurface);
              if ( puzzleElementClosestSurface > -1 && clickHandler.objectHit.point != Vector3.zero && (thisPuzzleElement.surfaces.lower).Length > puzzleElementClosestSurface ) Debug.DrawLine(clickHandler.objectHit.point, clickHandler.selectedElement.transform.position + thisPuzzleElement.GetRotatedVector(thisPuzzleElement.surfaces.lower[puzzleElementClosestSurface]), Color.yellow);
            }
            if ( (thisPuzzleElement.surfaces.lower).Length > puzzleElementClosestSurface ) closestSurfaceOffset = (puzzleElementClosestSurface <= -1 ? Vector3.zero : thisPuzzleElement.GetRotatedVector(thisPuzzleElement.surfaces.lower[puzzleElementClosestSurface]));
            if ( thisPuzzleElement.teleport ) {
              // Teleport force grows with the distance left to cover; once the piece arrives, the
              // distance is 0 and the teleport ends. Example with max 100, min 10 and scale 1:
              // 0.05 away gives 5, which drops to 0; 0.5 gives 50; 2 gives 200, capped to 100.
              puzzleElementForce = puzzleElementForceMax * Vector3.Distance(thisPuzzleElement.GetDesiredPosition(), thisPuzzleElement.transform.position) * puzzleElementTeleportForceScale;
              if ( puzzleElementForce == 0 ) thisPuzzleElement.teleport = false;
            } else if ( lastPuzzleElement != null ) {
              // Drag force uses the distance from the piece to the aim point, less the chosen
              // surface offset.
              puzzleElementForce = Vector3.Distance(lastPuzzleElement.transform.position, puzzleElementPosition - closestSurfaceOffset) * puzzleElementForceMax;
            }
            if ( puzzleElementForce > puzzleElementForceMax ) puzzleElementForce = puzzleElementForceMax;
            if ( puzzleElementForce < puzzleElementForceMin ) puzzleElementForce = 0;
          } else {
            puzzleElementClosestSurface = -1;
            puzzleElementForce = 0;
          }
        }

        // Runs once per selection change. It plays the select sound at the new piece, or at the
        // old one on deselect, and queues colour fades.
        if ( clickHandler.lastSelectedElement != clickHandler.selectedElement ) {
          if ( selectionSettings.selectSound ) {
            if ( clickHandler.selectedElement ) 
              selectionSettings.selectSound.transform.position = clickHandler.selectedElement.transform.position;
            else if ( clickHandler.lastSelectedElement ) 
              selectionSettings.selectSound.transform.position = clickHandler.lastSelectedElement.transform.position;
            selectionSettings.selectSound.Play();
          }
          if ( lastPuzzleElement ) {
            lastPuzzleElement.teleport = false;
            selectionSettings.lerpColors = (LerpColorData[])Boo.Lang.Runtime.RuntimeServices.AddArrays(
              typeof(LerpColorData), selectionSettings.lerpColors, new LerpColorData[] { new LerpColorData(clickHandler.lastSelectedElement, selectionSettings.originalColor, false) }
            );
          }
          if ( thisPuzzleElement ) {
            // The original colour is kept for the fade back when the piece is deselected.
            selectionSettings.originalColor = thisPuzzleElement.GetOriginalColor();
            if ( selectionSettings.changeColor ) 
              selectionSettings.lerpColors = (LerpColorData[])Boo.Lang.Runtime.RuntimeServices.AddArrays(
                typeof(LerpColorData), selectionSettings.lerpColors, new LerpColorData[] { new LerpColorData(clickHandler.selectedElement, selectionSettings.selectedColor, true) }
              );
            else {
              // Without a fixed selection colour, each channel is raised in proportion to its
              // share of the strongest channel. Example: (0.5, 0.25, 0) with an offset of 0.2
              // gives (0.7, 0.35, 0).
              Color originalColor = thisPuzzleElement.GetOriginalColor();
              float maxValue = Mathf.Max(Mathf.Max(originalColor.r, originalColor.g), originalColor.b);
              Color lighterColor = new Color(originalColor.r + selectionSettings.lightnessOffsetVolume * ( originalColor.r / maxValue ), originalColor.g  + selectionSettings.lightnessOffsetVolume * ( originalColor.g / maxValue ), originalColor.b + selectionSettings.lightnessOffsetVolume * ( originalColor.b / maxValue ), originalColor.a);
              selectionSettings.lerpColors = (LerpColorData[])Boo.Lang.Runtime.RuntimeServices.AddArrays(
                typeof(LerpColorData), selectionSettings.lerpColors, new LerpColorData[] { new LerpColorData(clickHandler.selectedElement, lighterColor, true) }
              );
            }
            if ( thisPuzzleElement.enabled == false ) thisPuzzleElement.enabled = true;
            puzzleElementPosition = clickHandler.selectedElement.transform.position;
          } else {
            selectionSettings.lerpColors = (LerpColorData[])Boo.Lang.Runtime.RuntimeServices.AddArrays(
              typeof(LerpColorData), selectionSettings.lerpColors, new LerpColorData[] { new LerpColorData(clickHandler.selectedElement, selectionSettings.originalColor, false) }
            );
            puzzleElementPosition = Vector3.zero;
          }

          // Only the selected piece becomes non-kinematic, with its box colliders off. The other
          // pieces become kinematic unless they use gravity, and their box colliders come back on.
          // The box collider list covers the piece and its children.
          for ( i = 0; i < gamePoolItems.Length; i++ ) {
            Rigidbody compRigidBody = ((Rigidbody)gamePoolItems[i].gameObject.GetComponent(typeof(Rigidbody)));
            Component[] unusedBoxcolliders = gamePoolItems[i].GetComponentsInChildren(typeof(BoxCollider));
            BoxCollider[] boxColliders = new BoxCollider[0];
            foreach ( Component item in unusedBoxcolliders )
              boxColliders = (BoxCollider[])Boo.Lang.Runtime.RuntimeServices.AddArrays(
                typeof(BoxCollider), boxColliders, new BoxCollider[] { (BoxCollider)item }
              );

            if ( gamePoolItems[i].gameObject == clickHandler.selectedElement ) {
              if ( compRigidBody != null ) {
                compRigidBody.isKinematic = false;
                for ( int j = 0; j < boxColliders.Length; j++ ) (boxColliders[j] as BoxCollider).enabled = false;
              }
              if ( selectionSettings.changeColor ) gamePoolItems[i].gameObject.GetComponent<Renderer>().material.color = selectionSettings.selectedColor;
            } else {
              if ( compRigidBody != null ) {
                if ( !compRigidBody.useGravity ) compRigidBody.isKinematic = true;
                for ( int j = 0; j < boxColliders.Length; j++ ) (boxColliders[j] as BoxCollider).enabled = true;
              }
              if ( selectionSettings.changeColor ) gamePoolItems[i].gameObject.GetComponent<Renderer>().material.color = selectionSettings.originalColor;
            }
          }
          // Recording the selection closes this change until the next one.
          clickHandler.lastSelectedElement = clickHandler.selectedElement;
        }
        
        Debug.DrawLine(clickHandler.hitplaneHit.point, clickHandler.hitplaneHit.point + clickHandler.hitplaneHit.normal, new Color(0.0f, 0.0f, 0.0f, 0.5f));
        // The orbit camera is frozen during a drag, so the pointer moves the piece and not the
        // view.
        if ( clickHandler.dragSelected ) ((kCameraOrbit)gameCamera.GetComponent(typeof(kCameraOrbit))).freezed = true;
        else ((kCameraOrbit)gameCamera.GetComponent(typeof(kCameraOrbit))).freezed = false;
        
        if ( clickHandler.hitplaneHit.collider && thisPuzzleElement && clickHandler.dragSelected ) {
          if ( clickHandler.pointerOnSelected ) 
            Debug.DrawLine(clickHandler.hitplaneHit.point, clickHandler.hitplaneHit.point - clickHandler.hitplaneHit.normal, Color.yellow);
          else
            Debug.DrawLine(clickHandler.hitplaneHit.point, clickHandler.hitplaneHit.point - clickHandler.hitplaneHit.normal, Color.white);
          Vector3 newHitPos = default(Vector3);
          highestY = -1;
          bool gotNextUp = false;
          // For each lower surface, a ray is cast straight down from 9999 units above. The highest
          // hitplane point sets the height the piece is lifted to. A game-layer hit above that
          // height, other than the dragged piece, blocks the move.
          if ( raiseHitPoint ) {
            for ( int j = 0; j < thisPuzzleElement.surfaces.lower.Length; j++ ) {
              colliderRay.origin = thisPuzzleElement.transform.position + thisPuzzleElement.GetRotatedVector(thisPuzzleElement.surfaces.lower[j], true) + ( Vector3.up * 9999.0f );
              colliderRay.direction = new Vector3(0, -1, 0);
              gotCollider = Physics.Raycast(colliderRay, out colliderHit, Mathf.Infinity, 1 << hitplaneLayer);
              if ( gotCollider ) {
                if ( colliderHit.point.y > highestY ) highestY = colliderHit.point.y;
                Debug.DrawLine(colliderRay.origin, colliderHit.point, Color.blue);
              }
              gotNextUp = Physics.Raycast(colliderRay, out colliderHit, Mathf.Infinity, 1 << gameLayer);
              if ( gotNextUp && ( colliderHit.point.y <= highestY || colliderHit.collider.gameObject == clickHandler.selectedElement ) ) gotNextUp = false;
            }
          }
          newHitPos = clickHandler.hitplaneHit.point;
          // The pointer's plane hit keeps its x and z. Its height is raised to the surface under
          // the piece when one was found.
          if ( highestY > -1 ) newHitPos.y = highestY;
          puzzleElementPosition = newHitPos;
          
          // Subtracting the drag offset set in ClickHandler keeps the grabbed point of the piece
          // under the pointer.
          if ( clickHandler.selectedElement && thisPuzzleElement && !gotNextUp ) {
            thisPuzzleElement.SetPivotLowerSurface(puzzleElementClosestSurface);
            Vector3 rotatedSurfacePosition = (thisPuzzleElement.surfaces.lower.Length > puzzleElementClosestSurface && puzzleElementClosestSurface > -1 ? thisPuzzleElement.GetRotatedVector(thisPuzzleElement.surfaces.lower[puzzleElementClosestSurface]) : Vector3.zero);
            thisPuzzleElement.SetDesiredPoistion(puzzleElementPosition - ((PuzzleElement)clickHandler.selectedElement.GetComponent(typeof(PuzzleElement))).GetDragPointOffset());
          }
          Debug.DrawLine(colliderRay.origin, colliderRay.origin + colliderRay.direction, Color.red);
          
          Debug.DrawLine(puzzleElementPosition, puzzleElementPosition + new Vector3(0.25f, 0, 0), Color.green);
          Debug.DrawLine(puzzleElementPosition, puzzleElementPosition + new Vector3(0, 0.25f, 0), Color.green);
          Debug.DrawLine(puzzleElementPosition, puzzleElementPosition + new Vector3(0, 0, 0.25f), Color.green);

        }
      } else if ( poolShadowObjectPairs.GetLength(1) > 0 ) {
        // Pairs are visited in order, and one flies per frame. The first pair not yet landed
        // moves; the pairs after it drift toward their random positions.
        int moving = 0;
        for ( i = 0; i < poolShadowObjectPairs.GetLength(0); i++ ) {
          int ii = poolShadowObjectPairsOrder[i];
          Vector3 dirVector = Vector3.Lerp(poolShadowObjectPairs[ii, 0].transform.position, poolShadowObjectPairs[ii, 1].transform.position, 0.5f);
          // The curve's centre lies above the midpoint of start and target, by 4 plus half the
          // piece's height above that midpoint.
          Vector3 centerVector = dirVector + ( Vector3.up * (4.0f + ( poolShadowObjectPairs[ii, 1].transform.position.y - dirVector.y ) / 2 ) );
          if ( !poolShadowObjectInPlace[ii] && moving == 0 ) {
            if ( !( poolShadowObjectCurveProgress >= 1 ) ) {
              poolShadowObjectCurveProgress += Time.deltaTime * poolShadowObjectPairLerpSpeed;
              
              // On the first frame, the control points are set to the piece position and the
              // centre. After that they slide along start to centre and along centre to target.
              // Lerping between them gives a quadratic Bezier curve toward the target.
              if ( poolShadowObjectCurveControlPoints[ii, 0] == Vector3.zero ) poolShadowObjectCurveControlPoints[ii, 0] = poolShadowObjectPairs[ii, 1].transform.position; else poolShadowObjectCurveControlPoints[ii, 0] = Vector3.Lerp(
                poolShadowObjectCurveStartPoints[ii],
                centerVector,
                poolShadowObjectCurveProgress
              );
              if ( poolShadowObjectCurveControlPoints[ii, 1] == Vector3.zero ) poolShadowObjectCurveControlPoints[ii, 1] = centerVector; else poolShadowObjectCurveControlPoints[ii, 1] = Vector3.Lerp(
                centerVector,
                poolShadowObjectPairs[ii, 0].transform.position,
                poolShadowObjectCurveProgress
              );
              if ( !poolShadowObjectInPlace[ii] ) {
                poolShadowObjectPairs[ii, 1].transform.position = Vector3.Lerp(
                  poolShadowObjectCurveControlPoints[ii, 0], 
                  poolShadowObjectCurveControlPoints[ii, 1], 
                  poolShadowObjectCurveProgress
                );
                poolShadowObjectPairs[ii, 1].transform.rotation = Quaternion.Lerp(
                  poolShadowObjectPairs[ii, 1].transform.rotation, 
                  poolShadowObjectPairs[ii, 0].transform.rotation, 
                  poolShadowObjectCurveProgress
                );
              }
              moving++;
            } else {
              // On landing, progress resets for the next pair, the piece stops colliding with the
              // pieces in later pair slots, and it becomes kinematic.
              poolShadowObjectCurveProgress = 0;
              poolShadowObjectInPlace[ii] = true;
              for ( int j = ii + 1; j < poolShadowObjectPairs.GetLength(0); j++ ) Physics.IgnoreCollision(poolShadowObjectPairs[ii, 1].GetComponent<Collider>(), poolShadowObjectPairs[j, 1].GetComponent<Collider>(), true);
              SetupRigidbody((Rigidbody)poolShadowObjectPairs[ii, 1].GetComponent(typeof(Rigidbody)), referenceKinematicRigidBody);
            }
          } else if ( !poolShadowObjectInPlace[ii] ) {
            // Waiting pieces keep refreshing their start point, so their flight begins wherever
            // they have drifted. They stop drifting within 5% of the stick distance of their
            // random position.
            poolShadowObjectCurveStartPoints[ii] = poolShadowObjectPairs[ii, 1].transform.position;
            if ( Vector3.Distance(poolShadowObjectPairs[ii, 1].transform.position, poolShadowObjectPairs[ii, 1].GetRandomPosition()) > editor.puzzleElementStickDistance * 0.05f )
                poolShadowObjectPairs[ii, 1].transform.position = Vector3.Lerp(poolShadowObjectPairs[ii, 1].transform.position, poolShadowObjectPairs[ii, 1].GetRandomPosition(), Time.deltaTime * poolShadowObjectPairLerpSpeed);
          }
        }
        // A frame with no moving piece means every pair has landed. The pairs are cleared and
        // collisions inside the game layer come back on.
        if ( moving == 0 ) {
          poolShadowObjectPairs = new PuzzleElement[0,0];
          Physics.IgnoreLayerCollision(gameLayer, gameLayer, false);
        }
      }
    }
    // Acts only when the index changed. The index is clamped into range, and only the chosen
    // environment's renderer stays on.
    if ( gameSettings.lastEnvironmentIndex != gameSettings.environmentIndex ) {
      gameSettings.environmentIndex = Mathf.Clamp(gameSettings.environmentIndex, 0, gameSettings.environments.Length - 1);
      for ( i = 0; i < gameSettings.environments.Length; i++ ) {
        if ( i == gameSettings.environmentIndex )
          gameSettings.environments[i].GetComponent<Renderer>().enabled = true;
        else
          gameSettings.environments[i].GetComponent<Renderer>().enabled = false;
      }
      gameSettings.lastEnvironmentIndex = gameSettings.environmentIndex;
    }
  }
  
  /// <summary>
  /// With a quiz window, the window takes the place of the button; otherwise the flag drives OnGUI.
  /// </summary>
  public override void HideNextButton() {
    if ( logicControl != null && logicControl.windowQuiz != null ) {
      logicControl.windowQuiz.Hide();
    } else buttonNextVisible = false;
  }
  
  public override void ShowNextButton() {
    if ( logicControl != null && logicControl.windowQuiz != null ) {
      logicControl.windowQuiz.SetScores(1, 0, 0, 1);
      logicControl.windowQuiz.SetButtonState(QuizButtonState.Evaluate);
      logicControl.windowQuiz.Show();
    } else buttonNextVisible = true;
  }

  /// <summary>
  /// Draws the texture centred horizontally, just above the bottom of kScreen.rect. A press and a
  /// release both inside it call DoNext, and moving off it cancels. Example: a 1024x768 screen, a
  /// 200x64 texture and a rect bottom of 768 give a button at (412, 696). Without a texture, a text
  /// button 150 pixels from the right edge is shown instead.
  /// </summary>
  public override void OnGUI() {
    if ( buttonNextVisible ) {
      if ( textureNextButton ) {
        Rect buttonPos = new Rect(Screen.width / 2 - textureNextButton.width / 2, Screen.height - textureNextButton.height * 1.125f - (Screen.height - kScreen.rect.bottom), textureNextButton.width, textureNextButton.height);
        GUI.DrawTexture(buttonPos, textureNextButton);
        if ( Event.current.type == EventType.MouseDown && buttonPos.Contains(Event.current.mousePosition) ) buttonNextMouseDown = true;
        if ( Event.current.type == EventType.MouseUp )
          if ( buttonNextMouseDown && buttonPos.Contains(Event.current.mousePosition) ) {
            buttonNextMouseDown = false;
            DoNext();
            Event.current.Use();
          }
        if ( !buttonPos.Contains(Event.current.mousePosition) ) buttonNextMouseDown = false;
      } else if ( GUI.Button(new Rect(Screen.width - 150, Screen.height - 35, 140, 25), ">>>") ) DoNext();
    }
  }
  
  /// <summary>
  /// Snaps the selected piece onto a matching layout element when the button is released near it.
  /// The class index is looked up by name only while it is -1, and it stays cached until the
  /// selection changes. A target is in reach when the desired position is closer than the smaller
  /// horizontal size times putInPlaceRangeModifier and the heights differ by less than the stick
  /// distance. Example: bounds 2 by 1 with modifier 1 give a range of 1, so 0.6 away snaps and 1.2
  /// does not.
  /// </summary>
  public override void PutInPlaceInRange() {
    if ( clickHandler.selectedElement ) {
      PuzzleElement thisPuzzleElement = (PuzzleElement)clickHandler.selectedElement.GetComponent(typeof(PuzzleElement));
      if ( thisPuzzleElement ) {
        PuzzleLayoutData pLayout = pieces.layoutParents[pieces.currentLayoutIndex];
        if ( clickHandler.selectedElementClassIndex == -1 ) {
          for ( int i = 0; i < pLayout.puzzleElementClasses.Length; i++ ) if ( pLayout.puzzleElementClasses[i].name == clickHandler.selectedElement.name ) {
            clickHandler.selectedElementClassIndex = i;
            break;
          }
        }
        if ( clickHandler.selectedElementClassIndex > -1 && clickHandler.selectedElementClassIndex < pLayout.puzzleElementClasses.Length ) {
          for ( int i = 0; i < pLayout.puzzleElementClasses[clickHandler.selectedElementClassIndex].puzzleElements.Length; i++ ) {
            PuzzleElement targetPuzzleElement = (PuzzleElement)pLayout.puzzleElementClasses[clickHandler.selectedElementClassIndex].puzzleElements[i];
            float distance = Vector3.Distance(thisPuzzleElement.GetDesiredPosition(), targetPuzzleElement.transform.position);
            float minimumDistance = Mathf.Min(clickHandler.selectedElement.GetComponent<Renderer>().bounds.size.x, clickHandler.selectedElement.GetComponent<Renderer>().bounds.size.z);
            bool inRange = (distance < minimumDistance * putInPlaceRangeModifier);
            bool isHeightRange = ( Mathf.Abs(targetPuzzleElement.transform.position.y - clickHandler.selectedElement.transform.position.y) < editor.puzzleElementStickDistance);
            if ( !( inRange && isHeightRange ) ) {
              if ( inRange ) Debug.DrawLine(clickHandler.selectedElement.transform.position, targetPuzzleElement.transform.position, Color.red);
              if ( isHeightRange ) Debug.DrawLine(clickHandler.selectedElement.transform.position, targetPuzzleElement.transform.position, Color.blue);
              thisPuzzleElement.SetStickingInPlace(false);
            } else {
              Debug.DrawLine(clickHandler.selectedElement.transform.position, targetPuzzleElement.transform.position, Color.green);
              // No snap while the button is held or when the piece is already stable.
              if ( !clickHandler.buttonDown && !thisPuzzleElement.stable ) {
                thisPuzzleElement.SetStickingInPlace(true);
                thisPuzzleElement.TeleportPuzzleElement(targetPuzzleElement.transform.position, false);
              }
            }
          }
        }
      }
    }
  }
  
  /// <summary>
  /// Pixel bounds: 0 is included, while the width and height are excluded.
  /// </summary>
  public override bool IsPositionOnScreen(Vector2 position) {
    return (position.x >= 0 && position.y >= 0 && position.x < Screen.width && position.y < Screen.height);
  }

  public override void DoRaycast(Ray ray) {
    DoRaycast(ray, false);
  }

  /// <summary>
  /// Casts through everything and keeps the nearest hit, measured from the current camera, per
  /// layer: game-layer hits become objectHit and hitplane hits become hitplaneHit. A hit on
  /// redirectLayer triggers one more cast straight down from its point, and the redirected flag
  /// stops that from repeating. Hits found by the downward cast replace those of the first cast.
  /// </summary>
  public override void DoRaycast(Ray ray, bool redirected) {
    Camera cam = k.cameraManager.GetCurrentCamera().GetComponent<Camera>();
    bool gotRedirected = false;
    clickHandler.hits = Physics.RaycastAll(ray);
    int pointerOn = -1;
    clickHandler.pointerOnSelected = false;
    RaycastHit hit = new RaycastHit();
    bool gotRedirect = false;
    Vector3 redirectPosition = new Vector3();
    if ( clickHandler.hits.Length > 0 ) {
      float objectHitDistance = Mathf.Infinity;
      float hitplaneHitDistance = Mathf.Infinity;
      float redirectHitDistance = Mathf.Infinity;
      for ( int i = 0; i < clickHandler.hits.Length; i++ ) {
        RaycastHit hit2 = clickHandler.hits[i];
        float dist = Vector3.Distance(hit2.point, cam.transform.position);
        if ( hit2.collider.gameObject.layer == gameLayer ) {
          if ( dist < objectHitDistance ) {
            objectHitDistance = dist;
            clickHandler.objectHit = hit2;
          }
        } else if ( hit2.collider.gameObject.layer == hitplaneLayer ) {
          if ( dist < hitplaneHitDistance ) {
            hitplaneHitDistance = dist;
            clickHandler.hitplaneHit = hit2;
          }
        } else if ( hit2.collider.gameObject.layer == redirectLayer ) {
          if ( dist < redirectHitDistance ) {
            redirectHitDistance = dist;
            gotRedirect = true;
            hit = clickHandler.hits[i];
            redirectPosition = hit.point;
          }
        }
      }
    }
    if ( gotRedirect && (object)hit != null && !redirected ) {
        DoRaycast(new Ray(redirectPosition, Vector3.up * -1), true);
    }
  }

  /// <summary>
  /// Reads the shared click state once per frame and resets it at the end. A click teleports the
  /// selected piece to the nearest free upper surface of a stable piece under the pointer. Failing
  /// that, it selects the clicked piece, or deselects when the selected or a covered piece is
  /// clicked. A drag starting on the selected piece, or close to another uncovered piece, drags it.
  /// Release ends the drag and checks placement.
  /// </summary>
  public override void ClickHandler() {
    clickHandler.commonClickHandler.Update();
    Camera cam = k.cameraManager.GetCurrentCamera().GetComponent<Camera>();
    clickHandler.objectHit = new RaycastHit();
    clickHandler.hitplaneHit = new RaycastHit();
    if ( cam && IsPositionOnScreen(Input.mousePosition) ) {
      Ray ray = cam.ScreenPointToRay(Input.mousePosition);
      DoRaycast(ray);
      if ( clickHandler.selectedElement && clickHandler.objectHit.collider && clickHandler.objectHit.collider == clickHandler.selectedElement.GetComponent<Collider>() ) clickHandler.pointerOnSelected = true;
    }

    if ( clickHandler.commonClickHandler.leftButton.click ) {
      PuzzleElement selectedElement = null;
      if ( clickHandler.selectedElement ) selectedElement = (PuzzleElement)clickHandler.selectedElement.GetComponent(typeof(PuzzleElement));
      bool redirect = false;
      Vector3 redirectPosition = Vector3.zero;
      // The parent of a hitplane collider is the piece that owns the surface, as set up in
      // CreateGamePool.
      if ( clickHandler.hitplaneHit.collider && clickHandler.hitplaneHit.collider.transform.parent ) {
        PuzzleElement upperElement = (PuzzleElement)clickHandler.hitplaneHit.collider.transform.parent.gameObject.GetComponent(typeof(PuzzleElement));
        if ( upperElement ) {
          if ( upperElement.stable && (upperElement.surfaces.upper).Length > 0 ) {
            float closestDistance = Mathf.Infinity;
            for ( int i = 0; i < upperElement.surfaces.upper.Length; i++ ) {
              float distance = Vector3.Distance(clickHandler.hitplaneHit.point, clickHandler.hitplaneHit.collider.transform.parent.position + upperElement.GetRotatedVector(upperElement.surfaces.upper[i]));
              // Surfaces marked as used are skipped, and so are surfaces past the end of the
              // used-flag array.
              if ( i < upperElement.surfaces.upperIsUsed.Length && distance < closestDistance && !upperElement.surfaces.upperIsUsed[i] ) {
                closestDistance = distance;
                Vector3 surfacevector = upperElement.GetRotatedVector(upperElement.surfaces.upper[i]);
                redirectPosition = clickHandler.hitplaneHit.collider.transform.parent.position + surfacevector;
                redirect = true;
              }
            }
          }
          // A piece nearer the camera than the hit plane takes the click, so no teleport happens.
          if ( clickHandler.objectHit.collider && clickHandler.hitplaneHit.collider ) {
            if ( Vector3.Distance(clickHandler.objectHit.point, cam.transform.position) < Vector3.Distance(clickHandler.hitplaneHit.point, cam.transform.position) ) {
              redirect = false;
            }
          }
        }
      }
      if ( clickHandler.selectedElement && redirect != false && !clickHandler.pointerOnSelected ) {
        // TeleportPuzzleElement is invoked by message on the selected object.
        clickHandler.selectedElement.SendMessage("TeleportPuzzleElement", redirectPosition);
      } else if ( clickHandler.objectHit.collider ) {
        // Clicking the selected piece again, or a piece with something on it, clears the
        // selection.
        if ( !clickHandler.pointerOnSelected && !HasUsedUpperSurface(clickHandler.objectHit.collider.gameObject) ) clickHandler.selectedElement = clickHandler.objectHit.collider.gameObject; else clickHandler.selectedElement = null;
        clickHandler.selectedElementClassIndex = -1;
      }
      clickHandler.dragSelected = false;
    } else if ( clickHandler.commonClickHandler.leftButton.drag ) {
      if ( clickHandler.commonClickHandler.leftButton.currentDistance > 0 ) {
        // Runs only when a drag begins. The limit of 20 lets a short drag pick up a piece that is
        // not selected yet.
        if ( !lastLeftButtonDrag ) {
          if ( clickHandler.pointerOnSelected ) {
            clickHandler.dragSelected = true;
          } else if ( clickHandler.commonClickHandler.leftButton.currentDistance < 20 && (object)clickHandler.objectHit != null && clickHandler.objectHit.collider && !HasUsedUpperSurface(clickHandler.objectHit.collider.gameObject) ) {
            clickHandler.selectedElement = clickHandler.objectHit.collider.gameObject;
            clickHandler.selectedElementClassIndex = -1;
            clickHandler.dragSelected = true;
          }
        }
        // The grab offset is set once per drag, while it is still zero: from the piece origin to
        // the plane hit.
        if ( clickHandler.objectHit.collider != null && clickHandler.selectedElement != null && ((PuzzleElement)clickHandler.selectedElement.GetComponent(typeof(PuzzleElement))).GetDragPointOffset() == Vector3.zero ) ((PuzzleElement)clickHandler.selectedElement.GetComponent(typeof(PuzzleElement))).SetDragPointOffset(clickHandler.hitplaneHit.point - clickHandler.objectHit.collider.transform.position);
        lastLeftButtonDrag = clickHandler.commonClickHandler.leftButton.drag;
      }
    } else {
      clickHandler.dragSelected = false;
      if ( clickHandler.selectedElement != null ) ((PuzzleElement)clickHandler.selectedElement.GetComponent(typeof(PuzzleElement))).SetDragPointOffset(Vector3.zero);
      // A finished drag triggers an in-place check.
      if ( lastLeftButtonDrag ) CheckInPlace();
      lastLeftButtonDrag = false;
    }

    clickHandler.commonClickHandler.Reset();
  }

  /// <summary>
  /// Refreshes the element's surface flags and reports whether any upper surface is marked used.
  /// ClickHandler refuses to select such pieces. Objects without a PuzzleElement give false.
  /// </summary>
  public override bool HasUsedUpperSurface(GameObject go) {
    PuzzleElement element = (PuzzleElement)go.GetComponent(typeof(PuzzleElement));
    int foundUsed = 0;
    int foundUnused = 0;
    if ( element != null ) {
      element.UpdateUpperSurfaces();
      for ( int i = 0; i < element.surfaces.upperIsUsed.Length; i++ ) {
        if ( element.surfaces.upperIsUsed[i] ) foundUsed++; else foundUnused++;
      }
    }
    return ( foundUsed > 0 ? true : false );
  }

  public override void Main() {
  }
}
