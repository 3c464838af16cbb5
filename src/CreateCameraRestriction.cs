/*
 * Component with only an empty Main method; it adds no behaviour.
 */
using System;
using UnityEngine;

[Serializable]
public class CreateCameraRestriction : MonoBehaviour
{

    public virtual void Main()
    {
    }
}
