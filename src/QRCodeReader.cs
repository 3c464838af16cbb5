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
		RecognizeQR();
	}
 
 
	/// <summary>
	/// While scanning, decodes a QR code in the picture the camera rendered. A code found is shown in the box and handed
	/// to targetObject's ScanQR, once while the box shows it; scanning stops until the target turns it on again.
	/// </summary>
	void RecognizeQR() {
		if (!isScanEnabled || startShowMessage || isShowing)
			return;

		RenderTexture target = transform.GetComponent<Camera>().targetTexture;
		Texture2D picture = new Texture2D(target.width, target.height, TextureFormat.RGB24, false);
		RenderTexture.active = target;
		picture.ReadPixels(new Rect(0, 0, target.width, target.height), 0, 0);
		RenderTexture.active = null;

		Color32[] pixels = picture.GetPixels32();
		Destroy(picture);
		// The picture's rows from the top, as the decoder reads an image (the texture's row 0 is at the bottom).
		byte[] rgb = new byte[pixels.Length * 3];
		for (int i = 0; i < pixels.Length; i++) {
			int o = ((target.height - 1 - i / target.width) * target.width + i % target.width) * 3;
			rgb[o] = pixels[i].r;
			rgb[o + 1] = pixels[i].g;
			rgb[o + 2] = pixels[i].b;
		}
		Result result = new BarcodeReaderGeneric().Decode(rgb, target.width, target.height, RGBLuminanceSource.BitmapFormat.RGB24);
		if (result == null)
			return;

		isScanEnabled = false;
		textMessage = result.Text;
		startShowMessage = true;
		targetObject.SendMessage("ScanQR", result.Text);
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
