using UnityEngine;

// DON'T CHANGE CLASS NAME
public class CameraAnitatorCreater : MonoBehaviour
{
	
}
