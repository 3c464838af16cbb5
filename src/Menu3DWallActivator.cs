/*
 * Component with no members and no behaviour of its own.
 */
using System;
using UnityEngine;

[Serializable]
public class Menu3DWallActivator : MonoBehaviour
{
}
