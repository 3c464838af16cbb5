using UnityEngine;

[System.Serializable]
public class GroupRenderSwitcherData : MonoBehaviour {
	
	public string label;
	
	public Camera[] cameras = new Camera[0];
	
	public GameObject[] objects = new GameObject[0];
	public GameObject[] texts = new GameObject[0];
	
	/// <summary>
	/// Visibility flag for the object group.
	/// </summary>
	public bool objectGroupVisible;
	/// <summary>
	/// Index list kept with the group; the shown code does not read it.
	/// </summary>
	public int[] objectDataIndexes = new int[0];
	
	// Use this for initialization
	public void Start () {
	
	}
	
	// Update is called once per frame
	public void Update () {
	
	}
}
