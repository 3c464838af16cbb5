/*
 * Runs a 3x3x3 cube-stacking puzzle. The player picks coloured cubes and places them on nine floor
 * positions or on top of other cubes, up to three high. The build is mirrored in gameArray as
 * colour names indexed [x, y, z]. After every placement or removal it is compared with the target
 * pattern, taken from CUBE_1..CUBE_10 through the shuffled CUBE_QUEUE, in four 90-degree turns
 * about the vertical axis. Awake must run first so that the cube and position records and the ten
 * patterns exist; DoStartGame then shuffles the queue and DoShowCurrentQuestion resets the scene
 * for the current entry. A match calls DoCurrentQuestionDone, which arms the next button, and
 * Update's timer or a click in OnGUI then moves current forward through DoNextQuestion.
 */
using Boo.Lang.Runtime;
using UnityEngine;
using Boo.Lang;
using System.Collections;
using UnityScript.Lang;

/// <summary>
/// Overrides the hooks of LogicAlakzatokKirakasa. All puzzle state lives in the hashtables and
/// arrays below, and scene objects are located by path under PARENT_ROOT.
/// </summary>
[System.Serializable]
public class LogicAlakzatokKirakasaKocka : LogicAlakzatokKirakasa
{
    /// <summary>
    /// Optional: every use of this window checks it first, so the puzzle runs without a task
    /// window, only without text or images.
    /// </summary>
    public WindowQuizAlakzatokKirakasa windowFeladat;
    /// <summary>
    /// The three sounds are played without a null check in the click handlers and in
    /// DoCurrentQuestionDone, so they are expected to be assigned.
    /// </summary>
    public AudioSource clickSound;
    public AudioSource putSound;
    public AudioSource cheerSound;
    /// <summary>
    /// Seconds that Update waits after DoWhatNext before it advances on its own. The constructor
    /// sets 2, but an inspector value replaces that.
    /// </summary>
    public float autoContinueTime;
    /// <summary>
    /// Time.time stamped by DoWhatNext. ResetButton and Update put it back to 0.
    /// </summary>
    float startTimeContinue;
    /// <summary>
    /// Set to true by every ResetButton, so the timed advance in Update is on after each reset.
    /// </summary>
    bool autoContinue;
    /// <summary>
    /// When this is unassigned, Update returns at its first line, so neither the auto-continue
    /// timer nor the doStartGame request is processed.
    /// </summary>
    public GameObject rightSymbol;
    /// <summary>
    /// Distance to the current camera below which the symbol's flight in Update stops.
    /// </summary>
    public float symbolFadeDistance;
    public GUISkin skin;
    public Texture2D textureNextButton;
    /// <summary>
    /// Searched by name in LoadResourceImage. It starts empty, so every lookup returns null until
    /// textures are assigned.
    /// </summary>
    public Texture2D[] images;
    /// <summary>
    /// One-shot request polled by Update: when set, Update calls DoStartGame and then clears it.
    /// </summary>
    public bool doStartGame;
    /// <summary>
    /// Found by path in CreateReferences; it may be null, which SetFloorOcclusion checks.
    /// </summary>
    GameObject floor;
    /// <summary>
    /// Maps each cube GameObject to its CubeLogicAlakzatokKirakasa record (built flag, grid index,
    /// original colour and position). It is filled once in CreateReferences.
    /// </summary>
    Hashtable cubes;
    /// <summary>
    /// Maps each floor position GameObject to its PositionLogicAlakzatokKirakasa record (empty
    /// flag, grid index with z 0, original colour).
    /// </summary>
    Hashtable positions;
    /// <summary>
    /// At most one cube is selected at a time. Select and Deselect keep its colour in step with
    /// this field.
    /// </summary>
    GameObject selected;
    /// <summary>
    /// Live build indexed [x, y, z], where z is the stack level 0..2. A cell is empty or holds a
    /// cube name with its numeric suffix removed.
    /// </summary>
    System.String[,,] gameArray;
    /// <summary>
    /// Target pattern. It is the same array object as one of CUBE_1..CUBE_10 (not a copy), or null
    /// when no question is active.
    /// </summary>
    System.Object tempArray;
    /// <summary>
    /// Index into CUBE_QUEUE of the question being shown.
    /// </summary>
    int current;
    /// <summary>
    /// Question count. The constructor's 5 is replaced by the queue length (10) in DoStartGame.
    /// </summary>
    int maxQuestion;
    bool buttonNextVisible;
    bool buttonNextMouseDown;
    bool IsRightSymbolAnimating;
    /// <summary>
    /// Local position of rightSymbol captured in Awake, used by ResetSymbol to put the symbol back
    /// after its flight.
    /// </summary>
    Vector3 rightSymbolOrigPos;
    System.String OBJECT_CUBE;
    System.String OBJECT_WHITE;
    System.String OBJECT_BLUE;
    System.String OBJECT_RED;
    System.String OBJECT_YELLOW;
    System.String OBJECT_POSITION;
    System.String OBJECT_FLOOR;
    System.String PARENT_ROOT;
    System.String PARENT_CUBE;
    System.String PARENT_POSITION;
    System.String PARENT_SOUND;
    System.String OBJECT_CLICK;
    System.String OBJECT_TAPS;
    System.String OBJECT_FELRAK;
    /// <summary>
    /// Tint applied by Select; Deselect and ResetCubes restore each cube's own origColor.
    /// </summary>
    Color COLOR_SELECTED;
    int NUM_BLUE;
    int NUM_RED;
    int NUM_YELLOW;
    int NUM_POS;
    /// <summary>
    /// Loop bounds for every array walk. The arrays themselves are created as 3x3x3, so these
    /// values have to stay at 3.
    /// </summary>
    int DIM_X;
    int DIM_Y;
    int DIM_Z;
    System.String IMAGE_EMPTY;
    System.String IMAGE_PREFIX;
    System.String IMAGE_ELOL_POSTFIX;
    System.String IMAGE_HATUL_POSTFIX;
    /// <summary>
    /// World-space Y step between stack levels: level k sits k * ZOFFSET above its floor position.
    /// </summary>
    float ZOFFSET;
    /// <summary>
    /// Flat list of (x, y, z) triplets, consumed three at a time by CreateReferences. Every z here
    /// is 0 because positions are floor cells.
    /// </summary>
    UnityScript.Lang.Array POSITION_INDEXES;
    /// <summary>
    /// Ten target patterns, filled cell by cell in InitCubeArrays and chosen by id in SetTempArray.
    /// </summary>
    System.String[,,] CUBE_1;
    System.String[,,] CUBE_2;
    System.String[,,] CUBE_3;
    System.String[,,] CUBE_4;
    System.String[,,] CUBE_5;
    System.String[,,] CUBE_6;
    System.String[,,] CUBE_7;
    System.String[,,] CUBE_8;
    System.String[,,] CUBE_9;
    System.String[,,] CUBE_10;
    int CUBE_NUM;
    /// <summary>
    /// Pattern ids 1..10. They are passed to SetTempArray and built into image names, and every
    /// DoStartGame shuffles them in place, so the order carries over between games.
    /// </summary>
    UnityScript.Lang.Array CUBE_QUEUE;
    /// <summary>
    /// Sets field defaults. For public serialized fields, Unity applies inspector values after
    /// construction, so those defaults may be replaced.
    /// </summary>
    public LogicAlakzatokKirakasaKocka() : base()
    {
        this.autoContinueTime = 2f;
        this.symbolFadeDistance = 1f;
        this.cubes = new Hashtable();
        this.positions = new Hashtable();
        // Created with null cells; InitArray later writes empty strings so that comparisons with
        // pattern cells work on strings.
        this.gameArray = (string[,,]) System.Array.CreateInstance (typeof(string), new int[]{3, 3, 3});
        this.maxQuestion = 5;
        this.rightSymbolOrigPos = new Vector3(0, 0, 0);
        this.OBJECT_CUBE = "kocka";
        this.OBJECT_WHITE = "kocka_feher";
        this.OBJECT_BLUE = "kocka_kek";
        this.OBJECT_RED = "kocka_piros";
        this.OBJECT_YELLOW = "kocka_sarga";
        this.OBJECT_POSITION = "p";
        this.OBJECT_FLOOR = "vissza";
        this.PARENT_ROOT = "kocka_kirakasa_ROOT";
        this.PARENT_CUBE = this.PARENT_ROOT + "/kockak";
        this.PARENT_POSITION = this.PARENT_ROOT + "/positions";
        this.PARENT_SOUND = "/hangok";
        this.OBJECT_CLICK = this.PARENT_SOUND + "/click";
        this.OBJECT_TAPS = this.PARENT_SOUND + "/taps";
        this.OBJECT_FELRAK = this.PARENT_SOUND + "/felrak";
        this.COLOR_SELECTED = new Color(0.5803922f, 0.54901963f, 0.16078432f);
        this.NUM_BLUE = 9;
        this.NUM_RED = 9;
        this.NUM_YELLOW = 9;
        this.NUM_POS = 9;
        this.DIM_X = 3;
        this.DIM_Y = 3;
        this.DIM_Z = 3;
        this.IMAGE_EMPTY = "image_empty";
        this.IMAGE_PREFIX = "image_";
        this.IMAGE_ELOL_POSTFIX = "_e";
        this.IMAGE_HATUL_POSTFIX = "_h";
        this.ZOFFSET = 0.1f;
        // Triplets are read with x fastest: the first is (0,0,0), the second (1,0,0), the fourth
        // (0,1,0) and the ninth (2,2,0).
        this.POSITION_INDEXES = new UnityScript.Lang.Array(new object[]{0, 0, 0, 1, 0, 0, 2, 0, 0, 0, 1, 0, 1, 1, 0, 2, 1, 0, 0, 2, 0, 1, 2, 0, 2, 2, 0});
        this.CUBE_1 = (string[,,]) System.Array.CreateInstance (typeof(string), new int[]{3, 3, 3});
        this.CUBE_2 = (string[,,]) System.Array.CreateInstance (typeof(string), new int[]{3, 3, 3});
        this.CUBE_3 = (string[,,]) System.Array.CreateInstance (typeof(string), new int[]{3, 3, 3});
        this.CUBE_4 = (string[,,]) System.Array.CreateInstance (typeof(string), new int[]{3, 3, 3});
        this.CUBE_5 = (string[,,]) System.Array.CreateInstance (typeof(string), new int[]{3, 3, 3});
        this.CUBE_6 = (string[,,]) System.Array.CreateInstance (typeof(string), new int[]{3, 3, 3});
        this.CUBE_7 = (string[,,]) System.Array.CreateInstance (typeof(string), new int[]{3, 3, 3});
        this.CUBE_8 = (string[,,]) System.Array.CreateInstance (typeof(string), new int[]{3, 3, 3});
        this.CUBE_9 = (string[,,]) System.Array.CreateInstance (typeof(string), new int[]{3, 3, 3});
        this.CUBE_10 = (string[,,]) System.Array.CreateInstance (typeof(string), new int[]{3, 3, 3});
        this.CUBE_NUM = 10;
        this.CUBE_QUEUE = new UnityScript.Lang.Array(new object[]{1, 2, 3, 4, 5, 6, 7, 8, 9, 10});
        // An empty array means LoadResourceImage returns null for every name until the inspector
        // supplies textures.
        this.images = ((Texture2D[]) new Texture2D[0]);
    }

