/*
 * Raises the Canvas sortingOrder by one and lowers it again on Start and on every OnEnable,
 * leaving its final value unchanged.
 */
using UnityEngine;

[System.Serializable]
public class GalvoDexAppSortOrderBugFix : MonoBehaviour
{
	public virtual void Start ()
	{
		GetComponent<Canvas>().sortingOrder += 1;
		GetComponent<Canvas>().sortingOrder -= 1;
	}
	
	public virtual void OnEnable ()
	{
		GetComponent<Canvas>().sortingOrder += 1;
		GetComponent<Canvas>().sortingOrder -= 1;
	}
}
