using UnityEngine;

//Editor for letters

[System.Serializable]
public class KezdoBetukEditorClass
{
	public bool update = false;
}
