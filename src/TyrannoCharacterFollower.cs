using UnityEngine;

/// <summary>
/// Follows the character along world z only, with x and y pinned at 0.
/// </summary>
public class TyrannoCharacterFollower : MonoBehaviour {
    public Transform character;

    private Vector3 newPosition;
	
	// Update is called once per frame
	void Update () {
        newPosition = new Vector3(0, 0, character.position.z);
        transform.position = newPosition;
	}
}
