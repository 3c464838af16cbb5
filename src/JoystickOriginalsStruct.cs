/*
 * Holds a joystick's recorded starting values (position, layer, background and stick sizes, radius
 * and alignment offset), with position and offset starting at zero.
 */
using UnityEngine;


[System.Serializable]
public class JoystickOriginalsStruct
{
    public Vector3 position;

    public int layer;

    public float backgroundWidth;

    public float backgroundHeight;

    public float stickWidth;

    public float stickHeight;

    public float pixelRadius;

    public Vector2 alignOffset;

    public JoystickOriginalsStruct()
    {
        position = Vector3.zero;
        alignOffset = Vector2.zero;
    }
}
