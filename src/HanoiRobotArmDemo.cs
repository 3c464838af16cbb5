/*
 * Demo pose values that HanoiRobotArmHandler blends toward and then copies while in Demo mode.
 */
using UnityEngine;

[System.Serializable]
public class HanoiRobotArmDemo : MonoBehaviour {

	public float handRotation;
	public float elbowRotation;
	public float shoulderRotation;
	public float hipRotation;
	
	public float grabberProgress;
	
    public void Start () {
	
	}
	
	public void Update () {
		
	}
}
