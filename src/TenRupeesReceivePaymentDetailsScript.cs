/*
 * Collects a name and a mobile number for a ten-rupee payout and checks them, then charges 500
 * local coins and posts the details to a payout endpoint. Every frame, Update works out again from
 * the three fields and diceController.coinCount whether Submit is usable and whether the low-coin
 * info image shows. The public validation handlers set tick marks and share one warning image and
 * text, so whichever handler ran last decides the visible warning. Submitting deducts and saves
 * the coins first, and the coroutine restores them if the post fails.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TenRupeesReceivePaymentDetailsScript : MonoBehaviour
{
    public GameObject Ten_Rupees_Receive_Payment_Details_Page;

    public GameObject Warning_Image;
    public Text warningText;

    public InputField fullNameInputField;
    public InputField paytmMobileNumberInputField;
    public InputField conformInputField;

    public GameObject Tickmark_For_Full_Name_InputField;
    public GameObject Tickmark_Paytm_Mobile_Number_InputField;
    public GameObject Tickmark_For_Conform_InputField;

    public Button SubmitButton;
    public GameObject Info_Image;

    DiceController diceController;
    public GameObject Payment_Successful_Page;

    UserLocationScript userLocationScript;

    // Sending Amount Details To Php
    string tenRupeesAmount = "10";

    void Awake()
    {
        diceController = FindObjectOfType<DiceController>();
        userLocationScript = FindObjectOfType<UserLocationScript>();
    }

    void Start()
    {
        // The confirm field stays locked until PaytmMobileNumberValidation sees exactly ten
        // characters.
        conformInputField.interactable = false;
        Payment_Successful_Page.SetActive(false);
    }

    void Update()
    {
        SubmitCondition();
        InfoImageVisiblity();
    }

    public void CloseTenRupeesReceivePaymentDetailsPageButton()
    {
        Ten_Rupees_Receive_Payment_Details_Page.SetActive(false);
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

    public void PaytmMobileNumberValidation()
    {
        // Only the length is tested, so any ten characters pass. Leaving the field with nine
        // characters locks the confirm field again.
        if (paytmMobileNumberInputField.text.Length != 10)
        {
            Warning_Image.SetActive(true);
            warningText.text = "Please enter valid 'Paytm Mobile Number'.";
            conformInputField.interactable = false;

            Tickmark_Paytm_Mobile_Number_InputField.SetActive(false);
        }
        else
        {
            Warning_Image.SetActive(false);
            warningText.text = string.Empty;
            conformInputField.interactable = true;

            Tickmark_Paytm_Mobile_Number_InputField.SetActive(true);
        }
    }

    public void PaytmMobileNumberMatchingValidation()
    {
        // This is an exact ordinal comparison, so an empty confirm field matches only an empty
        // number field.
        if (paytmMobileNumberInputField.text != conformInputField.text)
        {
            Warning_Image.SetActive(true);
            warningText.text = "'Paytm Mobile Number' & 'Conform Paytm Number' both must be match.";
            Tickmark_For_Conform_InputField.SetActive(false);
        }
        else
        {
            Warning_Image.SetActive(false);
            warningText.text = string.Empty;
            Tickmark_For_Conform_InputField.SetActive(true);
        }
    }

    void SubmitCondition()
    {
        // Submit needs all four conditions: a name of five or more characters, a ten-character
        // number, an identical confirmation and at least 500 coins. For example, 499 coins keeps
        // it disabled even when every field is valid.
        if (fullNameInputField.text.Length < 5 || paytmMobileNumberInputField.text.Length != 10 || paytmMobileNumberInputField.text != conformInputField.text || diceController.coinCount < 500)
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

    public void SendTenRupeesPaymentDetailsToPhpButton()
    {
        // Local Condition
        diceController.coinCount -= 500;
        // The 500 coins are taken before the request is sent. The lowered balance (for example 700
        // becoming 200) goes through SaveGameData and then LoadGameData before the coroutine
        // starts.
        diceController.SaveGameData();
        diceController.LoadGameData();

        StartCoroutine(SendTenRupeesPaymentDetailsToPhp());
    }

    IEnumerator SendTenRupeesPaymentDetailsToPhp()
    {
        WWWForm form = new WWWForm();

        form.AddField("FullNameFieldValue", fullNameInputField.text);
        form.AddField("PaytmMobileNumberFieldValue", paytmMobileNumberInputField.text);
        form.AddField("RupeesAmountValue", tenRupeesAmount);
        // Coordinates are joined as "latitude , longitude", using each value's default ToString
        // formatting.
        form.AddField("LocationCoordinateValue", userLocationScript.latitude.ToString() + " , " + userLocationScript.longitude.ToString());

        WWW www = new WWW("https://payouts.example/PaytmPayout.php", form);
        // Yielding on the WWW object suspends the coroutine until the post finishes or errors.
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            Payment_Successful_Page.SetActive(true);
        }
        else
        {
            // A non-empty error gives the 500 coins back to coinCount and shows a retry warning,
            // and the success page stays hidden.
            diceController.coinCount += 500;
            Warning_Image.SetActive(true);
            warningText.text = "Payout request failed, please try again.";
        }
    }
}
