using UnityEngine;

// DON'T CHANGE CLASS NAME
[ExecuteInEditMode]
public class CameraAnitator : MonoBehaviour
{
	
}
