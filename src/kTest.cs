/// <summary>
/// Component whose constructor and Main override are both empty.
/// </summary>
[System.Serializable]
[UnityEngine.AddComponentMenu("Teltatix Assets NG/Misc/Test")]
public class kTest : kAsset
{
	public kTest() : base()
	{
	}

	public override void Main()
	{
	}
}
