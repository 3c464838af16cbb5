/// <summary>
/// Holds a camera and the eye distance copied from its anaglyph settings when constructed.
/// </summary>
[System.Serializable]
public class AnaglyphCameraData
{
	public kCameraControl camera;
	public float eyeDistance;
	
	public AnaglyphCameraData (kCameraControl camera)
	{
		this.camera = camera;
		this.eyeDistance = camera.anaglyphSettings.eyeDistance;
	}
}
