/*
 * Takes a full name and a confirmed 10-character Paytm mobile number and submits a 100-rupee
 * payout paid with 2200 coins held locally on DiceController. Every frame, Update decides whether
 * submit is allowed and shows Info_Image while coins are under 2200. Submitting deducts and saves
 * the coins before posting. A failed post adds 2200 back to coinCount and asks the player to
 * retry.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class OneHundredRupeesReceivePaymentDetailsScript : MonoBehaviour
{
    [Header("-- Game Object --")]
    public GameObject OneHundred_Rupees_Receive_Payment_Details_Page;
    public GameObject Warning_Image;
    public Text warningText;

    [Header("-- Input Field --")]
    public InputField fullNameInputField;
    public InputField paytmMobileNumberInputField;
    public InputField conformInputField;

    [Header("-- Tickmark For Input Field --")]
    public GameObject Tickmark_For_Full_Name_InputField;
    public GameObject Tickmark_Paytm_Mobile_Number_InputField;
    public GameObject Tickmark_For_Conform_InputField;

    [Header("== Button ==")]
    public Button SubmitButton;
    public GameObject Info_Image;

    [Header("-- Script --")]
    private DiceController diceController;

    [Header("-- Success Failed Page For Payment Status --")]
    public GameObject Payment_Successful_Page;

    /// <summary>
    /// Posted as RupeesAmountValue. The 2200 coin cost is repeated inline in SubmitCondition,
    /// InfoImageVisiblity and both submit paths.
    /// </summary>
    private string oneHundredRupeesAmount = "100";

    private void Awake()
    {
        diceController = FindObjectOfType<DiceController>();
    }

    private void Start()
    {
        // Locked until PaytmMobileNumberValidation accepts a 10-character number.
        conformInputField.interactable = false;
        Payment_Successful_Page.SetActive(false);
    }

    private void Update()
    {
        SubmitCondition();
        InfoImageVisiblity();
    }

    public void CloseOneHundredRupeesReceivePaymentDetailsPageButton()
    {
        OneHundred_Rupees_Receive_Payment_Details_Page.SetActive(false);
    }

    /// <summary>
    /// The validators share Warning_Image and warningText, so the last call decides the message. A
    /// name of five characters, such as "Annie", passes.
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

    public void PaytmMobileNumberValidation()
    {
        // Only the length is tested: "1234567890" passes, "12345" fails and relocks the confirm
        // field.
        if (paytmMobileNumberInputField.text.Length == 10)
        {
            Warning_Image.SetActive(false);
            warningText.text = string.Empty;
            conformInputField.interactable = true;
            Tickmark_Paytm_Mobile_Number_InputField.SetActive(true);
        }
        else
        {
            Warning_Image.SetActive(true);
            warningText.text = "Please enter valid 'Paytm Mobile Number'.";
            conformInputField.interactable = false;
            Tickmark_Paytm_Mobile_Number_InputField.SetActive(false);
        }
    }

    public void PaytmMobileNumberMatchingValidation()
    {
        if (paytmMobileNumberInputField.text != conformInputField.text)
        {
            Warning_Image.SetActive(true);
            warningText.text = "'Paytm Mobile Number' & 'Conform' both must be match.";
            Tickmark_For_Conform_InputField.SetActive(false);
        }
        else
        {
            Warning_Image.SetActive(false);
            warningText.text = string.Empty;
            Tickmark_For_Conform_InputField.SetActive(true);
        }
    }

    private void SubmitCondition()
    {
        if (fullNameInputField.text.Length < 5 || paytmMobileNumberInputField.text.Length != 10 ||
            paytmMobileNumberInputField.text != conformInputField.text || diceController.coinCount < 2200)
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
        // Uses the same 2200 threshold as SubmitCondition, so the image shows whenever the coin
        // count alone blocks submit.
        if (diceController.coinCount < 2200)
        {
            Info_Image.SetActive(true);
        }
        else
        {
            Info_Image.SetActive(false);
        }
    }

    public void SendOneHundredRupeesPaymentDetailsToPhpButton()
    {
        // The deduction, SaveGameData and LoadGameData all run before the upload coroutine starts.
        diceController.coinCount = diceController.coinCount - 2200;
        diceController.SaveGameData();
        diceController.LoadGameData();
        StartCoroutine(SendOneHundredRupeesPaymentDetailsToPhp());
    }

    IEnumerator SendOneHundredRupeesPaymentDetailsToPhp()
    {
        WWWForm form = new WWWForm();
        form.AddField("FullNameFieldValue", fullNameInputField.text);
        // The number is posted as typed; no location, PlayFab id, country or date is sent from
        // this form.
        form.AddField("PaytmMobileNumberFieldValue", paytmMobileNumberInputField.text);
        form.AddField("RupeesAmountValue", oneHundredRupeesAmount);
        var w = new WWW("https://dice-payout-alt.example/PaytmPayout.php", form);
        yield return w;
        if (string.IsNullOrEmpty(w.error))
        {
            Payment_Successful_Page.SetActive(true);
        }
        else
        {
            // Returns the 2200 taken in the submit handler and keeps the form open for another
            // try.
            diceController.coinCount = diceController.coinCount + 2200;
            Warning_Image.SetActive(true);
            warningText.text = "Payout request failed, please try again.";
        }
    }
}
