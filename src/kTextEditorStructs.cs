using UnityEngine;



/// <summary>
/// Text click struct.
/// </summary>
[System.Serializable]
public class TextClickStruct {
	public kText2D text2D;
	public kText3D text3D;
	public TextRegion region;

	public TextClickStruct() {
		region = TextRegion.None;
	}
}



/// <summary>
/// FadeDistance struct.
/// </summary>
[System.Serializable]
public class FadeDistanceStruct {
	public float inner;
	public float outer;

	public FadeDistanceStruct() {
		inner = 0.1f;
		outer = 100;
	}
}
