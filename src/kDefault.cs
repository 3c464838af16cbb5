/// <summary>
/// Component with an int field; its Foo override returns 0 and Main is empty.
/// </summary>
[System.Serializable]
[UnityEngine.AddComponentMenu("Teltatix Assets NG/Misc/Default")]
public class kDefault : kAsset
{
	public int foo;

	public kDefault() : base()
	{
	}

	public override int Foo(int arg1, int arg2)
	{
		return 0;
	}

	public override void Main()
	{
	}
}