    /// <summary>
    /// Base logic runs first, then a fresh game starts, so each entry reshuffles CUBE_QUEUE and
    /// shows its first pattern.
    /// </summary>
    public override void DoEnterLogic(bool needReset)
    {
        base.DoEnterLogic(needReset);
        this.DoStartGame();
    }

    public override void DoExitLogic(bool needReset)
    {
        base.DoExitLogic(needReset);
    }

    public override void DoContinueLogic()
    {
        base.DoContinueLogic();
    }

    public override void Awake()
    {
        // The position is captured before any animation can move the symbol, so ResetSymbol can
        // restore it.
        if (this.rightSymbol)
        {
            this.rightSymbolOrigPos = this.rightSymbol.transform.localPosition;
        }
        // CreateReferences reads the scene's cubes and positions. InitCubeArrays only needs the
        // name constants set in the constructor, so these two calls can run in either order, but
        // both must finish before any question is shown.
        this.CreateReferences();
        this.InitCubeArrays();
    }

    /// <summary>
    /// Leaves the scene idle with no target (tempArray null) until DoStartGame is called from
    /// DoEnterLogic or through doStartGame.
    /// </summary>
    public override void Start()
    {
        this.DoBeforeStart();
    }

    /// <summary>
    /// Writes the white or the red name into all 27 cells of each pattern. A pattern therefore
    /// matches only a build with every cell filled. Counting CUBE_1 as an example: layers x=0 and
    /// x=2 each hold 5 white and 4 red cells and x=1 holds 3 white and 6 red, so 13 white and 14
    /// red cubes are needed.
    /// </summary>
    public override void InitCubeArrays()
    {
        this.CUBE_1[0, 0, 0] = this.OBJECT_WHITE;
        this.CUBE_1[0, 0, 1] = this.OBJECT_RED;
        this.CUBE_1[0, 0, 2] = this.OBJECT_WHITE;
        this.CUBE_1[0, 1, 0] = this.OBJECT_RED;
        this.CUBE_1[0, 1, 1] = this.OBJECT_WHITE;
        this.CUBE_1[0, 1, 2] = this.OBJECT_RED;
        this.CUBE_1[0, 2, 0] = this.OBJECT_WHITE;
        this.CUBE_1[0, 2, 1] = this.OBJECT_RED;
        this.CUBE_1[0, 2, 2] = this.OBJECT_WHITE;
        this.CUBE_1[1, 0, 0] = this.OBJECT_RED;
        this.CUBE_1[1, 0, 1] = this.OBJECT_WHITE;
        this.CUBE_1[1, 0, 2] = this.OBJECT_RED;
        this.CUBE_1[1, 1, 0] = this.OBJECT_RED;
        this.CUBE_1[1, 1, 1] = this.OBJECT_WHITE;
        this.CUBE_1[1, 1, 2] = this.OBJECT_RED;
        this.CUBE_1[1, 2, 0] = this.OBJECT_RED;
        this.CUBE_1[1, 2, 1] = this.OBJECT_WHITE;
        this.CUBE_1[1, 2, 2] = this.OBJECT_RED;
        this.CUBE_1[2, 0, 0] = this.OBJECT_WHITE;
        this.CUBE_1[2, 0, 1] = this.OBJECT_RED;
        this.CUBE_1[2, 0, 2] = this.OBJECT_WHITE;
        this.CUBE_1[2, 1, 0] = this.OBJECT_RED;
        this.CUBE_1[2, 1, 1] = this.OBJECT_WHITE;
        this.CUBE_1[2, 1, 2] = this.OBJECT_RED;
        this.CUBE_1[2, 2, 0] = this.OBJECT_WHITE;
        this.CUBE_1[2, 2, 1] = this.OBJECT_RED;
        this.CUBE_1[2, 2, 2] = this.OBJECT_WHITE;
        this.CUBE_2[0, 0, 0] = this.OBJECT_RED;
        this.CUBE_2[0, 0, 1] = this.OBJECT_WHITE;
        this.CUBE_2[0, 0, 2] = this.OBJECT_RED;
        this.CUBE_2[0, 1, 0] = this.OBJECT_RED;
        this.CUBE_2[0, 1, 1] = this.OBJECT_WHITE;
        this.CUBE_2[0, 1, 2] = this.OBJECT_WHITE;
        this.CUBE_2[0, 2, 0] = this.OBJECT_RED;
        this.CUBE_2[0, 2, 1] = this.OBJECT_WHITE;
        this.CUBE_2[0, 2, 2] = this.OBJECT_RED;
        this.CUBE_2[1, 0, 0] = this.OBJECT_RED;
        this.CUBE_2[1, 0, 1] = this.OBJECT_WHITE;
        this.CUBE_2[1, 0, 2] = this.OBJECT_WHITE;
        this.CUBE_2[1, 1, 0] = this.OBJECT_RED;
        this.CUBE_2[1, 1, 1] = this.OBJECT_WHITE;
        this.CUBE_2[1, 1, 2] = this.OBJECT_RED;
        this.CUBE_2[1, 2, 0] = this.OBJECT_RED;
        this.CUBE_2[1, 2, 1] = this.OBJECT_WHITE;
        this.CUBE_2[1, 2, 2] = this.OBJECT_WHITE;
        this.CUBE_2[2, 0, 0] = this.OBJECT_RED;
        this.CUBE_2[2, 0, 1] = this.OBJECT_WHITE;
        this.CUBE_2[2, 0, 2] = this.OBJECT_RED;
        this.CUBE_2[2, 1, 0] = this.OBJECT_RED;
        this.CUBE_2[2, 1, 1] = this.OBJECT_WHITE;
        this.CUBE_2[2, 1, 2] = this.OBJECT_WHITE;
        this.CUBE_2[2, 2, 0] = this.OBJECT_RED;
        this.CUBE_2[2, 2, 1] = this.OBJECT_WHITE;
        this.CUBE_2[2, 2, 2] = this.OBJECT_RED;
        this.CUBE_3[0, 0, 0] = this.OBJECT_RED;
        this.CUBE_3[0, 0, 1] = this.OBJECT_RED;
        this.CUBE_3[0, 0, 2] = this.OBJECT_RED;
        this.CUBE_3[0, 1, 0] = this.OBJECT_WHITE;
        this.CUBE_3[0, 1, 1] = this.OBJECT_WHITE;
        this.CUBE_3[0, 1, 2] = this.OBJECT_WHITE;
        this.CUBE_3[0, 2, 0] = this.OBJECT_RED;
        this.CUBE_3[0, 2, 1] = this.OBJECT_WHITE;
        this.CUBE_3[0, 2, 2] = this.OBJECT_WHITE;
        this.CUBE_3[1, 0, 0] = this.OBJECT_RED;
        this.CUBE_3[1, 0, 1] = this.OBJECT_RED;
        this.CUBE_3[1, 0, 2] = this.OBJECT_RED;
        this.CUBE_3[1, 1, 0] = this.OBJECT_WHITE;
        this.CUBE_3[1, 1, 1] = this.OBJECT_WHITE;
        this.CUBE_3[1, 1, 2] = this.OBJECT_WHITE;
        this.CUBE_3[1, 2, 0] = this.OBJECT_RED;
        this.CUBE_3[1, 2, 1] = this.OBJECT_RED;
        this.CUBE_3[1, 2, 2] = this.OBJECT_RED;
        this.CUBE_3[2, 0, 0] = this.OBJECT_RED;
        this.CUBE_3[2, 0, 1] = this.OBJECT_RED;
        this.CUBE_3[2, 0, 2] = this.OBJECT_RED;
        this.CUBE_3[2, 1, 0] = this.OBJECT_WHITE;
        this.CUBE_3[2, 1, 1] = this.OBJECT_WHITE;
        this.CUBE_3[2, 1, 2] = this.OBJECT_WHITE;
        this.CUBE_3[2, 2, 0] = this.OBJECT_RED;
        this.CUBE_3[2, 2, 1] = this.OBJECT_WHITE;
        this.CUBE_3[2, 2, 2] = this.OBJECT_WHITE;
        this.CUBE_4[0, 0, 0] = this.OBJECT_WHITE;
        this.CUBE_4[0, 0, 1] = this.OBJECT_WHITE;
        this.CUBE_4[0, 0, 2] = this.OBJECT_WHITE;
        this.CUBE_4[0, 1, 0] = this.OBJECT_WHITE;
        this.CUBE_4[0, 1, 1] = this.OBJECT_WHITE;
        this.CUBE_4[0, 1, 2] = this.OBJECT_WHITE;
        this.CUBE_4[0, 2, 0] = this.OBJECT_RED;
        this.CUBE_4[0, 2, 1] = this.OBJECT_RED;
        this.CUBE_4[0, 2, 2] = this.OBJECT_RED;
        this.CUBE_4[1, 0, 0] = this.OBJECT_WHITE;
        this.CUBE_4[1, 0, 1] = this.OBJECT_WHITE;
        this.CUBE_4[1, 0, 2] = this.OBJECT_WHITE;
        this.CUBE_4[1, 1, 0] = this.OBJECT_WHITE;
        this.CUBE_4[1, 1, 1] = this.OBJECT_WHITE;
        this.CUBE_4[1, 1, 2] = this.OBJECT_WHITE;
        this.CUBE_4[1, 2, 0] = this.OBJECT_RED;
        this.CUBE_4[1, 2, 1] = this.OBJECT_RED;
        this.CUBE_4[1, 2, 2] = this.OBJECT_RED;
        this.CUBE_4[2, 0, 0] = this.OBJECT_RED;
        this.CUBE_4[2, 0, 1] = this.OBJECT_RED;
        this.CUBE_4[2, 0, 2] = this.OBJECT_RED;
        this.CUBE_4[2, 1, 0] = this.OBJECT_RED;
        this.CUBE_4[2, 1, 1] = this.OBJECT_RED;
        this.CUBE_4[2, 1, 2] = this.OBJECT_RED;
        this.CUBE_4[2, 2, 0] = this.OBJECT_WHITE;
        this.CUBE_4[2, 2, 1] = this.OBJECT_RED;
        this.CUBE_4[2, 2, 2] = this.OBJECT_RED;
        this.CUBE_5[0, 0, 0] = this.OBJECT_WHITE;
        this.CUBE_5[0, 0, 1] = this.OBJECT_WHITE;
        this.CUBE_5[0, 0, 2] = this.OBJECT_WHITE;
        this.CUBE_5[0, 1, 0] = this.OBJECT_WHITE;
        this.CUBE_5[0, 1, 1] = this.OBJECT_RED;
        this.CUBE_5[0, 1, 2] = this.OBJECT_WHITE;
        this.CUBE_5[0, 2, 0] = this.OBJECT_WHITE;
        this.CUBE_5[0, 2, 1] = this.OBJECT_RED;
        this.CUBE_5[0, 2, 2] = this.OBJECT_WHITE;
        this.CUBE_5[1, 0, 0] = this.OBJECT_RED;
        this.CUBE_5[1, 0, 1] = this.OBJECT_RED;
        this.CUBE_5[1, 0, 2] = this.OBJECT_WHITE;
        this.CUBE_5[1, 1, 0] = this.OBJECT_RED;
        this.CUBE_5[1, 1, 1] = this.OBJECT_RED;
        this.CUBE_5[1, 1, 2] = this.OBJECT_WHITE;
        this.CUBE_5[1, 2, 0] = this.OBJECT_RED;
        this.CUBE_5[1, 2, 1] = this.OBJECT_RED;
        this.CUBE_5[1, 2, 2] = this.OBJECT_RED;
        this.CUBE_5[2, 0, 0] = this.OBJECT_RED;
        this.CUBE_5[2, 0, 1] = this.OBJECT_RED;
        this.CUBE_5[2, 0, 2] = this.OBJECT_WHITE;
        this.CUBE_5[2, 1, 0] = this.OBJECT_RED;
        this.CUBE_5[2, 1, 1] = this.OBJECT_RED;
        this.CUBE_5[2, 1, 2] = this.OBJECT_WHITE;
        this.CUBE_5[2, 2, 0] = this.OBJECT_WHITE;
        this.CUBE_5[2, 2, 1] = this.OBJECT_RED;
        this.CUBE_5[2, 2, 2] = this.OBJECT_WHITE;
        this.CUBE_6[0, 0, 0] = this.OBJECT_WHITE;
        this.CUBE_6[0, 0, 1] = this.OBJECT_RED;
        this.CUBE_6[0, 0, 2] = this.OBJECT_WHITE;
        this.CUBE_6[0, 1, 0] = this.OBJECT_WHITE;
        this.CUBE_6[0, 1, 1] = this.OBJECT_RED;
        this.CUBE_6[0, 1, 2] = this.OBJECT_WHITE;
        this.CUBE_6[0, 2, 0] = this.OBJECT_WHITE;
        this.CUBE_6[0, 2, 1] = this.OBJECT_WHITE;
        this.CUBE_6[0, 2, 2] = this.OBJECT_WHITE;
        this.CUBE_6[1, 0, 0] = this.OBJECT_RED;
        this.CUBE_6[1, 0, 1] = this.OBJECT_RED;
        this.CUBE_6[1, 0, 2] = this.OBJECT_WHITE;
        this.CUBE_6[1, 1, 0] = this.OBJECT_RED;
        this.CUBE_6[1, 1, 1] = this.OBJECT_RED;
        this.CUBE_6[1, 1, 2] = this.OBJECT_WHITE;
        this.CUBE_6[1, 2, 0] = this.OBJECT_RED;
        this.CUBE_6[1, 2, 1] = this.OBJECT_WHITE;
        this.CUBE_6[1, 2, 2] = this.OBJECT_RED;
        this.CUBE_6[2, 0, 0] = this.OBJECT_RED;
        this.CUBE_6[2, 0, 1] = this.OBJECT_RED;
        this.CUBE_6[2, 0, 2] = this.OBJECT_WHITE;
        this.CUBE_6[2, 1, 0] = this.OBJECT_RED;
        this.CUBE_6[2, 1, 1] = this.OBJECT_RED;
        this.CUBE_6[2, 1, 2] = this.OBJECT_WHITE;
        this.CUBE_6[2, 2, 0] = this.OBJECT_RED;
        this.CUBE_6[2, 2, 1] = this.OBJECT_WHITE;
        this.CUBE_6[2, 2, 2] = this.OBJECT_RED;
        this.CUBE_7[0, 0, 0] = this.OBJECT_RED;
        this.CUBE_7[0, 0, 1] = this.OBJECT_WHITE;
        this.CUBE_7[0, 0, 2] = this.OBJECT_RED;
        this.CUBE_7[0, 1, 0] = this.OBJECT_WHITE;
        this.CUBE_7[0, 1, 1] = this.OBJECT_RED;
        this.CUBE_7[0, 1, 2] = this.OBJECT_RED;
        this.CUBE_7[0, 2, 0] = this.OBJECT_WHITE;
        this.CUBE_7[0, 2, 1] = this.OBJECT_WHITE;
        this.CUBE_7[0, 2, 2] = this.OBJECT_WHITE;
        this.CUBE_7[1, 0, 0] = this.OBJECT_RED;
        this.CUBE_7[1, 0, 1] = this.OBJECT_RED;
        this.CUBE_7[1, 0, 2] = this.OBJECT_RED;
        this.CUBE_7[1, 1, 0] = this.OBJECT_WHITE;
        this.CUBE_7[1, 1, 1] = this.OBJECT_RED;
        this.CUBE_7[1, 1, 2] = this.OBJECT_WHITE;
        this.CUBE_7[1, 2, 0] = this.OBJECT_RED;
        this.CUBE_7[1, 2, 1] = this.OBJECT_RED;
        this.CUBE_7[1, 2, 2] = this.OBJECT_RED;
        this.CUBE_7[2, 0, 0] = this.OBJECT_WHITE;
        this.CUBE_7[2, 0, 1] = this.OBJECT_WHITE;
        this.CUBE_7[2, 0, 2] = this.OBJECT_WHITE;
        this.CUBE_7[2, 1, 0] = this.OBJECT_RED;
        this.CUBE_7[2, 1, 1] = this.OBJECT_RED;
        this.CUBE_7[2, 1, 2] = this.OBJECT_WHITE;
        this.CUBE_7[2, 2, 0] = this.OBJECT_WHITE;
        this.CUBE_7[2, 2, 1] = this.OBJECT_WHITE;
        this.CUBE_7[2, 2, 2] = this.OBJECT_RED;
        this.CUBE_8[0, 0, 0] = this.OBJECT_RED;
        this.CUBE_8[0, 0, 1] = this.OBJECT_RED;
        this.CUBE_8[0, 0, 2] = this.OBJECT_WHITE;
        this.CUBE_8[0, 1, 0] = this.OBJECT_RED;
        this.CUBE_8[0, 1, 1] = this.OBJECT_WHITE;
        this.CUBE_8[0, 1, 2] = this.OBJECT_RED;
        this.CUBE_8[0, 2, 0] = this.OBJECT_WHITE;
        this.CUBE_8[0, 2, 1] = this.OBJECT_RED;
        this.CUBE_8[0, 2, 2] = this.OBJECT_RED;
        this.CUBE_8[1, 0, 0] = this.OBJECT_WHITE;
        this.CUBE_8[1, 0, 1] = this.OBJECT_RED;
        this.CUBE_8[1, 0, 2] = this.OBJECT_RED;
        this.CUBE_8[1, 1, 0] = this.OBJECT_RED;
        this.CUBE_8[1, 1, 1] = this.OBJECT_WHITE;
        this.CUBE_8[1, 1, 2] = this.OBJECT_RED;
        this.CUBE_8[1, 2, 0] = this.OBJECT_RED;
        this.CUBE_8[1, 2, 1] = this.OBJECT_RED;
        this.CUBE_8[1, 2, 2] = this.OBJECT_WHITE;
        this.CUBE_8[2, 0, 0] = this.OBJECT_WHITE;
        this.CUBE_8[2, 0, 1] = this.OBJECT_WHITE;
        this.CUBE_8[2, 0, 2] = this.OBJECT_WHITE;
        this.CUBE_8[2, 1, 0] = this.OBJECT_WHITE;
        this.CUBE_8[2, 1, 1] = this.OBJECT_RED;
        this.CUBE_8[2, 1, 2] = this.OBJECT_RED;
        this.CUBE_8[2, 2, 0] = this.OBJECT_WHITE;
        this.CUBE_8[2, 2, 1] = this.OBJECT_WHITE;
        this.CUBE_8[2, 2, 2] = this.OBJECT_WHITE;
        this.CUBE_9[0, 0, 0] = this.OBJECT_WHITE;
        this.CUBE_9[0, 0, 1] = this.OBJECT_RED;
        this.CUBE_9[0, 0, 2] = this.OBJECT_WHITE;
        this.CUBE_9[0, 1, 0] = this.OBJECT_RED;
        this.CUBE_9[0, 1, 1] = this.OBJECT_WHITE;
        this.CUBE_9[0, 1, 2] = this.OBJECT_WHITE;
        this.CUBE_9[0, 2, 0] = this.OBJECT_WHITE;
        this.CUBE_9[0, 2, 1] = this.OBJECT_RED;
        this.CUBE_9[0, 2, 2] = this.OBJECT_WHITE;
        this.CUBE_9[1, 0, 0] = this.OBJECT_RED;
        this.CUBE_9[1, 0, 1] = this.OBJECT_RED;
        this.CUBE_9[1, 0, 2] = this.OBJECT_RED;
        this.CUBE_9[1, 1, 0] = this.OBJECT_RED;
        this.CUBE_9[1, 1, 1] = this.OBJECT_WHITE;
        this.CUBE_9[1, 1, 2] = this.OBJECT_RED;
        this.CUBE_9[1, 2, 0] = this.OBJECT_RED;
        this.CUBE_9[1, 2, 1] = this.OBJECT_RED;
        this.CUBE_9[1, 2, 2] = this.OBJECT_RED;
        this.CUBE_9[2, 0, 0] = this.OBJECT_WHITE;
        this.CUBE_9[2, 0, 1] = this.OBJECT_RED;
        this.CUBE_9[2, 0, 2] = this.OBJECT_WHITE;
        this.CUBE_9[2, 1, 0] = this.OBJECT_RED;
        this.CUBE_9[2, 1, 1] = this.OBJECT_WHITE;
        this.CUBE_9[2, 1, 2] = this.OBJECT_WHITE;
        this.CUBE_9[2, 2, 0] = this.OBJECT_WHITE;
        this.CUBE_9[2, 2, 1] = this.OBJECT_RED;
        this.CUBE_9[2, 2, 2] = this.OBJECT_WHITE;
        this.CUBE_10[0, 0, 0] = this.OBJECT_RED;
        this.CUBE_10[0, 0, 1] = this.OBJECT_WHITE;
        this.CUBE_10[0, 0, 2] = this.OBJECT_WHITE;
        this.CUBE_10[0, 1, 0] = this.OBJECT_RED;
        this.CUBE_10[0, 1, 1] = this.OBJECT_RED;
        this.CUBE_10[0, 1, 2] = this.OBJECT_WHITE;
        this.CUBE_10[0, 2, 0] = this.OBJECT_RED;
        this.CUBE_10[0, 2, 1] = this.OBJECT_WHITE;
        this.CUBE_10[0, 2, 2] = this.OBJECT_WHITE;
        this.CUBE_10[1, 0, 0] = this.OBJECT_RED;
        this.CUBE_10[1, 0, 1] = this.OBJECT_RED;
        this.CUBE_10[1, 0, 2] = this.OBJECT_WHITE;
        this.CUBE_10[1, 1, 0] = this.OBJECT_WHITE;
        this.CUBE_10[1, 1, 1] = this.OBJECT_RED;
        this.CUBE_10[1, 1, 2] = this.OBJECT_RED;
        this.CUBE_10[1, 2, 0] = this.OBJECT_RED;
        this.CUBE_10[1, 2, 1] = this.OBJECT_RED;
        this.CUBE_10[1, 2, 2] = this.OBJECT_WHITE;
        this.CUBE_10[2, 0, 0] = this.OBJECT_RED;
        this.CUBE_10[2, 0, 1] = this.OBJECT_WHITE;
        this.CUBE_10[2, 0, 2] = this.OBJECT_WHITE;
        this.CUBE_10[2, 1, 0] = this.OBJECT_RED;
        this.CUBE_10[2, 1, 1] = this.OBJECT_RED;
        this.CUBE_10[2, 1, 2] = this.OBJECT_WHITE;
        this.CUBE_10[2, 2, 0] = this.OBJECT_RED;
        this.CUBE_10[2, 2, 1] = this.OBJECT_WHITE;
        this.CUBE_10[2, 2, 2] = this.OBJECT_WHITE;
    }

