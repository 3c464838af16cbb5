using UnityEngine;
using System.Collections;
using ZXing;
 
public class QRCodeReader : MonoBehaviour {
 
	public GameObject targetObject;
 
	private bool startShowMessage = false;
	private bool isShowing = false;
	private string textMessage = "";
 
	private bool isScanEnabled = false;
	private bool renderToCamera = false;
	public Camera thisCamera;
 
	void Start () {
 
	}
 
	public void ScanEnabledOn() {
		isScanEnabled = true;
		renderToCamera = true;
	}
 
	public void ScanEnabledOff() {
		isScanEnabled = false;
		renderToCamera = false;
	}
		
	public void OnEnable() {
		renderToCamera = true;
		StartCoroutine(RestartQRScan());
	}
 
	/// <summary>
	/// Rendering resumes at once on enable, but the scan flag is set only after a one-second delay.
	/// </summary>
	public IEnumerator RestartQRScan() {
		yield return new WaitForSeconds(1f);
		ScanEnabledOn();
	}
 
	void Update () {
		if (isScanEnabled || renderToCamera) {
			transform.GetComponent<Camera>().Render();
		}
	}
 
 
	void RecognizeQR() {
		if (!isScanEnabled)
			return;
	}
 
	IEnumerator ShowMessage(){
		isShowing = true;
		yield return new WaitForSeconds(2);
		isShowing = false;
	}
 
	void OnGUI(){
		// A request that arrives while the box is visible is dropped and does not restart the
		// two-second timer.
		if (startShowMessage) {
			if(!isShowing)
			{
				StartCoroutine(ShowMessage());
			}
			startShowMessage = false;
		}
		if (isShowing) {
			GUI.Box (new Rect (10, Screen.height / 2, Screen.width - 20, 30), textMessage);
		} 
	}
 
}
