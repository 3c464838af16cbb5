/*
 * Empty serializable component that declares no fields or methods.
 */
using System;
using UnityEngine;

[Serializable]
public class BuildScene : MonoBehaviour
{
}
