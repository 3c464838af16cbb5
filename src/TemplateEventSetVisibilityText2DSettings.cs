/*
 * Serializable settings for 2D text visibility; it declares no members.
 */
using System;
using UnityEngine;

[System.Serializable]

public class TemplateEventSetVisibilityText2DSettings {
}
