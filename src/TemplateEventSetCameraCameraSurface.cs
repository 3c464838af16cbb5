/*
 * Serializable settings for surface cameras; it declares no members.
 */
using System;
using UnityEngine;

[System.Serializable]

public class TemplateEventSetCameraCameraSurface{
}
