/*
 * Runs a cube-counting quiz on top of LogicQuiz: a six-symbol setup string is chosen by
 * difficulty, the cube scene is rebuilt from it, and a multiple-choice question is asked about how
 * the number of cubes or open faces changed from a fixed base value. DoGetCurrentQuestion picks an
 * example and starts the StartGame coroutine. That coroutine resets the cubes, fills the name
 * lists, and runs SetCubeVisibility to place extra cubes. It then runs GetQuestion, which counts
 * by raycasting, and finally StartCubeAnimation. CubeUpdate then animates extra cubes flying in
 * and fading, and fades out cubes from the previous round. CreateCubeTable must have filled the
 * hashtables before any reset, count or visibility step runs, because those steps read them
 * without null checks.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public partial class LogicQuizCube : LogicQuiz
{
    /// <summary>
    /// When true, CountSides records every face ray and CubeUpdate draws them each frame. CubeAwake
    /// sets it to false on Awake, so it only takes effect if it is switched on after that.
    /// </summary>
    public bool debug;
    public GameObject cubesParent;
    public GameObject staticCubesParent;
    public Transform centerPoint;
    /// <summary>
    /// Template cloned once per free face of each added cube. CreateCubeTable hides the template
    /// and turns off its collider so it neither shows nor blocks face rays, and each clone turns
    /// both back on.
    /// </summary>
    public GameObject extraCubeReference;
    /// <summary>
    /// CreateCubeTable measures each cube's distance to the nearest of these points. With an empty
    /// array every stored distance stays infinity.
    /// </summary>
    public GameObject[] referencePoints = new GameObject[0];
    public GameObject[] references = new GameObject[0];
    /// <summary>
    /// Multiplies deltaTime when advancing cubeTransitionProgress. At 1 the fly-in takes about one
    /// second, and the fade-out of discarded cubes runs five times this rate.
    /// </summary>
    public float cubeTransitionSpeed = 1f;
    /// <summary>
    /// Shared animation state. -1 means extras are placed but waiting for StartCubeAnimation, 0 to
    /// 1 means animating, and above 1 means finished. Code sets -1 even though the inspector range
    /// is 0 to 1.
    /// </summary>
    [Range(0f, 1f)]
    public float cubeTransitionProgress = 1f;
    /// <summary>
    /// Sampled at i / count for extra cube i and added to the global progress, so cubes later in
    /// the array can lead or lag the others.
    /// </summary>
    public AnimationCurve extraCubeTransitionCurve = new AnimationCurve();
    /// <summary>
    /// Inspector-style one-shot flags (start, reset, prev, next) that CubeUpdate acts on and clears
    /// in the same frame.
    /// </summary>
    public CubeGameControl control = new CubeGameControl();
    public int exampleIndex;
    /// <summary>
    /// Target difficulty indexed by the current score. Scores past the end reuse the last entry.
    /// </summary>
    private int[] difficultyOrder;
    /// <summary>
    /// Copy of the example string chosen by StartGame.
    /// </summary>
    private string setup = ".........";
    private Vector2 cubesRandomDistance = new Vector2(0.5f, 10f);
    /// <summary>
    /// Extra cubes start between 10 and 20 units out along the face direction they fill, then fly
    /// in to their target.
    /// </summary>
    private Vector2 extraCubesRandomDistance = new Vector2(10f, 20f);
    private float nextStartTime;
    private float nextStartTimeInterval = 0.5f;
    /// <summary>
    /// extraCubes, extraCubePositions and extraCubeRandomPositions are parallel arrays that grow
    /// together in SetCubeVisibility. CubeUpdate and StartCubeAnimation index them with the same i.
    /// </summary>
    private GameObject[] extraCubes = new GameObject[0];
    private Vector3[] extraCubePositions = new Vector3[0];
    private Vector3[] extraCubeRandomPositions = new Vector3[0];
    private float[] extraCubeTransitionProgress = new float[0];
    /// <summary>
    /// Extra cubes from the previous round. CubeUpdate fades them out and destroys them, and the
    /// next ResetCubeData destroys whatever is left.
    /// </summary>
    private GameObject[] soonToBeDestroyedCubes = new GameObject[0];
    /// <summary>
    /// Names (keys of cubeTable) of cubes to grow extras around, to show, and to hide in the
    /// current round. ResetCubeData empties all three.
    /// </summary>
    private string[] cubeNamesToAdd = new string[0];
    private string[] cubeNamesToShow = new string[0];
    private string[] cubeNamesToHide = new string[0];
    /// <summary>
    /// Setup strings made of '.', '1' and '0', the same symbols CreateExamples varies. Index 0 is
    /// all dots, and StartGame asks no question for it. Some strings appear more than once, and
    /// because picks are tracked by index, each copy can be drawn separately.
    /// </summary>
    private string[] examples = new string[]
    {"......", "1.....", ".1....", "..1...", "...1..", "....1.", ".....1", "0.....", ".0....", "..0...", "...0..", "....0.", ".....0", "10....", ".10...", "..10..", "...10.", "....10",
    "01....", ".01...", "..01..", "...01.", "....01", "1.0...", ".1.0..", "..1.0.", "...1.0", "0.1...", ".0.1..", "..0.1.", "...0.1", "1..0..", ".1..0.", "..1..0", "0..1..", ".0..1.",
    "..0..1", "1...0.", ".1...0", "0...1.", ".0...1", "1.00..", "1.00.0", "1.00.1", ".1.00.", "..1.00", "...1.0", "0.11..", "0.11.0", "0.11.1", ".0.11.", "..0.11", "...0.1", "11.0..",
    "11.0.0", "11.0.1", ".11.0.", "..11.0", "00.1..", "00.1.0", "00.1.1", ".00.1.", "..00.1", "0.00.1", "1.00.1", "1.1.0.", ".1.1.0", "..1.1.", "0.1.1.", "1.1.1.", "0.0.1.", ".0.0.1",
    "..0.0.", "0.0.0.", "1.0.0.", "0.1.0.", ".0.1.0", "..0.1.", "0.0.1.", "1.0.1.", "1.0.1.", ".1.0.1", "..1.0.", "0.1.0.", "1.1.0.", "1.100.", ".1.100", "..1.10", "0.1.10", "1.1.10",
    "0.001.", ".0.001", "..0.00", "0.0.00", "1.0.00", "0.100.", ".0.100", "..0.10", "0.0.10", "1.0.10", "1.001.", ".1.001", "..1.00", "0.1.00", "1.1.00", "1.110.", ".1.110", "..1.11",
    "0.1.11", "1.1.11", "0.011.", ".0.011", "..0.01", "0.0.01", "1.0.01", "0.110.", ".0.110", "..0.11", "0.0.11", "1.0.11", "1.011.", ".1.011", "..1.01", "0.1.01", "1.1.01"};
    /// <summary>
    /// Difficulty per example, parallel to examples. DoGetCurrentQuestion reads it by the same
    /// index.
    /// </summary>
    private int[] examplesDifficulty = new int[0];
    private int[] difficultyCount = new int[0];
    private int lastExampleIndex;
    /// <summary>
    /// Maps each child renderer's name to its GameObject. Duplicate names keep only the last one
    /// found.
    /// </summary>
    Hashtable cubeTable;
    /// <summary>
    /// Name to world position at table-build time. ResetCubeData moves cubes back here.
    /// </summary>
    Hashtable cubePositionsTable;
    /// <summary>
    /// Name to distance from the nearest reference point, rounded to two decimals.
    /// </summary>
    Hashtable cubeDistancesTable;
    /// <summary>
    /// The six axis unit vectors, used both for face raycasts and for placing extra cubes one unit
    /// away.
    /// </summary>
    private Vector3[] directions = new Vector3[]
    {Vector3.up, Vector3.forward, Vector3.right, -Vector3.up, -Vector3.forward, -Vector3.right};
    /// <summary>
    /// Cubes under staticCubesParent. They always count towards CountCubes and CountSides and are
    /// never hidden or moved here.
    /// </summary>
    private GameObject[] staticCubes = new GameObject[0];
    /// <summary>
    /// Alpha used for fully visible cubes and as the upper end of every fade.
    /// </summary>
    private float MAX_ALPHA = 1f;
    /// <summary>
    /// Text built by GetQuestion: the question, the correct answer, the wrong answers and the
    /// solution line.
    /// </summary>
    private string DEBUG;
    /// <summary>
    /// When set, new extra cubes are parented under it. Otherwise they stay at the scene root.
    /// </summary>
    private GameObject mainTemporary;
    /// <summary>
    /// debugRaysFrom, debugRaysTo and debugRaysColor get one entry per ray cast in CountSides while
    /// debug is on, and CubeUpdate draws them.
    /// </summary>
    private Vector3[] debugRaysFrom = new Vector3[0];
    private Vector3[] debugRaysTo = new Vector3[0];
    private Color[] debugRaysColor = new Color[0];

    public override void Awake()
    {
        base.Awake();
        CubeAwake();
    }

    public override void Start()
    {
        base.Start();
        CubeStart();
    }

    public override void DoEnterLogic(bool needReset)
    {
        base.DoEnterLogic(needReset);
    }

    /// <summary>
    /// Continuing moves to the next example index. CubeUpdate clamps it on the next frame.
    /// </summary>
    public override void DoContinueLogic()
    {
        base.DoContinueLogic();
        Next();
    }

    /// <summary>
    /// Leaving returns to example 0 and restores every cube. Current extra cubes are handed over to
    /// the fade-out list rather than removed at once.
    /// </summary>
    public override void DoExitLogic(bool needReset)
    {
        base.DoExitLogic(needReset);
        exampleIndex = 0;
        ResetCubeData();
    }

    public override void Update()
    {
        base.Update();
        CubeUpdate();
    }

    /// <summary>
    /// Test mode only steps the index. Otherwise it draws random example indices until one has not
    /// been given yet and matches the difficulty set for the current score. difficultyOrder and
    /// examplesDifficulty must already hold entries for these indices.
    /// </summary>
    public override void DoGetCurrentQuestion()
    {
        if (logicControl.testMode)
        {
            Next();
        }
        else
        {
            int index;
            string objectId = string.Empty;
            int attempts = 0;
            int maxAttempts = this.examples.Length;
            while (true)
            {
                // Integer Random.Range excludes the maximum and starts at 1, so the all-dot
                // example 0 is never drawn here.
                index = UnityEngine.Random.Range(1, this.examples.Length);
                objectId = index + string.Empty;
                int difficulty;
                // The score picks the wanted difficulty. For example, with order {1,1,2} a score
                // of 5 uses the last entry, 2.
                if (this.difficultyOrder.Length > logicControl.scores.current)
                {
                    difficulty = this.difficultyOrder[logicControl.scores.current];
                }
                else
                {
                    difficulty = this.difficultyOrder[this.difficultyOrder.Length - 1];
                }
                if (!base.HasObjectIdGiven(objectId) && (this.examplesDifficulty[index] == difficulty))
                {
                    print(this.examples[index] + " - " + this.examplesDifficulty[index]);
                    break;
                }
                // The check comes before the increment, so at most examples.Length + 2 draws are
                // made.
                if (attempts > maxAttempts)
                {
                    break;
                }
                attempts++;
            }
            // If no draw matched, the last random index is still marked given and played, whatever
            // its difficulty.
            base.SetObjectIdToGiven(objectId);
            StartCoroutine(StartGame(index));
        }
    }

    public virtual void CubeAwake()
    {
        this.debug = false;
    }

    /// <summary>
    /// Expands examples in place. For each position from index to maxIndex, every current string
    /// gets copies with that position set to each other symbol. Each level can triple the count, so
    /// starting from {"......"} with index 0 and maxIndex 0 gives "......", "1.....", "0.....".
    /// Duplicates are not removed, and index must stay below the string length or Remove throws.
    /// </summary>
    public virtual void CreateExamples(int index, int maxIndex)
    {
        int i;
        int j;
        string[] symbols = new string[] { ".", "1", "0" };
        string[] exampleStrings = new string[0];
        // Snapshot of the list before this level, so strings appended below are not expanded again
        // at the same position.
        for (i = 0; i < this.examples.Length; i++)
        {
            exampleStrings = (string[])RuntimeServices.AddArrays(typeof(string), exampleStrings, new string[] { this.examples[i] });
        }
        for (i = 0; i < exampleStrings.Length; i++)
        {
            string example = exampleStrings[i];
            for (j = 0; j < symbols.Length; j++)
            {
                // example is overwritten at the same position on each pass, so each variant
                // differs from the source only at index.
                example = example.Remove(index, 1);
                example = example.Insert(index, symbols[j]);
                // Skips the symbol already at that position, so each string adds two variants.
                if (example != exampleStrings[i])
                {
                    this.examples = (string[])RuntimeServices.AddArrays(typeof(string), this.examples, new string[] { example });
                }
            }
        }
        // Recursion moves one position right until maxIndex, and each level works on the list
        // grown by the previous one.
        if (index < maxIndex)
        {
            this.CreateExamples(index + 1, maxIndex);
        }
    }

    /// <summary>
    /// Rebuilds the three name-keyed tables from every Renderer under cubesParent and collects the
    /// static cubes. It must run before ResetCubeData, CountSides or SetCubeVisibility, because
    /// those read cubeTable directly.
    /// </summary>
    public virtual void CreateCubeTable()
    {
        this.cubeTable = new Hashtable();
        this.cubeDistancesTable = new Hashtable();
        this.cubePositionsTable = new Hashtable();
        if (this.cubesParent != null)
        {
            Component[] cubeRenderers = this.cubesParent.GetComponentsInChildren(typeof(Renderer));
            for (int i = 0; i < cubeRenderers.Length; i++)
            {
                // Colliders are added so the face raycasts in CountSides and SetCubeVisibility can
                // detect neighbouring cubes. Calling this twice adds a second BoxCollider to each
                // cube.
                cubeRenderers[i].gameObject.AddComponent(typeof(BoxCollider));
                this.cubeTable[cubeRenderers[i].name] = cubeRenderers[i].gameObject;
                this.cubePositionsTable[cubeRenderers[i].name] = cubeRenderers[i].gameObject.transform.position;
                float closestDistance = float.PositiveInfinity;
                GameObject[] points = this.referencePoints;
                for (int j = 0; j < points.Length; j++)
                {
                    // The distance is computed twice only when a closer point is found. The loop
                    // keeps the minimum.
                    if (Vector3.Distance(points[j].transform.position, cubeRenderers[i].transform.position) < closestDistance)
                    {
                        closestDistance = Vector3.Distance(points[j].transform.position, cubeRenderers[i].transform.position);
                    }
                }
                // Rounds to hundredths, for example 1.23456 becomes Round(123.456) / 100 = 1.23.
                this.cubeDistancesTable[cubeRenderers[i].name] = Mathf.Round(100 * closestDistance) / 100;
            }
        }
        if (this.extraCubeReference != null)
        {
            // The template gets a collider so clones have one, but it is disabled here along with
            // the renderer so the template itself stays out of sight and out of raycasts.
            this.extraCubeReference.AddComponent(typeof(BoxCollider));
            this.extraCubeReference.GetComponent<Renderer>().enabled = false;
            this.extraCubeReference.GetComponent<Collider>().enabled = false;
        }
        this.staticCubes = new GameObject[0];
        // staticCubesParent has no null check, unlike cubesParent.
        Component[] staticCubesArray = this.staticCubesParent.GetComponentsInChildren(typeof(Renderer));
        for (int i = 0; i < staticCubesArray.Length; i++)
        {
            staticCubesArray[i].gameObject.AddComponent(typeof(BoxCollider));
            this.staticCubes = (GameObject[])RuntimeServices.AddArrays(typeof(GameObject), this.staticCubes, new GameObject[] { staticCubesArray[i].gameObject });
        }
    }

    /// <summary>
    /// Restores every table cube to visible, collidable, fully opaque and back at its recorded
    /// position. It destroys the cubes queued two rounds back and queues the current extras for
    /// fading, which lets old extras fade out while the next round builds.
    /// </summary>
    public virtual void ResetCubeData()
    {
        this.cubeNamesToAdd = new string[0];
        this.cubeNamesToShow = new string[0];
        this.cubeNamesToHide = new string[0];
        foreach (object key in this.cubeTable.Keys)
        {
            GameObject cube = this.cubeTable[key] as GameObject;
            cube.GetComponent<Renderer>().enabled = true;
            cube.GetComponent<Collider>().enabled = true;
            // Undoes any movement so raycasts in the next round start from the original layout.
            cube.transform.position = (Vector3)this.cubePositionsTable[key];
            for (int j = 0; j < cube.GetComponent<Renderer>().materials.Length; j++)
            {
                Color color = cube.GetComponent<Renderer>().materials[j].color;
                color.a = this.MAX_ALPHA;
                cube.GetComponent<Renderer>().materials[j].color = color;
            }
        }
        // The previous fade-out batch is destroyed before being replaced, so none of them is lost
        // without being destroyed.
        for (int i = 0; i < this.soonToBeDestroyedCubes.Length; i++)
        {
            UnityEngine.Object.Destroy(this.soonToBeDestroyedCubes[i]);
        }
        // Current extras move to the fade-out list, and the extra arrays are cleared so new ones
        // can be added fresh.
        this.soonToBeDestroyedCubes = new GameObject[this.extraCubes.Length];
        for (int i = 0; i < this.extraCubes.Length; i++)
        {
            this.soonToBeDestroyedCubes[i] = this.extraCubes[i];
        }
        this.extraCubes = new GameObject[0];
        this.extraCubePositions = new Vector3[0];
        this.extraCubeRandomPositions = new Vector3[0];
    }

    /// <summary>
    /// Counts only static, shown and extra cubes. Table cubes that are in none of the lists add
    /// nothing.
    /// </summary>
    public virtual int CountCubes()
    {
        return this.staticCubes.Length + this.cubeNamesToShow.Length + this.extraCubes.Length;
    }

    /// <summary>
    /// Counts open faces over every table cube not in the hide list, every static cube and every
    /// extra cube. It casts one short ray per axis direction from each cube's centre and adds the
    /// three subtotals. GetQuestion calls it before StartCubeAnimation, while extras still sit at
    /// their final cells.
    /// </summary>
    public virtual int CountSides()
    {
        int cubeSides = 0;
        int staticSides = 0;
        int extraSides = 0;
        // Random offset of up to 0.1 per axis, used only on drawn debug rays so overlapping rays
        // stay visible.
        float jitter = 0.1f;
        this.debugRaysFrom = new Vector3[0];
        this.debugRaysTo = new Vector3[0];
        this.debugRaysColor = new Color[0];
        foreach (object key in this.cubeTable.Keys)
        {
            GameObject cube = this.cubeTable[key] as GameObject;
            if (!this.IsStringInArray(cube.name, this.cubeNamesToHide))
            {
                for (int j = 0; j < this.directions.Length; j++)
                {
                    RaycastHit hit;
                    // 0.55 is just over half the one-unit spacing used for extra cubes, so only a
                    // directly adjacent cube can block a face.
                    bool isHit = Physics.Raycast(cube.transform.position, this.directions[j], out hit, 0.55f);
                    if (this.debug)
                    {
                        Vector3 offset = new Vector3(UnityEngine.Random.Range(0f, jitter), UnityEngine.Random.Range(0f, jitter), UnityEngine.Random.Range(0f, jitter));
                        this.debugRaysFrom = (Vector3[])RuntimeServices.AddArrays(typeof(Vector3), this.debugRaysFrom, new Vector3[] { cube.transform.position + offset });
                        this.debugRaysTo = (Vector3[])RuntimeServices.AddArrays(typeof(Vector3), this.debugRaysTo, new Vector3[] { cube.transform.position + offset + this.directions[j] * 0.55f });
                    }
                    // A face counts as open unless the hit is a shown, extra or static cube. A hit
                    // on a table cube that is hidden or not in cubeNamesToShow still leaves the
                    // face open.
                    if (!isHit || (hit.collider != null && !this.IsStringInArray(hit.collider.name, this.cubeNamesToShow) && !this.IsGameObjectInArray(hit.collider.gameObject, this.extraCubes) && !this.IsGameObjectInArray(hit.collider.gameObject, this.staticCubes)))
                    {
                        cubeSides++;
                        if (this.debug)
                        {
                            this.debugRaysColor = (Color[])RuntimeServices.AddArrays(typeof(Color), this.debugRaysColor, new Color[] { Color.yellow });
                        }
                    }
                    else if (this.debug)
                    {
                        this.debugRaysColor = (Color[])RuntimeServices.AddArrays(typeof(Color), this.debugRaysColor, new Color[] { new Color(1f, 0f, 0f, 0.25f) });
                    }
                }
            }
        }
        for (int i = 0; i < this.staticCubes.Length; i++)
        {
            for (int j = 0; j < this.directions.Length; j++)
            {
                RaycastHit hit;
                bool isHit = Physics.Raycast(this.staticCubes[i].transform.position, this.directions[j], out hit, 0.55f);
                if (this.debug)
                {
                    Vector3 offset = new Vector3(UnityEngine.Random.Range(0f, jitter), UnityEngine.Random.Range(0f, jitter), UnityEngine.Random.Range(0f, jitter));
                    this.debugRaysFrom = (Vector3[])RuntimeServices.AddArrays(typeof(Vector3), this.debugRaysFrom, new Vector3[] { this.staticCubes[i].transform.position + offset });
                    this.debugRaysTo = (Vector3[])RuntimeServices.AddArrays(typeof(Vector3), this.debugRaysTo, new Vector3[] { this.staticCubes[i].transform.position + offset + this.directions[j] * 0.55f });
                }
                // Static cubes use the same rule as table cubes.
                if (!isHit || (hit.collider != null && !this.IsStringInArray(hit.collider.name, this.cubeNamesToShow) && !this.IsGameObjectInArray(hit.collider.gameObject, this.extraCubes) && !this.IsGameObjectInArray(hit.collider.gameObject, this.staticCubes)))
                {
                    staticSides++;
                    if (this.debug)
                    {
                        this.debugRaysColor = (Color[])RuntimeServices.AddArrays(typeof(Color), this.debugRaysColor, new Color[] { Color.yellow });
                    }
                }
                else if (this.debug)
                {
                    this.debugRaysColor = (Color[])RuntimeServices.AddArrays(typeof(Color), this.debugRaysColor, new Color[] { new Color(1f, 0f, 0f, 0.25f) });
                }
            }
        }
        for (int i = 0; i < this.extraCubes.Length; i++)
        {
            for (int j = 0; j < this.directions.Length; j++)
            {
                RaycastHit hit;
                bool isHit = Physics.Raycast(this.extraCubes[i].transform.position, this.directions[j], out hit, 0.55f);
                if (this.debug)
                {
                    Vector3 offset = new Vector3(UnityEngine.Random.Range(0f, jitter), UnityEngine.Random.Range(0f, jitter), UnityEngine.Random.Range(0f, jitter));
                    this.debugRaysFrom = (Vector3[])RuntimeServices.AddArrays(typeof(Vector3), this.debugRaysFrom, new Vector3[] { this.extraCubes[i].transform.position + offset });
                    this.debugRaysTo = (Vector3[])RuntimeServices.AddArrays(typeof(Vector3), this.debugRaysTo, new Vector3[] { this.extraCubes[i].transform.position + offset + this.directions[j] * 0.55f });
                }
                // Extra cube faces are stricter: any collider within reach, of any kind, closes
                // the face.
                if (!isHit)
                {
                    extraSides++;
                    if (this.debug)
                    {
                        this.debugRaysColor = (Color[])RuntimeServices.AddArrays(typeof(Color), this.debugRaysColor, new Color[] { Color.yellow });
                    }
                }
                else if (this.debug)
                {
                    this.debugRaysColor = (Color[])RuntimeServices.AddArrays(typeof(Color), this.debugRaysColor, new Color[] { new Color(1f, 0f, 0f, 0.25f) });
                }
            }
        }
        return cubeSides + extraSides + staticSides;
    }

    /// <summary>
    /// Prepares the next round's layout. Hidden and shown cubes are made fully visible, so hidden
    /// ones can fade out from full. Each free face of every added cube gets a transparent extra
    /// cube at the adjacent cell, with a random start point further out. Progress is then set to -1
    /// so CubeUpdate waits for StartCubeAnimation.
    /// </summary>
    public virtual void SetCubeVisibility()
    {
        GameObject cube = null;
        for (int i = 0; i < this.cubeNamesToHide.Length; i++)
        {
            // A name missing from cubeTable returns null, which ToBool treats as false, so unknown
            // names are skipped.
            if (RuntimeServices.ToBool(this.cubeTable[this.cubeNamesToHide[i]]))
            {
                cube = this.cubeTable[this.cubeNamesToHide[i]] as GameObject;
                if (cube.GetComponent<Renderer>() != null)
                {
                    cube.GetComponent<Renderer>().enabled = true;
                    for (int m = 0; m < cube.GetComponent<Renderer>().materials.Length; m++)
                    {
                        Color color = cube.GetComponent<Renderer>().materials[m].color;
                        color.a = this.MAX_ALPHA;
                        cube.GetComponent<Renderer>().materials[m].color = color;
                    }
                }
            }
        }
        for (int i = 0; i < this.cubeNamesToShow.Length; i++)
        {
            if (RuntimeServices.ToBool(this.cubeTable[this.cubeNamesToShow[i]]))
            {
                cube = this.cubeTable[this.cubeNamesToShow[i]] as GameObject;
                if (cube.GetComponent<Renderer>() != null)
                {
                    // Shown cubes are set straight to full alpha, so the fade-in in CubeUpdate,
                    // which only touches alpha below MAX_ALPHA, leaves them as they are.
                    cube.GetComponent<Renderer>().enabled = true;
                    for (int m = 0; m < cube.GetComponent<Renderer>().materials.Length; m++)
                    {
                        Color color = cube.GetComponent<Renderer>().materials[m].color;
                        color.a = this.MAX_ALPHA;
                        cube.GetComponent<Renderer>().materials[m].color = color;
                    }
                }
            }
        }
        for (int i = 0; i < this.cubeNamesToAdd.Length; i++)
        {
            if (RuntimeServices.ToBool(this.cubeTable[this.cubeNamesToAdd[i]]))
            {
                cube = this.cubeTable[this.cubeNamesToAdd[i]] as GameObject;
                for (int d = 0; d < this.directions.Length; d++)
                {
                    RaycastHit hit;
                    // A face with nothing within 0.55 is free and gets an extra cube. Faces
                    // already filled, including by extras placed earlier in this loop, are
                    // skipped.
                    bool isHit = Physics.Raycast(cube.transform.position, this.directions[d], out hit, 0.55f);
                    if (!isHit && this.extraCubeReference != null)
                    {
                        GameObject extraCube = (GameObject)UnityEngine.Object.Instantiate(this.extraCubeReference);
                        Vector3 targetPosition = cube.transform.position + this.directions[d];
                        // The start point is along the same face direction, 10 to 20 units out, so
                        // the cube later flies straight in.
                        Vector3 randomPosition = cube.transform.position + (this.directions[d] * UnityEngine.Random.Range(this.extraCubesRandomDistance.x, this.extraCubesRandomDistance.y));
                        extraCube.GetComponent<Renderer>().enabled = true;
                        extraCube.GetComponent<Collider>().enabled = true;
                        if (this.mainTemporary != null)
                        {
                            extraCube.transform.parent = this.mainTemporary.transform;
                        }
                        // Each cube sits at its target here so that CountSides in GetQuestion
                        // measures the final shape. StartCubeAnimation moves it out afterwards.
                        extraCube.transform.position = targetPosition;
                        this.extraCubes = (GameObject[])RuntimeServices.AddArrays(typeof(GameObject), this.extraCubes, new GameObject[] { extraCube });
                        this.extraCubePositions = (Vector3[])RuntimeServices.AddArrays(typeof(Vector3), this.extraCubePositions, new Vector3[] { targetPosition });
                        this.extraCubeRandomPositions = (Vector3[])RuntimeServices.AddArrays(typeof(Vector3), this.extraCubeRandomPositions, new Vector3[] { randomPosition });
                        // Starts transparent so the fly-in can fade it up with progress.
                        for (int m = 0; m < extraCube.GetComponent<Renderer>().materials.Length; m++)
                        {
                            Color color = extraCube.GetComponent<Renderer>().materials[m].color;
                            color.a = 0f;
                            extraCube.GetComponent<Renderer>().materials[m].color = color;
                        }
                    }
                }
            }
        }
        // -1 keeps CubeUpdate's animation branch idle until StartCubeAnimation sets 0.
        this.cubeTransitionProgress = -1;
    }

    /// <summary>
    /// Returns a signed wrong difference near the real one. A zero difference is first replaced by
    /// a random multiple of 6 from -24 to 18. A nonzero step of 6 is then added, drawn from [-2 *
    /// range, 2 * range). Example: difference 6 gives range 1 and step -2, -1 or 1, so the answers
    /// are -6, 0 or 12.
    /// </summary>
    public virtual int GetRandomAnswer(int difference)
    {
        int maxAttempts = 100;
        int attempt = 0;
        while ((difference == 0) && (attempt < maxAttempts))
        {
            difference = UnityEngine.Random.Range(-4, 4) * 6;
            attempt++;
        }
        // Integer division, and negative differences fall back to 1. For example, -18 / 6 = -3
        // becomes range 1.
        int range = Mathf.Max(1, difference / 6);
        int step = 0;
        int answer = 0;
        // If step stays 0 for all 100 tries, the result equals the real difference.
        for (attempt = 0; (step == 0) && (attempt < maxAttempts); attempt++)
        {
            step = UnityEngine.Random.Range(range * -2, range * 2);
            answer = difference + (step * 6);
        }
        return answer;
    }

    /// <summary>
    /// Randomly asks about the cube count (type 0, base 125) or the open-face count (type 1, base
    /// 150). The real value is compared with the base to pick the no-change, increase or decrease
    /// text. The answer is padded to four choices with random signed differences and shown in
    /// windowQuiz. Nothing is shown if the language XML is missing.
    /// </summary>
    public virtual void GetQuestion()
    {
        int questionTypes = 2;
        // roll ranges over 0 to 1999, and its parity picks one of the two types with equal odds.
        int roll = UnityEngine.Random.Range(0, 1000 * questionTypes);
        int questionType = roll % questionTypes;
        int cubeBase = 125;
        int sideBase = 150;
        int cubeCount = this.CountCubes();
        int sideCount = this.CountSides();
        int baseValue = (questionType != 0) ? sideBase : cubeBase;
        int currentValue = (questionType != 0) ? sideCount : cubeCount;
        this.currentNode = this.allNodes.children[questionType];
        if (kData.language.dataXML != null)
        {
            if (kData.language.dataXML.children[this.xmlChildIndex] != null)
            {
                XMLNode node = kData.language.dataXML.children[this.xmlChildIndex] as XMLNode;
                XMLNode questionNode = node.children[questionType] as XMLNode;
                // Every text replaces this token with a number. For example, a count of 131
                // against base 125 fills the increase text with 6.
                string token = node.attributes["nolang_token"];
                if (questionNode != null)
                {
                    string correctAnswer = null;
                    string[] wrongAnswers = new string[0];
                    string solution = questionNode.attributes["megoldas"].Replace(token, currentValue + string.Empty);
                    string noChangeText = questionNode.attributes["valasz_no"];
                    string increaseText = questionNode.attributes["valasz_inc"];
                    string decreaseText = questionNode.attributes["valasz_dec"];
                    int difference = currentValue - baseValue;
                    // Any change adds the no-change text as the first wrong answer. With no
                    // change, all wrong answers come from GetRandomAnswer.
                    if (baseValue == currentValue) correctAnswer = noChangeText;
                    else if (baseValue < currentValue)
                    {
                        correctAnswer = increaseText.Replace(token, (currentValue - baseValue) + string.Empty);
                        wrongAnswers = (string[])RuntimeServices.AddArrays(typeof(string), wrongAnswers, new string[] { noChangeText });
                    }
                    else
                    {
                        correctAnswer = decreaseText.Replace(token, (baseValue - currentValue) + string.Empty);
                        wrongAnswers = (string[])RuntimeServices.AddArrays(typeof(string), wrongAnswers, new string[] { noChangeText });
                    }
                    int randomAnswer = 0;
                    int maxAttempts = 100;
                    int attempt = 0;
                    int[] usedAnswers = new int[0];
                    // For difference 6 the only valid draws are -6 (decrease text) and 12
                    // (increase text), which together with no-change make three wrong answers.
                    // After 100 attempts fewer than three may remain.
                    while ((wrongAnswers.Length < 3) && (attempt < maxAttempts))
                    {
                        randomAnswer = this.GetRandomAnswer(difference);
                        // Zero is rejected because it would duplicate the no-change answer, and
                        // repeats are rejected through usedAnswers.
                        if ((randomAnswer != 0) && !this.IsIntInArray(randomAnswer, usedAnswers))
                        {
                            if (randomAnswer < 0) wrongAnswers = (string[])RuntimeServices.AddArrays(typeof(string), wrongAnswers, new string[] { decreaseText.Replace(token, Mathf.Abs(randomAnswer) + string.Empty) });
                            if (randomAnswer > 0) wrongAnswers = (string[])RuntimeServices.AddArrays(typeof(string), wrongAnswers, new string[] { increaseText.Replace(token, Mathf.Abs(randomAnswer) + string.Empty) });
                            usedAnswers = (int[])RuntimeServices.AddArrays(typeof(int), usedAnswers, new int[] { randomAnswer });
                        }
                        attempt++;
                    }
                    this.DEBUG = string.Empty;
                    this.DEBUG += questionNode.attributes["kerdes"] + "\n";
                    this.DEBUG += correctAnswer + "\n";
                    string question = questionNode.attributes["kerdes"];
                    this.windowQuiz.SetQuestion(question);
                    this.windowQuiz.ClearAnswers();
                    // The correct answer is added first and marked as index 0 before
                    // ShuffleAnswers reorders the list.
                    this.windowQuiz.AddAnswer(correctAnswer);
                    this.windowQuiz.SetCorrectAnswer(0);
                    for (int i = 0; i < wrongAnswers.Length; i++)
                    {
                        this.DEBUG += wrongAnswers[i] + "\n";
                        this.windowQuiz.AddAnswer(wrongAnswers[i]);
                    }
                    this.windowQuiz.ShuffleAnswers(25);
                    base.DoShowScore();
                    this.windowQuiz.Show();
                    this.DEBUG += "\n";
                    this.DEBUG += solution + "\n";
                }
                else
                {
                    print("node count: " + node.children.Length + ", index: " + questionType + " !");
                }
            }
        }
    }

    /// <summary>
    /// Linear membership tests used by the face rules and by the wrong-answer de-duplication. An
    /// empty array always gives false.
    /// </summary>
    public virtual bool IsIntInArray(int n, int[] array)
    {
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i] == n)
            {
                return true;
            }
        }
        return false;
    }

    public virtual bool IsStringInArray(string str, string[] array)
    {
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i] == str)
            {
                return true;
            }
        }
        return false;
    }

    public virtual bool IsGameObjectInArray(GameObject go, GameObject[] array)
    {
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i] == go)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Starts a round for the current exampleIndex. CubeUpdate uses it for the start flag.
    /// </summary>
    public virtual void StartGame()
    {
        StartCoroutine(this.StartGame(this.exampleIndex));
    }

    /// <summary>
    /// Runs one round in a fixed order. It resets the cubes, waits, reads the name lists, and waits
    /// again. It then places extras, asks the question while extras are at their targets, and
    /// finally scatters them and starts the fly-in. The waits use scaled time.
    /// </summary>
    public virtual IEnumerator StartGame(int newIndex)
    {
        this.exampleIndex = newIndex;
        this.lastExampleIndex = this.exampleIndex;
        this.lastExampleIndex = newIndex;
        this.setup = this.examples[newIndex];
        // The reset must come before new extras are created, or they would be queued for fading
        // along with the old ones.
        this.ResetCubeData();
        yield return new WaitForSeconds(0.25f);
        this.GetCubeNames();
        yield return new WaitForSeconds(0.5f);
        this.SetCubeVisibility();
        // Example 0 only shows the cubes. Every other index also asks a question.
        if (newIndex > 0) this.GetQuestion();
        this.StartCubeAnimation();
    }

    /// <summary>
    /// Moves each extra cube to its far start point and sets progress to 0, which lets CubeUpdate
    /// interpolate it back to the target.
    /// </summary>
    public virtual void StartCubeAnimation()
    {
        for (int i = 0; i < this.extraCubes.Length; i++)
        {
            this.extraCubes[i].transform.position = this.extraCubeRandomPositions[i];
        }
        this.extraCubeTransitionProgress = new float[this.extraCubes.Length];
        this.cubeTransitionProgress = 0;
    }

    /// <summary>
    /// Only moves the index. CubeUpdate clamps it to 0 through examples.Length - 1 on the next
    /// frame, and nothing is shown until StartGame runs.
    /// </summary>
    public virtual void Prev()
    {
        this.exampleIndex--;
    }

    public virtual void Next()
    {
        this.exampleIndex++;
    }

    /// <summary>
    /// Called every frame from Update. It handles the control flags, advances the shared fly-in and
    /// fade while progress is between 0 and 1, and fades out and destroys the previous round's
    /// extras. With debug on, it also draws the rays recorded by CountSides.
    /// </summary>
    public virtual void CubeUpdate()
    {
        GameObject cube = null;
        if (this.control.start)
        {
            this.StartGame();
            this.control.start = false;
        }
        if (this.control.reset)
        {
            this.ResetCubeData();
            this.control.reset = false;
        }
        if (this.control.prev)
        {
            this.Prev();
            this.control.prev = false;
        }
        if (this.control.next)
        {
            this.Next();
            this.control.next = false;
        }
        this.exampleIndex = Mathf.Clamp(this.exampleIndex, 0, this.examples.Length - 1);
        // Runs only while progress is in [0, 1]. The -1 set by SetCubeVisibility pauses it, and
        // anything above 1 ends it.
        if (!(this.cubeTransitionProgress > 1f) && !(this.cubeTransitionProgress < 0))
        {
            // The increment after the check can overshoot 1, for example 0.98 + 0.05 = 1.03. Lerp
            // clamps t, so that last frame still lands every cube exactly at its end state.
            this.cubeTransitionProgress += UnityEngine.Time.deltaTime * this.cubeTransitionSpeed;
            for (int i = 0; i < this.extraCubes.Length; i++)
            {
                // Staggered progress. With 4 extras and a curve value of 0.2 at 0.5, cube 2 is
                // halfway along its path when global progress is 0.3.
                float progress = this.cubeTransitionProgress + this.extraCubeTransitionCurve.Evaluate(i / (float)this.extraCubes.Length);
                if (this.extraCubes[i] != null)
                {
                    this.extraCubes[i].transform.position = Vector3.Lerp(this.extraCubeRandomPositions[i], this.extraCubePositions[i], progress);
                    for (int m = 0; m < this.extraCubes[i].GetComponent<Renderer>().materials.Length; m++)
                    {
                        Color color = this.extraCubes[i].GetComponent<Renderer>().materials[m].color;
                        color.a = Mathf.Lerp(0, this.MAX_ALPHA, progress);
                        this.extraCubes[i].GetComponent<Renderer>().materials[m].color = color;
                    }
                }
            }
            for (int i = 0; i < this.cubeNamesToHide.Length; i++)
            {
                if (RuntimeServices.ToBool(this.cubeTable[this.cubeNamesToHide[i]]))
                {
                    cube = this.cubeTable[this.cubeNamesToHide[i]] as GameObject;
                    if (cube.GetComponent<Renderer>() != null)
                    {
                        for (int m = 0; m < cube.GetComponent<Renderer>().materials.Length; m++)
                        {
                            Color color = cube.GetComponent<Renderer>().materials[m].color;
                            // Hidden cubes fade from full to transparent with the global progress,
                            // without a stagger.
                            color.a = Mathf.Lerp(this.MAX_ALPHA, 0, this.cubeTransitionProgress);
                            cube.GetComponent<Renderer>().materials[m].color = color;
                        }
                    }
                }
            }
            for (int i = 0; i < this.cubeNamesToShow.Length; i++)
            {
                if (RuntimeServices.ToBool(this.cubeTable[this.cubeNamesToShow[i]]))
                {
                    cube = this.cubeTable[this.cubeNamesToShow[i]] as GameObject;
                    if (cube.GetComponent<Renderer>() != null)
                    {
                        for (int m = 0; m < cube.GetComponent<Renderer>().materials.Length; m++)
                        {
                            // Only materials that are not yet opaque fade in.
                            if (cube.GetComponent<Renderer>().materials[m].color.a < this.MAX_ALPHA)
                            {
                                Color color = cube.GetComponent<Renderer>().materials[m].color;
                                color.a = Mathf.Lerp(0, this.MAX_ALPHA, this.cubeTransitionProgress);
                                cube.GetComponent<Renderer>().materials[m].color = color;
                            }
                        }
                    }
                }
            }
        }
        // Entries are not removed from the array. Destroyed ones compare equal to null and are
        // skipped on later frames.
        for (int i = 0; i < this.soonToBeDestroyedCubes.Length; i++)
        {
            if (this.soonToBeDestroyedCubes[i] != null)
            {
                for (int m = 0; m < this.soonToBeDestroyedCubes[i].GetComponent<Renderer>().materials.Length; m++)
                {
                    if (this.soonToBeDestroyedCubes[i].GetComponent<Renderer>().materials[m].color.a > 0.01f)
                    {
                        // Exponential fade. At 60 fps and speed 1, t is about 0.083, so alpha
                        // drops by about 8% per frame until it falls to 0.01.
                        float alpha = Mathf.Lerp(this.soonToBeDestroyedCubes[i].GetComponent<Renderer>().materials[m].color.a, 0, UnityEngine.Time.deltaTime * this.cubeTransitionSpeed * 5);
                        Color color = this.soonToBeDestroyedCubes[i].GetComponent<Renderer>().materials[m].color;
                        color.a = alpha;
                        this.soonToBeDestroyedCubes[i].GetComponent<Renderer>().materials[m].color = color;
                    }
                    else
                    {
                        // Destroy is requested once any material's alpha is at or below 0.01, even
                        // if other materials are still fading.
                        UnityEngine.Object.Destroy(this.soonToBeDestroyedCubes[i]);
                    }
                }
            }
        }
        if (this.debug)
        {
            // Stops at the shortest of the three parallel arrays, so a partly filled set is never
            // read out of range.
            for (int i = 0; (i < this.debugRaysFrom.Length) && (i < this.debugRaysTo.Length) && (i < this.debugRaysColor.Length); i++)
            {
                // A short white tick, one tenth of the ray's length, marks where each ray starts.
                UnityEngine.Debug.DrawLine(this.debugRaysFrom[i], this.debugRaysFrom[i] + Vector3.up * Vector3.Distance(this.debugRaysFrom[i], this.debugRaysTo[i]) * 0.1f, Color.white);
                UnityEngine.Debug.DrawLine(this.debugRaysFrom[i], this.debugRaysTo[i], this.debugRaysColor[i]);
            }
        }
    }
}
