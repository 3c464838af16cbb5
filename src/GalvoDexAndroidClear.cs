/*
 * Resets the login and search form fields, and at Start caches the GalvoDexFreeViewManager and
 * GalvoDexAppController found on its own GameObject. ClearLogin first hides the password again if
 * it was left visible, resetting the eye icon tint. It then blanks the username and password
 * inputs, clears the error text and hides the error panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class GalvoDexAndroidClear : MonoBehaviour
{
    GalvoDexFreeViewManager manager;
    
    public InputField loginUsername;
    public InputField loginPassword;

    public GameObject errorPanel;
    public Text errorPanelText;
    public Image loginEye;

    public InputField registerUsername;
    public InputField registerEmail;
    public InputField registerPassword;
    public InputField registerPasswordConfirm;
    public InputField registerCountry;
    public GameObject registerErrorPanel;
    public Text registerErrorText;
    public Image registerPasswordEye;
    public Image registerPasswordConfirmEye;

    public InputField searchField;

    public Text profileData, profileName, profileUsername, profileEmail, profileCountry, profilePremiumStatus, profilePremiumDate;
    public GameObject profilePremiumButton;


    public Text sandwichLogin;
    public GameObject sandwichRegister, sandwichPremium;

    GalvoDexAppController appController;

    // Use this for initialization
    public virtual void Start()
    {
        manager = GetComponent<GalvoDexFreeViewManager>();
        appController = GetComponent<GalvoDexAppController>();
    }
	
	// Update is called once per frame
	public virtual void Update()
    {
	
	}

    string[] dateRet = new string[0];

    public virtual void ClearLogin()
    {
        // Standard means the password is shown as plain text; 0.71765 is 183/255, the same grey as
        // app.grey.
        if (loginPassword.inputType == InputField.InputType.Standard)
        {
            loginEye.color = new Color(0.71765f, 0.71765f, 0.71765f, 1);
            loginPassword.inputType = InputField.InputType.Password;
        }
        loginUsername.text = string.Empty;
        loginPassword.text = string.Empty;
        // Error text is cleared as well as hidden, so reopening the login form shows no stale
        // message.
        errorPanelText.text = string.Empty;
        errorPanel.SetActive(false);
    }

    public virtual void ClearRegister()
    {

    }

    public virtual void ClearSearch()
    {
        searchField.text = string.Empty;
    }

    public virtual string[] GetDate()
    {
        // Returns the field itself, not a copy.
        return dateRet;
    }
}
