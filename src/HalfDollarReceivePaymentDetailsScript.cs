/*
 * Collects a name and a confirmed payout email and submits a 0.5-unit payout paid with 1200 coins
 * held on DiceController, without a PlayFab purchase. Every frame, Update decides whether submit
 * is allowed and shows Info_Image while coins are below 1200. Submitting subtracts the coins and
 * saves before the form is posted. A failed post adds the 1200 back to coinCount and shows a retry
 * warning.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class HalfDollarReceivePaymentDetailsScript : MonoBehaviour
{
    [Header("-- Game Object --")]
    public GameObject Half_Dollar_Receive_Payment_Details_Page;
    public GameObject Warning_Image;
    public Text warningText;

    [Header("-- Input Field --")]
    public InputField fullNameInputField;
    public InputField paypalEmailInputField;
    public InputField conformInputField;

    [Header("-- Tickmark For Input Field --")]
    public GameObject Tickmark_For_Full_Name_InputField;
    public GameObject Tickmark_Paypal_Email_InputField;
    public GameObject Tickmark_For_Confirm_InputField;

    [Header("== Button ==")]
    public Button SubmitButton;
    public GameObject Info_Image;

    [Header("-- Script --")]
    private DiceController diceController;

    [Header("-- Success Failed Page For Payment Status --")]
    public GameObject Payment_Successful_Page;

    private UserLocationScript userLocationScript;

    /// <summary>
    /// Posted as DollarAmountValue. The coin cost of 1200 is written inline in SubmitCondition,
    /// InfoImageVisiblity and the two submit paths.
    /// </summary>
    private string halfDollarAmount = "0.5";

    private void Awake()
    {
        diceController = FindObjectOfType<DiceController>();
        userLocationScript = FindObjectOfType<UserLocationScript>();
    }

    private void Start()
    {
        // Locked until PaypalEmailValidation accepts the email.
        conformInputField.interactable = false;
        Payment_Successful_Page.SetActive(false);
    }

    private void Update()
    {
        SubmitCondition();
        InfoImageVisiblity();
    }

    public void CloseHalfDollarReceivePaymentDetailsPageButton()
    {
        Half_Dollar_Receive_Payment_Details_Page.SetActive(false);
    }

    /// <summary>
    /// The validators share Warning_Image and warningText, so the latest call sets the message.
    /// "Annie" (5 characters) passes and "Anna" fails.
    /// </summary>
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
        var containsAtTheRateSymbol = paypalEmailInputField.text.Contains("@");
        var containsDotSymbol = paypalEmailInputField.text.Contains(".");
        if (containsAtTheRateSymbol == true && containsDotSymbol == true)
        {
            Warning_Image.SetActive(false);
            warningText.text = string.Empty;
            conformInputField.interactable = true;
            Tickmark_Paypal_Email_InputField.SetActive(true);
        }
        else
        {
            Warning_Image.SetActive(true);
            warningText.text = "Please enter valid 'PayPal Email Address'.";
            conformInputField.interactable = false;
            Tickmark_Paypal_Email_InputField.SetActive(false);
        }
    }

    public void PaypalEmailMatchingValidation()
    {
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

    private void SubmitCondition()
    {
        var containsAtTheRateSymbol = paypalEmailInputField.text.Contains("@");
        var containsDotSymbol = paypalEmailInputField.text.Contains(".");
        if (containsAtTheRateSymbol == false || containsDotSymbol == false || fullNameInputField.text.Length < 5 ||
            paypalEmailInputField.text != conformInputField.text || diceController.coinCount < 1200)
        {
            SubmitButton.interactable = false;
        }
        else
        {
            SubmitButton.interactable = true;
        }
    }

    private void InfoImageVisiblity()
    {
        // Uses the same 1200 threshold as SubmitCondition, so the image is visible whenever the
        // coin count alone would block submit.
        if (diceController.coinCount < 1200)
        {
            Info_Image.SetActive(true);
        }
        else
        {
            Info_Image.SetActive(false);
        }
    }

    public void SendHalfDollarPaymentDetailsToPhpButton()
    {
        // The coins are deducted, then SaveGameData and LoadGameData run, all before the request
        // starts, so the reduced count is in place during the upload.
        diceController.coinCount = diceController.coinCount - 1200;
        diceController.SaveGameData();
        diceController.LoadGameData();
        StartCoroutine(SendHalfDollarPaymentDetailsToPhp());
    }

    IEnumerator SendHalfDollarPaymentDetailsToPhp()
    {
        WWWForm form = new WWWForm();
        form.AddField("FullNameFieldValue", fullNameInputField.text);
        form.AddField("PaypalEmailFieldValue", paypalEmailInputField.text.ToLower());
        form.AddField("DollarAmountValue", halfDollarAmount);
        form.AddField("LocationCoordinateValue", userLocationScript.latitude.ToString() + " , " + userLocationScript.longitude.ToString());
        // Posts only the name, email, amount and coordinates. An empty w.error counts as success.
        var w = new WWW("https://dice-payout.example/PaypalPayout.php", form);
        yield return w;
        if (string.IsNullOrEmpty(w.error))
        {
            Payment_Successful_Page.SetActive(true);
        }
        else
        {
            // Restores the 1200 taken in the submit handler and leaves the form open for another
            // attempt.
            diceController.coinCount = diceController.coinCount + 1200;
            Warning_Image.SetActive(true);
            warningText.text = "Payout request failed, please try again.";
        }
    }
}
