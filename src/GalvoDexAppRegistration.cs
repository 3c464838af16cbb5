/*
 * Runs the app's account registration flow across three panels: an age gate, a parent panel and
 * the registration form. RegistrationPanelController switches between the panels, and its first
 * call also sets up the country picker and starts a location lookup. RegisterWrapper starts the
 * Register coroutine. Register checks email, password and full name locally, posts them to the
 * server, and on success logs in with the same credentials; otherwise it shows localized errors.
 * Start must run before any error display or ClearRegister, because those methods use the labels
 * Start looks up.
 */
using Boo.Lang.Runtime;
using LitJson;
using RenderSharp;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class GalvoDexAppRegistration : MonoBehaviour
{
    public GameObject agePanel;
    public GameObject registrationPanel;
    public GameObject parentPanel;
    public GameObject notificationPanel;
    /// <summary>
    /// Set to true by the constructor and cleared on the first RegistrationPanelController call, so
    /// the country picker setup and location coroutine there run once per instance.
    /// </summary>
    private bool getCountrylistFromApi;
    private bool over16;
    /// <summary>
    /// Flipped by Checkbox; when true, Register appends newsletter=true to the registration query
    /// string.
    /// </summary>
    private bool newsletter;
    /// <summary>
    /// Flipped by Checkbox; when true, Register appends profiling=true to the registration query
    /// string.
    /// </summary>
    private bool profiling;
    private Text errorText;
    private Text errorOnlineText;
    private GUIStyle style;
    /// <summary>
    /// Guards the location request in ClearRegister so it starts at most once; it is separate from
    /// getCountrylistFromApi.
    /// </summary>
    private bool locationSet;
    public bool showKeyboard;
    /// <summary>
    /// Set by RegisterWrapper and cleared at the end of Register, so repeated taps while a request
    /// is pending start no second coroutine.
    /// </summary>
    public bool registrationInProgress;
    /// <summary>
    /// Copied from webviewController by CheckWebView and written back to it just before the
    /// post-registration login.
    /// </summary>
    public bool webviewAfterRegistration;

    public GalvoDexAppRegistration()
    {
        getCountrylistFromApi = true;
    }

    public virtual void Start()
    {
        // Both labels are found by child name; Register, ShowError, RegistrationFailure and
        // ClearRegister dereference them, so they depend on Start having run.
        errorText = (m3DStatic.FindObject(gameObject, "register_error")).GetComponent<Text>();
        errorOnlineText = (m3DStatic.FindObject(gameObject, "register_online")).GetComponent<Text>();
        style = m3DStatic.GetDefaultStyle(errorText);
    }

    /// <summary>
    /// Unknown names are ignored. Each call inverts the flag, so a flag matches its checkbox only
    /// if every toggle change makes exactly one call.
    /// </summary>
    public virtual void Checkbox(string s)
    {
        if ("newsletter" == s)
        {
            newsletter = !newsletter;
        }
        else if ("profiling" == s)
        {
            profiling = !profiling;
        }
    }

    /// <summary>
    /// Closes the login view first and shows the age gate, then fills the country field.
    /// </summary>
    public virtual void InitRegister()
    {
        app.login.CloseLogin();
        RegistrationPanelController("AgePanel");
        app.country.SetRegisterPanelCountry();
    }

    public virtual void RegistrationBack()
    {
        DoRegistrationBack();
    }

    /// <summary>
    /// Going back from the form is handed to the shared panel history.
    /// </summary>
    public virtual void DoRegistrationBack()
    {
        app.panels.PanelHistory(true);
    }

    public virtual void AgePanelBack()
    {
        app.panels.PanelHistory(true);
    }

    /// <summary>
    /// Returns to the age gate directly rather than through the panel history.
    /// </summary>
    public virtual void ParentPanelBack()
    {
        RegistrationPanelController("AgePanel");
    }

    /// <summary>
    /// Accepts "AgePanel", "Registration" or "ParentPanel"; any other string only triggers the
    /// one-time setup. The registration panel is moved to x=10000 and disabled when hidden, and
    /// placed back at x=0 when shown.
    /// </summary>
    public virtual void RegistrationPanelController(string s)
    {
        if (getCountrylistFromApi)
        {
            // Cleared before the work starts, so later calls skip the picker setup and the
            // location coroutine.
            getCountrylistFromApi = false;
            (gameObject.GetComponent(typeof(GalvoDexAppCountry)) as GalvoDexAppCountry).SetupCountryPicker();
            StartCoroutine_Auto(((GalvoDexAppLocationServices) Object.FindObjectOfType(typeof(GalvoDexAppLocationServices))).GetLocation());
        }
        if ("AgePanel" == s)
        {
            agePanel.SetActive(true);
            parentPanel.SetActive(false);
            Vector3 position = registrationPanel.transform.localPosition;
            position.x = 10000;
            registrationPanel.transform.localPosition = position;
            registrationPanel.SetActive(false);
        }
        else if ("Registration" == s)
        {
            agePanel.SetActive(false);
            parentPanel.SetActive(false);
            Vector3 position = registrationPanel.transform.localPosition;
            position.x = 0;
            registrationPanel.transform.localPosition = position;
            registrationPanel.SetActive(true);
            ActivateRegistrationInputFields();
        }
        else if ("ParentPanel" == s)
        {
            agePanel.SetActive(false);
            parentPanel.SetActive(true);
            Vector3 position = registrationPanel.transform.localPosition;
            position.x = 10000;
            registrationPanel.transform.localPosition = position;
            registrationPanel.SetActive(false);
        }
    }

    /// <summary>
    /// Records that the age check passed, then opens the form.
    /// </summary>
    public virtual void Over16Button()
    {
        over16 = true;
        RegistrationPanelController("Registration");
    }

    /// <summary>
    /// Android variants open the registration page in the web view. iOS shows a warning dialog with
    /// a single back button. Any other player mode does nothing.
    /// </summary>
    public virtual void Under16()
    {
        if (RenderPlayer.renderPlayer.playerMode == RenderPlayerMode.GalvoDex_Android || RenderPlayer.renderPlayer.playerMode == RenderPlayerMode.GalvoDex_Android_Chinese)
        {
            app.webview.OpenURLWithPost("user.php?cmd=register_main");
        }
        else if (RenderPlayer.renderPlayer.playerMode == RenderPlayerMode.GalvoDex_Ios)
        {
            // Builds the one-button array by appending to an empty array.
            DialogBoxButton[] buttons = new DialogBoxButton[0];
            buttons = (DialogBoxButton[]) RuntimeServices.AddArrays(typeof(DialogBoxButton), (System.Array) buttons, (System.Array) new DialogBoxButton[]{new DialogBoxButton("sandwich_go_back", "Dialog Back", ButtonValue.negative)});
            GalvoDexAppDialog.CreateDialog("RegistrationUnder16", "warning", "registration_prepanel_under_16", DialogStyle.elnono, buttons, false);
        }
    }

    public virtual void RegisterWrapper()
    {
        if (!registrationInProgress)
        {
            registrationInProgress = true;
            StartCoroutine_Auto(Register());
        }
    }

    /// <summary>
    /// A success path and a failure path both end by clearing registrationInProgress.
    /// </summary>
    public virtual IEnumerator Register()
    {
        // Disables the online-error button while the request runs; only RegistrationFailure turns
        // it back on.
        errorOnlineText.GetComponent<Button>().enabled = false;
        // Hides the old error lines but keeps their container visible.
        if ((errorText.transform.gameObject.activeInHierarchy))
        {
            (errorText.transform.gameObject).SetActive(false);
            (errorOnlineText.transform.gameObject).SetActive(false);
            (errorText.transform.parent.gameObject).SetActive(true);
        }
        string _email = m3DStatic.FindObject(gameObject, "REmail").GetComponent<InputField>().text;
        string _password = m3DStatic.FindObject(gameObject, "RPassword").GetComponent<InputField>().text;
        string _name = m3DStatic.FindObject(gameObject, "RName").GetComponent<InputField>().text;
        // An empty result means every check passed.
        string[] validationResults = ValidateRegister(_email, _password, _name);
        if (((System.Array) validationResults).Length == 0)
        {
            // The fields are emptied before the request is sent, so the credentials remain only in
            // the local variables.
            m3DStatic.FindObject(gameObject, "REmail").GetComponent<InputField>().text = string.Empty;
            m3DStatic.FindObject(gameObject, "RPassword").GetComponent<InputField>().text = string.Empty;
            m3DStatic.FindObject(gameObject, "RName").GetComponent<InputField>().text = string.Empty;
            notificationPanel.GetComponent<Image>().color = new Color32((byte) 181, (byte) 181, (byte) 181, (byte) 255);
            if ((errorText.transform.gameObject.activeInHierarchy))
            {
                (errorText.transform.gameObject).SetActive(false);
                (errorOnlineText.transform.gameObject).SetActive(false);
                (errorText.transform.parent.gameObject).SetActive(true);
            }
            GameObject fieldObject = m3DStatic.FindObject(gameObject, "RCountryInput");
            // Converts the country name shown in the picker label into the code the server
            // expects.
            var registerCountryCode = gameObject.GetComponent<GalvoDexAppCountry>().GetCountryCode(fieldObject.GetComponent<Text>().text);
            // Email and name are URL-escaped into the query string. The password goes in the form
            // body instead, sent twice to fill both the password and confirmation fields.
            string parameters = "?reg_email=" + WWW.EscapeURL(_email) + "&reg_name=" + WWW.EscapeURL(_name) + "&reg_site=3" + "&reg_country_id=" + registerCountryCode;
            WWWForm regForm = new WWWForm();
            regForm.AddField("reg_password", _password);
            regForm.AddField("reg_password_conf", _password);
            if (newsletter)
            {
                parameters += "&newsletter=true";
            }
            if (profiling)
            {
                parameters += "&profiling=true";
            }
            var regUrl = app.server.CreateUrl(false, true) + "/" + "Mobile/api/register" + parameters;
            // Logs only the part before '?', so the email and name in the query are not written to
            // the log.
            RenderSharp.Debug.Log(regUrl.Split('?')[0]);
            // Any literal space left in the URL is encoded as '+'.
            if (regUrl.Contains(" "))
            {
                regUrl = regUrl.Replace(" ", "+");
            }
            UnityEngine.Networking.UnityWebRequest responseData = null;
            // The callback stores the response in a local variable, and the coroutine waits on the
            // returned Coroutine before reading it.
            Coroutine regPost = RenderPlayer.downloadManager.PostUrl(delegate (UnityEngine.Networking.UnityWebRequest response) { responseData = response; }, kUtils.ForceSecureProtocol(regUrl), regForm);
            RenderSharp.Debug.Log("Regisztráció API hívás: " + regUrl.Split('?')[0]);
            yield return regPost;
            // Success needs no transport error and a non-empty body; the parsed JSON must also
            // contain loginname, or the attempt counts as failed.
            if (string.IsNullOrEmpty(responseData.error) && !(kUtils.StringEmpty(responseData.downloadHandler.text)))
            {
                JsonData responseJSON = JsonMapper.ToObject<JsonData>(kJson.CleanJsonDataString(responseData.downloadHandler.text));
                if (kJson.JsonContainsKey(responseJSON, "loginname"))
                {
                    // Passes the web-view choice on before the login starts.
                    app.webviewController.webviewAfterLogin = webviewAfterRegistration;
                    // The login coroutine is started without waiting; ClearRegister then resets
                    // the errors, toggles and picker.
                    StartCoroutine_Auto(LoginAfterRegistration(_email, _password));
                    ClearRegister();
                }
                else
                {
                    RegistrationFailure();
                }
            }
            else
            {
                RegistrationFailure();
            }
        }
        else
        {
            // Re-enables the register button through any listener on this object or its children.
            gameObject.BroadcastMessage("ActivateRegistrationButtonCallback");
            // Only the first match in this order is shown: name missing, full name, email missing,
            // invalid email, password missing, then short password. For name "Anna" and password
            // "abc", the list includes NeccessaryFullName and Password, so the full-name message
            // appears and the panel turns red.
            if (m3DStatic.ArrayContains(validationResults, "NeccessaryName"))
            {
                ShowError("register_neccesary");
            }
            else if (m3DStatic.ArrayContains(validationResults, "NeccessaryFullName"))
            {
                ShowError("registration_form_error_fullname");
            }
            else if (m3DStatic.ArrayContains(validationResults, "NecessaryEmail"))
            {
                ShowError("register_neccesary");
            }
            else if (m3DStatic.ArrayContains(validationResults, "InvalidEmail"))
            {
                ShowError("feedback_error_email_format");
            }
            else if (m3DStatic.ArrayContains(validationResults, "NecessaryPassword"))
            {
                ShowError("register_neccesary");
            }
            else if (m3DStatic.ArrayContains(validationResults, "Password"))
            {
                // An empty id makes ShowError show only the generic failure line.
                ShowError(string.Empty);
            }
            else if ((errorText.transform.gameObject.activeInHierarchy))
            {
                (errorText.transform.parent.gameObject).SetActive(false);
            }
            // The red tint marks a password problem even when a different message was chosen
            // above.
            if (m3DStatic.ArrayContains(validationResults, "Password"))
            {
                notificationPanel.GetComponent<Image>().color = new Color32((byte) 195, (byte) 0, (byte) 1, (byte) 255);
            }
            else
            {
                notificationPanel.GetComponent<Image>().color = new Color32((byte) 181, (byte) 181, (byte) 181, (byte) 255);
            }
        }
        registrationInProgress = false;
    }

    /// <summary>
    /// With an empty id, only the generic register_failure line appears. Otherwise the specific
    /// message is also written into the online-error label.
    /// </summary>
    public virtual void ShowError(string id)
    {
        if (id != string.Empty)
        {
            errorOnlineText.text = app.language.GetLanguageItem(id, errorOnlineText);
            errorOnlineText.gameObject.SetActive(true);
        }
        errorText.transform.parent.gameObject.SetActive(true);
        errorText.text = app.language.GetLanguageItem("register_failure", errorText);
        errorText.gameObject.SetActive(true);
    }

    /// <summary>
    /// Starts a semi-silent login and waits a fixed 0.2 seconds without waiting for the login to
    /// finish. It then transitions all panels out and resets the controller to the age gate for
    /// next time.
    /// </summary>
    public virtual IEnumerator LoginAfterRegistration(string _u, string _p)
    {
        StartCoroutine_Auto(app.login.Login(_u, _p, LoginMethod.SemiSilent));
        yield return new WaitForSeconds(0.2f);
        StartCoroutine_Auto(app.panels.PanelTransitionAllOut());
        RegistrationPanelController("AgePanel");
    }

    /// <summary>
    /// Shows the generic failure line and the register_online text, and enables the button on the
    /// online-error label.
    /// </summary>
    private void RegistrationFailure()
    {
        errorOnlineText.GetComponent<Button>().enabled = true;
        gameObject.BroadcastMessage("ActivateRegistrationButtonCallback");
        errorText.transform.parent.gameObject.SetActive(true);
        errorText.text = app.language.GetLanguageItem("register_failure", errorText);
        errorText.gameObject.SetActive(true);
        errorOnlineText.text = app.language.GetLanguageItem("register_online", errorOnlineText);
        errorOnlineText.gameObject.SetActive(true);
    }

    /// <summary>
    /// Each check is independent, so one input can add several codes; an empty password adds both
    /// NecessaryPassword and Password. Register matches these exact spellings, so renaming a code
    /// means changing both places.
    /// </summary>
    private string[] ValidateRegister(string email, string password, string name)
    {
        string[] errors = new string[0];
        if (string.IsNullOrEmpty(email))
        {
            errors = (string[]) RuntimeServices.AddArrays(typeof(string), (System.Array) errors, (System.Array) new string[]{"NecessaryEmail"});
        }
        if (!(m3DStatic.ValidateEmail(email)))
        {
            errors = (string[]) RuntimeServices.AddArrays(typeof(string), (System.Array) errors, (System.Array) new string[]{"InvalidEmail"});
        }
        if (string.IsNullOrEmpty(password))
        {
            errors = (string[]) RuntimeServices.AddArrays(typeof(string), (System.Array) errors, (System.Array) new string[]{"NecessaryPassword"});
        }
        // Anything shorter than 8 characters fails; "abc1234", with length 7, adds Password.
        if (string.IsNullOrEmpty(password) || password.Length < 8)
        {
            errors = (string[]) RuntimeServices.AddArrays(typeof(string), (System.Array) errors, (System.Array) new string[]{"Password"});
        }
        if (string.IsNullOrEmpty(name))
        {
            errors = (string[]) RuntimeServices.AddArrays(typeof(string), (System.Array) errors, (System.Array) new string[]{"NeccessaryName"});
        }
        // Needs a space and at least two non-empty parts. "Anna  " contains a space but has one
        // part, so it fails; " Anna Lee" has two parts and passes.
        if ((!(name.Contains(" ")) || SplitCount(name, " ") < 2))
        {
            errors = (string[]) RuntimeServices.AddArrays(typeof(string), (System.Array) errors, (System.Array) new string[]{"NeccessaryFullName"});
        }
        return errors;
    }

    /// <summary>
    /// Splits only on the first character of c and counts the pieces that are neither empty nor a
    /// single space. "Anna  Lee" splits into "Anna", "" and "Lee", giving 2.
    /// </summary>
    private int SplitCount(string s, string c)
    {
        string[] splitted = s.Split(new char[]{c[0]});
        int count = 0;
        foreach (string part in splitted)
        {
            if (part != string.Empty && part != string.Empty && part != " ")
            {
                count++;
            }
        }
        return count;
    }

    public virtual void CountryPicker()
    {
        StartCoroutine_Auto(DoCountryPicker());
    }

    /// <summary>
    /// Opens the picker with an empty list and the placeholder key. PickerCallbackCountry writes
    /// the chosen value into the RCountryInput label that Register reads.
    /// </summary>
    public virtual IEnumerator DoCountryPicker()
    {
        string[] countryArray = new string[0];
        GalvoDexAppPicker.ShowCountryPicker(countryArray, "register_country_placeholder", "Country", string.Empty);
        yield return new WaitForSeconds(0.1f);
    }

    public virtual IEnumerator PickerCallbackCountry(string picked)
    {
        // A "Dismiss" result, or a missing label, leaves the current country unchanged.
        if (!(picked == "Dismiss"))
        {
            GameObject fieldObject = m3DStatic.FindObject(gameObject, "RCountryInput");
            if (null != fieldObject)
            {
                fieldObject.GetComponent<Text>().text = picked;
            }
        }
        yield return new WaitForSeconds(0.05f);
    }

    /// <summary>
    /// Opens the site's registration page in the external browser.
    /// </summary>
    public virtual void RegisterOnGalvodex()
    {
        Application.OpenURL("https://www.galvodex.example/user.php?cmd=register_main");
    }

    public virtual void CloseRegister()
    {
        ClearRegister();
    }

    /// <summary>
    /// Resets the error display, panel tint and text fields, scrolls the picker back to the top,
    /// and switches toggles off.
    /// </summary>
    public virtual void ClearRegister()
    {
        errorText.transform.parent.gameObject.SetActive(false);
        errorText.text = string.Empty;
        errorText.gameObject.SetActive(false);
        errorOnlineText.text = string.Empty;
        errorOnlineText.gameObject.SetActive(false);
        notificationPanel.GetComponent<Image>().color = new Color32((byte) 181, (byte) 181, (byte) 181, (byte) 255);
        if (!locationSet)
        {
            locationSet = true;
            StartCoroutine_Auto(((GalvoDexAppLocationServices) Object.FindObjectOfType(typeof(GalvoDexAppLocationServices))).GetLocation());
        }
        m3DStatic.FindObject(gameObject, "REmail").GetComponent<InputField>().text = string.Empty;
        m3DStatic.FindObject(gameObject, "RPassword").GetComponent<InputField>().text = string.Empty;
        m3DStatic.FindObject(gameObject, "RName").GetComponent<InputField>().text = string.Empty;
        // Restores masking in case the password field's content type was changed.
        m3DStatic.FindObject(gameObject, "RPassword").GetComponent<InputField>().contentType = InputField.ContentType.Password;
        GameObject pickerScroll = m3DStatic.FindObject(gameObject, "Picker Scroll");
        // Unity's bool conversion is false for a missing or destroyed object, so the scroll reset
        // is skipped when there is no picker.
        if ((bool)pickerScroll)
        {
            // A normalized position of 1 is the top of the list; zeroing the vertical velocity
            // stops any fling still in progress.
            pickerScroll.GetComponent<ScrollRect>().verticalNormalizedPosition = (float) 1;
            Vector2 velocity = pickerScroll.GetComponent<ScrollRect>().velocity;
            velocity.y = 0;
            pickerScroll.GetComponent<ScrollRect>().velocity = velocity;
        }
        // Searches every active Toggle in the loaded scenes, not only the ones in this panel, and
        // switches each one off.
        Toggle[] toggles = (Toggle[]) Object.FindObjectsOfType(typeof(Toggle));
        foreach (Toggle toggle in toggles)
        {
            toggle.isOn = false;
        }
    }

    public virtual void ActivateRegistrationInputFields()
    {
    }

    /// <summary>
    /// Copies the controller's current web-view choice so Register can pass it back after a
    /// successful registration.
    /// </summary>
    public virtual void CheckWebView()
    {
        webviewAfterRegistration = app.webviewController.webviewAfterLogin;
    }
}
