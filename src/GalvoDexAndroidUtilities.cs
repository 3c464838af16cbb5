/*
 * Holds shared UI helpers for a Unity Android app: quit flows, toasts, password-field visibility,
 * the about-screen version text, a temporary button lock and screen-size checks. Awake measures
 * the screen's physical size once, so IsDeviceTablet has a value before Start or any later caller
 * uses it. Start then scales the EventSystem drag threshold to the screen's dpi. Most members are
 * public virtual, so UI events or subclasses can call or override them.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

[System.Serializable]
public class GalvoDexAndroidUtilities : MonoBehaviour{

	GameObject finder;
	public GameObject toast;
	public Text about_version;

	bool isVersionSetted;
	/// <summary>
	/// Physical screen diagonal in inches, written only by CheckScreenPhysicalSize.
	/// </summary>
	float physicalSize;
	public bool preparingForPlay;
	public bool cRunning;
	public ToastType toastBodyType = ToastType.rounded;
	public float buttonWaitTime = 0.5f;
	public bool buttonDisabled;
	/// <summary>
	/// Each time the component is enabled, both flags are cleared.
	/// </summary>
	public virtual void OnEnable () {
		cRunning = false;
		preparingForPlay = false;
	}

	
	public virtual void Awake()
	{
		CheckScreenPhysicalSize();
	}
	
	public virtual void Start () {
		GalvoDexAndroidUtilities qq = this;
		qq.SetSwipeTreshold();	
		finder = GameObject.Find ("Finder");
	}
	

	public virtual void Update () {

	}

	public virtual void CallDisableButton () {
		GalvoDexAndroidUtilities qq = this;
		qq.StartCoroutine(qq.DisableButton());	
	}

	/// <summary>
	/// Reads the EventSystem's selected object, so it must run from a button press. It switches
	/// that Button off for buttonWaitTime seconds, and buttonDisabled is true for the same span.
	/// </summary>
	IEnumerator DisableButton(){
		{
			buttonDisabled = true;
			GameObject button = EventSystem.current.currentSelectedGameObject;
			button.GetComponent<Button>().enabled = false;
			yield return new WaitForSeconds(buttonWaitTime);
			button.GetComponent<Button>().enabled = true;
			buttonDisabled = false;
		}

	}

	public virtual void PasswordToggle (InputField inputField) {
		// The state passed in is true when the field is not a password field yet, so each call
		// flips it: a Standard field becomes Password and a Password field becomes Standard.
		SetPasswordVisiblity(inputField, !(inputField.contentType==InputField.ContentType.Password));
		RenderSharp.Debug.Log((object)(inputField.gameObject.name + " password field láthatósága : " + !(inputField.contentType==InputField.ContentType.Password)));
	}

	public virtual void SetPasswordVisiblity (InputField inputField, bool setState) {
		// Hidden text (setState true) gets the grey tint and visible text gets the blue tint.
		Color color = (!setState ? new Color(0.1451f, 0.64314f, 0.97647f, 1f) : new Color(0.71765f, 0.71765f, 0.71765f, 1f));
		// The eye icon is looked up by the parent's name. A field under any other parent changes
		// content type but tints no icon.
		if ( inputField.transform.parent.name=="LPassword" ) {
			GameObject.Find("Eye").GetComponent<Image>().color = color;
		} else if ( inputField.transform.parent.name=="RPassword" ) {
			GameObject.Find("RPasswordEye").GetComponent<Image>().color = color;
		} else if ( inputField.transform.parent.name=="RPasswordConfirm" ) {
			GameObject.Find("RPasswordEyeConfirm").GetComponent<Image>().color = color;
		}
		inputField.contentType = (!setState ? InputField.ContentType.Standard : InputField.ContentType.Password);
		((Behaviour)(object)inputField).enabled = false;
		((Behaviour)(object)inputField).enabled = true;
		inputField.ActivateInputField();
		((Selectable)(object)inputField).Select();
		StartCoroutine(MoveTextEnd(inputField));
	}

	public virtual IEnumerator MoveTextEnd (InputField inputField) {
		inputField.MoveTextEnd(false);
		yield return new WaitForEndOfFrame();
	}

	public virtual void QuitApplication () {
		// Download coroutines are stopped before the app quits.
		UnityEngine.Object.FindObjectOfType<kDownloadManager>().StopAllCoroutines();
		RenderSharp.Debug.Log((object)"So long, and thanks for all the fish");
		Application.Quit();
	}

	public virtual void QuitApplicationWithPopup () {
		RenderSharp.Debug.Log((object)"So long, and thanks for all the fish");
		DialogBoxButton[] buttons = new DialogBoxButton[0];
		// Adds a positive "quit_yes" and a negative "quit_no" button. The dialog's answer is
		// handled by QuitCallback.
		buttons = (DialogBoxButton[])(object)Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(DialogBoxButton), (System.Array)buttons, (System.Array)new DialogBoxButton[]{new DialogBoxButton("quit_yes", "Quit Yes", ButtonValue.positive)});
		buttons = (DialogBoxButton[])(object)Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(DialogBoxButton), (System.Array)buttons, (System.Array)new DialogBoxButton[]{new DialogBoxButton("quit_no", "Quit No", ButtonValue.negative)});
		GalvoDexAppDialog.CreateDialog("Quit", "quit_title", "quit_question", DialogStyle.android, buttons, false);
	}

	public virtual void QuitCallback (ButtonValue _b) {
		// Only the positive button quits; any other value leaves the app running.
		if ( _b==ButtonValue.positive ) {
			Application.Quit();
		}
	}

	public virtual int BoolConvert (bool temp) {
		bool boo = true;
		// Returns 1 for true and 0 for false.
		return (int)((bool)(temp!=boo) ? 0 : 1);
	}

	public virtual void PopToast (string _id, int time) {
		// Every branch shows the toast for 2 seconds. Rounded uses the overload with no type, and
		// every other type uses the elipsis one.
		if ( toastBodyType == ToastType.rounded ) {
			GalvoDexAppToast.Toast((float)(2), _id, string.Empty);
		} else if ( toastBodyType == ToastType.elipsis ) {
			GalvoDexAppToast.Toast((float)(2), _id, ToastType.elipsis, string.Empty);
		} else {
			GalvoDexAppToast.Toast((float)(2), _id, ToastType.elipsis, string.Empty);
		}
	}

	public virtual void PopToast (string _id, int time, string extraText) {
		if ( toastBodyType == ToastType.rounded ) {
			GalvoDexAppToast.Toast((float)(2), _id, extraText);
		} else if ( toastBodyType == ToastType.elipsis ) {
			GalvoDexAppToast.Toast((float)(2), _id, ToastType.elipsis, extraText);
		} else {
			GalvoDexAppToast.Toast((float)(2), _id, ToastType.elipsis, extraText);
		}
	}

	public virtual void PopToastLandscape (string _id, int time) {
		if ( toastBodyType == ToastType.rounded ) {
			GalvoDexAppToast.Toast((float)(2), _id, string.Empty, ToastOrientation.landscape);
		} else if ( toastBodyType == ToastType.elipsis ) {
			GalvoDexAppToast.Toast((float)(2), _id, ToastType.elipsis, string.Empty, ToastOrientation.landscape);
		} else {
			GalvoDexAppToast.Toast((float)(2), _id, ToastType.elipsis, string.Empty, ToastOrientation.landscape);
		}
	}

	public virtual void SetVersion () {
		// Built as prefix.version.build, for example 1, 4 and 20 give "1.4.20".
		string version = RenderPlayer.renderPlayer.versionNumberPrefix.ToString() + "." + RenderPlayer.renderPlayer.versionNumber.ToString() + "." + RenderPlayer.renderPlayer.buildNumber.ToString();
		string aboutString = app.language.GetLanguageItem("about_version&%VERSION%&" + version, about_version, false);
		GalvoDexAppTextItem ti = about_version.GetComponent<GalvoDexAppTextItem>();
		// On a tablet the text item gets the string and may translate it. On a phone translation
		// is turned off and the text is fitted straight into the label.
		if ( app.views.IsDeviceTablet() ) {
			ti.element.value = aboutString;
			ti.element.doNotTranslate = false;
		} else {
			ti.element.doNotTranslate = true;
			about_version.text = m3DStatic.FitTextToRectWithSize(aboutString, about_version);
		}
		isVersionSetted = true;
	}

	public virtual string TrimSpaces (string inputString) {
		string tempString = null;
		// Removes every space, not only those at the ends, so " a b " becomes "ab".
		tempString = inputString.Replace(" ", string.Empty);
		tempString = tempString.Trim();
		return tempString;
	}

	public virtual int GetDiffBetweenDates (DateTime dateOne, DateTime dateTwo) {
		TimeSpan ts = dateTwo - dateOne;
		// Whole days, cut toward zero: 36 hours gives 1, and a dateTwo earlier than dateOne gives
		// a negative count.
		return (int)(ts.TotalDays);
	}

	public virtual bool IsDeviceTablet () {
		float deviceSize = GetScreenPhysicalSize();
		return (bool)(!(deviceSize<kConstants.TABLET_MINIMUM_PHYSICAL_SCREEN_SIZE));
	}

	public virtual float GetScreenPhysicalSize () {
		return physicalSize;
	}

	public virtual void CheckScreenPhysicalSize () {
		float diagonalSize = Mathf.Sqrt((float)((Screen.width*Screen.width)+(Screen.height*Screen.height)));
		// Pixel diagonal divided by dpi gives inches. When dpi is 1 or less, 96 is used instead.
		// For example, 1080×1920 at 400 dpi gives about 2203 / 400, or 5.5.
		physicalSize = (float)(diagonalSize/(( Screen.dpi<=1 ? 96 : Screen.dpi )));
	}

	public virtual string TrimDesc (string inputString, bool _isRTL) {
		return inputString;
	}

	void SetSwipeTreshold () {
		EventSystem ev = (EventSystem)(object)UnityEngine.Object.FindObjectOfType(typeof(EventSystem));
		// The threshold grows in step with dpi: 403 dpi gives 15 pixels, and 201.5 dpi gives 7.5,
		// stored as 7.
		float treshold = (float)(Mathf.Abs(((float)Screen.dpi/403.00f))*15.00f);
		ev.pixelDragThreshold = (int)(treshold);
	}

	public virtual void ShareApp () {
		m3DStatic.ShareApp();
	}

	public virtual void RateUsPlatformDependent () {
		m3DStatic.RateUsPlatformDependent();
	}
}
