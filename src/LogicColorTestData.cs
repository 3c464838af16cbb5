using UnityEngine;

/// <summary>
/// Pairs the camera and the text for a colour test.
/// </summary>
[System.Serializable]
public class LogicColorTestData {

    //Moving camera
    public kCameraControl camera;

    //Debug text
    public kText2D text;
}
