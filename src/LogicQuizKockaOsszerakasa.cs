/*
 * Builds a 3×3×3 block in the scene from white and red cube objects, following one of twenty fixed
 * colour patterns, and asks a multiple-choice question about it. Awake collects every cube object
 * and every numbered position slot into two hashtables and fills the pattern arrays. Each question
 * takes the next pattern number from a shuffled queue, points gameArray at that pattern and has
 * BuildFromArray move the matching cubes onto the slots; the answers come from the child node
 * whose place matches that number. After a right or wrong answer the same pattern is rebuilt with
 * its white cubes only, and leaving the logic shows a fixed alternating default pattern. The cube
 * and slot tables are shared by every reset, build and lookup method, so they must be filled
 * before any of those run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Boo.Lang;

[Serializable]
public class LogicQuizKockaOsszerakasa : LogicQuiz
{
    /// <summary>
    /// Base names for the two cube colours. BuildFromArray compares pattern cells against these
    /// values and appends _1, _2, … to find each cube, so the literals written in InitCubeArrays
    /// must stay identical to them.
    /// </summary>
    const string OBJECT_CUBE_WHITE = "kocka_feher";
    const string OBJECT_CUBE_RED = "kocka_piros";
    /// <summary>
    /// Position slots are named p_0, p_1, … under PARENT_POSITION; CreateReferences builds each
    /// name as this prefix, an underscore and a counter.
    /// </summary>
    const string OBJECT_POSITION = "p";
    const string PARENT_ROOT = "kockabol_kocka";
    /// <summary>
    /// Cubes are looked up by full hierarchy path, e.g. kockabol_kocka/kockak/kocka_feher_3, so a
    /// cube moved out of this parent is not found by BuildFromArray.
    /// </summary>
    readonly string PARENT_CUBE = PARENT_ROOT + "/kockak";
    readonly string PARENT_POSITION = PARENT_ROOT + "/positions";
    const string TAG_CUBE = "cube";
    const string TAG_POSITION = "position";
    const int NUM_CUBE = 27;
    const int NUM_POS = 27;
    /// <summary>
    /// Loop bounds for the three axes of every pattern and of gameArray. The arrays themselves are
    /// allocated with a literal 3, so both must change together.
    /// </summary>
    const int DIM_X = 3;
    const int DIM_Y = 3;
    const int DIM_Z = 3;
    /// <summary>
    /// Flat list of 27 (x, y, z) triples read three at a time, with x changing fastest, then y,
    /// then z. CreateReferences hands out the triples in the order slots are found, so the first
    /// slot found gets (0,0,0), the second (1,0,0), and the fourth, reading entries 9 to 11, gets
    /// (0,1,0).
    /// </summary>
    UnityScript.Lang.Array POSITION_INDEXES = new UnityScript.Lang.Array(new object[] {
        0, 0, 0,
        1, 0, 0,
        2, 0, 0,
        0, 1, 0,

        1, 1, 0,
        2, 1, 0,
        0, 2, 0,
        1, 2, 0,

        2, 2, 0,
        0, 0, 1,
        1, 0, 1,
        2, 0, 1,

        0, 1, 1,
        1, 1, 1,
        2, 1, 1,
        0, 2, 1,

        1, 2, 1,
        2, 2, 1,
        0, 0, 2,
        1, 0, 2,

        2, 0, 2,
        0, 1, 2,
        1, 1, 2,
        2, 1, 2,

        0, 2, 2,
        1, 2, 2,
        2, 2, 2
    });

    /// <summary>
    /// Twenty answer patterns, one per question. InitCubeArrays sets every cell of each to the
    /// white or the red cube name, and SetGameArray maps pattern number n to CUBE_n.
    /// </summary>
    string[,,] CUBE_1 = new string[3, 3, 3];
    string[,,] CUBE_2 = new string[3, 3, 3];
    string[,,] CUBE_3 = new string[3, 3, 3];
    string[,,] CUBE_4 = new string[3, 3, 3];
    string[,,] CUBE_5 = new string[3, 3, 3];
    string[,,] CUBE_6 = new string[3, 3, 3];
    string[,,] CUBE_7 = new string[3, 3, 3];
    string[,,] CUBE_8 = new string[3, 3, 3];
    string[,,] CUBE_9 = new string[3, 3, 3];
    string[,,] CUBE_10 = new string[3, 3, 3];
    string[,,] CUBE_11 = new string[3, 3, 3];
    string[,,] CUBE_12 = new string[3, 3, 3];
    string[,,] CUBE_13 = new string[3, 3, 3];
    string[,,] CUBE_14 = new string[3, 3, 3];
    string[,,] CUBE_15 = new string[3, 3, 3];
    string[,,] CUBE_16 = new string[3, 3, 3];
    string[,,] CUBE_17 = new string[3, 3, 3];
    string[,,] CUBE_18 = new string[3, 3, 3];
    string[,,] CUBE_19 = new string[3, 3, 3];
    string[,,] CUBE_20 = new string[3, 3, 3];
    /// <summary>
    /// Pattern that DoTitle shows outside a question.
    /// </summary>
    string[,,] CUBE_DEFAULT = new string[3, 3, 3];
    const int CUBE_NUM = 20;
    /// <summary>
    /// Order in which patterns are asked: the entry at scores.current gives the pattern number for
    /// the current question. BlendArray only swaps entries in place, so the queue keeps holding
    /// each number from 1 to 20 exactly once, and scores.current has to stay within 0..19 to pick
    /// an entry.
    /// </summary>
    UnityScript.Lang.Array CUBE_QUEUE = new UnityScript.Lang.Array(new object[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20});

    /// <summary>
    /// Maps each cube GameObject to its Cube record, holding the built flag, the grid index and the
    /// start position. CreateReferences fills it once; ResetCubes walks its keys and BuildFromArray
    /// looks records up by object.
    /// </summary>
    Hashtable cubes = new Hashtable();
    /// <summary>
    /// Maps each slot GameObject to its Position record, holding the empty flag and the grid index.
    /// GetPositionByIndex searches it linearly.
    /// </summary>
    Hashtable positions = new Hashtable();
    /// <summary>
    /// Pattern in play. SetGameArray and DoTitle point it at one of the pattern fields instead of
    /// copying it, so any write through gameArray would change that pattern for later questions
    /// too.
    /// </summary>
    string[,,] gameArray = new string[3, 3, 3];

    /// <summary>
    /// Fills every cell of the twenty patterns and of the default. Cell [x, y, z] later goes to the
    /// slot whose grid index is (x, y, z). Awake calls this method; until it has run, the cells are
    /// null, match neither colour, and a build places nothing.
    /// </summary>
    public override void InitCubeArrays()
    {
        // Worked count: CUBE_1 has 19 white and 8 red cells. A full build places kocka_feher_1 to
        // _19 and kocka_piros_1 to _8, while the solution view keeps only the 19 white cubes.
        CUBE_1[0, 0, 0] = "kocka_feher";
        CUBE_1[0, 0, 1] = "kocka_feher";
        CUBE_1[0, 0, 2] = "kocka_feher";
        CUBE_1[0, 1, 0] = "kocka_piros";
        CUBE_1[0, 1, 1] = "kocka_piros";
        CUBE_1[0, 1, 2] = "kocka_piros";
        CUBE_1[0, 2, 0] = "kocka_feher";
        CUBE_1[0, 2, 1] = "kocka_feher";
        CUBE_1[0, 2, 2] = "kocka_feher";
        CUBE_1[1, 0, 0] = "kocka_feher";

        CUBE_1[1, 0, 1] = "kocka_feher";
        CUBE_1[1, 0, 2] = "kocka_feher";
        CUBE_1[1, 1, 0] = "kocka_piros";
        CUBE_1[1, 1, 1] = "kocka_feher";
        CUBE_1[1, 1, 2] = "kocka_piros";
        CUBE_1[1, 2, 0] = "kocka_feher";
        CUBE_1[1, 2, 1] = "kocka_feher";
        CUBE_1[1, 2, 2] = "kocka_feher";
        CUBE_1[2, 0, 0] = "kocka_feher";

        CUBE_1[2, 0, 1] = "kocka_feher";
        CUBE_1[2, 0, 2] = "kocka_feher";
        CUBE_1[2, 1, 0] = "kocka_piros";
        CUBE_1[2, 1, 1] = "kocka_piros";
        CUBE_1[2, 1, 2] = "kocka_piros";
        CUBE_1[2, 2, 0] = "kocka_feher";
        CUBE_1[2, 2, 1] = "kocka_feher";
        CUBE_1[2, 2, 2] = "kocka_feher";

        CUBE_2[0, 0, 0] = "kocka_piros";
        CUBE_2[0, 0, 1] = "kocka_piros";
        CUBE_2[0, 0, 2] = "kocka_piros";
        CUBE_2[0, 1, 0] = "kocka_piros";
        CUBE_2[0, 1, 1] = "kocka_piros";
        CUBE_2[0, 1, 2] = "kocka_piros";
        CUBE_2[0, 2, 0] = "kocka_piros";
        CUBE_2[0, 2, 1] = "kocka_piros";
        CUBE_2[0, 2, 2] = "kocka_piros";
        CUBE_2[1, 0, 0] = "kocka_feher";

        CUBE_2[1, 0, 1] = "kocka_feher";
        CUBE_2[1, 0, 2] = "kocka_feher";
        CUBE_2[1, 1, 0] = "kocka_feher";
        CUBE_2[1, 1, 1] = "kocka_feher";
        CUBE_2[1, 1, 2] = "kocka_feher";
        CUBE_2[1, 2, 0] = "kocka_feher";
        CUBE_2[1, 2, 1] = "kocka_feher";
        CUBE_2[1, 2, 2] = "kocka_feher";
        CUBE_2[2, 0, 0] = "kocka_piros";

        CUBE_2[2, 0, 1] = "kocka_piros";
        CUBE_2[2, 0, 2] = "kocka_piros";
        CUBE_2[2, 1, 0] = "kocka_piros";
        CUBE_2[2, 1, 1] = "kocka_piros";
        CUBE_2[2, 1, 2] = "kocka_piros";
        CUBE_2[2, 2, 0] = "kocka_piros";
        CUBE_2[2, 2, 1] = "kocka_piros";
        CUBE_2[2, 2, 2] = "kocka_piros";

        CUBE_3[0, 0, 0] = "kocka_feher";
        CUBE_3[0, 0, 1] = "kocka_piros";
        CUBE_3[0, 0, 2] = "kocka_feher";
        CUBE_3[0, 1, 0] = "kocka_feher";
        CUBE_3[0, 1, 1] = "kocka_piros";
        CUBE_3[0, 1, 2] = "kocka_feher";
        CUBE_3[0, 2, 0] = "kocka_feher";
        CUBE_3[0, 2, 1] = "kocka_piros";
        CUBE_3[0, 2, 2] = "kocka_feher";
        CUBE_3[1, 0, 0] = "kocka_piros";

        CUBE_3[1, 0, 1] = "kocka_piros";
        CUBE_3[1, 0, 2] = "kocka_piros";
        CUBE_3[1, 1, 0] = "kocka_piros";
        CUBE_3[1, 1, 1] = "kocka_feher";
        CUBE_3[1, 1, 2] = "kocka_piros";
        CUBE_3[1, 2, 0] = "kocka_piros";
        CUBE_3[1, 2, 1] = "kocka_piros";
        CUBE_3[1, 2, 2] = "kocka_piros";
        CUBE_3[2, 0, 0] = "kocka_feher";

        CUBE_3[2, 0, 1] = "kocka_piros";
        CUBE_3[2, 0, 2] = "kocka_feher";
        CUBE_3[2, 1, 0] = "kocka_feher";
        CUBE_3[2, 1, 1] = "kocka_piros";
        CUBE_3[2, 1, 2] = "kocka_feher";
        CUBE_3[2, 2, 0] = "kocka_feher";
        CUBE_3[2, 2, 1] = "kocka_piros";
        CUBE_3[2, 2, 2] = "kocka_feher";

        CUBE_4[0, 0, 0] = "kocka_feher";
        CUBE_4[0, 0, 1] = "kocka_piros";
        CUBE_4[0, 0, 2] = "kocka_feher";
        CUBE_4[0, 1, 0] = "kocka_piros";
        CUBE_4[0, 1, 1] = "kocka_feher";
        CUBE_4[0, 1, 2] = "kocka_piros";
        CUBE_4[0, 2, 0] = "kocka_feher";
        CUBE_4[0, 2, 1] = "kocka_piros";
        CUBE_4[0, 2, 2] = "kocka_feher";
        CUBE_4[1, 0, 0] = "kocka_piros";

        CUBE_4[1, 0, 1] = "kocka_feher";
        CUBE_4[1, 0, 2] = "kocka_piros";
        CUBE_4[1, 1, 0] = "kocka_piros";
        CUBE_4[1, 1, 1] = "kocka_feher";
        CUBE_4[1, 1, 2] = "kocka_piros";
        CUBE_4[1, 2, 0] = "kocka_piros";
        CUBE_4[1, 2, 1] = "kocka_feher";
        CUBE_4[1, 2, 2] = "kocka_piros";
        CUBE_4[2, 0, 0] = "kocka_feher";

        CUBE_4[2, 0, 1] = "kocka_piros";
        CUBE_4[2, 0, 2] = "kocka_feher";
        CUBE_4[2, 1, 0] = "kocka_piros";
        CUBE_4[2, 1, 1] = "kocka_feher";
        CUBE_4[2, 1, 2] = "kocka_piros";
        CUBE_4[2, 2, 0] = "kocka_feher";
        CUBE_4[2, 2, 1] = "kocka_piros";
        CUBE_4[2, 2, 2] = "kocka_feher";

        CUBE_5[0, 0, 0] = "kocka_feher";
        CUBE_5[0, 0, 1] = "kocka_feher";
        CUBE_5[0, 0, 2] = "kocka_feher";
        CUBE_5[0, 1, 0] = "kocka_feher";
        CUBE_5[0, 1, 1] = "kocka_piros";
        CUBE_5[0, 1, 2] = "kocka_feher";
        CUBE_5[0, 2, 0] = "kocka_feher";
        CUBE_5[0, 2, 1] = "kocka_feher";
        CUBE_5[0, 2, 2] = "kocka_feher";
        CUBE_5[1, 0, 0] = "kocka_piros";

        CUBE_5[1, 0, 1] = "kocka_piros";
        CUBE_5[1, 0, 2] = "kocka_feher";
        CUBE_5[1, 1, 0] = "kocka_feher";
        CUBE_5[1, 1, 1] = "kocka_feher";
        CUBE_5[1, 1, 2] = "kocka_feher";
        CUBE_5[1, 2, 0] = "kocka_piros";
        CUBE_5[1, 2, 1] = "kocka_piros";
        CUBE_5[1, 2, 2] = "kocka_feher";
        CUBE_5[2, 0, 0] = "kocka_feher";

        CUBE_5[2, 0, 1] = "kocka_feher";
        CUBE_5[2, 0, 2] = "kocka_feher";
        CUBE_5[2, 1, 0] = "kocka_feher";
        CUBE_5[2, 1, 1] = "kocka_piros";
        CUBE_5[2, 1, 2] = "kocka_feher";
        CUBE_5[2, 2, 0] = "kocka_feher";
        CUBE_5[2, 2, 1] = "kocka_feher";
        CUBE_5[2, 2, 2] = "kocka_feher";

        CUBE_6[0, 0, 0] = "kocka_piros";
        CUBE_6[0, 0, 1] = "kocka_piros";
        CUBE_6[0, 0, 2] = "kocka_piros";
        CUBE_6[0, 1, 0] = "kocka_piros";
        CUBE_6[0, 1, 1] = "kocka_piros";
        CUBE_6[0, 1, 2] = "kocka_piros";
        CUBE_6[0, 2, 0] = "kocka_piros";
        CUBE_6[0, 2, 1] = "kocka_piros";
        CUBE_6[0, 2, 2] = "kocka_piros";
        CUBE_6[1, 0, 0] = "kocka_feher";

        CUBE_6[1, 0, 1] = "kocka_feher";
        CUBE_6[1, 0, 2] = "kocka_feher";
        CUBE_6[1, 1, 0] = "kocka_feher";
        CUBE_6[1, 1, 1] = "kocka_feher";
        CUBE_6[1, 1, 2] = "kocka_feher";
        CUBE_6[1, 2, 0] = "kocka_feher";
        CUBE_6[1, 2, 1] = "kocka_feher";
        CUBE_6[1, 2, 2] = "kocka_feher";
        CUBE_6[2, 0, 0] = "kocka_piros";

        CUBE_6[2, 0, 1] = "kocka_piros";
        CUBE_6[2, 0, 2] = "kocka_piros";
        CUBE_6[2, 1, 0] = "kocka_piros";
        CUBE_6[2, 1, 1] = "kocka_piros";
        CUBE_6[2, 1, 2] = "kocka_piros";
        CUBE_6[2, 2, 0] = "kocka_piros";
        CUBE_6[2, 2, 1] = "kocka_piros";
        CUBE_6[2, 2, 2] = "kocka_piros";

        CUBE_7[0, 0, 0] = "kocka_piros";
        CUBE_7[0, 0, 1] = "kocka_piros";
        CUBE_7[0, 0, 2] = "kocka_piros";
        CUBE_7[0, 1, 0] = "kocka_feher";
        CUBE_7[0, 1, 1] = "kocka_feher";
        CUBE_7[0, 1, 2] = "kocka_piros";
        CUBE_7[0, 2, 0] = "kocka_feher";
        CUBE_7[0, 2, 1] = "kocka_feher";
        CUBE_7[0, 2, 2] = "kocka_feher";
        CUBE_7[1, 0, 0] = "kocka_piros";

        CUBE_7[1, 0, 1] = "kocka_piros";
        CUBE_7[1, 0, 2] = "kocka_piros";
        CUBE_7[1, 1, 0] = "kocka_feher";
        CUBE_7[1, 1, 1] = "kocka_feher";
        CUBE_7[1, 1, 2] = "kocka_piros";
        CUBE_7[1, 2, 0] = "kocka_feher";
        CUBE_7[1, 2, 1] = "kocka_piros";
        CUBE_7[1, 2, 2] = "kocka_feher";
        CUBE_7[2, 0, 0] = "kocka_piros";

        CUBE_7[2, 0, 1] = "kocka_piros";
        CUBE_7[2, 0, 2] = "kocka_piros";
        CUBE_7[2, 1, 0] = "kocka_feher";
        CUBE_7[2, 1, 1] = "kocka_feher";
        CUBE_7[2, 1, 2] = "kocka_piros";
        CUBE_7[2, 2, 0] = "kocka_feher";
        CUBE_7[2, 2, 1] = "kocka_feher";
        CUBE_7[2, 2, 2] = "kocka_feher";

        CUBE_8[0, 0, 0] = "kocka_piros";
        CUBE_8[0, 0, 1] = "kocka_piros";
        CUBE_8[0, 0, 2] = "kocka_piros";
        CUBE_8[0, 1, 0] = "kocka_feher";
        CUBE_8[0, 1, 1] = "kocka_feher";
        CUBE_8[0, 1, 2] = "kocka_feher";
        CUBE_8[0, 2, 0] = "kocka_feher";
        CUBE_8[0, 2, 1] = "kocka_feher";
        CUBE_8[0, 2, 2] = "kocka_feher";
        CUBE_8[1, 0, 0] = "kocka_feher";

        CUBE_8[1, 0, 1] = "kocka_feher";
        CUBE_8[1, 0, 2] = "kocka_feher";
        CUBE_8[1, 1, 0] = "kocka_piros";
        CUBE_8[1, 1, 1] = "kocka_feher";
        CUBE_8[1, 1, 2] = "kocka_piros";
        CUBE_8[1, 2, 0] = "kocka_feher";
        CUBE_8[1, 2, 1] = "kocka_feher";
        CUBE_8[1, 2, 2] = "kocka_feher";
        CUBE_8[2, 0, 0] = "kocka_feher";

        CUBE_8[2, 0, 1] = "kocka_feher";
        CUBE_8[2, 0, 2] = "kocka_feher";
        CUBE_8[2, 1, 0] = "kocka_feher";
        CUBE_8[2, 1, 1] = "kocka_feher";
        CUBE_8[2, 1, 2] = "kocka_feher";
        CUBE_8[2, 2, 0] = "kocka_piros";
        CUBE_8[2, 2, 1] = "kocka_piros";
        CUBE_8[2, 2, 2] = "kocka_piros";

        CUBE_9[0, 0, 0] = "kocka_piros";
        CUBE_9[0, 0, 1] = "kocka_feher";
        CUBE_9[0, 0, 2] = "kocka_piros";
        CUBE_9[0, 1, 0] = "kocka_feher";
        CUBE_9[0, 1, 1] = "kocka_piros";
        CUBE_9[0, 1, 2] = "kocka_feher";
        CUBE_9[0, 2, 0] = "kocka_feher";
        CUBE_9[0, 2, 1] = "kocka_piros";
        CUBE_9[0, 2, 2] = "kocka_feher";
        CUBE_9[1, 0, 0] = "kocka_feher";

        CUBE_9[1, 0, 1] = "kocka_piros";
        CUBE_9[1, 0, 2] = "kocka_feher";
        CUBE_9[1, 1, 0] = "kocka_piros";
        CUBE_9[1, 1, 1] = "kocka_feher";
        CUBE_9[1, 1, 2] = "kocka_piros";
        CUBE_9[1, 2, 0] = "kocka_feher";
        CUBE_9[1, 2, 1] = "kocka_piros";
        CUBE_9[1, 2, 2] = "kocka_feher";
        CUBE_9[2, 0, 0] = "kocka_feher";

        CUBE_9[2, 0, 1] = "kocka_piros";
        CUBE_9[2, 0, 2] = "kocka_feher";
        CUBE_9[2, 1, 0] = "kocka_feher";
        CUBE_9[2, 1, 1] = "kocka_piros";
        CUBE_9[2, 1, 2] = "kocka_feher";
        CUBE_9[2, 2, 0] = "kocka_piros";
        CUBE_9[2, 2, 1] = "kocka_feher";
        CUBE_9[2, 2, 2] = "kocka_piros";

        // CUBE_10 has a single white cell, the centre [1,1,1], and 26 red ones, so a complete
        // build of it needs kocka_piros_1 to _26 in the scene.
        CUBE_10[0, 0, 0] = "kocka_piros";
        CUBE_10[0, 0, 1] = "kocka_piros";
        CUBE_10[0, 0, 2] = "kocka_piros";
        CUBE_10[0, 1, 0] = "kocka_piros";
        CUBE_10[0, 1, 1] = "kocka_piros";
        CUBE_10[0, 1, 2] = "kocka_piros";
        CUBE_10[0, 2, 0] = "kocka_piros";
        CUBE_10[0, 2, 1] = "kocka_piros";
        CUBE_10[0, 2, 2] = "kocka_piros";
        CUBE_10[1, 0, 0] = "kocka_piros";

        CUBE_10[1, 0, 1] = "kocka_piros";
        CUBE_10[1, 0, 2] = "kocka_piros";
        CUBE_10[1, 1, 0] = "kocka_piros";
        CUBE_10[1, 1, 1] = "kocka_feher";
        CUBE_10[1, 1, 2] = "kocka_piros";
        CUBE_10[1, 2, 0] = "kocka_piros";
        CUBE_10[1, 2, 1] = "kocka_piros";
        CUBE_10[1, 2, 2] = "kocka_piros";
        CUBE_10[2, 0, 0] = "kocka_piros";

        CUBE_10[2, 0, 1] = "kocka_piros";
        CUBE_10[2, 0, 2] = "kocka_piros";
        CUBE_10[2, 1, 0] = "kocka_piros";
        CUBE_10[2, 1, 1] = "kocka_piros";
        CUBE_10[2, 1, 2] = "kocka_piros";
        CUBE_10[2, 2, 0] = "kocka_piros";
        CUBE_10[2, 2, 1] = "kocka_piros";
        CUBE_10[2, 2, 2] = "kocka_piros";

        CUBE_11[0, 0, 0] = "kocka_feher";
        CUBE_11[0, 0, 1] = "kocka_feher";
        CUBE_11[0, 0, 2] = "kocka_piros";
        CUBE_11[0, 1, 0] = "kocka_piros";
        CUBE_11[0, 1, 1] = "kocka_piros";
        CUBE_11[0, 1, 2] = "kocka_piros";
        CUBE_11[0, 2, 0] = "kocka_feher";
        CUBE_11[0, 2, 1] = "kocka_feher";
        CUBE_11[0, 2, 2] = "kocka_piros";
        CUBE_11[1, 0, 0] = "kocka_feher";

        CUBE_11[1, 0, 1] = "kocka_feher";
        CUBE_11[1, 0, 2] = "kocka_piros";
        CUBE_11[1, 1, 0] = "kocka_piros";
        CUBE_11[1, 1, 1] = "kocka_feher";
        CUBE_11[1, 1, 2] = "kocka_feher";
        CUBE_11[1, 2, 0] = "kocka_feher";
        CUBE_11[1, 2, 1] = "kocka_feher";
        CUBE_11[1, 2, 2] = "kocka_piros";
        CUBE_11[2, 0, 0] = "kocka_feher";

        CUBE_11[2, 0, 1] = "kocka_feher";
        CUBE_11[2, 0, 2] = "kocka_piros";
        CUBE_11[2, 1, 0] = "kocka_piros";
        CUBE_11[2, 1, 1] = "kocka_piros";
        CUBE_11[2, 1, 2] = "kocka_piros";
        CUBE_11[2, 2, 0] = "kocka_feher";
        CUBE_11[2, 2, 1] = "kocka_feher";
        CUBE_11[2, 2, 2] = "kocka_piros";

        CUBE_12[0, 0, 0] = "kocka_piros";
        CUBE_12[0, 0, 1] = "kocka_feher";
        CUBE_12[0, 0, 2] = "kocka_piros";
        CUBE_12[0, 1, 0] = "kocka_piros";
        CUBE_12[0, 1, 1] = "kocka_feher";
        CUBE_12[0, 1, 2] = "kocka_piros";
        CUBE_12[0, 2, 0] = "kocka_piros";
        CUBE_12[0, 2, 1] = "kocka_feher";
        CUBE_12[0, 2, 2] = "kocka_piros";
        CUBE_12[1, 0, 0] = "kocka_piros";

        CUBE_12[1, 0, 1] = "kocka_feher";
        CUBE_12[1, 0, 2] = "kocka_piros";
        CUBE_12[1, 1, 0] = "kocka_feher";
        CUBE_12[1, 1, 1] = "kocka_feher";
        CUBE_12[1, 1, 2] = "kocka_feher";
        CUBE_12[1, 2, 0] = "kocka_piros";
        CUBE_12[1, 2, 1] = "kocka_feher";
        CUBE_12[1, 2, 2] = "kocka_piros";
        CUBE_12[2, 0, 0] = "kocka_piros";

        CUBE_12[2, 0, 1] = "kocka_feher";
        CUBE_12[2, 0, 2] = "kocka_piros";
        CUBE_12[2, 1, 0] = "kocka_piros";
        CUBE_12[2, 1, 1] = "kocka_feher";
        CUBE_12[2, 1, 2] = "kocka_piros";
        CUBE_12[2, 2, 0] = "kocka_piros";
        CUBE_12[2, 2, 1] = "kocka_feher";
        CUBE_12[2, 2, 2] = "kocka_piros";

        CUBE_13[0, 0, 0] = "kocka_feher";
        CUBE_13[0, 0, 1] = "kocka_piros";
        CUBE_13[0, 0, 2] = "kocka_feher";
        CUBE_13[0, 1, 0] = "kocka_feher";
        CUBE_13[0, 1, 1] = "kocka_feher";
        CUBE_13[0, 1, 2] = "kocka_feher";
        CUBE_13[0, 2, 0] = "kocka_feher";
        CUBE_13[0, 2, 1] = "kocka_piros";
        CUBE_13[0, 2, 2] = "kocka_feher";
        CUBE_13[1, 0, 0] = "kocka_piros";

        CUBE_13[1, 0, 1] = "kocka_piros";
        CUBE_13[1, 0, 2] = "kocka_piros";
        CUBE_13[1, 1, 0] = "kocka_feher";
        CUBE_13[1, 1, 1] = "kocka_feher";
        CUBE_13[1, 1, 2] = "kocka_feher";
        CUBE_13[1, 2, 0] = "kocka_piros";
        CUBE_13[1, 2, 1] = "kocka_piros";
        CUBE_13[1, 2, 2] = "kocka_piros";
        CUBE_13[2, 0, 0] = "kocka_piros";

        CUBE_13[2, 0, 1] = "kocka_feher";
        CUBE_13[2, 0, 2] = "kocka_piros";
        CUBE_13[2, 1, 0] = "kocka_feher";
        CUBE_13[2, 1, 1] = "kocka_feher";
        CUBE_13[2, 1, 2] = "kocka_feher";
        CUBE_13[2, 2, 0] = "kocka_piros";
        CUBE_13[2, 2, 1] = "kocka_feher";
        CUBE_13[2, 2, 2] = "kocka_piros";

        CUBE_14[0, 0, 0] = "kocka_feher";
        CUBE_14[0, 0, 1] = "kocka_piros";
        CUBE_14[0, 0, 2] = "kocka_feher";
        CUBE_14[0, 1, 0] = "kocka_feher";
        CUBE_14[0, 1, 1] = "kocka_feher";
        CUBE_14[0, 1, 2] = "kocka_feher";
        CUBE_14[0, 2, 0] = "kocka_feher";
        CUBE_14[0, 2, 1] = "kocka_piros";
        CUBE_14[0, 2, 2] = "kocka_feher";
        CUBE_14[1, 0, 0] = "kocka_piros";

        CUBE_14[1, 0, 1] = "kocka_feher";
        CUBE_14[1, 0, 2] = "kocka_piros";
        CUBE_14[1, 1, 0] = "kocka_feher";
        CUBE_14[1, 1, 1] = "kocka_feher";
        CUBE_14[1, 1, 2] = "kocka_feher";
        CUBE_14[1, 2, 0] = "kocka_piros";
        CUBE_14[1, 2, 1] = "kocka_feher";
        CUBE_14[1, 2, 2] = "kocka_feher";
        CUBE_14[2, 0, 0] = "kocka_feher";

        CUBE_14[2, 0, 1] = "kocka_feher";
        CUBE_14[2, 0, 2] = "kocka_feher";
        CUBE_14[2, 1, 0] = "kocka_feher";
        CUBE_14[2, 1, 1] = "kocka_piros";
        CUBE_14[2, 1, 2] = "kocka_piros";
        CUBE_14[2, 2, 0] = "kocka_feher";
        CUBE_14[2, 2, 1] = "kocka_feher";
        CUBE_14[2, 2, 2] = "kocka_feher";

        CUBE_15[0, 0, 0] = "kocka_piros";
        CUBE_15[0, 0, 1] = "kocka_piros";
        CUBE_15[0, 0, 2] = "kocka_feher";
        CUBE_15[0, 1, 0] = "kocka_piros";
        CUBE_15[0, 1, 1] = "kocka_piros";
        CUBE_15[0, 1, 2] = "kocka_feher";
        CUBE_15[0, 2, 0] = "kocka_feher";
        CUBE_15[0, 2, 1] = "kocka_piros";
        CUBE_15[0, 2, 2] = "kocka_piros";
        CUBE_15[1, 0, 0] = "kocka_feher";

        CUBE_15[1, 0, 1] = "kocka_piros";
        CUBE_15[1, 0, 2] = "kocka_piros";
        CUBE_15[1, 1, 0] = "kocka_piros";
        CUBE_15[1, 1, 1] = "kocka_feher";
        CUBE_15[1, 1, 2] = "kocka_feher";
        CUBE_15[1, 2, 0] = "kocka_feher";
        CUBE_15[1, 2, 1] = "kocka_piros";
        CUBE_15[1, 2, 2] = "kocka_piros";
        CUBE_15[2, 0, 0] = "kocka_feher";

        CUBE_15[2, 0, 1] = "kocka_piros";
        CUBE_15[2, 0, 2] = "kocka_piros";
        CUBE_15[2, 1, 0] = "kocka_piros";
        CUBE_15[2, 1, 1] = "kocka_piros";
        CUBE_15[2, 1, 2] = "kocka_feher";
        CUBE_15[2, 2, 0] = "kocka_piros";
        CUBE_15[2, 2, 1] = "kocka_piros";
        CUBE_15[2, 2, 2] = "kocka_feher";

        CUBE_16[0, 0, 0] = "kocka_piros";
        CUBE_16[0, 0, 1] = "kocka_piros";
        CUBE_16[0, 0, 2] = "kocka_piros";
        CUBE_16[0, 1, 0] = "kocka_feher";
        CUBE_16[0, 1, 1] = "kocka_feher";
        CUBE_16[0, 1, 2] = "kocka_feher";
        CUBE_16[0, 2, 0] = "kocka_piros";
        CUBE_16[0, 2, 1] = "kocka_piros";
        CUBE_16[0, 2, 2] = "kocka_piros";
        CUBE_16[1, 0, 0] = "kocka_feher";

        CUBE_16[1, 0, 1] = "kocka_feher";
        CUBE_16[1, 0, 2] = "kocka_feher";
        CUBE_16[1, 1, 0] = "kocka_feher";
        CUBE_16[1, 1, 1] = "kocka_feher";
        CUBE_16[1, 1, 2] = "kocka_feher";
        CUBE_16[1, 2, 0] = "kocka_feher";
        CUBE_16[1, 2, 1] = "kocka_feher";
        CUBE_16[1, 2, 2] = "kocka_feher";
        CUBE_16[2, 0, 0] = "kocka_piros";

        CUBE_16[2, 0, 1] = "kocka_piros";
        CUBE_16[2, 0, 2] = "kocka_piros";
        CUBE_16[2, 1, 0] = "kocka_feher";
        CUBE_16[2, 1, 1] = "kocka_feher";
        CUBE_16[2, 1, 2] = "kocka_feher";
        CUBE_16[2, 2, 0] = "kocka_piros";
        CUBE_16[2, 2, 1] = "kocka_piros";
        CUBE_16[2, 2, 2] = "kocka_piros";

        CUBE_17[0, 0, 0] = "kocka_feher";
        CUBE_17[0, 0, 1] = "kocka_feher";
        CUBE_17[0, 0, 2] = "kocka_piros";
        CUBE_17[0, 1, 0] = "kocka_piros";
        CUBE_17[0, 1, 1] = "kocka_piros";
        CUBE_17[0, 1, 2] = "kocka_piros";
        CUBE_17[0, 2, 0] = "kocka_feher";
        CUBE_17[0, 2, 1] = "kocka_feher";
        CUBE_17[0, 2, 2] = "kocka_feher";
        CUBE_17[1, 0, 0] = "kocka_piros";

        CUBE_17[1, 0, 1] = "kocka_piros";
        CUBE_17[1, 0, 2] = "kocka_piros";
        CUBE_17[1, 1, 0] = "kocka_piros";
        CUBE_17[1, 1, 1] = "kocka_feher";
        CUBE_17[1, 1, 2] = "kocka_piros";
        CUBE_17[1, 2, 0] = "kocka_piros";
        CUBE_17[1, 2, 1] = "kocka_piros";
        CUBE_17[1, 2, 2] = "kocka_piros";
        CUBE_17[2, 0, 0] = "kocka_feher";

        CUBE_17[2, 0, 1] = "kocka_feher";
        CUBE_17[2, 0, 2] = "kocka_feher";
        CUBE_17[2, 1, 0] = "kocka_piros";
        CUBE_17[2, 1, 1] = "kocka_piros";
        CUBE_17[2, 1, 2] = "kocka_piros";
        CUBE_17[2, 2, 0] = "kocka_piros";
        CUBE_17[2, 2, 1] = "kocka_feher";
        CUBE_17[2, 2, 2] = "kocka_feher";

        CUBE_18[0, 0, 0] = "kocka_piros";
        CUBE_18[0, 0, 1] = "kocka_feher";
        CUBE_18[0, 0, 2] = "kocka_piros";
        CUBE_18[0, 1, 0] = "kocka_feher";
        CUBE_18[0, 1, 1] = "kocka_piros";
        CUBE_18[0, 1, 2] = "kocka_feher";
        CUBE_18[0, 2, 0] = "kocka_feher";
        CUBE_18[0, 2, 1] = "kocka_piros";
        CUBE_18[0, 2, 2] = "kocka_feher";
        CUBE_18[1, 0, 0] = "kocka_piros";

        CUBE_18[1, 0, 1] = "kocka_feher";
        CUBE_18[1, 0, 2] = "kocka_piros";
        CUBE_18[1, 1, 0] = "kocka_feher";
        CUBE_18[1, 1, 1] = "kocka_feher";
        CUBE_18[1, 1, 2] = "kocka_piros";
        CUBE_18[1, 2, 0] = "kocka_piros";
        CUBE_18[1, 2, 1] = "kocka_piros";
        CUBE_18[1, 2, 2] = "kocka_piros";
        CUBE_18[2, 0, 0] = "kocka_piros";

        CUBE_18[2, 0, 1] = "kocka_piros";
        CUBE_18[2, 0, 2] = "kocka_feher";
        CUBE_18[2, 1, 0] = "kocka_piros";
        CUBE_18[2, 1, 1] = "kocka_piros";
        CUBE_18[2, 1, 2] = "kocka_feher";
        CUBE_18[2, 2, 0] = "kocka_piros";
        CUBE_18[2, 2, 1] = "kocka_feher";
        CUBE_18[2, 2, 2] = "kocka_piros";

        CUBE_19[0, 0, 0] = "kocka_piros";
        CUBE_19[0, 0, 1] = "kocka_piros";
        CUBE_19[0, 0, 2] = "kocka_feher";
        CUBE_19[0, 1, 0] = "kocka_feher";
        CUBE_19[0, 1, 1] = "kocka_feher";
        CUBE_19[0, 1, 2] = "kocka_feher";
        CUBE_19[0, 2, 0] = "kocka_piros";
        CUBE_19[0, 2, 1] = "kocka_feher";
        CUBE_19[0, 2, 2] = "kocka_piros";
        CUBE_19[1, 0, 0] = "kocka_feher";

        CUBE_19[1, 0, 1] = "kocka_feher";
        CUBE_19[1, 0, 2] = "kocka_piros";
        CUBE_19[1, 1, 0] = "kocka_piros";
        CUBE_19[1, 1, 1] = "kocka_feher";
        CUBE_19[1, 1, 2] = "kocka_piros";
        CUBE_19[1, 2, 0] = "kocka_feher";
        CUBE_19[1, 2, 1] = "kocka_piros";
        CUBE_19[1, 2, 2] = "kocka_feher";
        CUBE_19[2, 0, 0] = "kocka_piros";

        CUBE_19[2, 0, 1] = "kocka_feher";
        CUBE_19[2, 0, 2] = "kocka_piros";
        CUBE_19[2, 1, 0] = "kocka_feher";
        CUBE_19[2, 1, 1] = "kocka_piros";
        CUBE_19[2, 1, 2] = "kocka_feher";
        CUBE_19[2, 2, 0] = "kocka_piros";
        CUBE_19[2, 2, 1] = "kocka_feher";
        CUBE_19[2, 2, 2] = "kocka_piros";

        // CUBE_20 has only two red cells, [0,1,1] and [1,1,2]; the other 25 are white.
        CUBE_20[0, 0, 0] = "kocka_feher";
        CUBE_20[0, 0, 1] = "kocka_feher";
        CUBE_20[0, 0, 2] = "kocka_feher";
        CUBE_20[0, 1, 0] = "kocka_feher";
        CUBE_20[0, 1, 1] = "kocka_piros";
        CUBE_20[0, 1, 2] = "kocka_feher";
        CUBE_20[0, 2, 0] = "kocka_feher";
        CUBE_20[0, 2, 1] = "kocka_feher";
        CUBE_20[0, 2, 2] = "kocka_feher";
        CUBE_20[1, 0, 0] = "kocka_feher";

        CUBE_20[1, 0, 1] = "kocka_feher";
        CUBE_20[1, 0, 2] = "kocka_feher";
        CUBE_20[1, 1, 0] = "kocka_feher";
        CUBE_20[1, 1, 1] = "kocka_feher";
        CUBE_20[1, 1, 2] = "kocka_piros";
        CUBE_20[1, 2, 0] = "kocka_feher";
        CUBE_20[1, 2, 1] = "kocka_feher";
        CUBE_20[1, 2, 2] = "kocka_feher";
        CUBE_20[2, 0, 0] = "kocka_feher";

        CUBE_20[2, 0, 1] = "kocka_feher";
        CUBE_20[2, 0, 2] = "kocka_feher";
        CUBE_20[2, 1, 0] = "kocka_feher";
        CUBE_20[2, 1, 1] = "kocka_feher";
        CUBE_20[2, 1, 2] = "kocka_feher";
        CUBE_20[2, 2, 0] = "kocka_feher";
        CUBE_20[2, 2, 1] = "kocka_feher";
        CUBE_20[2, 2, 2] = "kocka_feher";

        // A cell is red when x + y + z is even and white when it is odd. That gives 14 red cubes
        // (8 cells with all coordinates even plus 6 with exactly two equal to 1) and 13 white
        // ones.
        CUBE_DEFAULT[0, 0, 0] = "kocka_piros";
        CUBE_DEFAULT[0, 0, 1] = "kocka_feher";
        CUBE_DEFAULT[0, 0, 2] = "kocka_piros";
        CUBE_DEFAULT[0, 1, 0] = "kocka_feher";
        CUBE_DEFAULT[0, 1, 1] = "kocka_piros";
        CUBE_DEFAULT[0, 1, 2] = "kocka_feher";
        CUBE_DEFAULT[0, 2, 0] = "kocka_piros";
        CUBE_DEFAULT[0, 2, 1] = "kocka_feher";
        CUBE_DEFAULT[0, 2, 2] = "kocka_piros";
        CUBE_DEFAULT[1, 0, 0] = "kocka_feher";

        CUBE_DEFAULT[1, 0, 1] = "kocka_piros";
        CUBE_DEFAULT[1, 0, 2] = "kocka_feher";
        CUBE_DEFAULT[1, 1, 0] = "kocka_piros";
        CUBE_DEFAULT[1, 1, 1] = "kocka_feher";
        CUBE_DEFAULT[1, 1, 2] = "kocka_piros";
        CUBE_DEFAULT[1, 2, 0] = "kocka_feher";
        CUBE_DEFAULT[1, 2, 1] = "kocka_piros";
        CUBE_DEFAULT[1, 2, 2] = "kocka_feher";
        CUBE_DEFAULT[2, 0, 0] = "kocka_piros";

        CUBE_DEFAULT[2, 0, 1] = "kocka_feher";
        CUBE_DEFAULT[2, 0, 2] = "kocka_piros";
        CUBE_DEFAULT[2, 1, 0] = "kocka_feher";
        CUBE_DEFAULT[2, 1, 1] = "kocka_piros";
        CUBE_DEFAULT[2, 1, 2] = "kocka_feher";
        CUBE_DEFAULT[2, 2, 0] = "kocka_piros";
        CUBE_DEFAULT[2, 2, 1] = "kocka_feher";
        CUBE_DEFAULT[2, 2, 2] = "kocka_piros";
    }

    /// <summary>
    /// Builds the cube and slot tables from the loaded scene. Hashtable.Add throws on a key that is
    /// already present, so this is meant to run once per instance; Awake calls it before any reset
    /// or build.
    /// </summary>
    public override void CreateReferences()
    {
        int i;
        GameObject[] cubesArr = new GameObject[0];
        GameObject[] objects = FindObjectsOfType(typeof(GameObject)) as GameObject[];

        // Scans every active GameObject. An object counts as a cube when its name contains kocka_,
        // which both colour prefixes do, and it has a Renderer, the component that the resets and
        // builds toggle.
        for (i = 0; i < (objects).Length; i++)
            if (objects[i].name.Contains("kocka_") && objects[i].GetComponent<Renderer>())
                cubesArr = (cubesArr).Concat(new GameObject[] { objects[i] }).ToArray();

        for (i = 0; i < (cubesArr).Length; i++)
        {
            Cube c = new Cube();
            c.@object = cubesArr[i];
            c.built = false;
            // Each cube starts unplaced with no grid index. Its current scene position is recorded
            // here, and ResetCubes moves it back to that position.
            c.index.ResetIndex();
            c.origPosition = cubesArr[i].transform.position;
            // Keyed by the GameObject itself, so BuildFromArray can get the record straight from
            // the object that GameObject.Find returns.
            cubes.Add(cubesArr[i], c);
        }

        int index = 0;
        // Tries the slot names p_0 through p_27. A missing name is skipped without using up a
        // triple, so grid indices follow the order of the slots actually found, not the number in
        // their names.
        for (i = 0; i <= NUM_POS; i++)
        {
            GameObject pos = GameObject.Find(PARENT_POSITION + "/" + OBJECT_POSITION + "_" + i);
            if (pos)
            {
                // Every slot found starts free.
                Position p = new Position();
                p.@object = pos;
                p.empty = true;
                p.index.x = (int)POSITION_INDEXES[index];
                p.index.y = (int)POSITION_INDEXES[index + 1];
                p.index.z = (int)POSITION_INDEXES[index + 2];
                positions.Add(pos, p);
                index += 3;
            }
        }
    }

    /// <summary>
    /// Moves every cube back to its recorded start position, clears its built flag and grid index,
    /// and hides it by disabling its Renderer. The GameObject itself stays active, so
    /// GameObject.Find can still reach it by path on the next build.
    /// </summary>
    public override void ResetCubes()
    {
        foreach (GameObject c in cubes.Keys)
        {
            (cubes[c] as Cube).built = false;
            (cubes[c] as Cube).index.ResetIndex();
            c.transform.position = (cubes[c] as Cube).origPosition;
            c.GetComponent<Renderer>().enabled = false;
        }
    }

    /// <summary>
    /// Marks every slot free and hides its Renderer. BuildFromArray calls this first and never
    /// turns slot renderers back on, so slots stay hidden while cubes are shown.
    /// </summary>
    public override void ResetPositions()
    {
        foreach (GameObject p in positions.Keys)
        {
            (positions[p] as Position).empty = true;
            p.GetComponent<Renderer>().enabled = false;
        }
    }

    /// <summary>
    /// Clears the caller's array in place by writing an empty string into each of the 27 cells. The
    /// argument is cast to a three-dimensional string array and written directly, so it must be one
    /// of at least 3×3×3.
    /// </summary>
    public override void InitArray(object array)
    {
        string[,,] temp = new string[3, 3, 3];
        temp = array as string[,,];
        for (int i = 0; i < (DIM_X); i++)
        {
            for (int j = 0; j < (DIM_Y); j++)
            {
                for (int k = 0; k < (DIM_Z); k++)
                    temp[i, j, k] = string.Empty;
            }
        }
    }

    /// <summary>
    /// Clears the caller's destination with InitArray, then copies each cell from the source. The
    /// destination keeps its identity, so every reference to it sees the new contents; both arrays
    /// must be 3×3×3 string arrays.
    /// </summary>
    public override void CopyArray(object source, object destination)
    {
        string[,,] src = new string[3, 3, 3];
        string[,,] dst = new string[3, 3, 3];
        src = source as string[,,];
        dst = destination as string[,,];
        InitArray(dst);
        for (int i = 0; i < (DIM_X); i++)
        {
            for (int j = 0; j < (DIM_Y); j++)
            {
                for (int k = 0; k < (DIM_Z); k++)
                    dst[i, j, k] = src[i, j, k];
            }
        }
    }

    /// <summary>
    /// Shuffles by making count random swaps in place. Random.Range with int arguments excludes the
    /// upper bound, so each pick lies in 0..length-1. A round in which both picks are equal does
    /// nothing, so fewer than count swaps can take effect; on the 20-entry queue the picks coincide
    /// with probability 1/20 per round.
    /// </summary>
    public override void BlendArray(UnityScript.Lang.Array array, int count)
    {
        object temp = null;
        for (int i = 0; i < count; i++)
        {
            int index = UnityEngine.Random.Range(0, array.length);
            int index2 = UnityEngine.Random.Range(0, array.length);
            if (!(index == index2))
            {
                temp = array[index];
                array[index] = array[index2];
                array[index2] = temp;
            }
        }
    }

    /// <summary>
    /// Points gameArray at pattern num, e.g. 7 selects CUBE_7; any value outside 1..20 leaves
    /// gameArray null. DoShowQuestion passes the queue entry here.
    /// </summary>
    public override void SetGameArray(int num)
    {
        int i = num;
        gameArray = i == 1 ? CUBE_1 :
                    i == 2 ? CUBE_2 :
                    i == 3 ? CUBE_3 :
                    i == 4 ? CUBE_4 :
                    i == 5 ? CUBE_5 :
                    i == 6 ? CUBE_6 :
                    i == 7 ? CUBE_7 :
                    i == 8 ? CUBE_8 :
                    i == 9 ? CUBE_9 :
                    i == 10 ? CUBE_10 :
                    i == 11 ? CUBE_11 :
                    i == 12 ? CUBE_12 :
                    i == 13 ? CUBE_13 :
                    i == 14 ? CUBE_14 :
                    i == 15 ? CUBE_15 :
                    i == 16 ? CUBE_16 :
                    i == 17 ? CUBE_17 :
                    i == 18 ? CUBE_18 :
                    i == 19 ? CUBE_19 :
                    i == 20 ? CUBE_20 :
                    null;
    }

    /// <summary>
    /// Lays out a pattern in the scene. Every slot and cube is reset and hidden first, then the
    /// cells are walked with z fastest, then y, then x. Cubes are taken by colour in running order:
    /// the nth white cell met uses kocka_feher_n and, unless whiteOnly is set, the nth red cell
    /// uses kocka_piros_n.
    /// </summary>
    public override void BuildFromArray(object source, bool whiteOnly)
    {
        string[,,] src = new string[3, 3, 3];
        src = source as string[,,];
        // Both counters start at 1 because cube names are numbered from _1.
        int white = 1;
        int red = 1;
        // Resetting first puts every cube back at its start and hides it, so cubes from the
        // previous pattern that this one does not use stay out of view.
        ResetPositions();
        ResetCubes();
        for (int i = 0; i < (DIM_X); i++)
        {
            for (int j = 0; j < (DIM_Y); j++)
            {
                for (int k = 0; k < (DIM_Z); k++)
                {
                    string cubeName = string.Empty;
                    // With whiteOnly set, red cells leave cubeName empty and are skipped. The
                    // white numbering is unaffected, so each white cube lands exactly where a full
                    // build would put it.
                    if (src[i, j, k] == OBJECT_CUBE_WHITE)
                    {
                        cubeName = OBJECT_CUBE_WHITE + "_" + white;
                        white++;
                    }
                    else if (!whiteOnly && (src[i, j, k] == OBJECT_CUBE_RED))
                    {
                        cubeName = OBJECT_CUBE_RED + "_" + red;
                        red++;
                    }

                    if (cubeName != string.Empty)
                    {
                        // Either lookup may fail. A cube name with no object under
                        // kockabol_kocka/kockak, or a grid index with no slot, leaves that cell
                        // empty without any error. The colour counter has already advanced, so the
                        // next cell of that colour still uses the next number.
                        GameObject go = GameObject.Find(PARENT_CUBE + "/" + cubeName);
                        GameObject pos = GetPositionByIndex(i, j, k);
                        if (go && pos)
                        {
                            // Moves the cube onto the slot and records the placement on both
                            // records: the cube keeps grid index [i, j, k] and the slot is marked
                            // taken.
                            go.transform.position = pos.transform.position;
                            (cubes[go] as Cube).built = true;
                            (cubes[go] as Cube).index.CopyValueFrom(i, j, k);
                            (positions[pos] as Position).empty = false;
                            go.GetComponent<Renderer>().enabled = true;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Drops the last underscore and everything after it, e.g. kocka_feher_12 becomes kocka_feher.
    /// The name must contain an underscore: otherwise LastIndexOf returns -1 and Remove throws for
    /// a negative start.
    /// </summary>
    public override string RemoveNumFromName(string objectName)
    {
        int lastIndex = objectName.LastIndexOf("_");
        return objectName.Remove(lastIndex, objectName.Length - lastIndex);
    }

    /// <summary>
    /// Overload that unpacks an Index into its three coordinates.
    /// </summary>
    public override GameObject GetPositionByIndex(Index index)
    {
        return GetPositionByIndex(index.x, index.y, index.z);
    }

    /// <summary>
    /// Linear search of the slot table for the slot whose grid index equals (x, y, z); returns null
    /// when none matches. Hashtable enumeration order is not defined, so a unique answer depends on
    /// each index being held by one slot, which the distinct triples in POSITION_INDEXES provide.
    /// </summary>
    public override GameObject GetPositionByIndex(int x, int y, int z)
    {
        GameObject pos = null;
        foreach (GameObject p in positions.Keys)
        {
            if ((positions[p] as Position).index.IsEqual(x, y, z))
            {
                pos = p;
                break;
            }
        }
        return pos;
    }

    /// <summary>
    /// After the base class has handled the answer, the current pattern is rebuilt with white cubes
    /// only. DoWrong does the same, so the scene looks identical whichever answer was given.
    /// </summary>
    public override void DoRight()
    {
        base.DoRight();
        ShowSolution();
    }

    public override void DoWrong()
    {
        base.DoWrong();
        ShowSolution();
    }

    /// <summary>
    /// Shows gameArray without its red cubes; for CUBE_1 that leaves its 19 white cubes in place.
    /// </summary>
    public override void ShowSolution()
    {
        BuildFromArray(gameArray, true);
    }

    /// <summary>
    /// Clears quiz data through ResetData, then returns all cubes to their start positions and
    /// hides both cubes and slots.
    /// </summary>
    public override void DoHaltGame()
    {
        ResetData();
        ResetCubes();
        ResetPositions();
    }

    /// <summary>
    /// Halts, then builds CUBE_DEFAULT in full, which places 14 red and 13 white cubes. gameArray
    /// refers to CUBE_DEFAULT until the next SetGameArray call.
    /// </summary>
    public override void DoTitle()
    {
        DoHaltGame();
        gameArray = CUBE_DEFAULT;
        BuildFromArray(gameArray, false);
    }

    /// <summary>
    /// This method and DoRestartGame both halt first and then call DoStartGame, which here does
    /// nothing, so the scene stays cleared until a question builds the next pattern.
    /// </summary>
    public override void DoBeforeStartGame()
    {
        DoHaltGame();
        DoStartGame();
    }

    public override void DoRestartGame()
    {
        DoHaltGame();
        DoStartGame();
    }

    public override void DoStartGame()
    {

    }

    /// <summary>
    /// Reshuffles CUBE_QUEUE with 50 swaps after the base class has entered, so the pattern order
    /// changes. The shuffle starts from whatever order the queue already has.
    /// </summary>
    public override void DoEnterLogic(bool needReset)
    {
        base.DoEnterLogic(needReset);
        BlendArray(CUBE_QUEUE, 50);
    }

    /// <summary>
    /// Leaving the logic returns the scene to the full default pattern.
    /// </summary>
    public override void DoExitLogic(bool needReset)
    {
        base.DoExitLogic(needReset);
        DoTitle();
    }

    /// <summary>
    /// Continuing also reshuffles the queue, so the same scores.current value may now select a
    /// different pattern from the one it selected before.
    /// </summary>
    public override void DoContinueLogic()
    {
        base.DoContinueLogic();
        BlendArray(CUBE_QUEUE, 50);
    }

    public override void DoGetCurrentQuestion()
    {
        base.DoGetCurrentQuestion();
    }

    public override void DoStartCurrentQuestion()
    {
        base.DoStartCurrentQuestion();
    }

    // Unity methods
    // -------------
    
    public override void Awake()
    {
        // Base setup runs first, then the cube and slot tables are built and the patterns are
        // filled. All of this happens in Awake, before Start, so every later build has its data.
        base.Awake();
        CreateReferences();
        InitCubeArrays();
    }

    public override void Start()
    {
        base.Start();
    }

    public override void Update()
    {
        base.Update();
    }

    /// <summary>
    /// Coroutine that shows one question. It waits for currentNode, builds the pattern chosen by
    /// the queue, fills the quiz window from the node data and prepares feedback. A shuffle value
    /// above zero is passed on to ShuffleAnswers.
    /// </summary>
    public override IEnumerator DoShowQuestion(int shuffle)
    {
        // Polls every half second until currentNode is set, logging each wait, so the build never
        // runs before question data is available.
        while (currentNode == null)
        {
            yield return new WaitForSeconds(0.5f);
            Debug.Log("!currentNode");
        }
        
        // The score counter indexes the shuffled queue. With current 0 and a queue that starts 7,
        // 3, …, CUBE_7 is built and its answer data is read from child 6.
        int cubeNum = (int)CUBE_QUEUE[logicControl.scores.current];
        SetGameArray(cubeNum);
        // The pattern is built in full before the window check, so the cubes appear even when no
        // quiz window is assigned.
        BuildFromArray(gameArray, false);

        if (windowQuiz && gotNodes && currentNode != null)
        {
            string question = string.Empty;
            // The question text is the kerdes attribute of allNodes when present; otherwise the
            // window gets an empty string.
            if (allNodes.HasAttribute("kerdes"))
                question += allNodes.attributes["kerdes"];
            windowQuiz.SetQuestion(question);

            windowQuiz.ClearAnswers();

           	// Answers come from the child at position cubeNum - 1, so the children must be ordered
           	// to match pattern numbers 1 to 20. The nolang_valaszok attribute is split on the
           	// character ';' (the first character of the ";" literal), and its first four parts are
           	// added in order.
           	UnityScript.Lang.Array answers = allNodes.children[cubeNum - 1].attributes["nolang_valaszok"].Split((";")[0]);
           	windowQuiz.AddAnswer(answers[0] as string);
           	windowQuiz.AddAnswer(answers[1] as string);
           	windowQuiz.AddAnswer(answers[2] as string);
           	windowQuiz.AddAnswer(answers[3] as string);
           	// nolang_helyes is 1-based while SetCorrectAnswer takes a 0-based position, so a value
           	// of 3 marks the third answer added, index 2.
           	int rightAnswer = UnityScript.Lang.UnityBuiltins.parseInt(allNodes.children[cubeNum - 1].attributes["nolang_helyes"]);
            windowQuiz.SetCorrectAnswer(rightAnswer - 1);

            if (shuffle > 0)
                windowQuiz.ShuffleAnswers(shuffle);
            DoShowScore();

            // Show is called only when the window is disabled or fading out, so a window that is
            // already visible is left as it is.
            if (!windowQuiz.enabled || windowQuiz.GetFadingState() == GUIFadingState.FadingOut)
                windowQuiz.Show();
        }

        // Feedback is prepared whenever a feedback object exists, even when the window branch was
        // skipped.
        if (feedback)
        {
            feedback.PrepareFeedback();
        }
    }

    public override void ResetLogic()
    {
        base.ResetLogic();
    }

    /// <summary>
    /// DoHaltGame calls this before resetting cubes and slots; the override adds nothing to the
    /// base behaviour.
    /// </summary>
    public override void ResetData()
    {
        base.ResetData();
    }

    public override void ResetWindows()
    {
        base.ResetWindows();
    }

    public override void ResetWindowQuiz()
    {
        base.ResetWindowQuiz();
    }
}
