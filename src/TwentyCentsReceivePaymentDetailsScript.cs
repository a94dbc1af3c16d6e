/*
 * Collects a name and an email address for a twenty-cent payout and validates them, then takes 500
 * local coins and posts the details to a payout endpoint. Update checks each frame, from the
 * fields and diceController.coinCount, whether Submit is usable and whether the low-coin info
 * image shows. The public validation handlers share one warning image and text, so the player sees
 * the result of the most recent handler. Coins are deducted and saved before the post, and a
 * failed post puts them back.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TwentyCentsReceivePaymentDetailsScript : MonoBehaviour
{
    public GameObject Twenty_Cents_Receive_Payment_Details_Page;
    
    public GameObject Warning_Image;
    public Text warningText;

    public InputField fullNameInputField;
    public InputField paypalEmailInputField;
    public InputField conformInputField;

    public GameObject Tickmark_For_Full_Name_InputField;
    public GameObject Tickmark_Paypal_Email_InputField;
    public GameObject Tickmark_For_Confirm_InputField;

    public Button SubmitButton;
    public GameObject Info_Image;

    DiceController diceController;
    public GameObject Payment_Successful_Page;

    UserLocationScript userLocationScript;

    // Sending Amount Details To Php
    string twentyCentsAmount = "0.2";

    void Awake()
    {
        diceController = FindObjectOfType<DiceController>();
        userLocationScript = FindObjectOfType<UserLocationScript>();
    }

    void Start()
    {
        // The confirm field cannot be edited until PaypalEmailValidation accepts the address.
        conformInputField.interactable = false;
        Payment_Successful_Page.SetActive(false);
    }

    void Update()
    {
        SubmitCondition();
        InfoImageVisiblity();
    }

    public void CloseTwentyCentsReceivePaymentDetailsPageButton()
    {
        Twenty_Cents_Receive_Payment_Details_Page.SetActive(false);
    }

    public void NameLengthValidation()
    {
        if (fullNameInputField.text.Length < 5)
        {
            Warning_Image.SetActive(true);
            warningText.text = "'Full Name' atleast of five characters long.";
            Tickmark_For_Full_Name_InputField.SetActive(false);
        }
        else
        {
            Warning_Image.SetActive(false);
            warningText.text = string.Empty;
            Tickmark_For_Full_Name_InputField.SetActive(true);
        }
    }

    public void PaypalEmailValidation()
    {
        // Only the presence of '@' and '.' is tested, so "x.y@z" is accepted and "xy@z" is
        // rejected.
        bool EmailContainAtTheRateOfSymbol = paypalEmailInputField.text.Contains("@");
        bool EmailContainsDot = paypalEmailInputField.text.Contains(".");

        if (EmailContainAtTheRateOfSymbol == false || EmailContainsDot == false)
        {
            Warning_Image.SetActive(true);
            warningText.text = "Please enter valid 'PayPal Email Address'.";
            conformInputField.interactable = false;

            Tickmark_Paypal_Email_InputField.SetActive(false);
        }
        else
        {
            Warning_Image.SetActive(false);
            warningText.text = string.Empty;
            conformInputField.interactable = true;

            Tickmark_Paypal_Email_InputField.SetActive(true);
        }
    }

    public void PaypalEmailMatchingValidation()
    {
        // This is an exact, case-sensitive comparison, and the lowercasing applied when sending
        // plays no part here.
        if (paypalEmailInputField.text != conformInputField.text)
        {
            Warning_Image.SetActive(true);
            warningText.text = " 'PayPal Email' & 'Conform' both must be match.";
            Tickmark_For_Confirm_InputField.SetActive(false);
        }
        else
        {
            Warning_Image.SetActive(false);
            warningText.text = string.Empty;
            Tickmark_For_Confirm_InputField.SetActive(true);
        }
    }

    void SubmitCondition()
    {
        bool EmailContainAtTheRateOfSymbol = paypalEmailInputField.text.Contains("@");
        bool EmailContainsDot = paypalEmailInputField.text.Contains(".");

        // Submit needs all five conditions: '@' and '.' present, a name of at least five
        // characters, an identical confirmation and a coinCount of 500 or more. For example,
        // exactly 500 coins enables it and leaves 0 after submitting.
        if (EmailContainAtTheRateOfSymbol == false || EmailContainsDot == false || fullNameInputField.text.Length < 5 || paypalEmailInputField.text != conformInputField.text || diceController.coinCount < 500)
        {
            SubmitButton.interactable = false;
        }
        else
        {
            SubmitButton.interactable = true;
        }
    }

    void InfoImageVisiblity()
    {
        if (diceController.coinCount < 500)
        {
            Info_Image.SetActive(true);
        }
        else
        {
            Info_Image.SetActive(false);
        }
    }

    public void SendTwentyCentsPaymentDetailsToPhpButton()
    {
        // Local Condition
        diceController.coinCount -= 500;
        // The deduction happens before any network result. The lowered balance (for example 650
        // becoming 150) then goes through SaveGameData and LoadGameData.
        diceController.SaveGameData();
        diceController.LoadGameData();

        StartCoroutine(SendTwentyCentsPaymentDetailsToPhp());
    }

    IEnumerator SendTwentyCentsPaymentDetailsToPhp()
    {
        WWWForm form = new WWWForm();

        form.AddField("FullNameFieldValue", fullNameInputField.text);
        form.AddField("PaypalEmailFieldValue", paypalEmailInputField.text.ToLower());
        // The amount goes out as the string "0.2" under the dollar field.
        form.AddField("DollarAmountValue", twentyCentsAmount);
        // Latitude and longitude are joined with " , ", using each value's default ToString.
        form.AddField("LocationCoordinateValue", userLocationScript.latitude.ToString() + " , " + userLocationScript.longitude.ToString());

        WWW www = new WWW("https://payouts.example/PaypalPayout.php", form);
        // The coroutine waits here until the post completes, and an empty error string counts as
        // success.
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            Payment_Successful_Page.SetActive(true);
        }
        else
        {
            // The 500 coins come back to coinCount and a retry warning shows, leaving the success
            // page hidden.
            diceController.coinCount += 500;
            Warning_Image.SetActive(true);
            warningText.text = "Payout request failed, please try again.";
        }
    }
}
