/*
 * When it fires, this template event sets the trail duration of every TrailRenderer on the listed
 * objects to one shared value. It colours itself red in Awake, and it builds its name and details
 * from that value and from the object names.
 */
using UnityEngine;
	
[System.Serializable]
[ExecuteInEditMode]
public class TemplateEventSetTrailTime : TemplateEvent {
	public GameObject[] trails;
	public float time;
	
	public TemplateEventSetTrailTime() {
	}
	
	// Use this for initialization
	public override void Awake () {
		base.Awake();
		
		color = Color.red;
	}
	public override void Start () {
		base.Start();
	}
	
	// Update is called once per frame
	public override void Update () {
		base.Update();
	}
	
	/// <summary>
	/// Example: with time 2 and trails A and B, the name is "[SetTrailTime] 2" and the details are
	/// "|A|B".
	/// </summary>
	public override void SetName () {
		gameObject.name = "[SetTrailTime] " + time;
		
		details = "";
		
		foreach(GameObject tr in trails) {
			details += "|" + tr.name;
		}
	}
	
	public override void StartEvent (object[] @params) {
		base.StartEvent(@params);
		
	}
	
	public override void StartEventSpecific (object[] param) {
		base.StartEventSpecific(param);
		
		foreach(GameObject tr in trails) {
			((TrailRenderer)tr.GetComponent(typeof(TrailRenderer))).time = time;
		}
	}
	
	public override void Main () {
		
	}
}
