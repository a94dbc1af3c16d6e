/*
 * Checks a Gmail login form on the device. Update calls LoginCondition every frame and enables the
 * login button only when the address ends with "@gmail.com", has at least 13 characters, and the
 * password has at least eight. EmailValidation and PasswordMinimumCharacterValidation show or
 * clear one shared warning for the same rules. GoToRegisterPageButton loads RegisterScene. This
 * class sends no login request.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoginScript : MonoBehaviour
{
    public InputField gmailInputField;
    public InputField passwordInputField;
    public GameObject warningImage;
    public Text warningText;
    public Button LoginButton;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        LoginCondition();
    }

    public void EmailValidation()
    {
        bool emailContainAlready = gmailInputField.text.Contains("@gmail.com");
        bool emailEndingWith = gmailInputField.text.EndsWith("@gmail.com");

        if (!emailContainAlready || !emailEndingWith || gmailInputField.text.Length < 13)
        {
            warningImage.SetActive(true);
            warningText.text = "Please enter valid 'Gmail Address'";
        }
        else
        {
            warningImage.SetActive(false);
            warningText.text = string.Empty;
        }

    }

    public void PasswordMinimumCharacterValidation()
    {
        if (passwordInputField.text.Length < 8)
        {
            warningImage.SetActive(true);
            warningText.text = "Please enter your valid 'password'";
        }
        else
        {
            warningImage.SetActive(false);
            warningText.text = string.Empty;
        }
    }

    void LoginCondition()
    {
        bool emailContainAlready = gmailInputField.text.Contains("@gmail.com");
        bool emailEndingWith = gmailInputField.text.EndsWith("@gmail.com");

        // This is rechecked every frame, so the button follows typing immediately.
        if (gmailInputField.text.Length < 13 || !emailContainAlready || !emailEndingWith || passwordInputField.text.Length < 8)
        {
            LoginButton.interactable = false;
        }
        else
        {
            LoginButton.interactable = true;
        }
    }

    public void GoToRegisterPageButton()
    {
        SceneManager.LoadScene("RegisterScene");
    }
}