    /// <summary>
    /// Builds the cube and position records from the scene. It must run before any lookup in cubes
    /// or positions, because those indexers are read without checks elsewhere.
    /// </summary>
    public override void CreateReferences()
    {
        int i = default(int);
        // Each CubeHandlerAlakzatokKirakasa object in the scene becomes a key. Hashtable.Add
        // throws if two handlers share one GameObject.
        CubeHandlerAlakzatokKirakasa[] cubesFound = ((CubeHandlerAlakzatokKirakasa[]) UnityEngine.Object.FindObjectsOfType(typeof(CubeHandlerAlakzatokKirakasa)));
        i = 0;
        while (i < cubesFound.Length)
        {
            CubeLogicAlakzatokKirakasa cube = new CubeLogicAlakzatokKirakasa();
            cube.@object = cubesFound[i].gameObject;
            cube.built = false;
            cube.index.ResetIndex();
            // Colour and position are snapshots taken here, and they are what Deselect, ResetCubes
            // and Remove restore later.
            cube.origColor = cubesFound[i].gameObject.GetComponent<Renderer>().material.color;
            cube.origPosition = cubesFound[i].gameObject.transform.position;
            this.cubes.Add(cubesFound[i].gameObject, cube);
            i++;
        }
        int counter = 0;
        i = 0;
        // Tries the ten names p_0..p_NUM_POS inclusive. counter advances only when a name is
        // found, so the nth position found gets the nth triplet: if p_0 is absent, p_1 receives
        // (0,0,0).
        while (i <= this.NUM_POS)
        {
            // For i = 3 this looks up "kocka_kirakasa_ROOT/positions/p_3".
            GameObject position = GameObject.Find(this.PARENT_POSITION + "/" + this.OBJECT_POSITION + "_" + i);
            if (position)
            {
                PositionLogicAlakzatokKirakasa pos = new PositionLogicAlakzatokKirakasa();
                pos.@object = position;
                pos.empty = true;
                pos.index.x = RuntimeServices.UnboxInt32(this.POSITION_INDEXES[counter]);
                pos.index.y = RuntimeServices.UnboxInt32(this.POSITION_INDEXES[counter + 1]);
                pos.index.z = RuntimeServices.UnboxInt32(this.POSITION_INDEXES[counter + 2]);
                pos.origColor = position.GetComponent<Renderer>().material.color;
                this.positions.Add(position, pos);
                counter += 3;
            }
            i++;
        }
        this.floor = GameObject.Find(this.PARENT_ROOT + "/" + this.OBJECT_FLOOR);
    }

