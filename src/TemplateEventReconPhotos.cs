/*
 * Turns ReconPhotos on or off when the event fires. Awake caches a ReconPhotos found in the scene,
 * and StartEventSpecific calls enable or disable by action type between RegisterEventStart and
 * RegisterEventEnd.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class TemplateEventReconPhotos : TemplateEvent
{
	public TemplateEventReconPhotosActionType actionType = TemplateEventReconPhotosActionType.None;
	
	private ReconPhotos reconPhotos;
	
	public TemplateEventReconPhotos() : base()
	{
		
	}
	
	public override void Awake()
	{
		base.Awake();
		
		// When none is found, this stays null and the event only registers its start and end.
		reconPhotos = (ReconPhotos)FindObjectOfType(typeof(ReconPhotos));
		
		color = new Color(0.3529412f, 1f, 1.1612903f, 0.5f);
	}
	
	public override void SetName()
	{	
		gameObject.name = "[RECON] ";
		gameObject.name = gameObject.name + " " + id;
		
		details = string.Empty;
		
		// The result is "[RECON]  id" with two spaces, followed by the action type's name unless
		// it is None. details is cleared on every call.
		if(actionType != TemplateEventReconPhotosActionType.None) gameObject.name = gameObject.name + "  " + actionType;
	}
	
	public override void Start()
	{
		base.Start();
	}
	
	public override void Update()
	{
		base.Update();
	}
	
	public override void StartEvent()
	{
		base.StartEvent();
	}
	
	public override void StartEvent(object[] _params)
	{
		base.StartEvent(_params);
	}
	
	public override void StartEventSpecific(object[] _params)
	{
		RegisterEventStart();
		
		if(reconPhotos)
		{
			if(actionType == TemplateEventReconPhotosActionType.Enable)
			{
				reconPhotos.EnableReconPhotos();
			}
			
			if(actionType == TemplateEventReconPhotosActionType.Disable) reconPhotos.DisableReconPhotos();
		}
		
		RegisterEventEnd();
	}
	
	public override void Main ()
	{
		
	}
}
