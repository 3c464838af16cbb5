using UnityEngine;

/// <summary>
/// Empty component kept so scenes that reference this script still load; it has no behaviour.
/// </summary>
[System.Serializable]
[ExecuteInEditMode()]
public class EventGUIFactory : MonoBehaviour
{
	public virtual void Main(){}
}