    /// <summary>
    /// Returns every cube to its unbuilt state, original colour and original position. gameArray is
    /// not touched here, so callers clear it separately.
    /// </summary>
    public override void ResetCubes()
    {
        GameObject cube;
        System.Collections.IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(this.cubes.Keys);
        while (enumerator.MoveNext())
        {
            object key = enumerator.Current;
            if (!(key is GameObject))
            {
                key = RuntimeServices.Coerce(key, typeof(GameObject));
            }
            cube = (GameObject) key;
            (this.cubes[cube] as CubeLogicAlakzatokKirakasa).built = false;
            UnityRuntimeServices.Update(enumerator, cube);
            (this.cubes[cube] as CubeLogicAlakzatokKirakasa).index.ResetIndex();
            UnityRuntimeServices.Update(enumerator, cube);
            cube.GetComponent<Renderer>().material.color = (this.cubes[cube] as CubeLogicAlakzatokKirakasa).origColor;
            UnityRuntimeServices.Update(enumerator, cube);
            cube.transform.position = (this.cubes[cube] as CubeLogicAlakzatokKirakasa).origPosition;
            UnityRuntimeServices.Update(enumerator, cube);
        }
    }

    /// <summary>
    /// Marks every position empty again, restores its colour and reactivates it.
    /// </summary>
    public override void ResetPositions()
    {
        GameObject position;
        System.Collections.IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(this.positions.Keys);
        while (enumerator.MoveNext())
        {
            object key = enumerator.Current;
            if (!(key is GameObject))
            {
                key = RuntimeServices.Coerce(key, typeof(GameObject));
            }
            position = (GameObject) key;
            (this.positions[position] as PositionLogicAlakzatokKirakasa).empty = true;
            UnityRuntimeServices.Update(enumerator, position);
            position.GetComponent<Renderer>().material.color = (this.positions[position] as PositionLogicAlakzatokKirakasa).origColor;
            UnityRuntimeServices.Update(enumerator, position);
            position.SetActive(true);
            UnityRuntimeServices.Update(enumerator, position);
        }
    }

    public override void ResetWindow()
    {
        if (this.windowFeladat)
        {
            this.windowFeladat.SetQuestion(string.Empty);
            // Both image slots get the IMAGE_EMPTY lookup, which is null when images holds no
            // texture of that name.
            this.windowFeladat.SetImages(new Texture2D[]{this.LoadResourceImage(this.IMAGE_EMPTY), this.LoadResourceImage(this.IMAGE_EMPTY)});
            this.windowFeladat.Hide();
        }
    }

    /// <summary>
    /// Clearing buttonNextVisible also cancels a pending timed advance, because Update checks that
    /// flag before the timer.
    /// </summary>
    public override void ResetButton()
    {
        this.buttonNextVisible = false;
        this.buttonNextMouseDown = false;
        this.startTimeContinue = 0;
        this.autoContinue = true;
    }

    /// <summary>
    /// Hides the symbol, puts its alpha back to 1 and restores its captured local position, so the
    /// next flight starts from the same place.
    /// </summary>
    public override void ResetSymbol()
    {
        if (this.rightSymbol)
        {
            this.rightSymbol.GetComponent<Renderer>().enabled = false;
            float a = 1;
            Color newcolor = this.rightSymbol.GetComponent<Renderer>().material.color;
            newcolor.a = a;
            this.rightSymbol.GetComponent<Renderer>().material.color = newcolor;
            this.rightSymbol.transform.localPosition = this.rightSymbolOrigPos;
        }
        this.IsRightSymbolAnimating = false;
    }

    /// <summary>
    /// Kept empty; the callers invoke it as part of every reset sequence.
    /// </summary>
    public override void ResetSounds()
    {
    }

