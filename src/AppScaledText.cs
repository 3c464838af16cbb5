/*
 * Component holding one serializable string, scaledValue, on a GameObject.
 */
using UnityEngine;
using System;

[Serializable]
public class AppScaledText : MonoBehaviour
{
    public string scaledValue;
}
