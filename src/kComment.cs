/// <summary>
/// An editor component holding a free-text note, marked in the scene view by a comment gizmo icon;
/// Main does nothing.
/// </summary>
[System.Serializable]
[UnityEngine.AddComponentMenu("Teltatix Assets NG/Misc/Comment")]
public class kComment : kAsset
{
	public string text;

	public kComment() : base()
	{
		this.text = "Type your comment here...";
	}

	public override void OnDrawGizmos()
	{
		UnityEngine.Gizmos.DrawIcon(((UnityEngine.Component)this).transform.position, "Gizmo Comment");
	}

	public override void Main()
	{
	}
}