    /// <summary>
    /// Writes the flag to the handler on each registered cube. Every key came from a
    /// CubeHandlerAlakzatokKirakasa, so a handler is normally present, and one missing is skipped.
    /// </summary>
    public override void SetCubesOcclusion(bool occlusion)
    {
        GameObject cube;
        CubeHandlerAlakzatokKirakasa handler;
        System.Collections.IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(this.cubes.Keys);
        while (enumerator.MoveNext())
        {
            object key = enumerator.Current;
            if (!(key is GameObject))
            {
                key = RuntimeServices.Coerce(key, typeof(GameObject));
            }
            cube = (GameObject) key;
            handler = (CubeHandlerAlakzatokKirakasa) cube.GetComponent(typeof(CubeHandlerAlakzatokKirakasa));
            UnityRuntimeServices.Update(enumerator, cube);
            if (handler)
            {
                handler.occlusion = occlusion;
            }
        }
    }

    /// <summary>
    /// With unbuiltOnly false every cube with a renderer is changed. With unbuiltOnly true only
    /// cubes whose built flag is false change: DoShowCurrentSolution uses this to hide the spare
    /// cubes around a finished build.
    /// </summary>
    public override void SetCubesVisible(bool visible, bool unbuiltOnly)
    {
        GameObject cube;
        System.Collections.IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(this.cubes.Keys);
        while (enumerator.MoveNext())
        {
            object key = enumerator.Current;
            if (!(key is GameObject))
            {
                key = RuntimeServices.Coerce(key, typeof(GameObject));
            }
            cube = (GameObject) key;
            if (cube.GetComponent<Renderer>())
            {
                if (!unbuiltOnly || (unbuiltOnly && !(this.cubes[cube] as CubeLogicAlakzatokKirakasa).built))
                {
                    cube.GetComponent<Renderer>().enabled = visible;
                    UnityRuntimeServices.Update(enumerator, cube);
                }
            }
        }
    }

    /// <summary>
    /// Same flag update as SetCubesOcclusion, applied to the handlers on the floor positions.
    /// </summary>
    public override void SetPositionsOcclusion(bool occlusion)
    {
        GameObject position;
        PositionHandlerAlakzatokKirakasa handler;
        System.Collections.IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(this.positions.Keys);
        while (enumerator.MoveNext())
        {
            object key = enumerator.Current;
            if (!(key is GameObject))
            {
                key = RuntimeServices.Coerce(key, typeof(GameObject));
            }
            position = (GameObject) key;
            handler = (PositionHandlerAlakzatokKirakasa) position.GetComponent(typeof(PositionHandlerAlakzatokKirakasa));
            UnityRuntimeServices.Update(enumerator, position);
            if (handler)
            {
                handler.occlusion = occlusion;
            }
        }
    }

    /// <summary>
    /// Does nothing when the floor was not found or has no FloorHandlerAlakzatokKirakasa.
    /// </summary>
    public override void SetFloorOcclusion(bool occlusion)
    {
        FloorHandlerAlakzatokKirakasa handler;
        if (this.floor)
        {
            handler = (FloorHandlerAlakzatokKirakasa) this.floor.GetComponent(typeof(FloorHandlerAlakzatokKirakasa));
            if (handler)
            {
                handler.occlusion = occlusion;
            }
        }
    }

    /// <summary>
    /// Clears the given array in place by writing string.Empty to all 27 cells. The caller's own
    /// array object must be passed, because the result is returned only through that reference.
    /// </summary>
    public override void InitArray(System.Object array)
    {
        System.String[,,] gArray = (string[,,]) System.Array.CreateInstance (typeof(string), new int[]{3, 3, 3});
        object arrayObject = array;
        if (!(array is System.String[,,]))
        {
            arrayObject = RuntimeServices.Coerce(arrayObject, typeof(System.String[,,]));
        }
        gArray = (string[,,]) arrayObject;
        int i = 0;
        while (i < this.DIM_X)
        {
            int j = 0;
            while (j < this.DIM_Y)
            {
                int k = 0;
                while (k < this.DIM_Z)
                {
                    gArray[i, j, k] = string.Empty;
                    k++;
                }
                j++;
            }
            i++;
        }
    }

    /// <summary>
    /// Clears the destination and then copies cell by cell, so the destination keeps its identity.
    /// BuildFromArray relies on this to refill gameArray without replacing it.
    /// </summary>
    public override void CopyArray(System.Object source, System.Object destination)
    {
        System.String[,,] gSource = (string[,,]) System.Array.CreateInstance (typeof(string), new int[]{3, 3, 3});
        System.String[,,] gDestination = (string[,,]) System.Array.CreateInstance (typeof(string), new int[]{3, 3, 3});
        object sourceObject = source;
        if (!(source is System.String[,,]))
        {
            sourceObject = RuntimeServices.Coerce(sourceObject, typeof(System.String[,,]));
        }
        gSource = (string[,,]) sourceObject;
        object destinationObject = destination;
        if (!(destination is System.String[,,]))
        {
            destinationObject = RuntimeServices.Coerce(destinationObject, typeof(System.String[,,]));
        }
        gDestination = (string[,,]) destinationObject;
        this.InitArray(gDestination);
        int i = 0;
        while (i < this.DIM_X)
        {
            int j = 0;
            while (j < this.DIM_Y)
            {
                int k = 0;
                while (k < this.DIM_Z)
                {
                    gDestination[i, j, k] = gSource[i, j, k];
                    k++;
                }
                j++;
            }
            i++;
        }
    }

    /// <summary>
    /// Turns each z layer by a quarter in the x-y plane: cell [i, j, k] moves to [2 - j, i, k]. For
    /// example, [0,0,k] goes to [2,0,k], [2,0,k] to [2,2,k], [2,2,k] to [0,2,k] and [0,2,k] back to
    /// [0,0,k], while [1,1,k] stays put. Four turns give the original again.
    /// </summary>
    public override void RotateArray90(System.Object source, System.Object destination)
    {
        System.String[,,] gSource = (string[,,]) System.Array.CreateInstance (typeof(string), new int[]{3, 3, 3});
        System.String[,,] gDestination = (string[,,]) System.Array.CreateInstance (typeof(string), new int[]{3, 3, 3});
        object sourceObject = source;
        if (!(source is System.String[,,]))
        {
            sourceObject = RuntimeServices.Coerce(sourceObject, typeof(System.String[,,]));
        }
        gSource = (string[,,]) sourceObject;
        object destinationObject = destination;
        if (!(destination is System.String[,,]))
        {
            destinationObject = RuntimeServices.Coerce(destinationObject, typeof(System.String[,,]));
        }
        gDestination = (string[,,]) destinationObject;
        this.InitArray(gDestination);
        int i = 0;
        while (i < this.DIM_X)
        {
            int j = 0;
            while (j < this.DIM_Y)
            {
                int k = 0;
                while (k < this.DIM_Z)
                {
                    gDestination[this.DIM_X - j - 1, i, k] = gSource[i, j, k];
                    k++;
                }
                j++;
            }
            i++;
        }
    }

    /// <summary>
    /// The result starts true and becomes false on the first differing cell. break leaves only the
    /// k loop, so the outer loops keep scanning, but the result can no longer change.
    /// </summary>
    public override bool ArrayEquals(System.Object array1, System.Object array2)
    {
        System.String[,,] gArray1 = (string[,,]) System.Array.CreateInstance (typeof(string), new int[]{3, 3, 3});
        System.String[,,] gArray2 = (string[,,]) System.Array.CreateInstance (typeof(string), new int[]{3, 3, 3});
        object firstObject = array1;
        if (!(array1 is System.String[,,]))
        {
            firstObject = RuntimeServices.Coerce(firstObject, typeof(System.String[,,]));
        }
        gArray1 = (string[,,]) firstObject;
        object secondObject = array2;
        if (!(array2 is System.String[,,]))
        {
            secondObject = RuntimeServices.Coerce(secondObject, typeof(System.String[,,]));
        }
        gArray2 = (string[,,]) secondObject;
        bool a = true;
        int i = 0;
        while (i < this.DIM_X)
        {
            int j = 0;
            while (j < this.DIM_Y)
            {
                int k = 0;
                while (k < this.DIM_Z)
                {
                    if (gArray1[i, j, k] != gArray2[i, j, k])
                    {
                        a = false;
                        break;
                    }
                    k++;
                }
                j++;
            }
            i++;
        }
        return a;
    }

    /// <summary>
    /// Compares array1 as given and after one, two and three quarter turns, stopping at the first
    /// match. Each turn is applied to the previous temp, so temp3 is the 270-degree view. A build
    /// that matches the target turned about the vertical axis counts; a mirrored build does not.
    /// </summary>
    public override bool ArrayEqualsWithRotate(System.Object array1, System.Object array2)
    {
        System.String[,,] gArray1 = (string[,,]) System.Array.CreateInstance (typeof(string), new int[]{3, 3, 3});
        System.String[,,] gArray2 = (string[,,]) System.Array.CreateInstance (typeof(string), new int[]{3, 3, 3});
        object firstObject = array1;
        if (!(array1 is System.String[,,]))
        {
            firstObject = RuntimeServices.Coerce(firstObject, typeof(System.String[,,]));
        }
        gArray1 = (string[,,]) firstObject;
        object secondObject = array2;
        if (!(array2 is System.String[,,]))
        {
            secondObject = RuntimeServices.Coerce(secondObject, typeof(System.String[,,]));
        }
        gArray2 = (string[,,]) secondObject;
        System.String[,,] temp1 = (string[,,]) System.Array.CreateInstance (typeof(string), new int[]{3, 3, 3});
        System.String[,,] temp2 = (string[,,]) System.Array.CreateInstance (typeof(string), new int[]{3, 3, 3});
        System.String[,,] temp3 = (string[,,]) System.Array.CreateInstance (typeof(string), new int[]{3, 3, 3});
        bool equals = false;
        equals = this.ArrayEquals(gArray1, gArray2);
        if (!equals)
        {
            this.RotateArray90(gArray1, temp1);
            equals = this.ArrayEquals(temp1, gArray2);
        }
        if (!equals)
        {
            this.RotateArray90(temp1, temp2);
            equals = this.ArrayEquals(temp2, gArray2);
        }
        if (!equals)
        {
            this.RotateArray90(temp2, temp3);
            equals = this.ArrayEquals(temp3, gArray2);
        }
        return equals;
    }

