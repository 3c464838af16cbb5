/// <summary>
/// Orbit speed range that RotateSpeedManager applies to the listed cameras.
/// </summary>
[System.Serializable]
public class RotateSpeedManagerData 
{
	public float minimumSpeed = 25f;
	public float maximumSpeed = 250f;
	public kCameraOrbit[] cameras = new kCameraOrbit[0];
}
