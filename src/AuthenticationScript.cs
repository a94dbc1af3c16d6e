/*
 * Runs the sign-in screen. On start it shows the login page and tries a silent PlayFab login with
 * a device key read from PlayerPrefs. On success it loads HomeScene after one second; on failure
 * it hides the loading page and leaves the form usable. A coroutine re-checks the login and
 * register fields every half second to turn their buttons on or off, while public validators show
 * or clear warning text for the same rules. An email login or a registration shows a please-wait
 * page. On success it saves the lowercased email and PlayFab ID, links a fresh device key through
 * SaveLoginKey, and loads HomeScene after three seconds. On failure it shows an error page after
 * the same delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using PlayFab;
using PlayFab.ClientModels;
using Tapdaq;

public class AuthenticationScript : MonoBehaviour
{
    /// <summary>
    /// Set from PlayerPrefs after a successful login or registration; within this class it is only
    /// written, never read.
    /// </summary>
    private string getPlayfabId;
    public GameObject Please_Wait_Page;
    public GameObject Loading_Page;
    public GameObject Update_Now_Page;
    public GameObject Login_Page;
    public GameObject Login_Warning_Image;
    public GameObject Login_Email_And_Password_Incorrect_Page;
    public Text loginWarningText;
    public InputField LoginEmailInputField;
    public InputField LoginPasswordInputField;
    public Button Login_Button;
    public GameObject Register_Page;
    public GameObject Register_Warning_Image;
    public GameObject Register_User_Already_Exists_Page;
    public Text registerWarningText;
    public InputField RegisterNameInputField;
    public InputField RegisterEmailInputField;
    public InputField RegisterPasswordInputField;
    public InputField RegisterConformPasswordInputField;
    public Button Register_Button;
    /// <summary>
    /// Store package ID that UpdateButton passes to OpenGooglePlay.
    /// </summary>
    public string DiceRollAppPackageId;
    /// <summary>
    /// These credential copies are filled when a request is built and filled again from the input
    /// fields in the success handlers.
    /// </summary>
    private string loginEmail;
    private string loginPassword;
    private string RegisterName;
    private string RegisterEmail;
    private string RegisterPassword;


    //  UPDATE NOW PART
    public void UpdateButton()
    {
        AndroidNativeFunctions.OpenGooglePlay(DiceRollAppPackageId);
    }

    private void Start()
    {
        // The update page is switched on here and is not switched off anywhere in this class.
        Update_Now_Page.SetActive(true);

        AdManager.Init();
        // The banner is hidden after AdManager.Init, so the sign-in screen shows no banner ad.
        AdManager.HideBanner();

        // LOGIN PART

        Login_Page.SetActive(true);
        Register_Page.SetActive(false);
        // The confirm field starts locked, and RegisterPasswordLengthValidation unlocks it once
        // the password reaches eight characters.
        RegisterConformPasswordInputField.interactable = false;
        Please_Wait_Page.SetActive(false);
        Login_Email_And_Password_Incorrect_Page.SetActive(false);
        Register_User_Already_Exists_Page.SetActive(false);
        // The validation loop starts before the silent login, so the button states are already
        // kept in step while the loading page covers the form.
        StartCoroutine(CheckingCondition());
        DoLoginOnStart();
    }

    private void DoLoginOnStart()
    {
        // The loading page stays up until a callback arrives: the failure handler hides it, and
        // the success path leaves it up until the scene changes.
        Loading_Page.SetActive(true);

        // This key is written by SaveLoginKey; GetString returns string.Empty when no key has been
        // saved on this device.
        string userLoginKey = PlayerPrefs.GetString("SaveUserLoginKey", string.Empty);

        // The title ID is set both globally and on the request, and the same pair is repeated in
        // every request this class builds.
        PlayFabSettings.TitleId = "YOUR_TITLE_ID";
        LoginWithCustomIDRequest request = new LoginWithCustomIDRequest
        {
            TitleId = "YOUR_TITLE_ID",
            CustomId = userLoginKey
        };

        // The call returns at once, and exactly one of the two handlers runs later with the
        // outcome.
        PlayFabClientAPI.LoginWithCustomID(request, OnStartLoginWithCustomIDSuccess, OnStartLoginWithCustomIDFailure);
    }

    void OnStartLoginWithCustomIDSuccess(LoginResult result)
    {
        Debug.Log("Successfully login");
        // Holds the loading page on screen for one second before HomeScene replaces this scene.
        StartCoroutine(OnStartLoginLoadingPageShowing());
    }

    IEnumerator OnStartLoginLoadingPageShowing()
    {
        yield return new WaitForSeconds(1f);
        SceneManager.LoadScene("HomeScene");
    }

    void OnStartLoginWithCustomIDFailure(PlayFabError error)
    {
        Debug.LogWarning("Login Failed");
        // Only the loading overlay is removed; the login page activated in Start stays visible for
        // a manual login.
        Loading_Page.SetActive(false);
    }

    void Update()
    {

    }

    /// <summary>
    /// This loop runs for as long as the component's coroutines run, so button states can trail
    /// typing by up to half a second.
    /// </summary>
    IEnumerator CheckingCondition()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.5f);
            LoginCondition();
            RegisterCondition();
        }
    }

    public void LoginEmailValidation()
    {
        // Only the presence of '@' and '.' anywhere is tested, in any order, so "a.b@c" passes and
        // "a@b" fails.
        bool loginEmailContainAlready = LoginEmailInputField.text.Contains("@");
        bool loginEmailContainDot = LoginEmailInputField.text.Contains(".");

        if (!loginEmailContainAlready || !loginEmailContainDot)
        {
            Login_Warning_Image.SetActive(true);
            loginWarningText.text = "Please enter valid 'Email Address'.";
        }
        else
        {
            Login_Warning_Image.SetActive(false);
            loginWarningText.text = string.Empty;
        }
    }

    /// <summary>
    /// This uses the same email test as LoginEmailValidation but drives the button, and it never
    /// checks the password, so an empty password still enables login.
    /// </summary>
    void LoginCondition()
    {
        bool loginEmailContainAlready = LoginEmailInputField.text.Contains("@");
        bool loginEmailContainDot = LoginEmailInputField.text.Contains(".");

        if (!loginEmailContainAlready || !loginEmailContainDot)
        {
            Login_Button.interactable = false;
        }
        else
        {
            Login_Button.interactable = true;
        }
    }

    public void LoginButton()
    {
        PlayfabLoginProcess();
    }

    public void LoginErrorOkButton()
    {
        Login_Email_And_Password_Incorrect_Page.SetActive(false);
    }

    private void PlayfabLoginProcess()
    {
        Please_Wait_Page.SetActive(true);
        // The email is lowercased before sending, while the password is sent exactly as typed.
        loginEmail = LoginEmailInputField.text.ToLower();
        loginPassword = LoginPasswordInputField.text;

        PlayFabSettings.TitleId = "YOUR_TITLE_ID";
        LoginWithEmailAddressRequest request = new LoginWithEmailAddressRequest()
        {
            TitleId = "YOUR_TITLE_ID",
            Email = loginEmail,
            Password = loginPassword
        };

        PlayFabClientAPI.LoginWithEmailAddress(request, OnLoginWithEmailAddressSuccess, OnLoginWithEmailAddressFailure);
    }

    void OnLoginWithEmailAddressSuccess(LoginResult result)
    {
        Debug.Log("Successfully login");

        string newId = result.PlayFabId;
        // The fields are read again rather than the cached values reused, so what is saved is the
        // field text at callback time.
        loginEmail = LoginEmailInputField.text.ToLower();
        loginPassword = LoginPasswordInputField.text;

        PlayerPrefs.SetString("SaveUserEmail", loginEmail);
        // Each successful login replaces the saved key with a new one, so the next silent login
        // uses the key from the most recent login.
        SaveLoginKey();

        PlayerPrefs.SetString("SavePlayfabId", newId);
        getPlayfabId = PlayerPrefs.GetString("SavePlayfabId", string.Empty);

        // The scene loads after three seconds without waiting for the LinkCustomID result that
        // SaveLoginKey started.
        StartCoroutine(LoginPleaseWaitPageShowingForSuccess());
    }

    IEnumerator LoginPleaseWaitPageShowingForSuccess()
    {
        yield return new WaitForSeconds(3f);
        SceneManager.LoadScene("HomeScene");
    }

    /// <summary>
    /// Every login error ends here after three seconds, swapping the please-wait page for the
    /// incorrect-credentials page whatever the error was.
    /// </summary>
    IEnumerator LoginPleaseWaitPageShowingForFailure()
    {
        yield return new WaitForSeconds(3f);
        Please_Wait_Page.SetActive(false);
        Login_Email_And_Password_Incorrect_Page.SetActive(true);
    }

    void OnLoginWithEmailAddressFailure(PlayFabError error)
    {
        Debug.LogWarning("Login Failed");
        StartCoroutine(LoginPleaseWaitPageShowingForFailure());
    }



    public void GoToRegisterPageButton()
    {
        Login_Page.SetActive(false);
        Register_Page.SetActive(true);
    }


    /// <summary>
    /// The name must have at least three characters: "ab" shows the warning and "abc" clears it.
    /// </summary>
    public void RegisterNameLengthValidation()
    {
        if (RegisterNameInputField.text.Length < 3)
        {
            // All register validators share one warning image and text, so whichever ran last
            // decides what is shown, and a passing field clears a warning left by another.
            Register_Warning_Image.SetActive(true);
            registerWarningText.text = "'Name' atleast of three characters long.";
        }
        else
        {
            Register_Warning_Image.SetActive(false);
            registerWarningText.text = string.Empty;
        }
    }

    public void RegisterEmailValidation()
    {
        bool registerEmailContainAlready = RegisterEmailInputField.text.Contains("@");
        bool registerEmailContainDot = RegisterEmailInputField.text.Contains(".");

        if (!registerEmailContainAlready || !registerEmailContainDot)
        {
            Register_Warning_Image.SetActive(true);
            registerWarningText.text = "Please enter valid 'Email Address'.";
        }
        else
        {
            Register_Warning_Image.SetActive(false);
            registerWarningText.text = string.Empty;
        }
    }

    /// <summary>
    /// The password length also gates the confirm field: seven characters keep it locked and eight
    /// unlock it.
    /// </summary>
    public void RegisterPasswordLengthValidation()
    {
        if (RegisterPasswordInputField.text.Length < 8)
        {
            Register_Warning_Image.SetActive(true);
            registerWarningText.text = "'Password' atleast of Eight characters long.";
            RegisterConformPasswordInputField.interactable = false;
        }
        else
        {
            Register_Warning_Image.SetActive(false);
            registerWarningText.text = string.Empty;
            RegisterConformPasswordInputField.interactable = true;
        }
    }

    public void RegisterPasswordMatchingValidation()
    {
        // The comparison is exact and case-sensitive, so "Secret12" and "secret12" do not match.
        if (RegisterPasswordInputField.text != RegisterConformPasswordInputField.text)
        {
            Register_Warning_Image.SetActive(true);
            registerWarningText.text = " 'Password' & 'Conform Password' both must be match.";
        }
        else
        {
            Register_Warning_Image.SetActive(false);
            registerWarningText.text = string.Empty;
        }
    }

    void RegisterCondition()
    {
        bool registerEmailContainAlready = RegisterEmailInputField.text.Contains("@");
        bool registerEmailContainDot = RegisterEmailInputField.text.Contains(".");

        if (RegisterNameInputField.text.Length < 3 || !registerEmailContainAlready || !registerEmailContainDot
           || RegisterPasswordInputField.text.Length < 8 || RegisterPasswordInputField.text != RegisterConformPasswordInputField.text)
        {
            Register_Button.interactable = false;
        }
        else
        {
            Register_Button.interactable = true;
        }
    }

    public void RegisterButton()
    {
        PlayfabRegisterProcess();
    }

    public void RegisterErrorOkButton()
    {
        Register_User_Already_Exists_Page.SetActive(false);
    }

    private void PlayfabRegisterProcess()
    {
        Please_Wait_Page.SetActive(true);
        // The display name is sent as typed and the email is lowercased, and with
        // RequireBothUsernameAndEmail false no username is supplied.
        RegisterName = RegisterNameInputField.text;
        RegisterEmail = RegisterEmailInputField.text.ToLower();
        RegisterPassword = RegisterPasswordInputField.text;

        PlayFabSettings.TitleId = "YOUR_TITLE_ID";
        RegisterPlayFabUserRequest request = new RegisterPlayFabUserRequest()
        {
            TitleId = "YOUR_TITLE_ID",
            DisplayName = RegisterName,
            Email = RegisterEmail,
            Password = RegisterPassword,
            RequireBothUsernameAndEmail = false
        };

        PlayFabClientAPI.RegisterPlayFabUser(request, OnRegisterPlayFabUserSuccess, OnRegisterPlayFabUserFailure);
    }

    void OnRegisterPlayFabUserSuccess(RegisterPlayFabUserResult result)
    {
        Debug.Log("Successfully Registered");

        // This mirrors the login success path: it saves the email, links a new device key, saves
        // the PlayFab ID, and loads HomeScene after three seconds.
        string newId = result.PlayFabId;
        RegisterEmail = RegisterEmailInputField.text.ToLower();
        RegisterPassword = RegisterPasswordInputField.text;

        PlayerPrefs.SetString("SaveUserEmail", RegisterEmail);
        SaveLoginKey();

        PlayerPrefs.SetString("SavePlayfabId", newId);
        getPlayfabId = PlayerPrefs.GetString("SavePlayfabId", string.Empty);

        StartCoroutine(RegisterPleaseWaitPageShowingForSuccess());
    }

    IEnumerator RegisterPleaseWaitPageShowingForSuccess()
    {
        yield return new WaitForSeconds(3f);
        SceneManager.LoadScene("HomeScene");
    }

    /// <summary>
    /// Every registration error shows the user-already-exists page after three seconds, whatever
    /// error PlayFab returned.
    /// </summary>
    IEnumerator RegisterPleaseWaitPageShowingForFailure()
    {
        yield return new WaitForSeconds(3f);
        Please_Wait_Page.SetActive(false);
        Register_User_Already_Exists_Page.SetActive(true);
    }

    void OnRegisterPlayFabUserFailure(PlayFabError error)
    {
        Debug.LogWarning("Registration Failed");
        StartCoroutine(RegisterPleaseWaitPageShowingForFailure());
        // The PlayFab error code is printed after the delay coroutine has started, so it logs at
        // once.
        print(error.Error);
    }





    public void GoToLoginPageButton()
    {
        Login_Page.SetActive(true);
        Register_Page.SetActive(false);
    }

    // The login on start uses a key of this device, linked to the account, so that no password is saved.
    private void SaveLoginKey()
    {
        // A fresh GUID is generated on each call and overwrites the stored key before the link
        // result is known.
        string loginKey = System.Guid.NewGuid().ToString();
        PlayerPrefs.SetString("SaveUserLoginKey", loginKey);
        // LinkCustomID is only called from the login and registration success handlers, so a
        // PlayFab session already exists; it attaches the key to that account.
        PlayFabClientAPI.LinkCustomID(new LinkCustomIDRequest { CustomId = loginKey }, OnLinkCustomIDSuccess, OnLinkCustomIDFailure);
    }

    void OnLinkCustomIDSuccess(LinkCustomIDResult result)
    {
    }

    /// <summary>
    /// A failed link is only printed, and the newly saved key remains in PlayerPrefs.
    /// </summary>
    void OnLinkCustomIDFailure(PlayFabError error)
    {
        print(error.Error);
    }
}
