/*
 * Empty serializable component marked to run in edit mode; it declares no fields or methods.
 */
using System;
using UnityEngine;

[Serializable]
[ExecuteInEditMode]
public class ObjectAnchor : MonoBehaviour
{
}