    /// <summary>
    /// Performs count random index pairs and swaps each unequal pair in place. Random.Range with
    /// int arguments excludes the upper bound, so for 10 entries the indexes run 0..9. Pairs that
    /// land on the same index are skipped, so fewer than count swaps may happen.
    /// </summary>
    public override void BlendArray(UnityScript.Lang.Array array, int count)
    {
        System.Object temp = null;
        int i = 0;
        while (i < count)
        {
            int seed1 = UnityEngine.Random.Range(0, array.length);
            int seed2 = UnityEngine.Random.Range(0, array.length);
            if (seed1 != seed2)
            {
                temp = array[seed1];
                array[seed1] = array[seed2];
                array[seed2] = temp;
            }
            i++;
        }
    }

    /// <summary>
    /// Ids 1..10 select CUBE_1..CUBE_10 by reference. Any other id, such as the -1 used by
    /// DoBeforeStart, leaves tempArray null.
    /// </summary>
    public override void SetTempArray(int num)
    {
        int cubeNumber = num;
        if (cubeNumber == 1)
        {
            this.tempArray = this.CUBE_1;
        }
        else
        {
            if (cubeNumber == 2)
            {
                this.tempArray = this.CUBE_2;
            }
            else
            {
                if (cubeNumber == 3)
                {
                    this.tempArray = this.CUBE_3;
                }
                else
                {
                    if (cubeNumber == 4)
                    {
                        this.tempArray = this.CUBE_4;
                    }
                    else
                    {
                        if (cubeNumber == 5)
                        {
                            this.tempArray = this.CUBE_5;
                        }
                        else
                        {
                            if (cubeNumber == 6)
                            {
                                this.tempArray = this.CUBE_6;
                            }
                            else
                            {
                                if (cubeNumber == 7)
                                {
                                    this.tempArray = this.CUBE_7;
                                }
                                else
                                {
                                    if (cubeNumber == 8)
                                    {
                                        this.tempArray = this.CUBE_8;
                                    }
                                    else
                                    {
                                        if (cubeNumber == 9)
                                        {
                                            this.tempArray = this.CUBE_9;
                                        }
                                        else
                                        {
                                            if (cubeNumber == 10)
                                            {
                                                this.tempArray = this.CUBE_10;
                                            }
                                            else
                                            {
                                                this.tempArray = null;
                                            }
                                        }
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
    /// Linear search of the cube keys. It is true only when the object is one of the cubes
    /// registered by CreateReferences.
    /// </summary>
    public override bool IsCube(GameObject _object)
    {
        bool iscube = false;
        GameObject cube;
        System.Collections.IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(this.cubes.Keys);
        while (enumerator.MoveNext())
        {
            object key = enumerator.Current;
            if (!(key is GameObject))
            {
                key = RuntimeServices.Coerce(key, typeof(GameObject));
            }
            cube = (GameObject) key;
            if (_object == cube)
            {
                iscube = true;
                break;
            }
        }
        return iscube;
    }

    /// <summary>
    /// Linear search of the position keys, matched by reference like IsCube.
    /// </summary>
    public override bool IsPosition(GameObject _object)
    {
        bool isposition = false;
        GameObject p;
        System.Collections.IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(this.positions.Keys);
        while (enumerator.MoveNext())
        {
            object key = enumerator.Current;
            if (!(key is GameObject))
            {
                key = RuntimeServices.Coerce(key, typeof(GameObject));
            }
            p = (GameObject) key;
            if (_object == p)
            {
                isposition = true;
                break;
            }
        }
        return isposition;
    }

    /// <summary>
    /// True when the cube stands directly on a floor position (stack level 0). It is only
    /// meaningful for built cubes, because unbuilt ones carry whatever index ResetIndex sets.
    /// </summary>
    public override bool FirstOnPosition(GameObject cube)
    {
        return ((this.cubes[cube] as CubeLogicAlakzatokKirakasa).index.z == 0);
    }

    /// <summary>
    /// A cube on the top level (z 2) can have nothing above it. Otherwise every cube is scanned for
    /// the same x and y with a larger z.
    /// </summary>
    public override bool HasCubeOnTop(GameObject cube)
    {
        bool result = false;
        if ((this.cubes[cube] as CubeLogicAlakzatokKirakasa).index.z == 2)
        {
            result = false;
        }
        else
        {
            GameObject other;
            System.Collections.IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(this.cubes.Keys);
            while (enumerator.MoveNext())
            {
                object key = enumerator.Current;
                if (!(key is GameObject))
                {
                    key = RuntimeServices.Coerce(key, typeof(GameObject));
                }
                other = (GameObject) key;
                if ((this.cubes[other] as CubeLogicAlakzatokKirakasa).index.x == (this.cubes[cube] as CubeLogicAlakzatokKirakasa).index.x && (this.cubes[other] as CubeLogicAlakzatokKirakasa).index.y == (this.cubes[cube] as CubeLogicAlakzatokKirakasa).index.y && (this.cubes[other] as CubeLogicAlakzatokKirakasa).index.z > (this.cubes[cube] as CubeLogicAlakzatokKirakasa).index.z)
                {
                    result = true;
                    break;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Matches on x and y only, so a stacked cube returns the floor position of its column. It
    /// returns null when no position shares that column.
    /// </summary>
    public override GameObject GetPositionOfCube(GameObject cube)
    {
        GameObject result = null;
        GameObject position;
        System.Collections.IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(this.positions.Keys);
        while (enumerator.MoveNext())
        {
            object key = enumerator.Current;
            if (!(key is GameObject))
            {
                key = RuntimeServices.Coerce(key, typeof(GameObject));
            }
            position = (GameObject) key;
            if ((this.positions[position] as PositionLogicAlakzatokKirakasa).index.x == (this.cubes[cube] as CubeLogicAlakzatokKirakasa).index.x && (this.positions[position] as PositionLogicAlakzatokKirakasa).index.y == (this.cubes[cube] as CubeLogicAlakzatokKirakasa).index.y)
            {
                result = position;
                UnityRuntimeServices.Update(enumerator, position);
                break;
            }
        }
        return (result as GameObject);
    }

    public override GameObject GetPositionByIndex(IndexLogicAlakzatokKirakasa index)
    {
        return this.GetPositionByIndex(index.x, index.y, index.z);
    }

    /// <summary>
    /// z is not compared: the result is the floor position of column (x, y). Callers add k *
    /// ZOFFSET themselves to reach a stack level.
    /// </summary>
    public override GameObject GetPositionByIndex(int x, int y, int z)
    {
        GameObject result = null;
        GameObject position;
        System.Collections.IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(this.positions.Keys);
        while (enumerator.MoveNext())
        {
            object key = enumerator.Current;
            if (!(key is GameObject))
            {
                key = RuntimeServices.Coerce(key, typeof(GameObject));
            }
            position = (GameObject) key;
            if ((this.positions[position] as PositionLogicAlakzatokKirakasa).index.x == x && (this.positions[position] as PositionLogicAlakzatokKirakasa).index.y == y)
            {
                result = position;
                UnityRuntimeServices.Update(enumerator, position);
                break;
            }
        }
        return (result as GameObject);
    }

    /// <summary>
    /// Does nothing unless this is the selected cube. Restoring origColor undoes the tint from
    /// Select.
    /// </summary>
    public override void Deselect(GameObject cube)
    {
        if (cube == this.selected)
        {
            cube.GetComponent<Renderer>().material.color = (this.cubes[cube] as CubeLogicAlakzatokKirakasa).origColor;
            this.selected = null;
        }
    }

    public override void Select(GameObject cube)
    {
        // The previous cube is deselected first so that its colour is restored. Without this, two
        // cubes would keep the selected tint.
        if (this.selected)
        {
            this.Deselect(this.selected);
        }
        this.selected = cube;
        this.selected.GetComponent<Renderer>().material.color = this.COLOR_SELECTED;
    }

    /// <summary>
    /// Places cube either on the floor position whereTo or on top of the cube whereTo. It updates
    /// the records and gameArray and then checks for a match. When whereTo is neither, nothing
    /// changes.
    /// </summary>
    public override void AddTo(GameObject cube, GameObject whereTo)
    {
        GameObject tempPosition = null;
        IndexLogicAlakzatokKirakasa tempIndex = null;
        // Floor placement: the cube takes the position's index, so its z becomes 0.
        if (this.IsPosition(whereTo))
        {
            // A cube that is being moved from the build first clears its old cell and, if it stood
            // on the floor, frees that position. This has to happen before its index is
            // overwritten below.
            if ((this.cubes[cube] as CubeLogicAlakzatokKirakasa).built)
            {
                tempIndex = (this.cubes[cube] as CubeLogicAlakzatokKirakasa).index;
                this.gameArray[tempIndex.x, tempIndex.y, tempIndex.z] = string.Empty;
                if (this.FirstOnPosition(cube))
                {
                    tempPosition = this.GetPositionOfCube(cube);
                    if (tempPosition)
                    {
                        (this.positions[tempPosition] as PositionLogicAlakzatokKirakasa).empty = true;
                    }
                }
            }
            (this.cubes[cube] as CubeLogicAlakzatokKirakasa).built = true;
            (this.positions[whereTo] as PositionLogicAlakzatokKirakasa).empty = false;
            (this.cubes[cube] as CubeLogicAlakzatokKirakasa).index.CopyValueFrom((this.positions[whereTo] as PositionLogicAlakzatokKirakasa).index);
            // The cell gets the name without its suffix, so "kocka_piros_4" stores "kocka_piros",
            // which is the string the patterns hold.
            tempIndex = (this.cubes[cube] as CubeLogicAlakzatokKirakasa).index;
            this.gameArray[tempIndex.x, tempIndex.y, tempIndex.z] = this.RemoveNumFromName(cube.name);
            cube.transform.position = whereTo.transform.position;
            this.Deselect(cube);
            // The comparison runs after every placement, so completing the last needed cell
            // finishes the question immediately.
            if (this.ArrayEqualsWithRotate(this.gameArray, this.tempArray))
            {
                this.DoCurrentQuestionDone();
            }
        }
        else
        {
            // Stacking: CubeClick calls this only when the target's z is below 2 and nothing is on
            // top of it, so z + 1 stays within 0..2.
            if (this.IsCube(whereTo))
            {
                if ((this.cubes[cube] as CubeLogicAlakzatokKirakasa).built)
                {
                    tempIndex = (this.cubes[cube] as CubeLogicAlakzatokKirakasa).index;
                    this.gameArray[tempIndex.x, tempIndex.y, tempIndex.z] = string.Empty;
                    if (this.FirstOnPosition(cube))
                    {
                        tempPosition = this.GetPositionOfCube(cube);
                        if (tempPosition)
                        {
                            (this.positions[tempPosition] as PositionLogicAlakzatokKirakasa).empty = true;
                        }
                    }
                }
                (this.cubes[cube] as CubeLogicAlakzatokKirakasa).built = true;
                (this.cubes[cube] as CubeLogicAlakzatokKirakasa).index.CopyValueFrom((this.cubes[whereTo] as CubeLogicAlakzatokKirakasa).index);
                (this.cubes[cube] as CubeLogicAlakzatokKirakasa).index.z = (this.cubes[cube] as CubeLogicAlakzatokKirakasa).index.z + 1;
                // The target at z 1, for example, gives the new cube index z 2 in the same column.
                tempIndex = (this.cubes[cube] as CubeLogicAlakzatokKirakasa).index;
                this.gameArray[tempIndex.x, tempIndex.y, tempIndex.z] = this.RemoveNumFromName(cube.name);
                // One ZOFFSET above the target cube. Repeated from the floor, this matches the k *
                // ZOFFSET height that BuildFromArray uses.
                cube.transform.position = whereTo.transform.position + new Vector3(0, this.ZOFFSET, 0);
                this.Deselect(cube);
                if (this.ArrayEqualsWithRotate(this.gameArray, this.tempArray))
                {
                    this.DoCurrentQuestionDone();
                }
            }
        }
    }

    /// <summary>
    /// Sends a built cube back to its starting place and clears its cell. The floor check and the
    /// cell clearing both read the old index, so they must come before ResetIndex.
    /// </summary>
    public override void Remove(GameObject cube)
    {
        cube.transform.position = (this.cubes[cube] as CubeLogicAlakzatokKirakasa).origPosition;
        if (this.FirstOnPosition(cube))
        {
            GameObject position = this.GetPositionOfCube(cube);
            if (position)
            {
                (this.positions[position] as PositionLogicAlakzatokKirakasa).empty = true;
            }
        }
        (this.cubes[cube] as CubeLogicAlakzatokKirakasa).built = false;
        IndexLogicAlakzatokKirakasa idx = (this.cubes[cube] as CubeLogicAlakzatokKirakasa).index;
        this.gameArray[idx.x, idx.y, idx.z] = string.Empty;
        (this.cubes[cube] as CubeLogicAlakzatokKirakasa).index.ResetIndex();
        this.Deselect(cube);
        // Removing a cube can also produce a match, for example when the build had one cube too
        // many.
        if (this.ArrayEqualsWithRotate(this.gameArray, this.tempArray))
        {
            this.DoCurrentQuestionDone();
        }
    }

    /// <summary>
    /// Lays out the given pattern directly: gameArray becomes a copy of it, then each white or red
    /// cell is filled with the next cube of that colour.
    /// </summary>
    public override void BuildFromArray(System.Object source)
    {
        System.String[,,] src = (string[,,]) System.Array.CreateInstance (typeof(string), new int[]{3, 3, 3});
        object sourceObject = source;
        if (!(source is System.String[,,]))
        {
            sourceObject = RuntimeServices.Coerce(sourceObject, typeof(System.String[,,]));
        }
        src = (string[,,]) sourceObject;
        // Separate counters give each colour's cubes in order: the first white cell takes
        // kocka_feher_1, the next kocka_feher_2, and so on, in i, j, k order.
        int windex = 1;
        int rindex = 1;
        this.CopyArray(src, this.gameArray);
        this.ResetPositions();
        this.ResetCubes();
        int i = 0;
        while (i < this.DIM_X)
        {
            int j = 0;
            while (j < this.DIM_Y)
            {
                int k = 0;
                while (k < this.DIM_Z)
                {
                    System.String cubeName = string.Empty;
                    if (src[i, j, k] == this.OBJECT_WHITE)
                    {
                        cubeName = this.OBJECT_WHITE + "_" + windex;
                        windex++;
                    }
                    else
                    {
                        if (src[i, j, k] == this.OBJECT_RED)
                        {
                            cubeName = this.OBJECT_RED + "_" + rindex;
                            rindex++;
                        }
                    }
                    if (cubeName != string.Empty)
                    {
                        // When the named cube or the column's position is missing, gameArray still
                        // holds that cell but no cube is moved there.
                        GameObject cube = GameObject.Find(this.PARENT_CUBE + "/" + cubeName);
                        GameObject position = this.GetPositionByIndex(i, j, k);
                        if (cube && position)
                        {
                            // The height is k * ZOFFSET above the floor position: with the default
                            // 0.1, a cube on level 2 sits 0.2 units up.
                            cube.transform.position = position.transform.position + new Vector3(0, k * this.ZOFFSET, 0);
                            (this.cubes[cube] as CubeLogicAlakzatokKirakasa).built = true;
                            (this.cubes[cube] as CubeLogicAlakzatokKirakasa).index.CopyValueFrom(i, j, k);
                            // Only the floor level marks a position occupied, matching the
                            // bookkeeping in AddTo.
                            if (k == 0)
                            {
                                (this.positions[position] as PositionLogicAlakzatokKirakasa).empty = false;
                            }
                        }
                    }
                    k++;
                }
                j++;
            }
            i++;
        }
    }

    /// <summary>
    /// Clicking the selected cube deselects it. An unbuilt cube becomes selected. A built cube
    /// either receives the selected cube on top or becomes the selection itself.
    /// </summary>
    public override void CubeClick(GameObject cube)
    {
        if (cube == this.selected)
        {
            this.Deselect(cube);
            this.clickSound.Play();
        }
        else
        {
            if (!(this.cubes[cube] as CubeLogicAlakzatokKirakasa).built)
            {
                this.Select(cube);
                this.clickSound.Play();
            }
            else
            {
                if ((this.cubes[cube] as CubeLogicAlakzatokKirakasa).built)
                {
                    // Stacking needs another cube selected, the clicked cube below the top level
                    // and nothing above it; the selected cube then moves on top.
                    if (this.selected && this.selected != cube && (this.cubes[cube] as CubeLogicAlakzatokKirakasa).index.z < 2 && !this.HasCubeOnTop(cube))
                    {
                        this.AddTo(this.selected, cube);
                        this.putSound.Play();
                    }
                    else
                    {
                        // Otherwise a built cube can be picked up only when nothing stands on it.
                        // A cube with another above it ignores the click.
                        if ((this.cubes[cube] as CubeLogicAlakzatokKirakasa).index.z == 2 || !this.HasCubeOnTop(cube))
                        {
                            this.Select(cube);
                            this.clickSound.Play();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Placement on the floor happens only with a cube selected and the position free. Occupied
    /// positions are reached through clicks on their cubes.
    /// </summary>
    public override void PositionClick(GameObject position)
    {
        if (this.selected && (this.positions[position] as PositionLogicAlakzatokKirakasa).empty)
        {
            this.AddTo(this.selected, position);
            this.putSound.Play();
        }
    }

    /// <summary>
    /// Only a built selected cube goes back to its starting place; a selected loose cube stays
    /// selected.
    /// </summary>
    public override void FloorClick(GameObject floor)
    {
        if (this.selected && (this.cubes[this.selected] as CubeLogicAlakzatokKirakasa).built)
        {
            this.Remove(this.selected);
            this.putSound.Play();
        }
    }

    /// <summary>
    /// Cuts from the last underscore to the end: "kocka_feher_12" becomes "kocka_feher". A name
    /// without an underscore gives LastIndexOf -1, and String.Remove then throws.
    /// </summary>
    public override string RemoveNumFromName(string objectName)
    {
        int index = objectName.LastIndexOf("_");
        return objectName.Remove(index, objectName.Length - index);
    }

    public override void Update()
    {
        if (!this.rightSymbol)
        {
            return;
        }
        // The current camera is the target of the symbol's flight.
        Camera cameraCurrent = k.cameraManager.GetCurrentCamera().GetComponent<Camera>();
        if (this.IsRightSymbolAnimating)
        {
            // Each frame the symbol covers deltaTime / 1.8 of the remaining distance, about 0.9
            // percent at 60 frames per second. Because it only approaches the camera, the distance
            // check below is what ends the flight.
            this.rightSymbol.transform.position = Vector3.Lerp(this.rightSymbol.transform.position, cameraCurrent.transform.position, Time.deltaTime / 1.8f);
            if (Vector3.Distance(this.rightSymbol.transform.position, cameraCurrent.transform.position) < this.symbolFadeDistance)
            {
                this.DoStopSymbolAnimation();
            }
        }
        // The timer runs only while the next button is shown. With the default 2 seconds,
        // DoNextQuestion fires on the first frame at least 2 seconds after DoWhatNext stamped
        // startTimeContinue.
        if (this.buttonNextVisible && this.autoContinue)
        {
            if (Time.time - this.startTimeContinue >= this.autoContinueTime)
            {
                this.buttonNextVisible = false;
                this.startTimeContinue = 0;
                this.DoNextQuestion();
            }
        }
        // The request flag is cleared after the start, so it triggers one game per set.
        if (this.doStartGame)
        {
            this.DoStartGame();
            this.doStartGame = false;
        }
    }

    /// <summary>
    /// Idle setup: an empty build, no target, no occlusion on anything, every cube visible, and the
    /// window hidden.
    /// </summary>
    public override void DoBeforeStart()
    {
        // Stops coroutines started on this behaviour, such as the one started by
        // DoStopSymbolAnimation.
        this.StopAllCoroutines();
        this.InitArray(this.gameArray);
        this.SetTempArray(-1);
        this.SetCubesOcclusion(false);
        this.SetPositionsOcclusion(false);
        this.SetFloorOcclusion(false);
        this.SetCubesVisible(true, false);
        this.ResetSymbol();
        this.ResetSounds();
        this.ResetButton();
        this.ResetWindow();
    }

    public override void DoStartGame()
    {
        this.StopAllCoroutines();
        this.ResetWindow();
        // Fifty random swaps reorder the ids, which persist from the previous game.
        this.BlendArray(this.CUBE_QUEUE, 50);
        this.current = 0;
        // Taken from the queue, so with the ten ids it is 10, replacing the constructor's 5.
        this.maxQuestion = this.CUBE_QUEUE.length;
        this.SetCubesOcclusion(false);
        this.SetPositionsOcclusion(false);
        this.SetFloorOcclusion(false);
        this.DoShowCurrentQuestion();
    }

    /// <summary>
    /// Resets the board for CUBE_QUEUE[current]: it clears the build, sets the target, and puts
    /// every cube and position back. It then fills the task window and finally turns occlusion on.
    /// </summary>
    public override void DoShowCurrentQuestion()
    {
        this.StopAllCoroutines();
        this.InitArray(this.gameArray);
        // The queue entry picks the pattern; current must stay inside 0..maxQuestion - 1.
        this.SetTempArray(RuntimeServices.UnboxInt32(this.CUBE_QUEUE[this.current]));
        if (this.selected)
        {
            this.Deselect(this.selected);
        }
        this.selected = null;
        this.ResetSymbol();
        this.ResetSounds();
        this.ResetButton();
        this.ResetPositions();
        this.ResetCubes();
        this.SetCubesVisible(true, false);
        if (this.windowFeladat)
        {
            System.String imageFront;
            System.String imageBack;
            // Without loaded language data the window's text and images are not updated here and
            // keep their previous content.
            if (kData.language.dataXML != null)
            {
                this.windowFeladat.SetQuestion(kData.language.dataXML.children[0].children[1].attributes["feladat"]);
                this.windowFeladat.SetLabels(new string[]{kData.language.dataXML.children[0].children[1].attributes["elolnezet"], kData.language.dataXML.children[0].children[1].attributes["hatulnezet"]});
                // Concatenates prefix, queue id and suffix: for id 7 the front image is
                // "image_7_e" and the back image "image_7_h".
                object frontName = RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.InvokeBinaryOperator("op_Addition", this.IMAGE_PREFIX, this.CUBE_QUEUE[this.current]), this.IMAGE_ELOL_POSTFIX);
                if (!(frontName is System.String))
                {
                    frontName = RuntimeServices.Coerce(frontName, typeof(System.String));
                }
                imageFront = (string) frontName;
                object backName = RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.InvokeBinaryOperator("op_Addition", this.IMAGE_PREFIX, this.CUBE_QUEUE[this.current]), this.IMAGE_HATUL_POSTFIX);
                if (!(backName is System.String))
                {
                    backName = RuntimeServices.Coerce(backName, typeof(System.String));
                }
                imageBack = (string) backName;
                this.windowFeladat.SetImages(new Texture2D[]{this.LoadResourceImage(imageFront), this.LoadResourceImage(imageBack)});
            }
            this.windowFeladat.Show();
        }
        // Occlusion is switched on only after the scene has been reset. DoCurrentQuestionDone and
        // DoShowCurrentSolution switch it off again.
        this.SetCubesOcclusion(true);
        this.SetPositionsOcclusion(true);
        this.SetFloorOcclusion(true);
    }

    /// <summary>
    /// Resetting simply reshows the same queue entry, since current is unchanged.
    /// </summary>
    public override void DoResetCurrentQuestion()
    {
        this.DoShowCurrentQuestion();
    }

    public override void DoShowCurrentSolution()
    {
        // Skipped when no target is set, for example after DoBeforeStart.
        if (RuntimeServices.ToBool(this.tempArray))
        {
            if (this.selected)
            {
                this.Deselect(this.selected);
            }
            // The solution is laid out with the target pattern's own cell order, so no rotation is
            // applied.
            this.BuildFromArray(this.tempArray);
            // Only the cubes left over by the solution are hidden, leaving the finished build in
            // view.
            this.SetCubesVisible(false, true);
            this.SetCubesOcclusion(false);
            this.SetPositionsOcclusion(false);
            this.SetFloorOcclusion(false);
        }
    }

    /// <summary>
    /// Runs when the build matches the target. The last question shows the closing text instead of
    /// the per-question text; the language data is read only when it is loaded.
    /// </summary>
    public override void DoCurrentQuestionDone()
    {
        // Turns occlusion off on cubes, positions and the floor, as DoShowCurrentSolution does.
        this.SetCubesOcclusion(false);
        this.SetPositionsOcclusion(false);
        this.SetFloorOcclusion(false);
        System.String sentence = string.Empty;
        // With ten questions, current 0..8 takes the "kesz" text and current 9 takes "vege".
        if (kData.language.dataXML != null && this.current < this.maxQuestion - 1)
        {
            sentence = kData.language.dataXML.children[0].children[1].attributes["kesz"];
        }
        else if (kData.language.dataXML != null)
        {
            sentence = kData.language.dataXML.children[0].children[1].attributes["vege"];
        }
        if (this.windowFeladat)
        {
            this.windowFeladat.SetQuestion(sentence);
            this.windowFeladat.Show();
        }
        // DoWhatNext decides between showing the next button and ending the game, using the same
        // current < maxQuestion - 1 rule as the text choice above.
        this.DoWhatNext();
        this.cheerSound.Play();
    }

    /// <summary>
    /// No bound check here: DoWhatNext shows the next button only while current &lt; maxQuestion -
    /// 1, so the increment stays inside the queue.
    /// </summary>
    public override void DoNextQuestion()
    {
        this.current++;
        this.DoShowCurrentQuestion();
    }

    /// <summary>
    /// Restarts the symbol from its captured position, makes it visible and lets Update fly it
    /// toward the camera.
    /// </summary>
    public override void DoAnimateSymbol()
    {
        if (this.rightSymbol)
        {
            this.ResetSymbol();
            this.rightSymbol.GetComponent<Renderer>().enabled = true;
            this.IsRightSymbolAnimating = true;
        }
    }

    /// <summary>
    /// Ends the flight and starts DoFadeSymbol by name.
    /// </summary>
    public override void DoStopSymbolAnimation()
    {
        this.IsRightSymbolAnimating = false;
        this.StartCoroutine("DoFadeSymbol", null);
    }

    /// <summary>
    /// Hands over to DoWhatNext, the same follow-up that DoCurrentQuestionDone uses.
    /// </summary>
    public override void DoFadeSymbol()
    {
        this.DoWhatNext();
    }

    /// <summary>
    /// Example with ten questions: after question index 8 the next button appears and the timer is
    /// stamped; after index 9 DoEndGame runs instead.
    /// </summary>
    public override void DoWhatNext()
    {
        if (this.current < this.maxQuestion - 1)
        {
            this.buttonNextVisible = true;
            if (this.autoContinue)
            {
                this.startTimeContinue = Time.time;
            }
        }
        else
        {
            this.DoEndGame();
        }
    }

    /// <summary>
    /// Kept empty, so finishing the last question leaves the scene as it is.
    /// </summary>
    public override void DoEndGame()
    {
    }

    /// <summary>
    /// Shows the next button only while buttonNextVisible is set. It uses the skin texture when one
    /// is loaded and a plain GUI button otherwise.
    /// </summary>
    public override void OnGUI()
    {
        if (this.buttonNextVisible)
        {
            if (this.textureNextButton)
            {
                // Centred horizontally, with its top at kScreen.rect.bottom minus 1.125 times the
                // texture height. For a 64-pixel texture that is 72 pixels above that bottom edge.
                Rect button = new Rect(Screen.width / 2 - this.textureNextButton.width / 2, Screen.height - this.textureNextButton.height * 1.125f - (Screen.height - kScreen.rect.bottom), this.textureNextButton.width, this.textureNextButton.height);
                GUI.DrawTexture(button, this.textureNextButton);
                GUI.DrawTexture(button, this.textureNextButton);
                // A press inside the button arms it, and the release must also land inside for
                // DoNextQuestion to run.
                if (UnityEngine.Event.current.type == EventType.MouseDown)
                {
                    if (button.Contains(UnityEngine.Event.current.mousePosition))
                    {
                        this.buttonNextMouseDown = true;
                    }
                }
                if (UnityEngine.Event.current.type == EventType.MouseUp)
                {
                    if (this.buttonNextMouseDown)
                    {
                        if (button.Contains(UnityEngine.Event.current.mousePosition))
                        {
                            this.buttonNextMouseDown = false;
                            this.buttonNextVisible = false;
                            this.DoNextQuestion();
                        }
                    }
                }
                // Any event with the pointer outside the button disarms it, so pressing and
                // dragging out cancels the click.
                if (!button.Contains(UnityEngine.Event.current.mousePosition))
                {
                    this.buttonNextMouseDown = false;
                }
            }
            else
            {
                // Without a texture, a plain button 140 by 25 is placed 10 pixels from the right
                // and bottom edges.
                if (GUI.Button(new Rect(Screen.width - 150, Screen.height - 35, 140, 25), ">>>"))
                {
                    this.buttonNextVisible = false;
                    this.DoNextQuestion();
                }
            }
        }
    }

    /// <summary>
    /// The button texture is loaded once the owner is ready and again on each language change.
    /// </summary>
    public override void OnReady()
    {
        this.LoadButtonTextures();
    }

    public override void OnLanguageChanged()
    {
        base.OnLanguageChanged();
        this.LoadButtonTextures();
    }

    /// <summary>
    /// The asset name is the skin prefix followed by the next-button constant and " RTL" or " LTR",
    /// chosen by the current language's text direction.
    /// </summary>
    protected override void LoadButtonTextures()
    {
        SkinStruct skin = kSkinManager.skin;
        System.String skinPrefix = skin.prefix + kConstants.BUTTON_TEXTURE_NEXT;
        if (kService.data.IsRightToLeft())
        {
            this.textureNextButton = (k.skinManager.LoadAsset(skinPrefix + " RTL", typeof(Texture2D)) as Texture2D);
        }
        else
        {
            this.textureNextButton = (k.skinManager.LoadAsset(skinPrefix + " LTR", typeof(Texture2D)) as Texture2D);
        }
    }

    /// <summary>
    /// Linear search of images by texture name. It returns the first match and returns null when
    /// nothing matches, including when images is empty.
    /// </summary>
    public override Texture2D LoadResourceImage(string resourceName)
    {
        int i = default(int);
        i = 0;
        while (i < this.images.Length)
        {
            if (this.images[i].name == resourceName)
            {
                return ((Texture2D) this.images[i]);
            }
            i++;
        }
        return null;
    }
}
