using UnityEngine;

/// <summary>
/// Ring peak edge point.
/// </summary>
[System.Serializable]
public class RingPeakEdgePoint : MonoBehaviour {

	// Use this for initialization
	public virtual void Start () {
	
	}
	
	// Update is called once per frame
	public virtual void Update () {
	
	}
}
