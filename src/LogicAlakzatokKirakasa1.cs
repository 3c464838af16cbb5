/*
 * Runs a 3×3×3 cube-building puzzle in a Unity scene. The player selects coloured cube objects and
 * places them on a 3×3 grid of position objects or on top of cubes already placed. Each move is
 * mirrored into the string grid gameArray, indexed [x, y, z] with z as stack height. After every
 * placement or removal, gameArray is compared with the current target pattern, one of eleven
 * CUBE_n grids taken in the order of a shuffled CUBE_QUEUE, and any of the four 90° turns about
 * the vertical axis is accepted. A match shows a message and sends rightSymbol toward the camera
 * in Update; once it is close enough, a next button appears or the game advances on its own after
 * autoContinueTime. Awake must run CreateReferences and InitCubeArrays before any game method,
 * because every lookup goes through the cubes and positions tables they fill.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using UnityEngine;

[Serializable]
public class LogicAlakzatokKirakasa1 : LogicAlakzatokKirakasa
{
	/// <summary>
	/// Seconds the next button stays up before Update advances on its own; it is compared against
	/// Time.time minus startTimeContinue.
	/// </summary>
	public float autoContinueTime;
	/// <summary>
	/// Object shown and moved toward the current camera after a solved task; when it is null,
	/// Update returns at once and DoAnimateSymbol does nothing.
	/// </summary>
	public GameObject rightSymbol;
	/// <summary>
	/// Distance from the camera at which Update ends the symbol's approach and hands over to
	/// DoStopSymbolAnimation.
	/// </summary>
	public float symbolFadeDistance;
	public GUISkin skin;
	/// <summary>
	/// Next-button image loaded by LoadButtonTextures; while it is null, OnGUI draws a plain
	/// GUI.Button instead.
	/// </summary>
	public Texture2D textureNextButton;
	/// <summary>
	/// Polled every frame by Update, which calls DoStartGame and then clears the flag, so setting
	/// it restarts the game on the next frame.
	/// </summary>
	public bool doStartGame;
	/// <summary>
	/// Task window, cast to WindowQuiz for SetQuestion, Show and Hide; every use checks it for null
	/// first.
	/// </summary>
	public WindowQuizAlakzatokKirakasa windowFeladat;
	public AudioSource clickSound;
	public AudioSource putSound;
	public AudioSource cheerSound;
	/// <summary>
	/// Lookup table for LoadResourceImage, searched by texture name; an image missing from it comes
	/// back as null.
	/// </summary>
	public Texture2D[] images;
	/// <summary>
	/// Time.time at which the next button appeared; it is 0 while no countdown is running.
	/// </summary>
	private float startTimeContinue;
	private bool autoContinue;
	private GameObject floor;
	/// <summary>
	/// Maps each cube GameObject to its CubeLogicAlakzatokKirakasa record (built flag, grid index,
	/// original colour and position); filled once in CreateReferences.
	/// </summary>
	private Hashtable cubes;
	/// <summary>
	/// Maps each position GameObject to its PositionLogicAlakzatokKirakasa record, which holds an
	/// empty flag and a fixed x, y index at z 0.
	/// </summary>
	private Hashtable positions;
	/// <summary>
	/// Currently selected cube, tinted with COLOR_SELECTED; at most one at a time, since Select
	/// deselects the previous one first.
	/// </summary>
	private GameObject selected;
	/// <summary>
	/// Player's current build, indexed [x, y, z]; each cell holds a colour name such as "kocka_kek"
	/// or string.Empty, and it is written by AddTo, Remove and BuildFromArray.
	/// </summary>
	private string[,,] gameArray;
	/// <summary>
	/// Reference to the CUBE_n grid for the current task, set by SetTempArray; it is null before a
	/// game starts or for task numbers outside 1 to 11.
	/// </summary>
	private object tempArray;
	/// <summary>
	/// Index into CUBE_QUEUE of the task on screen; DoWhatNext only offers a next task while it is
	/// below maxQuestion - 1, which keeps it inside the queue.
	/// </summary>
	private int current;
	/// <summary>
	/// Number of tasks in a game; DoStartGame replaces the constructor's 5 with the length of
	/// CUBE_QUEUE, which is 11.
	/// </summary>
	private int maxQuestion;
	private bool buttonNextVisible;
	/// <summary>
	/// Set by a mouse press inside the next-button texture and cleared when the pointer leaves it,
	/// so only a press and a release both inside the button advance.
	/// </summary>
	private bool buttonNextMouseDown;
	private bool IsRightSymbolAnimating;
	/// <summary>
	/// Local position of rightSymbol recorded in Awake and restored by ResetSymbol after each
	/// flight toward the camera.
	/// </summary>
	private Vector3 rightSymbolOrigPos;
	private string OBJECT_BLUE;
	private string OBJECT_RED;
	private string OBJECT_YELLOW;
	private string OBJECT_POSITION;
	private string OBJECT_FLOOR;
	private string PARENT_ROOT;
	private string PARENT_CUBE;
	private string PARENT_POSITION;
	private string PARENT_SOUND;
	private string OBJECT_CLICK;
	private string OBJECT_TAPS;
	private string OBJECT_FELRAK;
	private string TAG_CUBE;
	private string TAG_POSITION;
	private string TAG_FLOOR;
	/// <summary>
	/// Tint applied to a selected cube; Deselect puts back the colour stored in origColor.
	/// </summary>
	private Color COLOR_SELECTED;
	private int NUM_BLUE;
	private int NUM_RED;
	private int NUM_YELLOW;
	/// <summary>
	/// CreateReferences tries the names p_0 through p_NUM_POS, because its loop runs while i &lt;=
	/// NUM_POS.
	/// </summary>
	private int NUM_POS;
	private int DIM_X;
	private int DIM_Y;
	private int DIM_Z;
	private string IMAGE_EMPTY;
	private string IMAGE_PREFIX;
	private string IMAGE_ELOL_POSTFIX;
	private string IMAGE_HATUL_POSTFIX;
	/// <summary>
	/// Vertical step per stack level: AddTo raises a stacked cube this far above the cube under it,
	/// and BuildFromArray lifts a cube z times this far above its position.
	/// </summary>
	private float ZOFFSET;
	/// <summary>
	/// Flat list of (x, y, z) triples handed to position objects in the order CreateReferences
	/// finds them. x changes fastest, so the triples run (0,0,0), (1,0,0), (2,0,0), (0,1,0) and so
	/// on up to (2,2,0), all at z 0.
	/// </summary>
	private UnityScript.Lang.Array POSITION_INDEXES;
	/// <summary>
	/// Target patterns in the same [x, y, z] layout as gameArray, filled by InitCubeArrays;
	/// SetTempArray picks one by task number 1 to 11.
	/// </summary>
	private string[,,] CUBE_1;
	private string[,,] CUBE_2;
	private string[,,] CUBE_3;
	private string[,,] CUBE_4;
	private string[,,] CUBE_5;
	private string[,,] CUBE_6;
	private string[,,] CUBE_7;
	private string[,,] CUBE_8;
	private string[,,] CUBE_9;
	private string[,,] CUBE_10;
	private string[,,] CUBE_11;
	private int CUBE_NUM;
	/// <summary>
	/// Task numbers, played in the order they are stored; DoStartGame shuffles the array in place
	/// and DoShowCurrentQuestion reads the entry at current.
	/// </summary>
	private UnityScript.Lang.Array CUBE_QUEUE;

	/// <summary>
	/// Sets defaults only; the cubes and positions tables stay empty and the CUBE_n grids hold
	/// nulls until Awake runs CreateReferences and InitCubeArrays.
	/// </summary>
	public LogicAlakzatokKirakasa1()
	{
		this.autoContinueTime = 2f;
		this.symbolFadeDistance = 1f;
		this.cubes = new Hashtable();
		this.positions = new Hashtable();
		this.gameArray = (string[,,])System.Array.CreateInstance(typeof(string), new int[]{3, 3, 3});
		this.maxQuestion = 5;
		this.rightSymbolOrigPos = new Vector3((float)0, (float)0, (float)0);
		this.OBJECT_BLUE = "kocka_kek";
		this.OBJECT_RED = "kocka_piros";
		this.OBJECT_YELLOW = "kocka_sarga";
		this.OBJECT_POSITION = "p";
		this.OBJECT_FLOOR = "vissza";
		this.PARENT_ROOT = "alakzatok_kirakasa_egyszinu_ROOT";
		// Paths are built by concatenation, so PARENT_CUBE becomes
		// "alakzatok_kirakasa_egyszinu_ROOT/kockak", the prefix BuildFromArray hands to
		// GameObject.Find.
		this.PARENT_CUBE = RuntimeServices.op_Addition(this.PARENT_ROOT, "/kockak").ToString();
		this.PARENT_POSITION = RuntimeServices.op_Addition(this.PARENT_ROOT, "/positions").ToString();
		this.PARENT_SOUND = "/hangok";
		this.OBJECT_CLICK = RuntimeServices.op_Addition(this.PARENT_SOUND, "/click").ToString();
		this.OBJECT_TAPS = RuntimeServices.op_Addition(this.PARENT_SOUND, "/taps").ToString();
		this.OBJECT_FELRAK = RuntimeServices.op_Addition(this.PARENT_SOUND, "/felrak").ToString();
		this.TAG_CUBE = "cube";
		this.TAG_POSITION = "position";
		this.TAG_FLOOR = "floor";
		this.COLOR_SELECTED = new Color(0.6f, 0.6f, 0.6f);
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
		this.POSITION_INDEXES = new UnityScript.Lang.Array(new object[] {0, 0, 0, 1, 0, 0, 2, 0, 0, 0, 1, 0, 1, 1, 0, 2, 1, 0, 0, 2, 0, 1, 2, 0, 2, 2, 0});
		this.CUBE_1 = (string[,,])System.Array.CreateInstance(typeof(string), new int[]{3, 3, 3});
		this.CUBE_2 = (string[,,])System.Array.CreateInstance(typeof(string), new int[]{3, 3, 3});
		this.CUBE_3 = (string[,,])System.Array.CreateInstance(typeof(string), new int[]{3, 3, 3});
		this.CUBE_4 = (string[,,])System.Array.CreateInstance(typeof(string), new int[]{3, 3, 3});
		this.CUBE_5 = (string[,,])System.Array.CreateInstance(typeof(string), new int[]{3, 3, 3});
		this.CUBE_6 = (string[,,])System.Array.CreateInstance(typeof(string), new int[]{3, 3, 3});
		this.CUBE_7 = (string[,,])System.Array.CreateInstance(typeof(string), new int[]{3, 3, 3});
		this.CUBE_8 = (string[,,])System.Array.CreateInstance(typeof(string), new int[]{3, 3, 3});
		this.CUBE_9 = (string[,,])System.Array.CreateInstance(typeof(string), new int[]{3, 3, 3});
		this.CUBE_10 = (string[,,])System.Array.CreateInstance(typeof(string), new int[]{3, 3, 3});
		this.CUBE_11 = (string[,,])System.Array.CreateInstance(typeof(string), new int[]{3, 3, 3});
		this.CUBE_NUM = 11;
		// The eleven entries match the cases in SetTempArray and the image names built in
		// DoShowCurrentQuestion.
		this.CUBE_QUEUE = new UnityScript.Lang.Array(new object[] {1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11});
		// Empty by default, so LoadResourceImage returns null for every name until images is
		// assigned.
		this.images = ((Texture2D[])(new Texture2D[0]));
	}

	public override void DoEnterLogic(bool needReset)
	{
		// Entering this logic always starts a fresh game with a newly shuffled task order.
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
		// Order matters: the symbol's position is captured before anything moves it, and the
		// lookup tables and target grids must exist before Start calls DoBeforeStart.
		if (this.rightSymbol != null)
		{
			this.rightSymbolOrigPos = this.rightSymbol.transform.localPosition;
		}
		this.CreateReferences();
		this.InitCubeArrays();
	}

	public override void Start()
	{
		// Puts the scene into an idle state with no task; play begins through DoEnterLogic or the
		// doStartGame flag.
		this.DoBeforeStart();
	}

	public override void InitCubeArrays()
	{
		// Each grid is filled cell by cell: an empty string marks a free cell, a colour name marks
		// a cube, and z counts levels upward from the ground. In CUBE_1, for example, column [1,
		// 1] holds "kocka_kek" at z 0, "kocka_piros" at z 1 and "kocka_sarga" at z 2.
		this.CUBE_1[0, 0, 0] = "kocka_kek";
		this.CUBE_1[0, 0, 1] = string.Empty;
		this.CUBE_1[0, 0, 2] = string.Empty;
		this.CUBE_1[0, 1, 0] = "kocka_kek";
		this.CUBE_1[0, 1, 1] = "kocka_piros";
		this.CUBE_1[0, 1, 2] = string.Empty;
		this.CUBE_1[0, 2, 0] = "kocka_kek";
		this.CUBE_1[0, 2, 1] = string.Empty;
		this.CUBE_1[0, 2, 2] = string.Empty;
		this.CUBE_1[1, 0, 0] = "kocka_kek";
		this.CUBE_1[1, 0, 1] = "kocka_piros";
		this.CUBE_1[1, 0, 2] = string.Empty;
		this.CUBE_1[1, 1, 0] = "kocka_kek";
		this.CUBE_1[1, 1, 1] = "kocka_piros";
		this.CUBE_1[1, 1, 2] = "kocka_sarga";
		this.CUBE_1[1, 2, 0] = "kocka_kek";
		this.CUBE_1[1, 2, 1] = "kocka_piros";
		this.CUBE_1[1, 2, 2] = string.Empty;
		this.CUBE_1[2, 0, 0] = "kocka_kek";
		this.CUBE_1[2, 0, 1] = string.Empty;
		this.CUBE_1[2, 0, 2] = string.Empty;
		this.CUBE_1[2, 1, 0] = "kocka_kek";
		this.CUBE_1[2, 1, 1] = "kocka_piros";
		this.CUBE_1[2, 1, 2] = string.Empty;
		this.CUBE_1[2, 2, 0] = "kocka_kek";
		this.CUBE_1[2, 2, 1] = string.Empty;
		this.CUBE_1[2, 2, 2] = string.Empty;

		this.CUBE_2[0, 0, 0] = "kocka_piros";
		this.CUBE_2[0, 0, 1] = "kocka_kek";
		this.CUBE_2[0, 0, 2] = string.Empty;
		this.CUBE_2[0, 1, 0] = "kocka_sarga";
		this.CUBE_2[0, 1, 1] = string.Empty;
		this.CUBE_2[0, 1, 2] = string.Empty;
		this.CUBE_2[0, 2, 0] = string.Empty;
		this.CUBE_2[0, 2, 1] = string.Empty;
		this.CUBE_2[0, 2, 2] = string.Empty;
		this.CUBE_2[1, 0, 0] = "kocka_sarga";
		this.CUBE_2[1, 0, 1] = "kocka_piros";
		this.CUBE_2[1, 0, 2] = string.Empty;
		this.CUBE_2[1, 1, 0] = "kocka_piros";
		this.CUBE_2[1, 1, 1] = "kocka_kek";
		this.CUBE_2[1, 1, 2] = string.Empty;
		this.CUBE_2[1, 2, 0] = "kocka_sarga";
		this.CUBE_2[1, 2, 1] = string.Empty;
		this.CUBE_2[1, 2, 2] = string.Empty;
		this.CUBE_2[2, 0, 0] = "kocka_piros";
		this.CUBE_2[2, 0, 1] = "kocka_sarga";
		this.CUBE_2[2, 0, 2] = "kocka_piros";
		this.CUBE_2[2, 1, 0] = "kocka_kek";
		this.CUBE_2[2, 1, 1] = "kocka_sarga";
		this.CUBE_2[2, 1, 2] = string.Empty;
		this.CUBE_2[2, 2, 0] = "kocka_kek";
		this.CUBE_2[2, 2, 1] = string.Empty;
		this.CUBE_2[2, 2, 2] = string.Empty;

		this.CUBE_3[0, 0, 0] = string.Empty;
		this.CUBE_3[0, 0, 1] = string.Empty;
		this.CUBE_3[0, 0, 2] = string.Empty;
		this.CUBE_3[0, 1, 0] = "kocka_sarga";
		this.CUBE_3[0, 1, 1] = "kocka_kek";
		this.CUBE_3[0, 1, 2] = "kocka_sarga";
		this.CUBE_3[0, 2, 0] = string.Empty;
		this.CUBE_3[0, 2, 1] = string.Empty;
		this.CUBE_3[0, 2, 2] = string.Empty;
		this.CUBE_3[1, 0, 0] = "kocka_piros";
		this.CUBE_3[1, 0, 1] = string.Empty;
		this.CUBE_3[1, 0, 2] = string.Empty;
		this.CUBE_3[1, 1, 0] = "kocka_sarga";
		this.CUBE_3[1, 1, 1] = "kocka_piros";
		this.CUBE_3[1, 1, 2] = string.Empty;
		this.CUBE_3[1, 2, 0] = "kocka_sarga";
		this.CUBE_3[1, 2, 1] = string.Empty;
		this.CUBE_3[1, 2, 2] = string.Empty;
		this.CUBE_3[2, 0, 0] = "kocka_sarga";
		this.CUBE_3[2, 0, 1] = "kocka_kek";
		this.CUBE_3[2, 0, 2] = "kocka_kek";
		this.CUBE_3[2, 1, 0] = "kocka_piros";
		this.CUBE_3[2, 1, 1] = "kocka_kek";
		this.CUBE_3[2, 1, 2] = string.Empty;
		this.CUBE_3[2, 2, 0] = "kocka_piros";
		this.CUBE_3[2, 2, 1] = "kocka_kek";
		this.CUBE_3[2, 2, 2] = "kocka_sarga";

		this.CUBE_4[0, 0, 0] = "kocka_sarga";
		this.CUBE_4[0, 0, 1] = "kocka_kek";
		this.CUBE_4[0, 0, 2] = "kocka_piros";
		this.CUBE_4[0, 1, 0] = "kocka_sarga";
		this.CUBE_4[0, 1, 1] = "kocka_kek";
		this.CUBE_4[0, 1, 2] = "kocka_piros";
		this.CUBE_4[0, 2, 0] = string.Empty;
		this.CUBE_4[0, 2, 1] = string.Empty;
		this.CUBE_4[0, 2, 2] = string.Empty;
		this.CUBE_4[1, 0, 0] = string.Empty;
		this.CUBE_4[1, 0, 1] = string.Empty;
		this.CUBE_4[1, 0, 2] = string.Empty;
		this.CUBE_4[1, 1, 0] = "kocka_sarga";
		this.CUBE_4[1, 1, 1] = "kocka_kek";
		this.CUBE_4[1, 1, 2] = "kocka_piros";
		this.CUBE_4[1, 2, 0] = "kocka_sarga";
		this.CUBE_4[1, 2, 1] = "kocka_kek";
		this.CUBE_4[1, 2, 2] = "kocka_piros";
		this.CUBE_4[2, 0, 0] = string.Empty;
		this.CUBE_4[2, 0, 1] = string.Empty;
		this.CUBE_4[2, 0, 2] = string.Empty;
		this.CUBE_4[2, 1, 0] = string.Empty;
		this.CUBE_4[2, 1, 1] = string.Empty;
		this.CUBE_4[2, 1, 2] = string.Empty;
		this.CUBE_4[2, 2, 0] = "kocka_sarga";
		this.CUBE_4[2, 2, 1] = "kocka_kek";
		this.CUBE_4[2, 2, 2] = "kocka_piros";

		this.CUBE_5[0, 0, 0] = "kocka_sarga";
		this.CUBE_5[0, 0, 1] = string.Empty;
		this.CUBE_5[0, 0, 2] = string.Empty;
		this.CUBE_5[0, 1, 0] = "kocka_piros";
		this.CUBE_5[0, 1, 1] = string.Empty;
		this.CUBE_5[0, 1, 2] = string.Empty;
		this.CUBE_5[0, 2, 0] = "kocka_sarga";
		this.CUBE_5[0, 2, 1] = string.Empty;
		this.CUBE_5[0, 2, 2] = string.Empty;
		this.CUBE_5[1, 0, 0] = "kocka_piros";
		this.CUBE_5[1, 0, 1] = string.Empty;
		this.CUBE_5[1, 0, 2] = string.Empty;
		this.CUBE_5[1, 1, 0] = "kocka_piros";
		this.CUBE_5[1, 1, 1] = string.Empty;
		this.CUBE_5[1, 1, 2] = string.Empty;
		this.CUBE_5[1, 2, 0] = "kocka_piros";
		this.CUBE_5[1, 2, 1] = string.Empty;
		this.CUBE_5[1, 2, 2] = string.Empty;
		this.CUBE_5[2, 0, 0] = "kocka_sarga";
		this.CUBE_5[2, 0, 1] = "kocka_kek";
		this.CUBE_5[2, 0, 2] = "kocka_piros";
		this.CUBE_5[2, 1, 0] = "kocka_piros";
		this.CUBE_5[2, 1, 1] = "kocka_piros";
		this.CUBE_5[2, 1, 2] = "kocka_kek";
		this.CUBE_5[2, 2, 0] = "kocka_sarga";
		this.CUBE_5[2, 2, 1] = "kocka_kek";
		this.CUBE_5[2, 2, 2] = "kocka_piros";

		this.CUBE_6[0, 0, 0] = "kocka_kek";
		this.CUBE_6[0, 0, 1] = "kocka_piros";
		this.CUBE_6[0, 0, 2] = "kocka_kek";
		this.CUBE_6[0, 1, 0] = "kocka_sarga";
		this.CUBE_6[0, 1, 1] = "kocka_sarga";
		this.CUBE_6[0, 1, 2] = string.Empty;
		this.CUBE_6[0, 2, 0] = "kocka_kek";
		this.CUBE_6[0, 2, 1] = string.Empty;
		this.CUBE_6[0, 2, 2] = string.Empty;
		this.CUBE_6[1, 0, 0] = "kocka_sarga";
		this.CUBE_6[1, 0, 1] = "kocka_piros";
		this.CUBE_6[1, 0, 2] = "kocka_kek";
		this.CUBE_6[1, 1, 0] = "kocka_sarga";
		this.CUBE_6[1, 1, 1] = string.Empty;
		this.CUBE_6[1, 1, 2] = string.Empty;
		this.CUBE_6[1, 2, 0] = "kocka_sarga";
		this.CUBE_6[1, 2, 1] = string.Empty;
		this.CUBE_6[1, 2, 2] = string.Empty;
		this.CUBE_6[2, 0, 0] = "kocka_kek";
		this.CUBE_6[2, 0, 1] = "kocka_piros";
		this.CUBE_6[2, 0, 2] = "kocka_kek";
		this.CUBE_6[2, 1, 0] = "kocka_sarga";
		this.CUBE_6[2, 1, 1] = "kocka_sarga";
		this.CUBE_6[2, 1, 2] = string.Empty;
		this.CUBE_6[2, 2, 0] = "kocka_kek";
		this.CUBE_6[2, 2, 1] = string.Empty;
		this.CUBE_6[2, 2, 2] = string.Empty;

		this.CUBE_7[0, 0, 0] = "kocka_piros";
		this.CUBE_7[0, 0, 1] = "kocka_sarga";
		this.CUBE_7[0, 0, 2] = "kocka_kek";
		this.CUBE_7[0, 1, 0] = "kocka_sarga";
		this.CUBE_7[0, 1, 1] = string.Empty;
		this.CUBE_7[0, 1, 2] = string.Empty;
		this.CUBE_7[0, 2, 0] = "kocka_piros";
		this.CUBE_7[0, 2, 1] = "kocka_sarga";
		this.CUBE_7[0, 2, 2] = "kocka_kek";
		this.CUBE_7[1, 0, 0] = "kocka_piros";
		this.CUBE_7[1, 0, 1] = string.Empty;
		this.CUBE_7[1, 0, 2] = string.Empty;
		this.CUBE_7[1, 1, 0] = "kocka_sarga";
		this.CUBE_7[1, 1, 1] = string.Empty;
		this.CUBE_7[1, 1, 2] = string.Empty;
		this.CUBE_7[1, 2, 0] = "kocka_piros";
		this.CUBE_7[1, 2, 1] = string.Empty;
		this.CUBE_7[1, 2, 2] = string.Empty;
		this.CUBE_7[2, 0, 0] = "kocka_piros";
		this.CUBE_7[2, 0, 1] = "kocka_sarga";
		this.CUBE_7[2, 0, 2] = "kocka_kek";
		this.CUBE_7[2, 1, 0] = "kocka_sarga";
		this.CUBE_7[2, 1, 1] = string.Empty;
		this.CUBE_7[2, 1, 2] = string.Empty;
		this.CUBE_7[2, 2, 0] = "kocka_piros";
		this.CUBE_7[2, 2, 1] = "kocka_sarga";
		this.CUBE_7[2, 2, 2] = "kocka_kek";

		this.CUBE_8[0, 0, 0] = "kocka_sarga";
		this.CUBE_8[0, 0, 1] = "kocka_kek";
		this.CUBE_8[0, 0, 2] = "kocka_sarga";
		this.CUBE_8[0, 1, 0] = string.Empty;
		this.CUBE_8[0, 1, 1] = string.Empty;
		this.CUBE_8[0, 1, 2] = string.Empty;
		this.CUBE_8[0, 2, 0] = "kocka_piros";
		this.CUBE_8[0, 2, 1] = "kocka_sarga";
		this.CUBE_8[0, 2, 2] = "kocka_piros";
		this.CUBE_8[1, 0, 0] = string.Empty;
		this.CUBE_8[1, 0, 1] = string.Empty;
		this.CUBE_8[1, 0, 2] = string.Empty;
		this.CUBE_8[1, 1, 0] = "kocka_piros";
		this.CUBE_8[1, 1, 1] = "kocka_sarga";
		this.CUBE_8[1, 1, 2] = "kocka_kek";
		this.CUBE_8[1, 2, 0] = string.Empty;
		this.CUBE_8[1, 2, 1] = string.Empty;
		this.CUBE_8[1, 2, 2] = string.Empty;
		this.CUBE_8[2, 0, 0] = "kocka_sarga";
		this.CUBE_8[2, 0, 1] = "kocka_piros";
		this.CUBE_8[2, 0, 2] = "kocka_sarga";
		this.CUBE_8[2, 1, 0] = string.Empty;
		this.CUBE_8[2, 1, 1] = string.Empty;
		this.CUBE_8[2, 1, 2] = string.Empty;
		this.CUBE_8[2, 2, 0] = "kocka_kek";
		this.CUBE_8[2, 2, 1] = "kocka_sarga";
		this.CUBE_8[2, 2, 2] = "kocka_kek";

		this.CUBE_9[0, 0, 0] = string.Empty;
		this.CUBE_9[0, 0, 1] = string.Empty;
		this.CUBE_9[0, 0, 2] = string.Empty;
		this.CUBE_9[0, 1, 0] = "kocka_kek";
		this.CUBE_9[0, 1, 1] = "kocka_piros";
		this.CUBE_9[0, 1, 2] = "kocka_piros";
		this.CUBE_9[0, 2, 0] = string.Empty;
		this.CUBE_9[0, 2, 1] = string.Empty;
		this.CUBE_9[0, 2, 2] = string.Empty;
		this.CUBE_9[1, 0, 0] = "kocka_kek";
		this.CUBE_9[1, 0, 1] = "kocka_sarga";
		this.CUBE_9[1, 0, 2] = "kocka_sarga";
		this.CUBE_9[1, 1, 0] = string.Empty;
		this.CUBE_9[1, 1, 1] = string.Empty;
		this.CUBE_9[1, 1, 2] = string.Empty;
		this.CUBE_9[1, 2, 0] = "kocka_sarga";
		this.CUBE_9[1, 2, 1] = "kocka_kek";
		this.CUBE_9[1, 2, 2] = "kocka_kek";
		this.CUBE_9[2, 0, 0] = string.Empty;
		this.CUBE_9[2, 0, 1] = string.Empty;
		this.CUBE_9[2, 0, 2] = string.Empty;
		this.CUBE_9[2, 1, 0] = "kocka_piros";
		this.CUBE_9[2, 1, 1] = "kocka_kek";
		this.CUBE_9[2, 1, 2] = "kocka_kek";
		this.CUBE_9[2, 2, 0] = string.Empty;
		this.CUBE_9[2, 2, 1] = string.Empty;
		this.CUBE_9[2, 2, 2] = string.Empty;

		this.CUBE_10[0, 0, 0] = "kocka_piros";
		this.CUBE_10[0, 0, 1] = string.Empty;
		this.CUBE_10[0, 0, 2] = string.Empty;
		this.CUBE_10[0, 1, 0] = "kocka_kek";
		this.CUBE_10[0, 1, 1] = "kocka_sarga";
		this.CUBE_10[0, 1, 2] = "kocka_kek";
		this.CUBE_10[0, 2, 0] = "kocka_kek";
		this.CUBE_10[0, 2, 1] = string.Empty;
		this.CUBE_10[0, 2, 2] = string.Empty;
		this.CUBE_10[1, 0, 0] = string.Empty;
		this.CUBE_10[1, 0, 1] = string.Empty;
		this.CUBE_10[1, 0, 2] = string.Empty;
		this.CUBE_10[1, 1, 0] = "kocka_sarga";
		this.CUBE_10[1, 1, 1] = "kocka_sarga";
		this.CUBE_10[1, 1, 2] = "kocka_sarga";
		this.CUBE_10[1, 2, 0] = "kocka_kek";
		this.CUBE_10[1, 2, 1] = string.Empty;
		this.CUBE_10[1, 2, 2] = string.Empty;
		this.CUBE_10[2, 0, 0] = "kocka_piros";
		this.CUBE_10[2, 0, 1] = string.Empty;
		this.CUBE_10[2, 0, 2] = string.Empty;
		this.CUBE_10[2, 1, 0] = "kocka_kek";
		this.CUBE_10[2, 1, 1] = "kocka_sarga";
		this.CUBE_10[2, 1, 2] = "kocka_kek";
		this.CUBE_10[2, 2, 0] = "kocka_kek";
		this.CUBE_10[2, 2, 1] = string.Empty;
		this.CUBE_10[2, 2, 2] = string.Empty;

		this.CUBE_11[0, 0, 0] = "kocka_sarga";
		this.CUBE_11[0, 0, 1] = "kocka_sarga";
		this.CUBE_11[0, 0, 2] = string.Empty;
		this.CUBE_11[0, 1, 0] = "kocka_kek";
		this.CUBE_11[0, 1, 1] = string.Empty;
		this.CUBE_11[0, 1, 2] = string.Empty;
		this.CUBE_11[0, 2, 0] = "kocka_piros";
		this.CUBE_11[0, 2, 1] = "kocka_piros";
		this.CUBE_11[0, 2, 2] = "kocka_piros";
		this.CUBE_11[1, 0, 0] = "kocka_kek";
		this.CUBE_11[1, 0, 1] = string.Empty;
		this.CUBE_11[1, 0, 2] = string.Empty;
		this.CUBE_11[1, 1, 0] = string.Empty;
		this.CUBE_11[1, 1, 1] = string.Empty;
		this.CUBE_11[1, 1, 2] = string.Empty;
		this.CUBE_11[1, 2, 0] = "kocka_kek";
		this.CUBE_11[1, 2, 1] = string.Empty;
		this.CUBE_11[1, 2, 2] = string.Empty;
		this.CUBE_11[2, 0, 0] = "kocka_piros";
		this.CUBE_11[2, 0, 1] = "kocka_piros";
		this.CUBE_11[2, 0, 2] = string.Empty;
		this.CUBE_11[2, 1, 0] = "kocka_kek";
		this.CUBE_11[2, 1, 1] = string.Empty;
		this.CUBE_11[2, 1, 2] = string.Empty;
		this.CUBE_11[2, 2, 0] = "kocka_sarga";
		this.CUBE_11[2, 2, 1] = "kocka_sarga";
		this.CUBE_11[2, 2, 2] = "kocka_sarga";
	}

	public override void CreateReferences()
	{
		// Builds the two lookup tables the rest of the class depends on. Hashtable.Add throws on a
		// key that is already present, so this must run only once per instance.
		int i;
		i = default(int);
		// Every object carrying CubeHandlerAlakzatokKirakasa becomes a cube. Its current material
		// colour and world position are recorded as the values ResetCubes and Deselect restore, so
		// this must run before any cube is tinted or moved.
		CubeHandlerAlakzatokKirakasa[] allCubes = (CubeHandlerAlakzatokKirakasa[])UnityEngine.Object.FindObjectsOfType(typeof(CubeHandlerAlakzatokKirakasa));
		i = 0;
		CubeLogicAlakzatokKirakasa cubeLogicAlakzatokKirakasa;
		for (; i < allCubes.Length; i++)
		{
			cubeLogicAlakzatokKirakasa = new CubeLogicAlakzatokKirakasa();
			cubeLogicAlakzatokKirakasa.@object = allCubes[i].gameObject;
			cubeLogicAlakzatokKirakasa.built = false;
			cubeLogicAlakzatokKirakasa.index.ResetIndex();
			cubeLogicAlakzatokKirakasa.origColor = allCubes[i].gameObject.GetComponent<Renderer>().material.color;
			cubeLogicAlakzatokKirakasa.origPosition = allCubes[i].gameObject.transform.position;
			this.cubes.Add(allCubes[i].gameObject, cubeLogicAlakzatokKirakasa);
		}
		int posIndexOffset = 0;
		i = 0;
		// Looks up p_0, p_1 and so on under PARENT_POSITION. Names that are not found are skipped
		// without using up a triple: if p_0 is absent, p_1 receives (0,0,0) and p_2 receives
		// (1,0,0).
		for (; i <= this.NUM_POS; i++)
		{
			GameObject posObject = GameObject.Find(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(this.PARENT_POSITION, "/"), this.OBJECT_POSITION), "_"), i).ToString());
			if (posObject != null)
			{
				PositionLogicAlakzatokKirakasa posLogicAlakzatokKirakasa = new PositionLogicAlakzatokKirakasa();
				posLogicAlakzatokKirakasa.@object = posObject;
				posLogicAlakzatokKirakasa.empty = true;
				posLogicAlakzatokKirakasa.index.x = RuntimeServices.UnboxInt32(this.POSITION_INDEXES[posIndexOffset]);
				posLogicAlakzatokKirakasa.index.y = RuntimeServices.UnboxInt32(this.POSITION_INDEXES[posIndexOffset + 1]);
				posLogicAlakzatokKirakasa.index.z = RuntimeServices.UnboxInt32(this.POSITION_INDEXES[posIndexOffset + 2]);
				this.positions.Add(posObject, posLogicAlakzatokKirakasa);
				// Moves to the next triple only after a position has been found and registered.
				posIndexOffset += 3;
			}
		}
		// Floor object whose handler receives occlusion settings; SetFloorOcclusion does nothing
		// when it is not found.
		this.floor = GameObject.Find(RuntimeServices.op_Addition(RuntimeServices.op_Addition(this.PARENT_ROOT, "/"), this.OBJECT_FLOOR).ToString());
	}

	public override void ResetCubes()
	{
		// Returns every cube to its recorded start state: not built, index reset, original colour
		// and original world position. gameArray is left alone, so callers clear or rewrite it
		// separately.
		GameObject key;
		IEnumerator iterator = this.cubes.Keys.GetEnumerator();
		while (iterator.MoveNext())
		{
			object item = iterator.Current;
			if (!(item is GameObject))
			{
				item = RuntimeServices.Coerce(item, typeof(GameObject));
			}
			key = (GameObject)item;
			((CubeLogicAlakzatokKirakasa)this.cubes[key]).built = false;
			UnityRuntimeServices.Update(iterator, key);
			((CubeLogicAlakzatokKirakasa)this.cubes[key]).index.ResetIndex();
			UnityRuntimeServices.Update(iterator, key);
			key.GetComponent<Renderer>().material.color = ((CubeLogicAlakzatokKirakasa)this.cubes[key]).origColor;
			UnityRuntimeServices.Update(iterator, key);
			key.transform.position = ((CubeLogicAlakzatokKirakasa)this.cubes[key]).origPosition;
			UnityRuntimeServices.Update(iterator, key);
		}
	}

	public override void ResetPositions()
	{
		// Marks every position free; the cubes' built flags are handled by ResetCubes.
		GameObject key;
		IEnumerator iterator = this.positions.Keys.GetEnumerator();
		while (iterator.MoveNext())
		{
			object item = iterator.Current;
			if (!(item is GameObject))
			{
				item = RuntimeServices.Coerce(item, typeof(GameObject));
			}
			key = (GameObject)item;
			((PositionLogicAlakzatokKirakasa)this.positions[key]).empty = true;
			UnityRuntimeServices.Update(iterator, key);
		}
	}

	public override void ResetWindow()
	{
		// Clears the task text and sets both images to the "image_empty" entry of images (null if
		// it is not there), then hides the window.
		if (this.windowFeladat != null)
		{
			((WindowQuiz)this.windowFeladat).SetQuestion(string.Empty);
			this.windowFeladat.SetImages(new Texture2D[] {this.LoadResourceImage(this.IMAGE_EMPTY), this.LoadResourceImage(this.IMAGE_EMPTY)});
			((WindowQuiz)this.windowFeladat).Hide();
		}
	}

	public override void ResetButton()
	{
		// Hides the next button and re-arms auto-continue, so each task advances on its own
		// autoContinueTime seconds after DoWhatNext shows the button.
		this.buttonNextVisible = false;
		this.buttonNextMouseDown = false;
		this.startTimeContinue = 0;
		this.autoContinue = true;
	}

	public override void ResetSymbol()
	{
		// Hides the symbol, restores full alpha and its original local position, and stops the
		// Update animation, so DoAnimateSymbol starts each flight from the same place.
		if (this.rightSymbol != null)
		{
			this.rightSymbol.GetComponent<Renderer>().enabled = false;
			float alpha = (float)1;
			Color color = this.rightSymbol.GetComponent<Renderer>().material.color;
			color.a = alpha;
			this.rightSymbol.GetComponent<Renderer>().material.color = color;
			this.rightSymbol.transform.localPosition = this.rightSymbolOrigPos;
		}
		this.IsRightSymbolAnimating = false;
	}

	public override void ResetSounds()
	{
	}

	public override void SetCubesOcclusion(bool occlusion)
	{
		// Pushes the flag to the handler on every cube. Game flow sets it true while a task is
		// being built, and false once the task is solved, its solution is shown, or before start.
		GameObject key;
		CubeHandlerAlakzatokKirakasa handler;
		IEnumerator iterator = this.cubes.Keys.GetEnumerator();
		while (iterator.MoveNext())
		{
			object item = iterator.Current;
			if (!(item is GameObject))
			{
				item = RuntimeServices.Coerce(item, typeof(GameObject));
			}
			key = (GameObject)item;
			handler = (CubeHandlerAlakzatokKirakasa)key.GetComponent(typeof(CubeHandlerAlakzatokKirakasa));
			UnityRuntimeServices.Update(iterator, key);
			if (handler != null)
			{
				handler.occlusion = occlusion;
			}
		}
	}

	public override void SetCubesVisible(bool visible, bool unbuiltOnly)
	{
		// With unbuiltOnly false every cube renderer is switched. With it true, only cubes whose
		// built flag is false change; DoShowCurrentSolution uses this form to hide loose cubes
		// after laying out the answer.
		GameObject key;
		IEnumerator iterator = this.cubes.Keys.GetEnumerator();
		while (iterator.MoveNext())
		{
			object item = iterator.Current;
			if (!(item is GameObject))
			{
				item = RuntimeServices.Coerce(item, typeof(GameObject));
			}
			key = (GameObject)item;
			// Cubes without a Renderer are skipped.
			if (key.GetComponent<Renderer>() != null)
			{
				if (!unbuiltOnly || (unbuiltOnly && !((CubeLogicAlakzatokKirakasa)this.cubes[key]).built))
				{
					key.GetComponent<Renderer>().enabled = visible;
					UnityRuntimeServices.Update(iterator, key);
				}
			}
		}
	}

	public override void SetPositionsOcclusion(bool occlusion)
	{
		// Same as SetCubesOcclusion, for the position objects; positions lacking the handler are
		// skipped.
		GameObject key;
		PositionHandlerAlakzatokKirakasa handler;
		IEnumerator iterator = this.positions.Keys.GetEnumerator();
		while (iterator.MoveNext())
		{
			object item = iterator.Current;
			if (!(item is GameObject))
			{
				item = RuntimeServices.Coerce(item, typeof(GameObject));
			}
			key = (GameObject)item;
			handler = (PositionHandlerAlakzatokKirakasa)key.GetComponent(typeof(PositionHandlerAlakzatokKirakasa));
			UnityRuntimeServices.Update(iterator, key);
			if (handler != null)
			{
				handler.occlusion = occlusion;
			}
		}
	}

	public override void SetFloorOcclusion(bool occlusion)
	{
		if (this.floor != null)
		{
			FloorHandlerAlakzatokKirakasa floorHandler = (FloorHandlerAlakzatokKirakasa)this.floor.GetComponent(typeof(FloorHandlerAlakzatokKirakasa));
			if (floorHandler != null)
			{
				floorHandler.occlusion = occlusion;
			}
		}
	}

	public override void InitArray(object array)
	{
		// Clears the given 3×3×3 string grid in place, setting every cell to string.Empty. The
		// array created on this line is replaced by the argument before it is used.
		string[,,] grid = (string[,,])System.Array.CreateInstance(typeof(string), new int[]{3, 3, 3});
		object arrayRef = array;
		if (!(array is string[,,]))
		{
			arrayRef = RuntimeServices.Coerce(arrayRef, typeof(string[,,]));
		}
		grid = (string[,,])arrayRef;
		int x = 0;
		for (; x < this.DIM_X; x++)
		{
			int y = 0;
			for (; y < this.DIM_Y; y++)
			{
				int z = 0;
				for (; z < this.DIM_Z; z++)
				{
					grid[x, y, z] = string.Empty;
				}
			}
		}
	}

	public override void CopyArray(object source, object destination)
	{
		// Overwrites destination with source cell by cell. destination is first cleared by
		// InitArray, so no earlier value survives.
		string[,,] src = (string[,,])System.Array.CreateInstance(typeof(string), new int[]{3, 3, 3});
		string[,,] dest = (string[,,])System.Array.CreateInstance(typeof(string), new int[]{3, 3, 3});
		object sourceRef = source;
		if (!(source is string[,,]))
		{
			sourceRef = RuntimeServices.Coerce(sourceRef, typeof(string[,,]));
		}
		src = (string[,,])sourceRef;
		object destinationRef = destination;
		if (!(destination is string[,,]))
		{
			destinationRef = RuntimeServices.Coerce(destinationRef, typeof(string[,,]));
		}
		dest = (string[,,])destinationRef;
		this.InitArray(dest);
		int x = 0;
		for (; x < this.DIM_X; x++)
		{
			int y = 0;
			for (; y < this.DIM_Y; y++)
			{
				int z = 0;
				for (; z < this.DIM_Z; z++)
				{
					dest[x, y, z] = src[x, y, z];
				}
			}
		}
	}

	public override void RotateArray90(object source, object destination)
	{
		// Writes into destination the source turned 90° in the x-y plane, keeping each z level: a
		// cell at [x, y, z] lands at [DIM_X - y - 1, x, z]. For example, [0, 0, z] moves to [2, 0,
		// z], [2, 0, z] to [2, 2, z], [2, 2, z] to [0, 2, z], and [0, 2, z] back to [0, 0, z]. The
		// centre [1, 1, z] stays where it is.
		string[,,] src = (string[,,])System.Array.CreateInstance(typeof(string), new int[]{3, 3, 3});
		string[,,] dest = (string[,,])System.Array.CreateInstance(typeof(string), new int[]{3, 3, 3});
		object sourceRef = source;
		if (!(source is string[,,]))
		{
			sourceRef = RuntimeServices.Coerce(sourceRef, typeof(string[,,]));
		}
		src = (string[,,])sourceRef;
		object destinationRef = destination;
		if (!(destination is string[,,]))
		{
			destinationRef = RuntimeServices.Coerce(destinationRef, typeof(string[,,]));
		}
		dest = (string[,,])destinationRef;
		this.InitArray(dest);
		int x = 0;
		for (; x < this.DIM_X; x++)
		{
			int y = 0;
			for (; y < this.DIM_Y; y++)
			{
				int z = 0;
				for (; z < this.DIM_Z; z++)
				{
					// DIM_X is used for the new x coordinate, which works because the grid is
					// square in x and y.
					dest[this.DIM_X - y - 1, x, z] = src[x, y, z];
				}
			}
		}
	}

	public override bool ArrayEquals(object array1, object array2)
	{
		// Compares two grids cell by cell using string value equality; isEqual starts true and
		// turns false at the first differing cell.
		string[,,] a = (string[,,])System.Array.CreateInstance(typeof(string), new int[]{3, 3, 3});
		string[,,] b = (string[,,])System.Array.CreateInstance(typeof(string), new int[]{3, 3, 3});
		object array1Ref = array1;
		if (!(array1 is string[,,]))
		{
			array1Ref = RuntimeServices.Coerce(array1Ref, typeof(string[,,]));
		}
		a = (string[,,])array1Ref;
		object array2Ref = array2;
		if (!(array2 is string[,,]))
		{
			array2Ref = RuntimeServices.Coerce(array2Ref, typeof(string[,,]));
		}
		b = (string[,,])array2Ref;
		bool isEqual = true;
		int x = 0;
		for (; x < this.DIM_X; x++)
		{
			int y = 0;
			for (; y < this.DIM_Y; y++)
			{
				int z = 0;
				for (; z < this.DIM_Z; z++)
				{
					if (a[x, y, z] != b[x, y, z])
					{
						isEqual = false;
						// break leaves only the z loop. The outer loops keep scanning, but nothing
						// sets isEqual back to true, so the result stays correct.
						break;
					}
				}
			}
		}
		return isEqual;
	}

	public override bool ArrayEqualsWithRotate(object array1, object array2)
	{
		// Tries a as given, then turned 90°, 180° and 270°, against b, and stops at the first
		// match; a build therefore counts as solved whichever side of the grid the player started
		// from. Each turn is applied to the previous result, so src, dest and finalArray hold the
		// three successive rotations.
		string[,,] a = (string[,,])System.Array.CreateInstance(typeof(string), new int[]{3, 3, 3});
		string[,,] b = (string[,,])System.Array.CreateInstance(typeof(string), new int[]{3, 3, 3});
		object array1Ref = array1;
		if (!(array1 is string[,,]))
		{
			array1Ref = RuntimeServices.Coerce(array1Ref, typeof(string[,,]));
		}
		a = (string[,,])array1Ref;
		object array2Ref = array2;
		if (!(array2 is string[,,]))
		{
			array2Ref = RuntimeServices.Coerce(array2Ref, typeof(string[,,]));
		}
		b = (string[,,])array2Ref;
		string[,,] src = (string[,,])System.Array.CreateInstance(typeof(string), new int[]{3, 3, 3});
		string[,,] dest = (string[,,])System.Array.CreateInstance(typeof(string), new int[]{3, 3, 3});
		string[,,] finalArray = (string[,,])System.Array.CreateInstance(typeof(string), new int[]{3, 3, 3});
		bool isEqual = false;
		isEqual = this.ArrayEquals(a, b);
		if (!(isEqual))
		{
			this.RotateArray90(a, src);
			isEqual = this.ArrayEquals(src, b);
		}
		if (!(isEqual))
		{
			this.RotateArray90(src, dest);
			isEqual = this.ArrayEquals(dest, b);
		}
		if (!(isEqual))
		{
			this.RotateArray90(dest, finalArray);
			isEqual = this.ArrayEquals(finalArray, b);
		}
		return isEqual;
	}

	public override void BlendArray(UnityScript.Lang.Array array, int count)
	{
		// Shuffles the array in place with count random swaps. Random.Range with int arguments
		// excludes its upper bound, so both indexes lie in 0 to length - 1, and drawing the same
		// index twice skips that swap. With 50 swaps over 11 entries, any order can come out.
		object tmp = null;
		int i = 0;
		for (; i < count; i++)
		{
			int index1 = UnityEngine.Random.Range(0, array.length);
			int index2 = UnityEngine.Random.Range(0, array.length);
			if (index1 != index2)
			{
				tmp = array[index1];
				array[index1] = array[index2];
				array[index2] = tmp;
			}
		}
	}

	public override void SetTempArray(int num)
	{
		// Points tempArray at the target grid for task numbers 1 to 11 and sets it to null for
		// anything else, such as the -1 passed by DoBeforeStart. The grid is shared rather than
		// copied, and the methods here only read it.
		int taskNumber = num;
		if (taskNumber == 1)
		{
			this.tempArray = this.CUBE_1;
		}
		else
		{
			if (taskNumber == 2)
			{
				this.tempArray = this.CUBE_2;
			}
			else
			{
				if (taskNumber == 3)
				{
					this.tempArray = this.CUBE_3;
				}
				else
				{
					if (taskNumber == 4)
					{
						this.tempArray = this.CUBE_4;
					}
					else
					{
						if (taskNumber == 5)
						{
							this.tempArray = this.CUBE_5;
						}
						else
						{
							if (taskNumber == 6)
							{
								this.tempArray = this.CUBE_6;
							}
							else
							{
								if (taskNumber == 7)
								{
									this.tempArray = this.CUBE_7;
								}
								else
								{
									if (taskNumber == 8)
									{
										this.tempArray = this.CUBE_8;
									}
									else
									{
										if (taskNumber == 9)
										{
											this.tempArray = this.CUBE_9;
										}
										else
										{
											if (taskNumber == 10)
											{
												this.tempArray = this.CUBE_10;
											}
											else
											{
												if (taskNumber == 11)
												{
													this.tempArray = this.CUBE_11;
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
	}

	public override bool IsCube(GameObject _object)
	{
		// Linear scan of the cube keys; it is true only for objects registered by
		// CreateReferences.
		bool isCube = false;
		GameObject key;
		IEnumerator iterator = this.cubes.Keys.GetEnumerator();
		while (iterator.MoveNext())
		{
			object item = iterator.Current;
			if (!(item is GameObject))
			{
				item = RuntimeServices.Coerce(item, typeof(GameObject));
			}
			key = (GameObject)item;
			if (_object == key)
			{
				isCube = true;
				break;
			}
		}
		return isCube;
	}

	public override bool IsPosition(GameObject _object)
	{
		// Same scan, over the position keys.
		bool isPosition = false;
		GameObject key;
		IEnumerator iterator = this.positions.Keys.GetEnumerator();
		while (iterator.MoveNext())
		{
			object item = iterator.Current;
			if (!(item is GameObject))
			{
				item = RuntimeServices.Coerce(item, typeof(GameObject));
			}
			key = (GameObject)item;
			if (_object == key)
			{
				isPosition = true;
				break;
			}
		}
		return isPosition;
	}

	public override bool FirstOnPosition(GameObject cube)
	{
		// A cube at z 0 stands directly on a position, so only such cubes free or occupy a
		// position's empty flag.
		return ((CubeLogicAlakzatokKirakasa)this.cubes[cube]).index.z == 0;
	}

	public override bool HasCubeOnTop(GameObject cube)
	{
		// A cube at the top level cannot have anything above it, so the scan is skipped.
		// Otherwise, any cube with the same x and y and a larger z counts as on top.
		bool hasCube = false;
		if (((CubeLogicAlakzatokKirakasa)this.cubes[cube]).index.z == 2)
		{
			hasCube = false;
		}
		else
		{
			GameObject key;
			IEnumerator iterator = this.cubes.Keys.GetEnumerator();
			while (iterator.MoveNext())
			{
				object item = iterator.Current;
				if (!(item is GameObject))
				{
					item = RuntimeServices.Coerce(item, typeof(GameObject));
				}
				key = (GameObject)item;
				if ((((CubeLogicAlakzatokKirakasa)this.cubes[key]).index.x == ((CubeLogicAlakzatokKirakasa)this.cubes[cube]).index.x) && (((CubeLogicAlakzatokKirakasa)this.cubes[key]).index.y == ((CubeLogicAlakzatokKirakasa)this.cubes[cube]).index.y) && (((CubeLogicAlakzatokKirakasa)this.cubes[key]).index.z > ((CubeLogicAlakzatokKirakasa)this.cubes[cube]).index.z))
				{
					hasCube = true;
					break;
				}
			}
		}
		return hasCube;
	}

	public override GameObject GetPositionOfCube(GameObject cube)
	{
		// Finds the position under a cube by matching x and y only, since every position has z 0;
		// returns null if none matches.
		GameObject pos = null;
		GameObject key;
		IEnumerator iterator = this.positions.Keys.GetEnumerator();
		while (iterator.MoveNext())
		{
			object item = iterator.Current;
			if (!(item is GameObject))
			{
				item = RuntimeServices.Coerce(item, typeof(GameObject));
			}
			key = (GameObject)item;
			if ((((PositionLogicAlakzatokKirakasa)this.positions[key]).index.x == ((CubeLogicAlakzatokKirakasa)this.cubes[cube]).index.x) && (((PositionLogicAlakzatokKirakasa)this.positions[key]).index.y == ((CubeLogicAlakzatokKirakasa)this.cubes[cube]).index.y))
			{
				pos = key;
				UnityRuntimeServices.Update(iterator, key);
				break;
			}
		}
		return pos;
	}

	public override GameObject GetPositionByIndex(IndexLogicAlakzatokKirakasa index)
	{
		return this.GetPositionByIndex(index.x, index.y, index.z);
	}

	public override GameObject GetPositionByIndex(int x, int y, int z)
	{
		// The z argument is ignored because a position is identified by x and y alone; this lets
		// BuildFromArray pass the cell's z directly.
		GameObject pos = null;
		GameObject key;
		IEnumerator iterator = this.positions.Keys.GetEnumerator();
		while (iterator.MoveNext())
		{
			object item = iterator.Current;
			if (!(item is GameObject))
			{
				item = RuntimeServices.Coerce(item, typeof(GameObject));
			}
			key = (GameObject)item;
			if ((((PositionLogicAlakzatokKirakasa)this.positions[key]).index.x == x) && (((PositionLogicAlakzatokKirakasa)this.positions[key]).index.y == y))
			{
				pos = key;
				UnityRuntimeServices.Update(iterator, key);
				break;
			}
		}
		return pos;
	}

	public override void Deselect(GameObject cube)
	{
		// Does nothing unless the cube is the selected one, so it can be called after every move.
		if (cube == this.selected)
		{
			cube.GetComponent<Renderer>().material.color = ((CubeLogicAlakzatokKirakasa)this.cubes[cube]).origColor;
			this.selected = null;
		}
	}

	public override void Select(GameObject cube)
	{
		// The previous selection's colour is restored first, which keeps at most one cube tinted.
		if (this.selected != null)
		{
			this.Deselect(this.selected);
		}
		this.selected = cube;
		this.selected.GetComponent<Renderer>().material.color = this.COLOR_SELECTED;
	}

	public override void AddTo(GameObject cube, GameObject whereTo)
	{
		// Moves cube onto whereTo, which may be a free position (ground level) or a cube (one
		// level higher); anything else is ignored. If the cube was already built, its old
		// gameArray cell is cleared and, if it stood on the ground, its old position is freed
		// before the new place is taken. Each move ends with a solution check against tempArray.
		GameObject pos = null;
		IndexLogicAlakzatokKirakasa indexlogicalakzatokkirakasa = null;
		if (this.IsPosition(whereTo))
		{
			if (((CubeLogicAlakzatokKirakasa)this.cubes[cube]).built)
			{
				indexlogicalakzatokkirakasa = ((CubeLogicAlakzatokKirakasa)this.cubes[cube]).index;
				// The old cell must be cleared before CopyValueFrom overwrites the index below,
				// because the old coordinates are lost after that.
				this.gameArray[indexlogicalakzatokkirakasa.x, indexlogicalakzatokkirakasa.y, indexlogicalakzatokkirakasa.z] = string.Empty;
				if (this.FirstOnPosition(cube))
				{
					pos = this.GetPositionOfCube(cube);
					if (pos != null)
					{
						((PositionLogicAlakzatokKirakasa)this.positions[pos]).empty = true;
					}
				}
			}
			((CubeLogicAlakzatokKirakasa)this.cubes[cube]).built = true;
			((PositionLogicAlakzatokKirakasa)this.positions[whereTo]).empty = false;
			((CubeLogicAlakzatokKirakasa)this.cubes[cube]).index.CopyValueFrom(((PositionLogicAlakzatokKirakasa)this.positions[whereTo]).index);
			indexlogicalakzatokkirakasa = ((CubeLogicAlakzatokKirakasa)this.cubes[cube]).index;
			// The stored value is the object name without its numeric suffix ("kocka_piros_4"
			// becomes "kocka_piros"), so it can be compared with the colour names in the CUBE_n
			// grids.
			this.gameArray[indexlogicalakzatokkirakasa.x, indexlogicalakzatokkirakasa.y, indexlogicalakzatokkirakasa.z] = this.RemoveNumFromName(cube.name);
			cube.transform.position = whereTo.transform.position;
			this.Deselect(cube);
			if (this.ArrayEqualsWithRotate(this.gameArray, this.tempArray))
			{
				this.DoCurrentQuestionDone();
			}
		}
		else
		{
			// Stacking copies the target cube's index and adds one to z; CubeClick only calls this
			// for targets below level 2, so z stays within 0 to 2.
			if (this.IsCube(whereTo))
			{
				if (((CubeLogicAlakzatokKirakasa)this.cubes[cube]).built)
				{
					indexlogicalakzatokkirakasa = ((CubeLogicAlakzatokKirakasa)this.cubes[cube]).index;
					this.gameArray[indexlogicalakzatokkirakasa.x, indexlogicalakzatokkirakasa.y, indexlogicalakzatokkirakasa.z] = string.Empty;
					if (this.FirstOnPosition(cube))
					{
						pos = this.GetPositionOfCube(cube);
						if (pos != null)
						{
							((PositionLogicAlakzatokKirakasa)this.positions[pos]).empty = true;
						}
					}
				}
				((CubeLogicAlakzatokKirakasa)this.cubes[cube]).built = true;
				((CubeLogicAlakzatokKirakasa)this.cubes[cube]).index.CopyValueFrom(((CubeLogicAlakzatokKirakasa)this.cubes[whereTo]).index);
				((CubeLogicAlakzatokKirakasa)this.cubes[cube]).index.z = ((CubeLogicAlakzatokKirakasa)this.cubes[cube]).index.z + 1;
				indexlogicalakzatokkirakasa = ((CubeLogicAlakzatokKirakasa)this.cubes[cube]).index;
				this.gameArray[indexlogicalakzatokkirakasa.x, indexlogicalakzatokkirakasa.y, indexlogicalakzatokkirakasa.z] = this.RemoveNumFromName(cube.name);
				// The cube is raised ZOFFSET above the target cube. A cube placed on a level-1
				// cube therefore ends up 2 × ZOFFSET (0.2) above the position, the same height
				// BuildFromArray gives z 2.
				cube.transform.position = whereTo.transform.position + new Vector3((float)0, this.ZOFFSET, (float)0);
				this.Deselect(cube);
				if (this.ArrayEqualsWithRotate(this.gameArray, this.tempArray))
				{
					this.DoCurrentQuestionDone();
				}
			}
		}
	}

	public override void Remove(GameObject cube)
	{
		// Sends a built cube back to its start position and erases it from gameArray. The solution
		// check runs here too, because taking a cube away can make the build match.
		cube.transform.position = ((CubeLogicAlakzatokKirakasa)this.cubes[cube]).origPosition;
		GameObject pos;
		if (this.FirstOnPosition(cube))
		{
			pos = this.GetPositionOfCube(cube);
			if (pos != null)
			{
				((PositionLogicAlakzatokKirakasa)this.positions[pos]).empty = true;
			}
		}
		((CubeLogicAlakzatokKirakasa)this.cubes[cube]).built = false;
		IndexLogicAlakzatokKirakasa indexlogicalakzatokkirakasa = ((CubeLogicAlakzatokKirakasa)this.cubes[cube]).index;
		// The cell is cleared using the old index before ResetIndex wipes it on the next line.
		this.gameArray[indexlogicalakzatokkirakasa.x, indexlogicalakzatokkirakasa.y, indexlogicalakzatokkirakasa.z] = string.Empty;
		((CubeLogicAlakzatokKirakasa)this.cubes[cube]).index.ResetIndex();
		this.Deselect(cube);
		if (this.ArrayEqualsWithRotate(this.gameArray, this.tempArray))
		{
			this.DoCurrentQuestionDone();
		}
	}

	public override void BuildFromArray(object source)
	{
		// Lays out a finished build from source. gameArray becomes a copy of source, all cubes and
		// positions are reset, and then each coloured cell is given a cube object. Cells are
		// visited with x outermost and z innermost, and each colour keeps its own counter starting
		// at 1, so the first yellow cell takes "kocka_sarga_1", the second "kocka_sarga_2", and so
		// on under PARENT_CUBE.
		string[,,] sourceArray = (string[,,])System.Array.CreateInstance(typeof(string), new int[]{3, 3, 3});
		object sourceRef = source;
		if (!(source is string[,,]))
		{
			sourceRef = RuntimeServices.Coerce(sourceRef, typeof(string[,,]));
		}
		sourceArray = (string[,,])sourceRef;
		int yellow = 1;
		int blue = 1;
		int red = 1;
		this.CopyArray(sourceArray, this.gameArray);
		this.ResetPositions();
		this.ResetCubes();
		int x;
		x = 0;
		for (; x < this.DIM_X; x++)
		{
			int y;
			y = 0;
			for (; y < this.DIM_Y; y++)
			{
				int z;
				z = 0;
				for (; z < this.DIM_Z; z++)
				{
					string foundObjectName = string.Empty;
					if (sourceArray[x, y, z] == this.OBJECT_YELLOW)
					{
						foundObjectName = RuntimeServices.Coerce(RuntimeServices.op_Addition(RuntimeServices.op_Addition(this.OBJECT_YELLOW, "_"), yellow), typeof(string)).ToString();
						yellow++;
					}
					else
					{
						if (sourceArray[x, y, z] == this.OBJECT_BLUE)
						{
							foundObjectName = RuntimeServices.Coerce(RuntimeServices.op_Addition(RuntimeServices.op_Addition(this.OBJECT_BLUE, "_"), blue), typeof(string)).ToString();
							blue++;
						}
						else
						{
							if (sourceArray[x, y, z] == this.OBJECT_RED)
							{
								foundObjectName = RuntimeServices.Coerce(RuntimeServices.op_Addition(RuntimeServices.op_Addition(this.OBJECT_RED, "_"), red), typeof(string)).ToString();
								red++;
							}
						}
					}
					if (foundObjectName != string.Empty)
					{
						// If the named cube or the position is not found, the cell is skipped in
						// the scene but stays in gameArray, which was copied beforehand.
						GameObject found = GameObject.Find(RuntimeServices.op_Addition(RuntimeServices.op_Addition(this.PARENT_CUBE, "/"), foundObjectName).ToString());
						GameObject posFound = this.GetPositionByIndex(x, y, z);
						if (found != null && posFound != null)
						{
							// The cube is lifted z × ZOFFSET above the position, for example 0.2
							// for z 2.
							found.transform.position = posFound.transform.position + new Vector3((float)0, z * this.ZOFFSET, (float)0);
							((CubeLogicAlakzatokKirakasa)this.cubes[found]).built = true;
							((CubeLogicAlakzatokKirakasa)this.cubes[found]).index.CopyValueFrom(x, y, z);
							// Only the ground-level cube marks its position as taken, as in AddTo.
							if (z == 0)
							{
								((PositionLogicAlakzatokKirakasa)this.positions[posFound]).empty = false;
							}
						}
					}
				}
			}
		}
	}

	public override void CubeClick(GameObject cube)
	{
		// Clicking the selected cube deselects it, and clicking a loose cube selects it. Clicking
		// a built cube stacks the current selection on it when it is below level 2 with nothing
		// above; otherwise the clicked cube is selected if it is the top of its stack. A cube with
		// another on top can be neither picked up nor stacked on.
		if (cube == this.selected)
		{
			this.Deselect(cube);
			this.clickSound.Play();
		}
		else
		{
			if (!((CubeLogicAlakzatokKirakasa)this.cubes[cube]).built)
			{
				this.Select(cube);
				this.clickSound.Play();
			}
			else
			{
				if (((CubeLogicAlakzatokKirakasa)this.cubes[cube]).built)
				{
					// The selected != cube test keeps a cube from being stacked on itself.
					if ((this.selected != null) && (this.selected != cube) && ((((CubeLogicAlakzatokKirakasa)this.cubes[cube]).index.z < 2) && (!this.HasCubeOnTop(cube))))
					{
						this.AddTo(this.selected, cube);
						this.putSound.Play();
					}
					else
					{
						if ((((CubeLogicAlakzatokKirakasa)this.cubes[cube]).index.z == 2) || (!this.HasCubeOnTop(cube)))
						{
							this.Select(cube);
							this.clickSound.Play();
						}
					}
				}
			}
		}
	}

	public override void PositionClick(GameObject position)
	{
		// A position accepts a cube only while it is empty and something is selected.
		if ((this.selected != null) && ((PositionLogicAlakzatokKirakasa)this.positions[position]).empty)
		{
			this.AddTo(this.selected, position);
			this.putSound.Play();
		}
	}

	public override void FloorClick(GameObject floor)
	{
		// Clicking the floor takes back the selected cube only if it is built; a loose selected
		// cube stays selected.
		if ((this.selected != null) && ((CubeLogicAlakzatokKirakasa)this.cubes[this.selected]).built)
		{
			this.Remove(this.selected);
			this.putSound.Play();
		}
	}

	public override string RemoveNumFromName(string objectName)
	{
		// Cuts the name at its last underscore: "kocka_kek_3" gives "kocka_kek". For a name with
		// no underscore, LastIndexOf returns -1, which string.Remove rejects with an exception.
		int underscoreIndex = objectName.LastIndexOf("_");
		return objectName.Remove(underscoreIndex, objectName.Length - underscoreIndex);
	}

	public override void Update()
	{
		// Drives the success symbol, the auto-continue timer and the doStartGame flag each frame;
		// because of this early return, all three run only while rightSymbol is assigned.
		if (this.rightSymbol == null)
		{
			return;
		}
		// The symbol flies toward whichever camera the camera manager reports as current.
		Camera kameraParams = k.cameraManager.GetCurrentCamera().GetComponent<Camera>();
		if (this.IsRightSymbolAnimating)
		{
			// Lerp with t = deltaTime / 1.8 closes a fixed share of the remaining gap each frame,
			// about 0.93% at 60 frames per second. The motion therefore slows as the symbol nears
			// the camera, and it ends through symbolFadeDistance rather than by arrival.
			this.rightSymbol.transform.position = Vector3.Lerp(this.rightSymbol.transform.position, kameraParams.transform.position, Time.deltaTime / 1.8f);
			if (!((Vector3.Distance(this.rightSymbol.transform.position, kameraParams.transform.position) >= this.symbolFadeDistance)))
			{
				this.DoStopSymbolAnimation();
			}
		}
		// Advances once autoContinueTime seconds have passed since DoWhatNext stamped
		// startTimeContinue; buttonNextVisible is cleared first so the next frame does not advance
		// again.
		if ((this.buttonNextVisible) && (this.autoContinue) && (((Time.time - this.startTimeContinue) >= this.autoContinueTime)))
		{
			this.buttonNextVisible = false;
			this.startTimeContinue = 0;
			this.DoNextQuestion();
		}
		if (this.doStartGame)
		{
			this.DoStartGame();
			this.doStartGame = false;
		}
	}

	public override void DoBeforeStart()
	{
		// Idle setup used by Start: empty build, no target (tempArray null), occlusion off for
		// every handler, all cubes visible, and symbol, button and window reset.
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
		// Shuffles the task order, starts from its first entry and sets maxQuestion to the queue
		// length before showing the first task. Occlusion is switched off here and switched on
		// again at the end of DoShowCurrentQuestion.
		this.StopAllCoroutines();
		this.ResetWindow();
		this.BlendArray(this.CUBE_QUEUE, 50);
		this.current = 0;
		// From here on, maxQuestion equals the queue length (11), not the constructor's 5.
		this.maxQuestion = CUBE_QUEUE.length;
		this.SetCubesOcclusion(false);
		this.SetPositionsOcclusion(false);
		this.SetFloorOcclusion(false);
		this.DoShowCurrentQuestion();
	}

	public override void DoShowCurrentQuestion()
	{
		// Sets up the task at CUBE_QUEUE[current]: clears gameArray, picks the target, drops the
		// selection, resets symbol, button, positions and cubes, fills the task window, and
		// finally turns occlusion on for cubes, positions and floor.
		this.StopAllCoroutines();
		this.InitArray(this.gameArray);
		// Queue entries are stored as objects and are unboxed to the task number SetTempArray
		// expects.
		this.SetTempArray(RuntimeServices.UnboxInt32(this.CUBE_QUEUE[this.current]));
		if (this.selected != null)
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
		if (this.windowFeladat != null)
		{
			// Texts come from the second child of the first child of the language data and are set
			// only when that data is loaded; otherwise the window keeps whatever text it last had.
			if (kData.language.dataXML != null)
			{
				((WindowQuiz)this.windowFeladat).SetQuestion(kData.language.dataXML.children[0].children[1].attributes["feladat"]);
				this.windowFeladat.SetLabels(new string[] {kData.language.dataXML.children[0].children[1].attributes["elolnezet"], kData.language.dataXML.children[0].children[1].attributes["hatulnezet"]});
			}
			// Image names join the prefix, the task number and a postfix, so task 7 gives
			// "image_7_e" and "image_7_h"; an image not found in images comes back as null.
			string elolFile = RuntimeServices.Coerce(RuntimeServices.op_Addition(RuntimeServices.op_Addition(this.IMAGE_PREFIX, this.CUBE_QUEUE[this.current]), this.IMAGE_ELOL_POSTFIX), typeof(string)).ToString();
			string hatulFile = RuntimeServices.Coerce(RuntimeServices.op_Addition(RuntimeServices.op_Addition(this.IMAGE_PREFIX, this.CUBE_QUEUE[this.current]), this.IMAGE_HATUL_POSTFIX), typeof(string)).ToString();
			this.windowFeladat.SetImages(new Texture2D[] {this.LoadResourceImage(elolFile), this.LoadResourceImage(hatulFile)});
			((WindowQuiz)this.windowFeladat).Show();
		}
		this.SetCubesOcclusion(true);
		this.SetPositionsOcclusion(true);
		this.SetFloorOcclusion(true);
	}

	public override void DoResetCurrentQuestion()
	{
		// Restarting a task is the same as showing it again, which wipes the build and returns
		// every cube to its start.
		this.DoShowCurrentQuestion();
	}

	public override void DoShowCurrentSolution()
	{
		// Does nothing while no target is set. Otherwise it builds the target exactly as stored
		// (unrotated), hides the cubes the target does not use, and turns occlusion off.
		if (RuntimeServices.ToBool(this.tempArray))
		{
			if (this.selected != null)
			{
				this.Deselect(this.selected);
			}
			this.BuildFromArray(this.tempArray);
			this.SetCubesVisible(false, true);
			this.SetCubesOcclusion(false);
			this.SetPositionsOcclusion(false);
			this.SetFloorOcclusion(false);
		}
	}

	/// <summary>
	/// The message depends on whether this was the last task: with 11 tasks, index 10 gets "vege"
	/// and any earlier index gets "kesz". The language data is read only when it is loaded, as in
	/// DoShowCurrentQuestion.
	/// </summary>
	public override void DoCurrentQuestionDone()
	{
		// Occlusion is switched off for cubes, positions and floor once a build matches.
		this.SetCubesOcclusion(false);
		this.SetPositionsOcclusion(false);
		this.SetFloorOcclusion(false);
		string answerMessage = string.Empty;
		if (kData.language.dataXML != null && this.current < (this.maxQuestion - 1))
		{
			answerMessage = kData.language.dataXML.children[0].children[1].attributes["kesz"];
		}
		else if (kData.language.dataXML != null)
		{
			answerMessage = kData.language.dataXML.children[0].children[1].attributes["vege"];
		}
		if (this.windowFeladat != null)
		{
			((WindowQuiz)this.windowFeladat).SetQuestion(answerMessage);
			((WindowQuiz)this.windowFeladat).Show();
		}
		this.DoAnimateSymbol();
		// cheerSound, like clickSound and putSound, is played without a null check, so it must be
		// assigned.
		this.cheerSound.Play();
	}

	public override void DoNextQuestion()
	{
		// A next task is known to exist here, since DoWhatNext only shows the button while current
		// is below maxQuestion - 1.
		this.current++;
		this.DoShowCurrentQuestion();
	}

	public override void DoAnimateSymbol()
	{
		// Starts the flight that Update carries out; the symbol is reset first, so it leaves from
		// its original position at full alpha.
		if (this.rightSymbol != null)
		{
			this.ResetSymbol();
			this.rightSymbol.GetComponent<Renderer>().enabled = true;
			this.IsRightSymbolAnimating = true;
		}
	}

	public override void DoStopSymbolAnimation()
	{
		// Called from Update when the symbol is close enough; it stops the flight and starts
		// DoFadeSymbol by name through StartCoroutine.
		this.IsRightSymbolAnimating = false;
		this.StartCoroutine("DoFadeSymbol", null);
	}

	public override void DoFadeSymbol()
	{
		// Goes straight on to DoWhatNext; no change to the symbol's alpha happens here.
		this.DoWhatNext();
	}

	public override void DoWhatNext()
	{
		// Decides what follows a solved task. With 11 tasks, the next button appears and the
		// auto-continue timer starts for current 0 to 9, while current 10 leads to DoEndGame.
		if (this.current < (this.maxQuestion - 1))
		{
			this.buttonNextVisible = true;
			// autoContinue is set true by ResetButton for every task, so the timer starts each
			// time.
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
	/// Empty here, so reaching the last task leaves the scene as it is.
	/// </summary>
	public override void DoEndGame()
	{
	}

	public override void OnGUI()
	{
		// Draws the next button only while buttonNextVisible is set, using the skin texture when
		// it is loaded and a text button otherwise.
		if (this.buttonNextVisible)
		{
			if (this.textureNextButton != null)
			{
				// The texture is centred horizontally and placed 1.125 × its height above the
				// bottom of kScreen.rect. Example: Screen.height 768, a 64-pixel texture and
				// rect.bottom 768 give y = 768 - 72 - 0 = 696.
				Rect rect = new Rect((float)((Screen.width / 2) - (textureNextButton.width / 2)), (float)Screen.height - ((float)textureNextButton.height * 1.125f) - (Screen.height - kScreen.rect.bottom), (float)textureNextButton.width, (float)textureNextButton.height);
				GUI.DrawTexture(rect, (Texture)this.textureNextButton);
				GUI.DrawTexture(rect, (Texture)this.textureNextButton);
				// Advancing needs a press and a release both inside the button: the press sets
				// buttonNextMouseDown, and any event with the pointer outside clears it again.
				if (Event.current.type == EventType.MouseDown && rect.Contains(Event.current.mousePosition))
				{
					this.buttonNextMouseDown = true;
				}
				if ((Event.current.type == EventType.MouseUp) && buttonNextMouseDown && rect.Contains(Event.current.mousePosition))
				{
					this.buttonNextMouseDown = false;
					this.buttonNextVisible = false;
					this.DoNextQuestion();
				}
				if (!rect.Contains(Event.current.mousePosition))
				{
					this.buttonNextMouseDown = false;
				}
			}
			else
			{
				// Fallback button of 140 × 25 pixels, placed 150 pixels from the right edge and 35
				// from the bottom.
				if (GUI.Button(new Rect((float)(Screen.width - 150), (float)(Screen.height - 35), (float)140, (float)25), ">>>"))
				{
					this.buttonNextVisible = false;
					this.DoNextQuestion();
				}
			}
		}
	}

	public override void OnReady()
	{
		// Loads the next-button texture once the logic reports ready.
		this.LoadButtonTextures();
	}

	public override void OnLanguageChanged()
	{
		base.OnLanguageChanged();
		// Reloads the texture after a language change, so the button follows the reading direction
		// IsRightToLeft reports.
		this.LoadButtonTextures();
	}

	protected override void LoadButtonTextures()
	{
		// Picks the next-button asset for the reading direction: skin prefix plus
		// BUTTON_TEXTURE_NEXT, with " RTL" or " LTR" appended. The as cast gives null when the
		// asset is not a Texture2D, which sends OnGUI to its fallback button.
		SkinStruct skinStruct = kSkinManager.skin;
		string textureFile = RuntimeServices.op_Addition(skinStruct.prefix, kConstants.BUTTON_TEXTURE_NEXT).ToString();
		if (kService.data.IsRightToLeft())
		{
			this.textureNextButton = k.skinManager.LoadAsset(RuntimeServices.op_Addition(textureFile, " RTL").ToString(), typeof(Texture2D)) as Texture2D;
		}
		else
		{
			this.textureNextButton = k.skinManager.LoadAsset(RuntimeServices.op_Addition(textureFile, " LTR").ToString(), typeof(Texture2D)) as Texture2D;
		}
	}

	public override Texture2D LoadResourceImage(string resourceName)
	{
		// Linear search of images by texture name; returns the first match, or null when no entry
		// has that name.
		for (int i = 0; i < images.Length; i++)
		{
			if (images[i].name == resourceName)
			{
				return images[i];
			}
		}
		return null;
	}
}
