/*
 * Serializable holder pairing an array of GameObjects with one boolean setting.
 */
using UnityEngine;
using System;

[Serializable]
public class DragAndDropDifficultyClass
{
    public bool makeGroupFromSelection;
    public GameObject[] objects;
}
