using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class RegisterScript : MonoBehaviour
{
    public InputField nameInputField;
    public InputField gmailInputField;
    public InputField passwordInputField;
    public InputField conformPasswordInputField;
    public Text warningText;
    public GameObject warningImage;
    public Button registerButton;
    public GameObject tickmarkForNameField;
    public GameObject tickmarkForGmailField;
    public GameObject tickmarkForPassswordField;
    public GameObject tickmarkForConformPasswordField;
    /// <summary>
    /// Created by SendInputFieldValueToPhp and awaited by GetRegistrationStatusFromPhp, so it must
    /// be assigned before the coroutine reads it.
    /// </summary>
    private WWW registrationRequest;

    // Start is called before the first frame update
    void Start()
    {
        // PasswordMinimumCharacterValidation unlocks the confirm field once the password reaches
        // eight characters.
        conformPasswordInputField.interactable = false;
    }

    // Update is called once per frame
    void Update()
    {
        RegisterationCondition();
    }

    public void NameLengthValidation()
    {
        // Five characters are the minimum: "Anna" fails and "Annie" passes.
        if(nameInputField.text.Length < 5)
        {
            warningImage.SetActive(true);
            warningText.text = "Name atleast have 5 characters long";
            tickmarkForNameField.SetActive(false);
        }
        else
        {
            warningImage.SetActive(false);
            warningText.text = string.Empty;
            tickmarkForNameField.SetActive(true);
        }
    }

    public void GmailValidation()
    {
        bool emailContainAlready = gmailInputField.text.Contains("@gmail.com");
        bool emailEndWithGmailCom = gmailInputField.text.EndsWith("@gmail.com");

        if (!emailContainAlready || !emailEndWithGmailCom || gmailInputField.text.Length < 13)
        {
            warningImage.SetActive(true);
            warningText.text = "Please enter valid 'Gmail Address'";
            tickmarkForGmailField.SetActive(false);
        }
        else
        {
            warningImage.SetActive(false);
            warningText.text = string.Empty;
            tickmarkForGmailField.SetActive(true);
        }
    }

    public void PasswordMinimumCharacterValidation()
    {
        if(passwordInputField.text.Length < 8)
        {
            warningImage.SetActive(true);
            warningText.text = "'Password' atleast 8 characters long";
            conformPasswordInputField.interactable = false;
            tickmarkForPassswordField.SetActive(false);
        }
        else
        {
            warningImage.SetActive(false);
            warningText.text = string.Empty;
            conformPasswordInputField.interactable = true;
            tickmarkForPassswordField.SetActive(true);
        }
    }

    public void PasswordMatchingValidation()
    {
        // The match is exact and case-sensitive, and the result only changes the warning and
        // tickmark, not the button.
        if(passwordInputField.text != conformPasswordInputField.text)
        {
            warningImage.SetActive(true);
            warningText.text = "Both the passwords must be match";
            tickmarkForConformPasswordField.SetActive(false);
        }
        else
        {
            warningImage.SetActive(false);
            warningText.text = string.Empty;
            tickmarkForConformPasswordField.SetActive(true);
        }
    }

    private void RegisterationCondition()
    {
        bool  emailContainAlready = gmailInputField.text.Contains("@gmail.com");
        bool  emailEndWithGmailCom = gmailInputField.text.EndsWith("@gmail.com");

        // These are the same rules as the four validators, rechecked every frame, so the button
        // can be enabled while a warning from an earlier validator is still shown.
        if (nameInputField.text.Length < 5 || gmailInputField.text.Length < 13 || !emailContainAlready || !emailEndWithGmailCom
            || passwordInputField.text.Length < 8 || passwordInputField.text != conformPasswordInputField.text)
        {
            registerButton.interactable = false;
        }
        else
        {
            registerButton.interactable = true;
        }
    }
    
    public void RegisterButton()
    {
        // Order matters here: the coroutine runs up to its first yield immediately and reads
        // registrationRequest, so the request must be created first.
        SendInputFieldValueToPhp();
        StartCoroutine(GetRegistrationStatusFromPhp());
    }

    private void SendInputFieldValueToPhp()
    {
        WWWForm form = new WWWForm();
        form.AddField("NameFieldValue", nameInputField.text);
        // Only the address is lowercased; the name and password are posted as typed.
        form.AddField("GmailFieldValue", gmailInputField.text.ToLower());
        form.AddField("PasswordFieldValue", passwordInputField.text);
       
        // Constructing WWW with a form starts a POST at once.
        registrationRequest = new WWW("https://localhost/DiceRoll/Register.php", form);
    }

    IEnumerator GetRegistrationStatusFromPhp()
    {
        WWW registrationStatus = registrationRequest;

        // Yielding the WWW object suspends the coroutine until the download finishes.
        yield return registrationStatus;

        // Only a body exactly equal to "Success" counts, and any other reply, including an error,
        // prints the other message.
        if (registrationStatus.text.Equals("Success"))
        {
            print("Success");
        }

        else
        {
            print("nothing found");
        }
    }

    public void GoToLoginPageButton()
    {
        SceneManager.LoadScene("LoginScene");
    }
}
