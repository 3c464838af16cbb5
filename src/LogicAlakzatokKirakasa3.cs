/*
 * Runs a 3×3×3 block-building puzzle in Unity. Each question picks one of fourteen fixed target
 * shapes. The player clicks a cube to select it, clicks an empty grid position to place it, or
 * clicks the floor to send it back. Every placement or removal is copied into a string grid, which
 * is compared with the target in all four quarter turns about the z axis; a match finishes the
 * question. Cube and position GameObjects are keys of two hashtables whose records hold flags,
 * grid indexes and original colors and positions, so CreateReferences must run in Awake before any
 * reset, lookup or placement method uses them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityScript.Lang;
using Boo.Lang.Runtime;
using UnityParticleSystem = UnityEngine.ParticleSystem;
using Array = System.Array;

/// <summary>
/// Overrides the hooks of LogicAlakzatokKirakasa for the 3×3×3 variant. The type is serializable,
/// so Unity can store its public fields with the scene.
/// </summary>
[Serializable]
public class LogicAlakzatokKirakasa3 : LogicAlakzatokKirakasa
{
    /// <summary>
    /// Sets defaults and allocates every grid as an empty 3×3×3 string array. Unity applies
    /// serialized values for public fields after construction, so fields such as autoContinueTime
    /// may end up with scene values instead of these.
    /// </summary>
    public LogicAlakzatokKirakasa3() {
        // Seconds between a finished question and the automatic jump to the next one. Update
        // compares it with Time.time minus startTimeContinue: a question done at 10.0 advances on
        // the first frame at or after 12.0.
        autoContinueTime = 2f;
        // World-space distance from the camera at which the flying right symbol counts as arrived
        // and its animation stops.
        symbolFadeDistance = 1f;
        cubes = new Hashtable();
        positions = new Hashtable();
        // The player's current build. A placed cube writes its name without the numeric suffix
        // into its cell; a free cell holds String.Empty.
        gameArray = (((string[,,])(Array.CreateInstance(typeof(String), new int[] {
                        3,
                        3,
                        3}))));
        // The target shape for the current question. SetTempArray points it at one of the CUBE_n
        // arrays, not at a copy.
        tempArray = (((string[,,])(Array.CreateInstance(typeof(String), new int[] {
                        3,
                        3,
                        3}))));
        // Placeholder; DoStartGame replaces it with the length of CUBE_QUEUE.
        maxQuestion = 5;
        rightSymbolOrigPos = new Vector3(((float)(0)), ((float)(0)), ((float)(0)));
        OBJECT_CUBE = "kocka";
        OBJECT_BLUE = "kocka_kek";
        OBJECT_RED = "kocka_piros";
        OBJECT_YELLOW = "kocka_sarga";
        OBJECT_POSITION = "p";
        OBJECT_FLOOR = "vissza";
        PARENT_ROOT = "alakzatok_kirakasa_3_ROOT";
        // Scene paths for GameObject.Find are built from the root name, so cubes are looked up as
        // root/kockak/<name> and positions as root/positions/<name>.
        PARENT_CUBE = RuntimeServices.op_Addition(PARENT_ROOT, "/kockak");
        PARENT_POSITION = RuntimeServices.op_Addition(PARENT_ROOT, "/positions");
        PARENT_SOUND = "/hangok";
        OBJECT_CLICK = RuntimeServices.op_Addition(PARENT_SOUND, "/click");
        OBJECT_TAPS = RuntimeServices.op_Addition(PARENT_SOUND, "/taps");
        OBJECT_FELRAK = RuntimeServices.op_Addition(PARENT_SOUND, "/felrak");
        TAG_CUBE = "cube";
        TAG_POSITION = "position";
        TAG_FLOOR = "floor";
        // Gray tint applied to the selected cube's material. Deselect restores the color saved in
        // the cube's record.
        COLOR_SELECTED = new Color(((float)(0.600000023841858)), ((float)(0.600000023841858)), ((float)(0.600000023841858)));
        NUM_CUBE = 27;
        NUM_BLUE = 9;
        NUM_RED = 9;
        NUM_YELLOW = 9;
        // Used as the highest position suffix tried in CreateReferences. That loop is inclusive,
        // so names with suffixes 0 through 27 are looked up.
        NUM_POS = 27;
        // Loop bounds for every grid walk. The arrays are allocated with a fixed size of 3, so
        // these must stay at 3 or the loops leave the array bounds.
        DIM_X = 3;
        DIM_Y = 3;
        DIM_Z = 3;
        IMAGE_EMPTY = "image_empty";
        IMAGE_PREFIX = "image_";
        IMAGE_ELOL_POSTFIX = "_e";
        IMAGE_HATUL_POSTFIX = "_h";
        ZOFFSET = 0.1f;
        // Twenty-seven (x, y, z) triples, three entries each. x changes fastest, then y, then z:
        // (0,0,0), (1,0,0), (2,0,0), (0,1,0) and so on up to (2,2,2). CreateReferences hands them
        // out in the order it finds position objects.
        POSITION_INDEXES = new UnityScript.Lang.Array(new object[] {
                    0,
                    0,
                    0,
                    1,
                    0,
                    0,
                    2,
                    0,
                    0,
                    0,
                    1,
                    0,
                    1,
                    1,
                    0,
                    2,
                    1,
                    0,
                    0,
                    2,
                    0,
                    1,
                    2,
                    0,
                    2,
                    2,
                    0,
                    0,
                    0,
                    1,
                    1,
                    0,
                    1,
                    2,
                    0,
                    1,
                    0,
                    1,
                    1,
                    1,
                    1,
                    1,
                    2,
                    1,
                    1,
                    0,
                    2,
                    1,
                    1,
                    2,
                    1,
                    2,
                    2,
                    1,
                    0,
                    0,
                    2,
                    1,
                    0,
                    2,
                    2,
                    0,
                    2,
                    0,
                    1,
                    2,
                    1,
                    1,
                    2,
                    2,
                    1,
                    2,
                    0,
                    2,
                    2,
                    1,
                    2,
                    2,
                    2,
                    2,
                    2});
        // Fourteen target shapes, allocated empty here and filled by InitCubeArrays. SetTempArray
        // selects one of them by its number.
        CUBE_1 = (((string[,,])(Array.CreateInstance(typeof(String), new int[] {
                        3,
                        3,
                        3}))));
        CUBE_2 = (((string[,,])(Array.CreateInstance(typeof(String), new int[] {
                        3,
                        3,
                        3}))));
        CUBE_3 = (((string[,,])(Array.CreateInstance(typeof(String), new int[] {
                        3,
                        3,
                        3}))));
        CUBE_4 = (((string[,,])(Array.CreateInstance(typeof(String), new int[] {
                        3,
                        3,
                        3}))));
        CUBE_5 = (((string[,,])(Array.CreateInstance(typeof(String), new int[] {
                        3,
                        3,
                        3}))));
        CUBE_6 = (((string[,,])(Array.CreateInstance(typeof(String), new int[] {
                        3,
                        3,
                        3}))));
        CUBE_7 = (((string[,,])(Array.CreateInstance(typeof(String), new int[] {
                        3,
                        3,
                        3}))));
        CUBE_8 = (((string[,,])(Array.CreateInstance(typeof(String), new int[] {
                        3,
                        3,
                        3}))));
        CUBE_9 = (((string[,,])(Array.CreateInstance(typeof(String), new int[] {
                        3,
                        3,
                        3}))));
        CUBE_10 = (((string[,,])(Array.CreateInstance(typeof(String), new int[] {
                        3,
                        3,
                        3}))));
        CUBE_11 = (((string[,,])(Array.CreateInstance(typeof(String), new int[] {
                        3,
                        3,
                        3}))));
        CUBE_12 = (((string[,,])(Array.CreateInstance(typeof(String), new int[] {
                        3,
                        3,
                        3}))));
        CUBE_13 = (((string[,,])(Array.CreateInstance(typeof(String), new int[] {
                        3,
                        3,
                        3}))));
        CUBE_14 = (((string[,,])(Array.CreateInstance(typeof(String), new int[] {
                        3,
                        3,
                        3}))));
        // Matches the fourteen shapes and the fourteen entries of CUBE_QUEUE.
        CUBE_NUM = 14;
        // Question order as shape numbers. DoStartGame shuffles this array in place, and
        // DoShowCurrentQuestion reads the entry at current. The same array also builds image
        // resource names such as "image_3".
        CUBE_QUEUE = new UnityScript.Lang.Array(new object[] {
                    1,
                    2,
                    3,
                    4,
                    5,
                    6,
                    7,
                    8,
                    9,
                    10,
                    11,
                    12,
                    13,
                    14});
        // Starts empty, so LoadResourceImage returns null until textures are assigned to this
        // public array.
        images = ((UnityEngine.Texture2D[])(new UnityEngine.Texture2D[0]));
    }
    /// <summary>
    /// Runs the base enter logic and then restarts the game. needReset is passed to the base only
    /// and does not change what DoStartGame does.
    /// </summary>
    public override void DoEnterLogic(bool needReset) {
        base.DoEnterLogic(needReset);
        DoStartGame();
    }
    public override void DoExitLogic(bool needReset) {
        base.DoExitLogic(needReset);
    }
    public override void DoContinueLogic() {
        base.DoContinueLogic();
    }
    /// <summary>
    /// Saves the symbol's local position before anything moves it, so ResetSymbol can put it back.
    /// Then it builds the cube and position tables and fills the shape arrays that the later steps
    /// read.
    /// </summary>
    public override void Awake() {
        if (this.rightSymbol)
        {
            rightSymbolOrigPos = this.rightSymbol.transform.localPosition;
        }
        CreateReferences();
        InitCubeArrays();
    }
    /// <summary>
    /// Puts the scene into a neutral state with no target. The first question is shown only when
    /// DoStartGame runs.
    /// </summary>
    public override void Start() {
        DoBeforeStart();
    }
    /// <summary>
    /// Fills the fourteen target grids. Every cell is either the literal "kocka" or String.Empty.
    /// gameArray holds cube names stripped of their numeric suffix, so a build can match only if
    /// the scene's cube objects are named "kocka_&lt;number&gt;".
    /// </summary>
    public override void InitCubeArrays() {
        CUBE_1[0, 0, 0] = "kocka";
        CUBE_1[0, 0, 1] = String.Empty;
        CUBE_1[0, 0, 2] = "kocka";
        CUBE_1[0, 1, 0] = "kocka";
        CUBE_1[0, 1, 1] = String.Empty;
        CUBE_1[0, 1, 2] = String.Empty;
        CUBE_1[0, 2, 0] = "kocka";
        CUBE_1[0, 2, 1] = String.Empty;
        CUBE_1[0, 2, 2] = "kocka";
        CUBE_1[1, 0, 0] = "kocka";
        CUBE_1[1, 0, 1] = "kocka";
        CUBE_1[1, 0, 2] = "kocka";
        CUBE_1[1, 1, 0] = "kocka";
        CUBE_1[1, 1, 1] = "kocka";
        CUBE_1[1, 1, 2] = String.Empty;
        CUBE_1[1, 2, 0] = "kocka";
        CUBE_1[1, 2, 1] = "kocka";
        CUBE_1[1, 2, 2] = "kocka";
        CUBE_1[2, 0, 0] = "kocka";
        CUBE_1[2, 0, 1] = String.Empty;
        CUBE_1[2, 0, 2] = "kocka";
        CUBE_1[2, 1, 0] = "kocka";
        CUBE_1[2, 1, 1] = String.Empty;
        CUBE_1[2, 1, 2] = String.Empty;
        CUBE_1[2, 2, 0] = "kocka";
        CUBE_1[2, 2, 1] = String.Empty;
        CUBE_1[2, 2, 2] = "kocka";
        CUBE_2[0, 0, 0] = "kocka";
        CUBE_2[0, 0, 1] = String.Empty;
        CUBE_2[0, 0, 2] = "kocka";
        CUBE_2[0, 1, 0] = String.Empty;
        CUBE_2[0, 1, 1] = "kocka";
        CUBE_2[0, 1, 2] = String.Empty;
        CUBE_2[0, 2, 0] = "kocka";
        CUBE_2[0, 2, 1] = String.Empty;
        CUBE_2[0, 2, 2] = "kocka";
        CUBE_2[1, 0, 0] = "kocka";
        CUBE_2[1, 0, 1] = String.Empty;
        CUBE_2[1, 0, 2] = "kocka";
        CUBE_2[1, 1, 0] = String.Empty;
        CUBE_2[1, 1, 1] = "kocka";
        CUBE_2[1, 1, 2] = String.Empty;
        CUBE_2[1, 2, 0] = "kocka";
        CUBE_2[1, 2, 1] = String.Empty;
        CUBE_2[1, 2, 2] = "kocka";
        CUBE_2[2, 0, 0] = "kocka";
        CUBE_2[2, 0, 1] = String.Empty;
        CUBE_2[2, 0, 2] = "kocka";
        CUBE_2[2, 1, 0] = String.Empty;
        CUBE_2[2, 1, 1] = "kocka";
        CUBE_2[2, 1, 2] = String.Empty;
        CUBE_2[2, 2, 0] = "kocka";
        CUBE_2[2, 2, 1] = String.Empty;
        CUBE_2[2, 2, 2] = "kocka";
        CUBE_3[0, 0, 0] = "kocka";
        CUBE_3[0, 0, 1] = String.Empty;
        CUBE_3[0, 0, 2] = "kocka";
        CUBE_3[0, 1, 0] = String.Empty;
        CUBE_3[0, 1, 1] = "kocka";
        CUBE_3[0, 1, 2] = String.Empty;
        CUBE_3[0, 2, 0] = "kocka";
        CUBE_3[0, 2, 1] = String.Empty;
        CUBE_3[0, 2, 2] = "kocka";
        CUBE_3[1, 0, 0] = "kocka";
        CUBE_3[1, 0, 1] = String.Empty;
        CUBE_3[1, 0, 2] = "kocka";
        CUBE_3[1, 1, 0] = String.Empty;
        CUBE_3[1, 1, 1] = String.Empty;
        CUBE_3[1, 1, 2] = String.Empty;
        CUBE_3[1, 2, 0] = "kocka";
        CUBE_3[1, 2, 1] = String.Empty;
        CUBE_3[1, 2, 2] = "kocka";
        CUBE_3[2, 0, 0] = "kocka";
        CUBE_3[2, 0, 1] = String.Empty;
        CUBE_3[2, 0, 2] = "kocka";
        CUBE_3[2, 1, 0] = String.Empty;
        CUBE_3[2, 1, 1] = "kocka";
        CUBE_3[2, 1, 2] = String.Empty;
        CUBE_3[2, 2, 0] = "kocka";
        CUBE_3[2, 2, 1] = String.Empty;
        CUBE_3[2, 2, 2] = "kocka";
        CUBE_4[0, 0, 0] = String.Empty;
        CUBE_4[0, 0, 1] = "kocka";
        CUBE_4[0, 0, 2] = String.Empty;
        CUBE_4[0, 1, 0] = "kocka";
        CUBE_4[0, 1, 1] = "kocka";
        CUBE_4[0, 1, 2] = "kocka";
        CUBE_4[0, 2, 0] = String.Empty;
        CUBE_4[0, 2, 1] = "kocka";
        CUBE_4[0, 2, 2] = String.Empty;
        CUBE_4[1, 0, 0] = String.Empty;
        CUBE_4[1, 0, 1] = "kocka";
        CUBE_4[1, 0, 2] = String.Empty;
        CUBE_4[1, 1, 0] = String.Empty;
        CUBE_4[1, 1, 1] = "kocka";
        CUBE_4[1, 1, 2] = String.Empty;
        CUBE_4[1, 2, 0] = String.Empty;
        CUBE_4[1, 2, 1] = "kocka";
        CUBE_4[1, 2, 2] = String.Empty;
        CUBE_4[2, 0, 0] = String.Empty;
        CUBE_4[2, 0, 1] = "kocka";
        CUBE_4[2, 0, 2] = String.Empty;
        CUBE_4[2, 1, 0] = "kocka";
        CUBE_4[2, 1, 1] = "kocka";
        CUBE_4[2, 1, 2] = "kocka";
        CUBE_4[2, 2, 0] = String.Empty;
        CUBE_4[2, 2, 1] = "kocka";
        CUBE_4[2, 2, 2] = String.Empty;
        CUBE_5[0, 0, 0] = String.Empty;
        CUBE_5[0, 0, 1] = "kocka";
        CUBE_5[0, 0, 2] = String.Empty;
        CUBE_5[0, 1, 0] = "kocka";
        CUBE_5[0, 1, 1] = "kocka";
        CUBE_5[0, 1, 2] = "kocka";
        CUBE_5[0, 2, 0] = String.Empty;
        CUBE_5[0, 2, 1] = "kocka";
        CUBE_5[0, 2, 2] = String.Empty;
        CUBE_5[1, 0, 0] = String.Empty;
        CUBE_5[1, 0, 1] = "kocka";
        CUBE_5[1, 0, 2] = String.Empty;
        CUBE_5[1, 1, 0] = String.Empty;
        CUBE_5[1, 1, 1] = String.Empty;
        CUBE_5[1, 1, 2] = String.Empty;
        CUBE_5[1, 2, 0] = String.Empty;
        CUBE_5[1, 2, 1] = "kocka";
        CUBE_5[1, 2, 2] = String.Empty;
        CUBE_5[2, 0, 0] = String.Empty;
        CUBE_5[2, 0, 1] = "kocka";
        CUBE_5[2, 0, 2] = String.Empty;
        CUBE_5[2, 1, 0] = "kocka";
        CUBE_5[2, 1, 1] = "kocka";
        CUBE_5[2, 1, 2] = "kocka";
        CUBE_5[2, 2, 0] = String.Empty;
        CUBE_5[2, 2, 1] = "kocka";
        CUBE_5[2, 2, 2] = String.Empty;
        CUBE_6[0, 0, 0] = String.Empty;
        CUBE_6[0, 0, 1] = "kocka";
        CUBE_6[0, 0, 2] = String.Empty;
        CUBE_6[0, 1, 0] = String.Empty;
        CUBE_6[0, 1, 1] = "kocka";
        CUBE_6[0, 1, 2] = String.Empty;
        CUBE_6[0, 2, 0] = String.Empty;
        CUBE_6[0, 2, 1] = "kocka";
        CUBE_6[0, 2, 2] = String.Empty;
        CUBE_6[1, 0, 0] = String.Empty;
        CUBE_6[1, 0, 1] = String.Empty;
        CUBE_6[1, 0, 2] = String.Empty;
        CUBE_6[1, 1, 0] = "kocka";
        CUBE_6[1, 1, 1] = "kocka";
        CUBE_6[1, 1, 2] = "kocka";
        CUBE_6[1, 2, 0] = String.Empty;
        CUBE_6[1, 2, 1] = String.Empty;
        CUBE_6[1, 2, 2] = String.Empty;
        CUBE_6[2, 0, 0] = String.Empty;
        CUBE_6[2, 0, 1] = "kocka";
        CUBE_6[2, 0, 2] = String.Empty;
        CUBE_6[2, 1, 0] = String.Empty;
        CUBE_6[2, 1, 1] = "kocka";
        CUBE_6[2, 1, 2] = String.Empty;
        CUBE_6[2, 2, 0] = String.Empty;
        CUBE_6[2, 2, 1] = "kocka";
        CUBE_6[2, 2, 2] = String.Empty;
        CUBE_7[0, 0, 0] = String.Empty;
        CUBE_7[0, 0, 1] = String.Empty;
        CUBE_7[0, 0, 2] = "kocka";
        CUBE_7[0, 1, 0] = String.Empty;
        CUBE_7[0, 1, 1] = String.Empty;
        CUBE_7[0, 1, 2] = "kocka";
        CUBE_7[0, 2, 0] = String.Empty;
        CUBE_7[0, 2, 1] = String.Empty;
        CUBE_7[0, 2, 2] = "kocka";
        CUBE_7[1, 0, 0] = String.Empty;
        CUBE_7[1, 0, 1] = String.Empty;
        CUBE_7[1, 0, 2] = "kocka";
        CUBE_7[1, 1, 0] = "kocka";
        CUBE_7[1, 1, 1] = "kocka";
        CUBE_7[1, 1, 2] = "kocka";
        CUBE_7[1, 2, 0] = String.Empty;
        CUBE_7[1, 2, 1] = String.Empty;
        CUBE_7[1, 2, 2] = "kocka";
        CUBE_7[2, 0, 0] = String.Empty;
        CUBE_7[2, 0, 1] = String.Empty;
        CUBE_7[2, 0, 2] = "kocka";
        CUBE_7[2, 1, 0] = String.Empty;
        CUBE_7[2, 1, 1] = String.Empty;
        CUBE_7[2, 1, 2] = "kocka";
        CUBE_7[2, 2, 0] = String.Empty;
        CUBE_7[2, 2, 1] = String.Empty;
        CUBE_7[2, 2, 2] = "kocka";
        CUBE_8[0, 0, 0] = "kocka";
        CUBE_8[0, 0, 1] = String.Empty;
        CUBE_8[0, 0, 2] = "kocka";
        CUBE_8[0, 1, 0] = String.Empty;
        CUBE_8[0, 1, 1] = String.Empty;
        CUBE_8[0, 1, 2] = String.Empty;
        CUBE_8[0, 2, 0] = "kocka";
        CUBE_8[0, 2, 1] = String.Empty;
        CUBE_8[0, 2, 2] = "kocka";
        CUBE_8[1, 0, 0] = String.Empty;
        CUBE_8[1, 0, 1] = String.Empty;
        CUBE_8[1, 0, 2] = String.Empty;
        CUBE_8[1, 1, 0] = String.Empty;
        CUBE_8[1, 1, 1] = "kocka";
        CUBE_8[1, 1, 2] = String.Empty;
        CUBE_8[1, 2, 0] = String.Empty;
        CUBE_8[1, 2, 1] = String.Empty;
        CUBE_8[1, 2, 2] = String.Empty;
        CUBE_8[2, 0, 0] = "kocka";
        CUBE_8[2, 0, 1] = String.Empty;
        CUBE_8[2, 0, 2] = "kocka";
        CUBE_8[2, 1, 0] = String.Empty;
        CUBE_8[2, 1, 1] = String.Empty;
        CUBE_8[2, 1, 2] = String.Empty;
        CUBE_8[2, 2, 0] = "kocka";
        CUBE_8[2, 2, 1] = String.Empty;
        CUBE_8[2, 2, 2] = "kocka";
        CUBE_9[0, 0, 0] = "kocka";
        CUBE_9[0, 0, 1] = String.Empty;
        CUBE_9[0, 0, 2] = "kocka";
        CUBE_9[0, 1, 0] = "kocka";
        CUBE_9[0, 1, 1] = "kocka";
        CUBE_9[0, 1, 2] = "kocka";
        CUBE_9[0, 2, 0] = "kocka";
        CUBE_9[0, 2, 1] = String.Empty;
        CUBE_9[0, 2, 2] = "kocka";
        CUBE_9[1, 0, 0] = String.Empty;
        CUBE_9[1, 0, 1] = String.Empty;
        CUBE_9[1, 0, 2] = String.Empty;
        CUBE_9[1, 1, 0] = String.Empty;
        CUBE_9[1, 1, 1] = String.Empty;
        CUBE_9[1, 1, 2] = String.Empty;
        CUBE_9[1, 2, 0] = String.Empty;
        CUBE_9[1, 2, 1] = String.Empty;
        CUBE_9[1, 2, 2] = String.Empty;
        CUBE_9[2, 0, 0] = "kocka";
        CUBE_9[2, 0, 1] = String.Empty;
        CUBE_9[2, 0, 2] = "kocka";
        CUBE_9[2, 1, 0] = "kocka";
        CUBE_9[2, 1, 1] = "kocka";
        CUBE_9[2, 1, 2] = "kocka";
        CUBE_9[2, 2, 0] = "kocka";
        CUBE_9[2, 2, 1] = String.Empty;
        CUBE_9[2, 2, 2] = "kocka";
        CUBE_10[0, 0, 0] = String.Empty;
        CUBE_10[0, 0, 1] = String.Empty;
        CUBE_10[0, 0, 2] = String.Empty;
        CUBE_10[0, 1, 0] = "kocka";
        CUBE_10[0, 1, 1] = String.Empty;
        CUBE_10[0, 1, 2] = "kocka";
        CUBE_10[0, 2, 0] = String.Empty;
        CUBE_10[0, 2, 1] = String.Empty;
        CUBE_10[0, 2, 2] = String.Empty;
        CUBE_10[1, 0, 0] = String.Empty;
        CUBE_10[1, 0, 1] = "kocka";
        CUBE_10[1, 0, 2] = String.Empty;
        CUBE_10[1, 1, 0] = String.Empty;
        CUBE_10[1, 1, 1] = "kocka";
        CUBE_10[1, 1, 2] = "kocka";
        CUBE_10[1, 2, 0] = String.Empty;
        CUBE_10[1, 2, 1] = String.Empty;
        CUBE_10[1, 2, 2] = String.Empty;
        CUBE_10[2, 0, 0] = String.Empty;
        CUBE_10[2, 0, 1] = String.Empty;
        CUBE_10[2, 0, 2] = String.Empty;
        CUBE_10[2, 1, 0] = "kocka";
        CUBE_10[2, 1, 1] = String.Empty;
        CUBE_10[2, 1, 2] = "kocka";
        CUBE_10[2, 2, 0] = String.Empty;
        CUBE_10[2, 2, 1] = String.Empty;
        CUBE_10[2, 2, 2] = String.Empty;
        CUBE_11[0, 0, 0] = "kocka";
        CUBE_11[0, 0, 1] = "kocka";
        CUBE_11[0, 0, 2] = "kocka";
        CUBE_11[0, 1, 0] = String.Empty;
        CUBE_11[0, 1, 1] = "kocka";
        CUBE_11[0, 1, 2] = String.Empty;
        CUBE_11[0, 2, 0] = "kocka";
        CUBE_11[0, 2, 1] = "kocka";
        CUBE_11[0, 2, 2] = "kocka";
        CUBE_11[1, 0, 0] = "kocka";
        CUBE_11[1, 0, 1] = "kocka";
        CUBE_11[1, 0, 2] = "kocka";
        CUBE_11[1, 1, 0] = String.Empty;
        CUBE_11[1, 1, 1] = String.Empty;
        CUBE_11[1, 1, 2] = String.Empty;
        CUBE_11[1, 2, 0] = "kocka";
        CUBE_11[1, 2, 1] = "kocka";
        CUBE_11[1, 2, 2] = "kocka";
        CUBE_11[2, 0, 0] = "kocka";
        CUBE_11[2, 0, 1] = "kocka";
        CUBE_11[2, 0, 2] = "kocka";
        CUBE_11[2, 1, 0] = String.Empty;
        CUBE_11[2, 1, 1] = "kocka";
        CUBE_11[2, 1, 2] = String.Empty;
        CUBE_11[2, 2, 0] = "kocka";
        CUBE_11[2, 2, 1] = "kocka";
        CUBE_11[2, 2, 2] = "kocka";
        CUBE_12[0, 0, 0] = String.Empty;
        CUBE_12[0, 0, 1] = String.Empty;
        CUBE_12[0, 0, 2] = String.Empty;
        CUBE_12[0, 1, 0] = "kocka";
        CUBE_12[0, 1, 1] = String.Empty;
        CUBE_12[0, 1, 2] = "kocka";
        CUBE_12[0, 2, 0] = String.Empty;
        CUBE_12[0, 2, 1] = String.Empty;
        CUBE_12[0, 2, 2] = String.Empty;
        CUBE_12[1, 0, 0] = "kocka";
        CUBE_12[1, 0, 1] = String.Empty;
        CUBE_12[1, 0, 2] = String.Empty;
        CUBE_12[1, 1, 0] = "kocka";
        CUBE_12[1, 1, 1] = "kocka";
        CUBE_12[1, 1, 2] = "kocka";
        CUBE_12[1, 2, 0] = "kocka";
        CUBE_12[1, 2, 1] = String.Empty;
        CUBE_12[1, 2, 2] = String.Empty;
        CUBE_12[2, 0, 0] = String.Empty;
        CUBE_12[2, 0, 1] = String.Empty;
        CUBE_12[2, 0, 2] = String.Empty;
        CUBE_12[2, 1, 0] = "kocka";
        CUBE_12[2, 1, 1] = String.Empty;
        CUBE_12[2, 1, 2] = "kocka";
        CUBE_12[2, 2, 0] = String.Empty;
        CUBE_12[2, 2, 1] = String.Empty;
        CUBE_12[2, 2, 2] = String.Empty;
        CUBE_13[0, 0, 0] = "kocka";
        CUBE_13[0, 0, 1] = String.Empty;
        CUBE_13[0, 0, 2] = String.Empty;
        CUBE_13[0, 1, 0] = String.Empty;
        CUBE_13[0, 1, 1] = "kocka";
        CUBE_13[0, 1, 2] = String.Empty;
        CUBE_13[0, 2, 0] = String.Empty;
        CUBE_13[0, 2, 1] = "kocka";
        CUBE_13[0, 2, 2] = "kocka";
        CUBE_13[1, 0, 0] = "kocka";
        CUBE_13[1, 0, 1] = String.Empty;
        CUBE_13[1, 0, 2] = String.Empty;
        CUBE_13[1, 1, 0] = String.Empty;
        CUBE_13[1, 1, 1] = "kocka";
        CUBE_13[1, 1, 2] = String.Empty;
        CUBE_13[1, 2, 0] = String.Empty;
        CUBE_13[1, 2, 1] = "kocka";
        CUBE_13[1, 2, 2] = "kocka";
        CUBE_13[2, 0, 0] = "kocka";
        CUBE_13[2, 0, 1] = String.Empty;
        CUBE_13[2, 0, 2] = String.Empty;
        CUBE_13[2, 1, 0] = String.Empty;
        CUBE_13[2, 1, 1] = "kocka";
        CUBE_13[2, 1, 2] = String.Empty;
        CUBE_13[2, 2, 0] = String.Empty;
        CUBE_13[2, 2, 1] = "kocka";
        CUBE_13[2, 2, 2] = "kocka";
        CUBE_14[0, 0, 0] = String.Empty;
        CUBE_14[0, 0, 1] = "kocka";
        CUBE_14[0, 0, 2] = "kocka";
        CUBE_14[0, 1, 0] = "kocka";
        CUBE_14[0, 1, 1] = String.Empty;
        CUBE_14[0, 1, 2] = "kocka";
        CUBE_14[0, 2, 0] = String.Empty;
        CUBE_14[0, 2, 1] = "kocka";
        CUBE_14[0, 2, 2] = "kocka";
        CUBE_14[1, 0, 0] = String.Empty;
        CUBE_14[1, 0, 1] = "kocka";
        CUBE_14[1, 0, 2] = "kocka";
        CUBE_14[1, 1, 0] = "kocka";
        CUBE_14[1, 1, 1] = String.Empty;
        CUBE_14[1, 1, 2] = "kocka";
        CUBE_14[1, 2, 0] = String.Empty;
        CUBE_14[1, 2, 1] = "kocka";
        CUBE_14[1, 2, 2] = "kocka";
        CUBE_14[2, 0, 0] = String.Empty;
        CUBE_14[2, 0, 1] = "kocka";
        CUBE_14[2, 0, 2] = "kocka";
        CUBE_14[2, 1, 0] = "kocka";
        CUBE_14[2, 1, 1] = String.Empty;
        CUBE_14[2, 1, 2] = "kocka";
        CUBE_14[2, 2, 0] = String.Empty;
        CUBE_14[2, 2, 1] = "kocka";
        CUBE_14[2, 2, 2] = "kocka";
    }
    /// <summary>
    /// Builds the two lookup tables. Each object carrying CubeLogicAlakzatokKirakasa becomes a key
    /// in cubes, mapped to a record with its original color and position. Each position object
    /// found by name becomes a key in positions, mapped to a record with its grid index and
    /// original color. This method must run before the reset, lookup, click and placement methods,
    /// because they index these tables directly.
    /// </summary>
    public override void CreateReferences() {
        int i;
        i = 0;
        CubeHandlerAlakzatokKirakasa[] cubeHandlerAlakzatokKirakasas;
        // Collects cubes by component type rather than by name, so cube objects need the handler
        // component but no fixed names at this stage.
        cubeHandlerAlakzatokKirakasas = ((CubeHandlerAlakzatokKirakasa[])(UnityEngine.Object.FindObjectsOfType(typeof(CubeHandlerAlakzatokKirakasa))));
        i = 0;
        for (; (i < cubeHandlerAlakzatokKirakasas.Length); i++) {
            CubeLogicAlakzatokKirakasa cubeLogicAlakzatokKirakasa;
            cubeLogicAlakzatokKirakasa = new CubeLogicAlakzatokKirakasa();
            cubeLogicAlakzatokKirakasa.@object = cubeHandlerAlakzatokKirakasas[i].gameObject;
            cubeLogicAlakzatokKirakasa.built = false;
            // The cube is not on the grid yet, so its index is cleared and built is false.
            cubeLogicAlakzatokKirakasa.index.ResetIndex();
            // The original color and world position are captured here and restored later by
            // ResetCubes, Deselect and Remove.
            cubeLogicAlakzatokKirakasa.origColor = cubeHandlerAlakzatokKirakasas[i].gameObject.GetComponent<UnityEngine.Renderer>().material.color;
            cubeLogicAlakzatokKirakasa.origPosition = cubeHandlerAlakzatokKirakasas[i].gameObject.transform.position;
            // Hashtable.Add throws on a duplicate key, so this method can run only once per table.
            cubes.Add(cubeHandlerAlakzatokKirakasas[i].gameObject, cubeLogicAlakzatokKirakasa);
        }
        int ind;
        ind = 0;
        i = 0;
        // Tries names p_0 through p_NUM_POS. A missing name is skipped without using up a triple.
        for (; (i <= NUM_POS); i++) {
            UnityEngine.GameObject gameObject;
            // Joins the parent path, the prefix and the number: with i = 4 the name is
            // root/positions/p_4.
            gameObject = UnityEngine.GameObject.Find(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(PARENT_POSITION, "/"), OBJECT_POSITION), "_"), i));
            if (gameObject) {
                PositionLogicAlakzatokKirakasa positionLogicAlakzatokKirakasa;
                positionLogicAlakzatokKirakasa = new PositionLogicAlakzatokKirakasa();
                positionLogicAlakzatokKirakasa.@object = gameObject;
                positionLogicAlakzatokKirakasa.empty = true;
                // ind moves only when a position is found. If p_0 is missing, p_1 receives (0,0,0)
                // and p_2 receives (1,0,0); the grid index follows the found order, not the number
                // in the name.
                positionLogicAlakzatokKirakasa.index.x = RuntimeServices.UnboxInt32(POSITION_INDEXES[ind]);
                positionLogicAlakzatokKirakasa.index.y = RuntimeServices.UnboxInt32(POSITION_INDEXES[(ind + 1)]);
                positionLogicAlakzatokKirakasa.index.z = RuntimeServices.UnboxInt32(POSITION_INDEXES[(ind + 2)]);
                positionLogicAlakzatokKirakasa.origColor = gameObject.GetComponent<UnityEngine.Renderer>().material.color;
                positions.Add(gameObject, positionLogicAlakzatokKirakasa);
                // Three entries per triple. Twenty-seven found positions use all 81 entries.
                ind += 3;
            }
        }
        // The floor is looked up once. SetFloorOcclusion skips it when the object is absent.
        floor = UnityEngine.GameObject.Find(RuntimeServices.op_Addition(RuntimeServices.op_Addition(PARENT_ROOT, "/"), OBJECT_FLOOR));
    }
    /// <summary>
    /// Returns every cube to its starting state: not built, index cleared, original color, original
    /// world position. gameArray is not changed here, so callers clear or rewrite it themselves.
    /// </summary>
    public override void ResetCubes() {
        UnityEngine.GameObject key;
        IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(cubes.Keys);
        for (;
        ; ) {
            if (!(enumerator.MoveNext())) {
                break;
            }
            object currentKey = enumerator.Current;
            if (!(currentKey is UnityEngine.GameObject)) currentKey = RuntimeServices.Coerce(currentKey, typeof(UnityEngine.GameObject));
            key = ((UnityEngine.GameObject)(currentKey));
            (cubes[key] as CubeLogicAlakzatokKirakasa).built = false;
            UnityRuntimeServices.Update(enumerator, key);
            (cubes[key] as CubeLogicAlakzatokKirakasa).index.ResetIndex();
            UnityRuntimeServices.Update(enumerator, key);
            key.GetComponent<UnityEngine.Renderer>().material.color = (cubes[key] as CubeLogicAlakzatokKirakasa).origColor;
            UnityRuntimeServices.Update(enumerator, key);
            key.transform.position = (cubes[key] as CubeLogicAlakzatokKirakasa).origPosition;
            UnityRuntimeServices.Update(enumerator, key);
        }
    }
    /// <summary>
    /// Marks every position as empty, restores its color and shows it again. Placing a cube hides
    /// the position object it occupies, and this undoes that.
    /// </summary>
    public override void ResetPositions() {
        UnityEngine.GameObject key;
        IEnumerator enumerator0 = UnityRuntimeServices.GetEnumerator(positions.Keys);
        for (;
        ; ) {
            if (!(enumerator0.MoveNext())) {
                break;
            }
            object currentKey = enumerator0.Current;
            if (!(currentKey is UnityEngine.GameObject)) currentKey = RuntimeServices.Coerce(currentKey, typeof(UnityEngine.GameObject));
            key = ((UnityEngine.GameObject)(currentKey));
            (positions[key] as PositionLogicAlakzatokKirakasa).empty = true;
            UnityRuntimeServices.Update(enumerator0, key);
            key.GetComponent<UnityEngine.Renderer>().material.color = (positions[key] as PositionLogicAlakzatokKirakasa).origColor;
            UnityRuntimeServices.Update(enumerator0, key);
            key.SetActive(true);
            UnityRuntimeServices.Update(enumerator0, key);
        }
    }
    /// <summary>
    /// Clears the task text and both images, then hides the window. IMAGE_EMPTY is looked up in
    /// images, so the images may be null if no texture of that name is assigned.
    /// </summary>
    public override void ResetWindow() {
        if (windowFeladat) {
            windowFeladat.SetQuestion(String.Empty);
            windowFeladat.SetImages(new UnityEngine.Texture2D[] {
                        LoadResourceImage(IMAGE_EMPTY),
                        LoadResourceImage(IMAGE_EMPTY)});
            this.windowFeladat.Hide();
        }
    }
    /// <summary>
    /// Hides the next button, clears any half-finished press and re-arms auto-continue. As a
    /// result, each question starts with the timed advance enabled.
    /// </summary>
    public override void ResetButton() {
        buttonNextVisible = false;
        buttonNextMouseDown = false;
        startTimeContinue = ((float)(0));
        autoContinue = true;
    }
    /// <summary>
    /// Hides the symbol, sets its material alpha back to 1 and returns it to the local position
    /// saved in Awake. The animation flag is cleared even when no symbol is assigned.
    /// </summary>
    public override void ResetSymbol() {
        if (rightSymbol) {
            rightSymbol.GetComponent<UnityEngine.Renderer>().enabled = false;
            float a;
            a = ((float)(1));
            Color color;
            color = rightSymbol.GetComponent<UnityEngine.Renderer>().material.color;
            // Color is a struct, so the alpha is changed on a copy and the whole color is written
            // back to the material.
            color.a = a;
            rightSymbol.GetComponent<UnityEngine.Renderer>().material.color = color;
            rightSymbol.transform.localPosition = rightSymbolOrigPos;
        }
        IsRightSymbolAnimating = false;
    }
    /// <summary>
    /// Has no body, so the ResetSounds calls in the reset sequences do nothing for this class.
    /// </summary>
    public override void ResetSounds() {
    }
    /// <summary>
    /// Copies the flag into the handler component of every registered cube. Objects without the
    /// handler are skipped.
    /// </summary>
    public override void SetCubesOcclusion(bool occlusion) {
        UnityEngine.GameObject key;
        IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(cubes.Keys);
        for (;
        ; ) {
            if (!(enumerator.MoveNext())) {
                break;
            }
            object currentKey = enumerator.Current;
            if (!(currentKey is UnityEngine.GameObject)) currentKey = RuntimeServices.Coerce(currentKey, typeof(UnityEngine.GameObject));
            key = ((UnityEngine.GameObject)(currentKey));
            CubeHandlerAlakzatokKirakasa cubeHandlerAlakzatokKirakasa;
            cubeHandlerAlakzatokKirakasa = ((CubeHandlerAlakzatokKirakasa)(key.GetComponent(typeof(CubeHandlerAlakzatokKirakasa))));
            UnityRuntimeServices.Update(enumerator, key);
            if (cubeHandlerAlakzatokKirakasa) {
                cubeHandlerAlakzatokKirakasa.occlusion = occlusion;
            }
        }
    }
    /// <summary>
    /// With unbuiltOnly false, every cube's renderer is switched. With unbuiltOnly true, only cubes
    /// not placed on the grid are switched. DoShowCurrentSolution uses this to hide the loose cubes
    /// and leave only the solution visible.
    /// </summary>
    public override void SetCubesVisible(bool visible, bool unbuiltOnly) {
        UnityEngine.GameObject key;
        IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(cubes.Keys);
        for (;
        ; ) {
            if (!(enumerator.MoveNext())) {
                break;
            }
            object currentKey = enumerator.Current;
            if (!(currentKey is UnityEngine.GameObject)) currentKey = RuntimeServices.Coerce(currentKey, typeof(UnityEngine.GameObject));
            key = ((UnityEngine.GameObject)(currentKey));
            // Cubes without a Renderer are skipped. Cubes that are built are left alone whenever
            // unbuiltOnly is true.
            if (key.GetComponent<UnityEngine.Renderer>()) if (!unbuiltOnly || (unbuiltOnly && !((cubes[key] as CubeLogicAlakzatokKirakasa).built))) {
                key.GetComponent<UnityEngine.Renderer>().enabled = visible;
                UnityRuntimeServices.Update(enumerator, key);
            }
        }
    }
    /// <summary>
    /// Same pattern as SetCubesOcclusion, applied to the handler components of the registered
    /// position objects.
    /// </summary>
    public override void SetPositionsOcclusion(bool occlusion) {
        UnityEngine.GameObject key;
        IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(positions.Keys);
        for (;
        ; ) {
            if (!(enumerator.MoveNext())) {
                break;
            }
            object currentKey = enumerator.Current;
            if (!(currentKey is UnityEngine.GameObject)) currentKey = RuntimeServices.Coerce(currentKey, typeof(UnityEngine.GameObject));
            key = ((UnityEngine.GameObject)(currentKey));
            PositionHandlerAlakzatokKirakasa positionHandlerAlakzatokKirakasa;
            positionHandlerAlakzatokKirakasa = ((PositionHandlerAlakzatokKirakasa)(key.GetComponent(typeof(PositionHandlerAlakzatokKirakasa))));
            UnityRuntimeServices.Update(enumerator, key);
            if (positionHandlerAlakzatokKirakasa) {
                positionHandlerAlakzatokKirakasa.occlusion = occlusion;
            }
        }
    }
    /// <summary>
    /// Does nothing if the floor was not found in CreateReferences or has no handler component.
    /// </summary>
    public override void SetFloorOcclusion(bool occlusion) {
        if (floor) {
            FloorHandlerAlakzatokKirakasa floorHandlerAlakzatokKirakasa;
            floorHandlerAlakzatokKirakasa = ((FloorHandlerAlakzatokKirakasa)(floor.GetComponent(typeof(FloorHandlerAlakzatokKirakasa))));
            if (floorHandlerAlakzatokKirakasa) {
                floorHandlerAlakzatokKirakasa.occlusion = occlusion;
            }
        }
    }
    /// <summary>
    /// Clears a 3×3×3 grid in place by writing String.Empty into all 27 cells. The caller's array
    /// object is modified, so passing gameArray empties the live build.
    /// </summary>
    public override void InitArray(object array) {
        string[,,] grid;
        grid = ((string[,,])(Array.CreateInstance(typeof(String), new int[] {
                        3,
                        3,
                        3})));
        object mySrcArray;
        mySrcArray = array;
        // A string[,,] argument is used as is. Any other value goes through the runtime coercion
        // first.
        if (!(array is string[,,])) mySrcArray = RuntimeServices.Coerce(mySrcArray, typeof(string[,,]));
        grid = ((string[,,])(mySrcArray));
        int i;
        i = 0;
        for (; (i < DIM_X); i++) {
            int j;
            j = 0;
            for (; (j < DIM_Y); j++) {
                int k;
                k = 0;
                for (; (k < DIM_Z); k++) {
                    grid[i, j, k] = String.Empty;
                }
            }
        }
    }
    /// <summary>
    /// Clears the destination and then copies all 27 cells from the source. Source and destination
    /// must be different arrays: with one array, the clearing step empties the source before
    /// anything is copied.
    /// </summary>
    public override void CopyArray(object source, object destination) {
        string[,,] sourceGrid;
        sourceGrid = ((string[,,])(Array.CreateInstance(typeof(String), new int[] {
                        3,
                        3,
                        3})));
        string[,,] destinationGrid;
        destinationGrid = ((string[,,])(Array.CreateInstance(typeof(String), new int[] {
                        3,
                        3,
                        3})));
        object mySrcArray;
        mySrcArray = source;
        if (!(source is string[,,])) mySrcArray = RuntimeServices.Coerce(mySrcArray, typeof(string[,,]));
        sourceGrid = ((string[,,])(mySrcArray));
        object myDstArray;
        myDstArray = destination;
        if (!(destination is string[,,])) myDstArray = RuntimeServices.Coerce(myDstArray, typeof(string[,,]));
        destinationGrid = ((string[,,])(myDstArray));
        // Clearing before copying leaves no old content behind, although every cell is overwritten
        // anyway.
        InitArray(destinationGrid);
        int i;
        i = 0;
        for (; (i < DIM_X); i++) {
            int j;
            j = 0;
            for (; (j < DIM_Y); j++) {
                int k;
                k = 0;
                for (; (k < DIM_Z); k++) {
                    destinationGrid[i, j, k] = sourceGrid[i, j, k];
                }
            }
        }
    }
    /// <summary>
    /// Writes a quarter turn of the source into the destination, turning in the x–y plane while z,
    /// the stacking axis, stays fixed. Like CopyArray, it clears the destination first, so it needs
    /// two distinct arrays.
    /// </summary>
    public override void RotateArray90(object source, object destination) {
        string[,,] sourceGrid;
        sourceGrid = ((string[,,])(Array.CreateInstance(typeof(String), new int[] {
                        3,
                        3,
                        3})));
        string[,,] destinationGrid;
        destinationGrid = ((string[,,])(Array.CreateInstance(typeof(String), new int[] {
                        3,
                        3,
                        3})));
        object mySrcArray;
        mySrcArray = source;
        if (!(source is string[,,])) mySrcArray = RuntimeServices.Coerce(mySrcArray, typeof(string[,,]));
        sourceGrid = ((string[,,])(mySrcArray));
        object myDstArray;
        myDstArray = destination;
        if (!(destination is string[,,])) myDstArray = RuntimeServices.Coerce(myDstArray, typeof(string[,,]));
        destinationGrid = ((string[,,])(myDstArray));
        InitArray(destinationGrid);
        int i;
        i = 0;
        for (; (i < DIM_X); i++) {
            int j;
            j = 0;
            for (; (j < DIM_Y); j++) {
                int k;
                k = 0;
                for (; (k < DIM_Z); k++) {
                    // Cell (i, j) moves to (2 − j, i). For example, (0,0) goes to (2,0), (2,0)
                    // goes to (2,2), (2,2) goes to (0,2) and (0,2) goes to (0,0). The center
                    // column (1,1) stays in place.
                    destinationGrid[((DIM_X - j) - 1), i, k] = sourceGrid[i, j, k];
                }
            }
        }
    }
    /// <summary>
    /// Compares the two grids cell by cell with string equality, so String.Empty and null count as
    /// different values.
    /// </summary>
    public override bool ArrayEquals(object array1, object array2) {
        string[,,] grid1;
        grid1 = ((string[,,])(Array.CreateInstance(typeof(String), new int[] {
                        3,
                        3,
                        3})));
        string[,,] grid2;
        grid2 = ((string[,,])(Array.CreateInstance(typeof(String), new int[] {
                        3,
                        3,
                        3})));
        object mySrcArray;
        mySrcArray = array1;
        if (!(array1 is string[,,])) mySrcArray = RuntimeServices.Coerce(mySrcArray, typeof(string[,,]));
        grid1 = ((string[,,])(mySrcArray));
        object myDstArray;
        myDstArray = array2;
        if (!(array2 is string[,,])) myDstArray = RuntimeServices.Coerce(myDstArray, typeof(string[,,]));
        grid2 = ((string[,,])(myDstArray));
        bool equal;
        equal = true;
        int i;
        i = 0;
        for (; (i < DIM_X); i++) {
            int j;
            j = 0;
            for (; (j < DIM_Y); j++) {
                int k;
                k = 0;
                for (; (k < DIM_Z); k++) {
                    // The break only leaves the innermost loop, but equal is already false and
                    // is never set back to true, so the result is still correct.
                    if (grid1[i, j, k] != grid2[i, j, k]) {
                        equal = false;
                        break;
                    }
                }
            }
        }
        return equal;
    }
    /// <summary>
    /// Returns true when the build equals the target as is, or after one, two or three quarter
    /// turns about the z axis. Each turn is made from the previous one, and the checks stop at the
    /// first match. Mirror images and turns about other axes are not accepted.
    /// </summary>
    public override bool ArrayEqualsWithRotate(object array1, object array2) {
        string[,,] build;
        build = ((string[,,])(Array.CreateInstance(typeof(String), new int[] {
                        3,
                        3,
                        3})));
        string[,,] target;
        target = ((string[,,])(Array.CreateInstance(typeof(String), new int[] {
                        3,
                        3,
                        3})));
        object mySrcArray;
        mySrcArray = array1;
        if (!(array1 is string[,,])) mySrcArray = RuntimeServices.Coerce(mySrcArray, typeof(string[,,]));
        build = ((string[,,])(mySrcArray));
        object myDstArray;
        myDstArray = array2;
        if (!(array2 is string[,,])) myDstArray = RuntimeServices.Coerce(myDstArray, typeof(string[,,]));
        target = ((string[,,])(myDstArray));
        string[,,] turned90;
        turned90 = ((string[,,])(Array.CreateInstance(typeof(String), new int[] {
                        3,
                        3,
                        3})));
        string[,,] turned180;
        turned180 = ((string[,,])(Array.CreateInstance(typeof(String), new int[] {
                        3,
                        3,
                        3})));
        string[,,] turned270;
        turned270 = ((string[,,])(Array.CreateInstance(typeof(String), new int[] {
                        3,
                        3,
                        3})));
        bool r;
        r = false;
        // A direct match needs no rotated copies, so the three turned grids stay unused.
        r = ArrayEquals(build, target);
        if (!(r)) {
            // Three separate scratch grids are used because RotateArray90 clears its destination
            // and cannot work in place.
            RotateArray90(build, turned90);
            r = ArrayEquals(turned90, target);
        }
        if (!(r)) {
            RotateArray90(turned90, turned180);
            r = ArrayEquals(turned180, target);
        }
        if (!(r)) {
            RotateArray90(turned180, turned270);
            r = ArrayEquals(turned270, target);
        }
        return r;
    }
    /// <summary>
    /// Shuffles the array in place with count random pair swaps. Random.Range with integer bounds
    /// excludes the upper bound, so both indexes lie between 0 and length − 1.
    /// </summary>
    public override void BlendArray(UnityScript.Lang.Array array, int count) {
        object temp;
        temp = null;
        int i;
        i = 0;
        for (; (i < count); i++) {
            int randomIndex1;
            randomIndex1 = UnityEngine.Random.Range(0, array.length);
            int randomIndex2;
            randomIndex2 = UnityEngine.Random.Range(0, array.length);
            // If both draws give the same index, the swap is skipped, so fewer than count swaps
            // may happen.
            if ((randomIndex1 != randomIndex2)) {
                temp = array[randomIndex1];
                array[randomIndex1] = array[randomIndex2];
                array[randomIndex2] = temp;
            }
        }
    }
    /// <summary>
    /// Points tempArray at shape 1 through 14. Any other number, such as the −1 used by
    /// DoBeforeStart, sets it to null. Since this is a reference assignment, changing tempArray
    /// would also change the stored shape.
    /// </summary>
    public override void SetTempArray(int num) {
        int i;
        i = num;
        if ((i == 1)) {
            tempArray = CUBE_1;
        } else {
            if ((i == 2)) {
                tempArray = CUBE_2;
            } else {
                if ((i == 3)) {
                    tempArray = CUBE_3;
                } else {
                    if ((i == 4)) {
                        tempArray = CUBE_4;
                    } else {
                        if ((i == 5)) {
                            tempArray = CUBE_5;
                        } else {
                            if ((i == 6)) {
                                tempArray = CUBE_6;
                            } else {
                                if ((i == 7)) {
                                    tempArray = CUBE_7;
                                } else {
                                    if ((i == 8)) {
                                        tempArray = CUBE_8;
                                    } else {
                                        if ((i == 9)) {
                                            tempArray = CUBE_9;
                                        } else {
                                            if ((i == 10)) {
                                                tempArray = CUBE_10;
                                            } else {
                                                if ((i == 11)) {
                                                    tempArray = CUBE_11;
                                                } else {
                                                    if ((i == 12)) {
                                                        tempArray = CUBE_12;
                                                    } else {
                                                        if ((i == 13)) {
                                                            tempArray = CUBE_13;
                                                        } else {
                                                            if ((i == 14)) {
                                                                tempArray = CUBE_14;
                                                            } else {
                                                                // A null target means no question is active.
                                                                // DoShowCurrentSolution checks for this case.
                                                                tempArray = null;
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
            }
        }
    }
    /// <summary>
    /// Linear search over the cube keys using Unity object equality. It returns false for objects
    /// that were never registered.
    /// </summary>
    public override bool IsCube(UnityEngine.GameObject _object) {
        bool r;
        r = false;
        UnityEngine.GameObject key;
        IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(cubes.Keys);
        for (;
        ; ) {
            if (!(enumerator.MoveNext())) {
                break;
            }
            object currentKey = enumerator.Current;
            if (!(currentKey is UnityEngine.GameObject)) currentKey = RuntimeServices.Coerce(currentKey, typeof(UnityEngine.GameObject));
            key = ((UnityEngine.GameObject)(currentKey));
            if ((_object == key)) {
                r = true;
                break;
            }
        }
        return r;
    }
    /// <summary>
    /// Same search over the position keys. AddTo relies on it to ignore drops onto anything that is
    /// not a registered position.
    /// </summary>
    public override bool IsPosition(UnityEngine.GameObject _object) {
        bool r;
        r = false;
        UnityEngine.GameObject key;
        IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(positions.Keys);
        for (;
        ; ) {
            if (!(enumerator.MoveNext())) {
                break;
            }
            object currentKey = enumerator.Current;
            if (!(currentKey is UnityEngine.GameObject)) currentKey = RuntimeServices.Coerce(currentKey, typeof(UnityEngine.GameObject));
            key = ((UnityEngine.GameObject)(currentKey));
            if ((_object == key)) {
                r = true;
                break;
            }
        }
        return r;
    }
    /// <summary>
    /// True when the cube's record has z = 0, the lowest layer. The cube must be a key of cubes,
    /// because the record is read without a check.
    /// </summary>
    public override bool FirstOnPosition(UnityEngine.GameObject cube) {
        return ((cubes[cube] as CubeLogicAlakzatokKirakasa).index.z == 0);
    }
    /// <summary>
    /// Answers whether any registered cube sits higher in the same x–y column. A cube at (1,0,0)
    /// reports true when another is at (1,0,2), even if (1,0,1) is empty.
    /// </summary>
    public override bool HasCubeOnTop(UnityEngine.GameObject cube) {
        bool r;
        r = false;
        // The top layer, z = 2, has nothing above it, so the scan is skipped.
        if (((cubes[cube] as CubeLogicAlakzatokKirakasa).index.z == (DIM_Z - 1))) {
            r = false;
        } else {
            UnityEngine.GameObject key;
            IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(cubes.Keys);
            for (;
            ; ) {
                if (!(enumerator.MoveNext())) {
                    break;
                }
                object currentKey = enumerator.Current;
                if (!(currentKey is UnityEngine.GameObject)) currentKey = RuntimeServices.Coerce(currentKey, typeof(UnityEngine.GameObject));
                key = ((UnityEngine.GameObject)(currentKey));
                // The cube itself never matches, because its z is not greater than its own.
                // Unbuilt cubes take part with whatever values ResetIndex left in their records.
                if ((((cubes[key] as CubeLogicAlakzatokKirakasa).index.x == (cubes[cube] as CubeLogicAlakzatokKirakasa).index.x) && (((cubes[key] as CubeLogicAlakzatokKirakasa).index.y == (cubes[cube] as CubeLogicAlakzatokKirakasa).index.y) && ((cubes[key] as CubeLogicAlakzatokKirakasa).index.z > (cubes[cube] as CubeLogicAlakzatokKirakasa).index.z)))) {
                    r = true;
                    break;
                }
            }
        }
        return r;
    }
    /// <summary>
    /// Finds the position object whose grid index equals the cube's current index. It returns null
    /// if no position matches, for example when the cube's index has been reset.
    /// </summary>
    public override UnityEngine.GameObject GetPositionOfCube(UnityEngine.GameObject cube) {
        UnityEngine.GameObject r;
        r = null;
        UnityEngine.GameObject key;
        IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(positions.Keys);
        for (;
        ; ) {
            if (!(enumerator.MoveNext())) {
                break;
            }
            object currentKey = enumerator.Current;
            if (!(currentKey is UnityEngine.GameObject)) currentKey = RuntimeServices.Coerce(currentKey, typeof(UnityEngine.GameObject));
            key = ((UnityEngine.GameObject)(currentKey));
            // Matches on x, y and z, so the position in the cube's own cell is returned. The
            // search goes in hashtable order.
            if ((positions[key] as PositionLogicAlakzatokKirakasa).index.IsEqual((cubes[cube] as CubeLogicAlakzatokKirakasa).index.x, (cubes[cube] as CubeLogicAlakzatokKirakasa).index.y, (cubes[cube] as CubeLogicAlakzatokKirakasa).index.z)) {
                r = key;
                UnityRuntimeServices.Update(enumerator, key);
                break;
            }
        }
        return r;
    }
    /// <summary>
    /// Convenience overload that unpacks the index record.
    /// </summary>
    public override UnityEngine.GameObject GetPositionByIndex(IndexLogicAlakzatokKirakasa index) {
        return GetPositionByIndex(index.x, index.y, index.z);
    }
    /// <summary>
    /// Returns the first position whose grid index equals (x, y, z), or null if none has it.
    /// Callers check for null before using the result.
    /// </summary>
    public override UnityEngine.GameObject GetPositionByIndex(int x, int y, int z) {
        UnityEngine.GameObject r;
        r = null;
        UnityEngine.GameObject key;
        IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(positions.Keys);
        for (;
        ; ) {
            if (!(enumerator.MoveNext())) {
                break;
            }
            object currentKey = enumerator.Current;
            if (!(currentKey is UnityEngine.GameObject)) currentKey = RuntimeServices.Coerce(currentKey, typeof(UnityEngine.GameObject));
            key = ((UnityEngine.GameObject)(currentKey));
            if ((positions[key] as PositionLogicAlakzatokKirakasa).index.IsEqual(x, y, z)) {
                r = key;
                UnityRuntimeServices.Update(enumerator, key);
                break;
            }
        }
        return r;
    }
    /// <summary>
    /// Acts only when the given cube is the current selection: it restores the cube's original
    /// color and clears the selection. For any other cube, the call does nothing.
    /// </summary>
    public override void Deselect(UnityEngine.GameObject cube) {
        if ((cube == selected)) {
            cube.GetComponent<UnityEngine.Renderer>().material.color = (cubes[cube] as CubeLogicAlakzatokKirakasa).origColor;
            selected = null;
        }
    }
    /// <summary>
    /// Only one cube is highlighted at a time: the previous selection is restored first, then the
    /// new cube is tinted. The cube must not be null, because its renderer is read right away.
    /// </summary>
    public override void Select(UnityEngine.GameObject cube) {
        if (selected) {
            Deselect(selected);
        }
        selected = cube;
        selected.GetComponent<UnityEngine.Renderer>().material.color = COLOR_SELECTED;
    }
    /// <summary>
    /// Moves a cube onto a grid position and updates both the records and gameArray. A cube that is
    /// already built is first lifted from its old cell, so moving a cube needs no Remove call.
    /// Calls whose target is not a registered position are ignored.
    /// </summary>
    public override void AddTo(UnityEngine.GameObject cube, UnityEngine.GameObject whereTo) {
        IndexLogicAlakzatokKirakasa idx;
        idx = null;
        if (IsPosition(whereTo)) {
            // Moving a placed cube: its old cell in gameArray is cleared and its old position
            // marker is shown again before the new cell is taken.
            if ((cubes[cube] as CubeLogicAlakzatokKirakasa).built) {
                idx = (cubes[cube] as CubeLogicAlakzatokKirakasa).index;
                gameArray[idx.x, idx.y, idx.z] = String.Empty;
                UnityEngine.GameObject position;
                position = GetPositionOfCube(cube);
                // If no position matches the old index, the old marker is left as it is; the grid
                // cell was already cleared above.
                if (position) {
                    (positions[position] as PositionLogicAlakzatokKirakasa).empty = true;
                    (positions[position] as PositionLogicAlakzatokKirakasa).@object.SetActive(true);
                    (positions[position] as PositionLogicAlakzatokKirakasa).@object.GetComponent<UnityEngine.Renderer>().material.color = (positions[position] as PositionLogicAlakzatokKirakasa).origColor;
                }
            }
            (positions[whereTo] as PositionLogicAlakzatokKirakasa).empty = false;
            (positions[whereTo] as PositionLogicAlakzatokKirakasa).@object.SetActive(false);
            (positions[whereTo] as PositionLogicAlakzatokKirakasa).@object.GetComponent<UnityEngine.Renderer>().material.color = (positions[whereTo] as PositionLogicAlakzatokKirakasa).origColor;
            (cubes[cube] as CubeLogicAlakzatokKirakasa).built = true;
            (cubes[cube] as CubeLogicAlakzatokKirakasa).index.CopyValueFrom((positions[whereTo] as PositionLogicAlakzatokKirakasa).index);
            // Reads the index just copied from the target position, so the grid cell and the
            // cube's record agree.
            idx = (cubes[cube] as CubeLogicAlakzatokKirakasa).index;
            // Stores the base name, so "kocka_5" becomes "kocka" and matches the target grids'
            // cell values.
            gameArray[idx.x, idx.y, idx.z] = RemoveNumFromName(cube.name);
            // Puts the cube at the position's world location; the hidden marker no longer shows
            // under it.
            cube.transform.position = whereTo.transform.position;
            Deselect(cube);
            // Checked after every placement. A build that matches the target in any of the four
            // quarter turns ends the question at once.
            if (ArrayEqualsWithRotate(gameArray, tempArray)) {
                DoCurrentQuestionDone();
            }
        }
    }
    /// <summary>
    /// Sends a cube back to its starting place. It frees the grid position the cube held, clears
    /// its cell in gameArray and resets its index. FloorClick calls it only for built cubes.
    /// </summary>
    public override void Remove(UnityEngine.GameObject cube) {
        cube.transform.position = (cubes[cube] as CubeLogicAlakzatokKirakasa).origPosition;
        {
            UnityEngine.GameObject position;
            position = GetPositionOfCube(cube);
            // The position is found from the index before it is reset below; if the order were
            // reversed, the lookup would find nothing.
            if (position) {
                (positions[position] as PositionLogicAlakzatokKirakasa).empty = true;
                (positions[position] as PositionLogicAlakzatokKirakasa).@object.SetActive(true);
                (positions[position] as PositionLogicAlakzatokKirakasa).@object.GetComponent<UnityEngine.Renderer>().material.color = (positions[position] as PositionLogicAlakzatokKirakasa).origColor;
            }
        }
        (cubes[cube] as CubeLogicAlakzatokKirakasa).built = false;
        {
            IndexLogicAlakzatokKirakasa index;
            index = (cubes[cube] as CubeLogicAlakzatokKirakasa).index;
            // Uses the cube's last grid index. For a cube that was never placed, this is whatever
            // ResetIndex left.
            gameArray[index.x, index.y, index.z] = String.Empty;
            (cubes[cube] as CubeLogicAlakzatokKirakasa).index.ResetIndex();
        }
        Deselect(cube);
        // Removing a cube can also make the build match. For example, this happens when an extra
        // cube was the only difference from the target.
        if (ArrayEqualsWithRotate(gameArray, tempArray)) {
            DoCurrentQuestionDone();
        }
    }
    /// <summary>
    /// Places cubes to match a grid directly, without player clicks. gameArray becomes a copy of
    /// the grid, and all cubes and positions are reset. Then each filled cell gets the next
    /// numbered cube, kocka_1, kocka_2 and so on, in the order i, then j, then l.
    /// DoShowCurrentSolution uses it to show the target.
    /// </summary>
    public override void BuildFromArray(object source) {
        string[,,] grid;
        grid = ((string[,,])(Array.CreateInstance(typeof(String), new int[] {
                        3,
                        3,
                        3})));
        object mySrcArray;
        mySrcArray = source;
        if (!(source is string[,,])) mySrcArray = RuntimeServices.Coerce(mySrcArray, typeof(string[,,]));
        grid = ((string[,,])(mySrcArray));
        int k;
        k = 1;
        // The copy gives gameArray the full target even if some cube objects are missing below.
        CopyArray(grid, gameArray);
        // The full reset comes first, so cubes placed by the player earlier do not stay on
        // positions the solution needs.
        ResetPositions();
        ResetCubes();
        int i;
        i = 0;
        for (; (i < DIM_X); i++) {
            int j;
            j = 0;
            for (; (j < DIM_Y); j++) {
                int l;
                l = 0;
                for (; (l < DIM_Z); l++) {
                    string name;
                    name = String.Empty;
                    // Only cells that hold the cube value consume a number. In a grid whose first
                    // filled cell in walk order is (0,0,1), that cell receives kocka_1.
                    if ((grid[i, j, l] == OBJECT_CUBE)) {
                        name = RuntimeServices.op_Addition(RuntimeServices.op_Addition(OBJECT_CUBE, "_"), k);
                        k += 1;
                    }
                    if ((name != String.Empty)) {
                        UnityEngine.GameObject cube;
                        // Cubes are found by their numbered name under the cube parent, so the
                        // scene must contain enough cubes named this way for the largest shape.
                        cube = UnityEngine.GameObject.Find(RuntimeServices.op_Addition(RuntimeServices.op_Addition(PARENT_CUBE, "/"), name));
                        UnityEngine.GameObject position;
                        position = GetPositionByIndex(i, j, l);
                        // A cell is skipped if the cube or its position cannot be found; its
                        // record and marker stay in the reset state.
                        if (cube) {
                            if (position) {
                                cube.transform.position = position.transform.position;
                                (cubes[cube] as CubeLogicAlakzatokKirakasa).built = true;
                                (cubes[cube] as CubeLogicAlakzatokKirakasa).index.CopyValueFrom(i, j, l);
                                (positions[position] as PositionLogicAlakzatokKirakasa).empty = false;
                                (positions[position] as PositionLogicAlakzatokKirakasa).@object.SetActive(false);
                                (positions[position] as PositionLogicAlakzatokKirakasa).@object.GetComponent<UnityEngine.Renderer>().material.color = (positions[position] as PositionLogicAlakzatokKirakasa).origColor;
                            }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Clicking the selected cube deselects it; clicking any other cube selects that one instead.
    /// Both cases play the click sound, and the cube name is printed to the console.
    /// </summary>
    public override void CubeClick(UnityEngine.GameObject cube) {
        UnityEngine.MonoBehaviour.print(cube.name);
        if ((cube == selected)) {
            Deselect(cube);
            clickSound.Play();
        } else {
            Select(cube);
            clickSound.Play();
        }
    }
    /// <summary>
    /// A cube is placed only when one is selected and the clicked position is free, so clicks on
    /// occupied positions or with nothing selected are ignored.
    /// </summary>
    public override void PositionClick(UnityEngine.GameObject position) {
        if ((selected && (positions[position] as PositionLogicAlakzatokKirakasa).empty)) {
            AddTo(selected, position);
            putSound.Play();
        }
    }
    /// <summary>
    /// Only a selected cube that is already on the grid is returned. The floor argument itself is
    /// not used to decide this.
    /// </summary>
    public override void FloorClick(UnityEngine.GameObject floor) {
        if ((selected && (cubes[selected] as CubeLogicAlakzatokKirakasa).built)) {
            Remove(selected);
            putSound.Play();
        }
    }
    /// <summary>
    /// Cuts the name at its last underscore: "kocka_12" gives "kocka". A name with no underscore
    /// makes LastIndexOf return −1, and String.Remove then throws.
    /// </summary>
    public override string RemoveNumFromName(string objectName) {
        int ind;
        ind = objectName.LastIndexOf("_");
        return objectName.Remove(ind, (objectName.Length - ind));
    }
    /// <summary>
    /// Runs once per frame for three things: the symbol animation, the timed auto-continue and a
    /// start request. Without a right symbol, the method returns first, so the timed advance and
    /// the doStartGame check are skipped too.
    /// </summary>
    public override void Update() {
        if (!rightSymbol) {
            return;
        }
        UnityEngine.Camera currentCamera;
        // The camera comes from the current camera's GameObject, and the symbol flies toward it.
        currentCamera = k.cameraManager.GetCurrentCamera().GetComponent<UnityEngine.Camera>();
        if (IsRightSymbolAnimating) {
            // Moves a fraction deltaTime / 1.8 of the remaining distance each frame. At 0.018 s
            // per frame, that is 1% per frame, so the motion slows as the symbol nears the camera.
            rightSymbol.transform.position = Vector3.Lerp(rightSymbol.transform.position, currentCamera.transform.position, (UnityEngine.Time.deltaTime / 1.8f));
            // Within symbolFadeDistance, 1 unit by default, the animation is ended.
            if (!((Vector3.Distance(rightSymbol.transform.position, currentCamera.transform.position) >= symbolFadeDistance))) {
                DoStopSymbolAnimation();
            }
        }
        // Advances once buttonNextVisible and autoContinue are set and at least autoContinueTime
        // seconds have passed since DoWhatNext stored startTimeContinue. Hiding the button first
        // stops it from firing again on the next frame.
        if ((buttonNextVisible && (autoContinue && !(((UnityEngine.Time.time - startTimeContinue) < autoContinueTime))))) {
            buttonNextVisible = false;
            startTimeContinue = ((float)(0));
            DoNextQuestion();
        }
        // A request set on the public flag restarts the game once, and the flag is cleared again.
        if (doStartGame) {
            DoStartGame();
            doStartGame = false;
        }
    }
    /// <summary>
    /// Resets everything to an idle state: empty build, no target, interaction flags off, all cubes
    /// visible, symbol, button and window reset. No question is shown.
    /// </summary>
    public override void DoBeforeStart() {
        StopAllCoroutines();
        InitArray(gameArray);
        // Any number outside 1–14 gives a null target.
        SetTempArray((-1));
        SetCubesOcclusion(false);
        SetPositionsOcclusion(false);
        SetFloorOcclusion(false);
        SetCubesVisible(true, false);
        ResetSymbol();
        ResetSounds();
        ResetButton();
        ResetWindow();
    }
    /// <summary>
    /// Starts a run: it shuffles the question order, starts at index 0 and sets the question count
    /// to the queue length, 14. Because the queue is shuffled in place, each restart shuffles the
    /// previous order again.
    /// </summary>
    public override void DoStartGame() {
        StopAllCoroutines();
        ResetWindow();
        // Fifty random swap attempts over the fourteen entries.
        BlendArray(CUBE_QUEUE, 50);
        current = 0;
        // DoWhatNext and DoCurrentQuestionDone use maxQuestion − 1 as the last index, here 13.
        maxQuestion = CUBE_QUEUE.length;
        SetCubesOcclusion(false);
        SetPositionsOcclusion(false);
        SetFloorOcclusion(false);
        DoShowCurrentQuestion();
    }
    /// <summary>
    /// Sets up the question at index current. It clears the build, picks the target, drops the
    /// selection and resets all cubes, positions, symbol and button. Then it fills the task window
    /// and turns occlusion on for cubes, positions and floor. current must lie in 0..13, because it
    /// indexes CUBE_QUEUE directly.
    /// </summary>
    public override void DoShowCurrentQuestion() {
        StopAllCoroutines();
        InitArray(gameArray);
        // Entries in the queue are boxed integers and are unboxed before the lookup.
        SetTempArray(RuntimeServices.UnboxInt32(CUBE_QUEUE[current]));
        if (selected) {
            Deselect(selected);
        }
        selected = null;
        ResetSymbol();
        ResetSounds();
        ResetButton();
        ResetPositions();
        ResetCubes();
        // When the target has a cube in the very center, kocka_1 is placed there first through
        // AddTo, so gameArray and the position records stay consistent. If that cube or the center
        // position is missing, nothing is placed.
        if ((tempArray[1, 1, 1] == OBJECT_CUBE)) {
            UnityEngine.GameObject cube;
            cube = UnityEngine.GameObject.Find(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(PARENT_CUBE, "/"), OBJECT_CUBE), "_1"));
            if (cube) {
                AddTo(cube, GetPositionByIndex(1, 1, 1));
            }
        }
        SetCubesVisible(true, false);
        if (windowFeladat) {
            if (kData.language.dataXML != null) {
                // Texts come from the second child of the first child of the language data.
                // Without language data, the question and labels keep their previous values.
                windowFeladat.SetQuestion(kData.language.dataXML.children[0].children[1].attributes["feladat"]);
                windowFeladat.SetLabels(new string[] {
                            kData.language.dataXML.children[0].children[1].attributes["elolnezet"],
                            kData.language.dataXML.children[0].children[1].attributes["oldalnezet"],
                            kData.language.dataXML.children[0].children[1].attributes["felulnezet"]});
            }
            object resourceName;
            // Joins the prefix and the queue entry, for example "image_" and 7 giving "image_7".
            // The texture is then looked up by that name in images.
            resourceName = RuntimeServices.InvokeBinaryOperator("op_Addition", IMAGE_PREFIX, CUBE_QUEUE[current]);
            if (!(resourceName is string)) resourceName = RuntimeServices.Coerce(resourceName, typeof(string));
            windowFeladat.SetImage(LoadResourceImage(((string)(resourceName))));
            this.windowFeladat.Show();
        }
        // Occlusion is turned on last, after the pre-placement and the window update.
        SetCubesOcclusion(true);
        SetPositionsOcclusion(true);
        SetFloorOcclusion(true);
    }
    /// <summary>
    /// A reset rebuilds the same question, because current is unchanged.
    /// </summary>
    public override void DoResetCurrentQuestion() {
        DoShowCurrentQuestion();
    }
    /// <summary>
    /// Shows the target built from tempArray, hides the cubes that are not part of it and turns
    /// occlusion off. Nothing happens when no target is set.
    /// </summary>
    public override void DoShowCurrentSolution() {
        if ((tempArray != null)) {
            if (selected) {
                Deselect(selected);
            }
            BuildFromArray(tempArray);
            // After BuildFromArray, only the cubes used by the solution are built, so hiding
            // unbuilt cubes leaves just the target shape visible.
            SetCubesVisible(false, true);
            SetCubesOcclusion(false);
            SetPositionsOcclusion(false);
            SetFloorOcclusion(false);
        }
    }
    /// <summary>
    /// Ends the current question: occlusion off, a finishing message in the window, the next-step
    /// decision, and the cheer sound.
    /// </summary>
    public override void DoCurrentQuestionDone() {
        SetCubesOcclusion(false);
        SetPositionsOcclusion(false);
        SetFloorOcclusion(false);
        string message;
        message = String.Empty;
        // The "kesz" text appears while more questions remain and "vege" on the last one. Without
        // language data, the window shows an empty string.
        if (kData.language.dataXML != null && (current < (maxQuestion - 1))) {
            message = kData.language.dataXML.children[0].children[1].attributes["kesz"];
        } else if (kData.language.dataXML != null) {
            message = kData.language.dataXML.children[0].children[1].attributes["vege"];
        }
        if (windowFeladat) {
            windowFeladat.SetQuestion(message);
            this.windowFeladat.Show();
        }
        // Called directly here, so the next button and auto-continue timer start at once. The
        // symbol path through DoFadeSymbol does the same when it is used.
        DoWhatNext();
        cheerSound.Play();
    }
    /// <summary>
    /// Moves to the following queue entry. Callers reach it only after DoWhatNext found current
    /// &lt; maxQuestion − 1, which keeps current inside the queue.
    /// </summary>
    public override void DoNextQuestion() {
        current++;
        DoShowCurrentQuestion();
    }
    /// <summary>
    /// Restarts the right symbol from its saved position and makes it visible; Update then moves it
    /// toward the camera. Nothing happens without a symbol.
    /// </summary>
    public override void DoAnimateSymbol() {
        if (rightSymbol) {
            ResetSymbol();
            rightSymbol.GetComponent<UnityEngine.Renderer>().enabled = true;
            IsRightSymbolAnimating = true;
        }
    }
    /// <summary>
    /// Stops the per-frame movement and asks Unity to start a coroutine by the name DoFadeSymbol.
    /// </summary>
    public override void DoStopSymbolAnimation() {
        IsRightSymbolAnimating = false;
        StartCoroutine("DoFadeSymbol", null);
    }
    /// <summary>
    /// Goes straight to the next-step decision.
    /// </summary>
    public override void DoFadeSymbol() {
        DoWhatNext();
    }
    /// <summary>
    /// With current at 12 of 14 questions, the next button appears and, if autoContinue is set, the
    /// timer starts. At 13, the game ends instead.
    /// </summary>
    public override void DoWhatNext() {
        if ((current < (maxQuestion - 1))) {
            buttonNextVisible = true;
            if (autoContinue) {
                startTimeContinue = (UnityEngine.Time.time);
            }
        } else {
            DoEndGame();
        }
    }
    /// <summary>
    /// Has no body, so finishing the last question leaves the final message shown and offers no
    /// next button.
    /// </summary>
    public override void DoEndGame() {
    }
    /// <summary>
    /// Draws the next button while buttonNextVisible is set. With a texture, it uses
    /// press-and-release tracking on the texture; without one, the else branch, which belongs to
    /// the texture check, shows a plain "&gt;&gt;&gt;" button in the bottom right corner.
    /// </summary>
    public override void OnGUI() {
        if (buttonNextVisible) if (textureNextButton) {
            Rect rect;
            // Centered horizontally. The top edge is screen height minus 1.125 button heights,
            // moved up by the gap below kScreen.rect. Example: height 800, a 64-pixel texture and
            // a bottom of 760 give 800 − 72 − 40 = 688.
            rect = new Rect(((float)((UnityEngine.Screen.width / 2) - (textureNextButton.width / 2))), ((float)(((UnityEngine.Screen.height - (((float)(textureNextButton.height)) * 1.125f)) - (UnityEngine.Screen.height - kScreen.rect.bottom)))), ((float)(textureNextButton.width)), ((float)(textureNextButton.height)));
            UnityEngine.GUI.DrawTexture(rect, textureNextButton);
            UnityEngine.GUI.DrawTexture(rect, textureNextButton);
            // A press inside the button is remembered, so that a later release can count as a
            // click.
            if (((UnityEngine.Event.current.type == UnityEngine.EventType.MouseDown) && rect.Contains(UnityEngine.Event.current.mousePosition))) {
                buttonNextMouseDown = true;
            }
            // Advances only when the release happens inside the button after a press that also
            // began inside it.
            if (((UnityEngine.Event.current.type == UnityEngine.EventType.MouseUp) && (buttonNextMouseDown && rect.Contains(UnityEngine.Event.current.mousePosition)))) {
                buttonNextMouseDown = false;
                buttonNextVisible = false;
                DoNextQuestion();
            }
            // Moving outside the button cancels the pending press, so dragging off and releasing
            // does not advance.
            if (!(rect.Contains(UnityEngine.Event.current.mousePosition))) {
                buttonNextMouseDown = false;
            }
        } else if (UnityEngine.GUI.Button(new UnityEngine.Rect(((float)((UnityEngine.Screen.width - 150))), ((float)((UnityEngine.Screen.height - 35))), ((float)(140)), ((float)(25))), ">>>")) {
            buttonNextVisible = false;
            DoNextQuestion();
        }
    }
    /// <summary>
    /// Loads the next-button texture once the surrounding system reports it is ready.
    /// </summary>
    public override void OnReady() {
        LoadButtonTextures();
    }
    /// <summary>
    /// Reloads the button texture after the base handling, because the texture name depends on
    /// reading direction.
    /// </summary>
    public override void OnLanguageChanged() {
        base.OnLanguageChanged();
        LoadButtonTextures();
    }
    /// <summary>
    /// Builds the texture name from the skin prefix and the next-button constant. It then adds "
    /// RTL" or " LTR" depending on reading direction and loads that asset. If the asset is not a
    /// Texture2D, the as cast gives null, and OnGUI falls back to the text button.
    /// </summary>
    protected override void LoadButtonTextures() {
        SkinStruct skinStruct;
        skinStruct = kSkinManager.skin;
        string textureName;
        textureName = RuntimeServices.op_Addition(skinStruct.prefix, kConstants.BUTTON_TEXTURE_NEXT);
        // The right-to-left flag of the current data selects the mirrored asset.
        if (kService.data.IsRightToLeft()) {
            textureNextButton = k.skinManager.LoadAsset(RuntimeServices.op_Addition(textureName, " RTL"), typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D;
        } else {
            textureNextButton = k.skinManager.LoadAsset(RuntimeServices.op_Addition(textureName, " LTR"), typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D;
        }
    }
    /// <summary>
    /// Returns the first texture in images whose name equals resourceName, or null when none
    /// matches. Each entry must be non-null, because its name is read.
    /// </summary>
    public override UnityEngine.Texture2D LoadResourceImage(string resourceName) {
        int i;
        i = 0;
        i = 0;
        for (; (i < images.Length); i++) {
            if ((images[i].name == resourceName)) {
                return images[i];
            }
        }
        return null;
    }
    /// <summary>
    /// Task window that shows the question text, view labels and target image, and later the
    /// finishing message.
    /// </summary>
    public WindowQuizAlakzatokKirakasa windowFeladat;
    public AudioSource clickSound;
    public AudioSource putSound;
    public AudioSource cheerSound;
    /// <summary>
    /// Editable delay in seconds before the automatic next question.
    /// </summary>
    public float autoContinueTime;
    /// <summary>
    /// Optional symbol flown toward the camera. Without it, Update returns early.
    /// </summary>
    public GameObject rightSymbol;
    public float symbolFadeDistance;
    public GUISkin skin;
    public Texture2D textureNextButton;
    /// <summary>
    /// Setting this to true makes the next Update restart the game and clear it again.
    /// </summary>
    public bool doStartGame;
    /// <summary>
    /// Time.time when the auto-continue wait began. Zero while no wait is running.
    /// </summary>
    private float startTimeContinue;
    private bool autoContinue;
    /// <summary>
    /// Floor object found by path in CreateReferences. Only its occlusion flag is set from here.
    /// </summary>
    private GameObject floor;
    /// <summary>
    /// Registered cube GameObject mapped to its CubeLogicAlakzatokKirakasa record (built flag, grid
    /// index, original color and position).
    /// </summary>
    private Hashtable cubes;
    /// <summary>
    /// Registered position GameObject mapped to its PositionLogicAlakzatokKirakasa record (empty
    /// flag, fixed grid index, original color).
    /// </summary>
    private Hashtable positions;
    /// <summary>
    /// The highlighted cube, or null. Select and Deselect keep it and the cube's tint in step.
    /// </summary>
    private GameObject selected;
    private string[,,] gameArray;
    private string[,,] tempArray;
    /// <summary>
    /// Index into CUBE_QUEUE of the question shown, from 0 up to maxQuestion − 1.
    /// </summary>
    private int current;
    private int maxQuestion;
    private bool buttonNextVisible;
    private bool buttonNextMouseDown;
    /// <summary>
    /// True while Update moves the symbol toward the camera.
    /// </summary>
    private bool IsRightSymbolAnimating;
    private UnityEngine.Vector3 rightSymbolOrigPos;
    private string OBJECT_CUBE;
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
    private Color COLOR_SELECTED;
    private int NUM_CUBE;
    private int NUM_BLUE;
    private int NUM_RED;
    private int NUM_YELLOW;
    private int NUM_POS;
    private int DIM_X;
    private int DIM_Y;
    private int DIM_Z;
    private string IMAGE_EMPTY;
    private string IMAGE_PREFIX;
    private string IMAGE_ELOL_POSTFIX;
    private string IMAGE_HATUL_POSTFIX;
    private float ZOFFSET;
    /// <summary>
    /// Grid indexes handed to position objects in the order they are found.
    /// </summary>
    private UnityScript.Lang.Array POSITION_INDEXES;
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
    private string[,,] CUBE_12;
    private string[,,] CUBE_13;
    private string[,,] CUBE_14;
    private int CUBE_NUM;
    /// <summary>
    /// Shuffled order of shape numbers 1–14, read at index current.
    /// </summary>
    private UnityScript.Lang.Array CUBE_QUEUE;
    /// <summary>
    /// Textures searched by name in LoadResourceImage, both for target images and for the empty
    /// placeholder.
    /// </summary>
    public Texture2D[] images;
}
