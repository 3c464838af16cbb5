/*
 * Adds a small random tilt to each drag-and-drop item before it is placed at a random transform.
 */
using UnityEngine;

[System.Serializable]
public class DragAndDropBoundsAlphabet : DragAndDropBounds {

	public Vector3 randomRotationBoundsMinimum;

	public DragAndDropBoundsAlphabet()
	{
		randomRotationBoundsMinimum = new Vector3(10,10,10);
	}

	
	// Use this for initialization
	public override void Awake () {
		base.Awake();
	}
	
	// Update is called once per frame
	public override void Update () {
		base.Update();
	}


	/// <summary>
	/// Each axis angle is drawn between randomRotationBoundsMinimum and the inherited
	/// randomRotationBounds, and then all three flip sign together on a 0-or-1 roll. So (12, 15,
	/// 11) may become (-12, -15, -11), but the signs never mix. Null items are skipped, though
	/// their random values are still drawn.
	/// </summary>
	public override void RotateItems()	
	{
		for (int i=0; i< items.Length; i++)
		{
			Vector3 rotationValues = new Vector3(Random.Range(randomRotationBoundsMinimum.x, randomRotationBounds.x), 
															Random.Range(randomRotationBoundsMinimum.y, randomRotationBounds.y),
															Random.Range(randomRotationBoundsMinimum.z, randomRotationBounds.z));
			int buttonsRnd = Random.Range(0,2);
			if (buttonsRnd == 0) rotationValues *= -1;
			if (items[i] != null)
			{
				// kis random forgatások
				(items[i].transform.parent).rotation = Quaternion.Euler((items[i].transform.parent).eulerAngles + rotationValues);
				items[i].GetMeshBounds(itemBoundsBorder);
				
				// eredeti pozícióból random pozícióba rakjuk
				items[i].SetRandomTransform();
			}
		}
	}
}
