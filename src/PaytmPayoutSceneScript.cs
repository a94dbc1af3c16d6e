/*
 * Shows the player's remaining coin balance on the rupee payout screen and opens one of three
 * per-amount payout detail pages on request. Start loads the saved PlayFab id, fires an
 * asynchronous combined-info request and hides the three pages. The balance text is set only when
 * the success callback arrives. The payout buttons each activate their own page, and closing loads
 * the home scene.
 */
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PaytmPayoutSceneScript : MonoBehaviour
{
    public GameObject Fifty_Rupees_Receive_Payment_Details_Page;
    public GameObject OneFifty_Rupees_Receive_Payment_Details_Page;
    public GameObject TwoFifty_Rupees_Receive_Payment_Details_Page;

    DiceController diceController;
    private string getPlayfabId;

    public Text RemainingCoinsValueText;

    void Awake()
    {
        diceController = FindObjectOfType<DiceController>();
    }

    void Start()
    {
        // An unsaved id yields an empty string, which is passed unchanged into the request below.
        getPlayfabId = PlayerPrefs.GetString("SavePlayfabId", string.Empty);

        RetrieveUserInfoFromPlayfabDatabase(); // Retriving User CoinVirtual Currency From Playfab Database

        // Hiding happens right after the request is queued, not after it answers, so the pages are
        // closed from the first frame.
        Fifty_Rupees_Receive_Payment_Details_Page.SetActive(false);
        OneFifty_Rupees_Receive_Payment_Details_Page.SetActive(false);
        TwoFifty_Rupees_Receive_Payment_Details_Page.SetActive(false);

        DisplayAllServerTextData();
    }

    void Update()
    {

    }

    public void ClosePayoutSceneButton()
    {
        SceneManager.LoadScene("HomeScene");
    }

    private void DisplayAllServerTextData()
    {

    }

    public void FiftyRupeesPayoutButton()
    {
        Fifty_Rupees_Receive_Payment_Details_Page.SetActive(true);
    }

    public void OneFiftyRupeesPayoutButton()
    {
        OneFifty_Rupees_Receive_Payment_Details_Page.SetActive(true);
    }

    public void TwoFiftyRupeesPayoutButton()
    {
        TwoFifty_Rupees_Receive_Payment_Details_Page.SetActive(true);
    }

    void RetrieveUserInfoFromPlayfabDatabase()
    {
        // Of these flags only profile, account info and virtual currency are true, and only the
        // currency dictionary is used in the success callback.
        GetPlayerCombinedInfoRequestParams infoParameters = new GetPlayerCombinedInfoRequestParams()
        {
            // Here false means not to display null and no value properties otherwise show "true"
            GetCharacterInventories = false,
            GetCharacterList = false,
            GetPlayerProfile = true,
            GetPlayerStatistics = false,
            GetTitleData = false,
            GetUserAccountInfo = true,
            GetUserData = false,
            GetUserInventory = false,
            GetUserReadOnlyData = false,
            GetUserVirtualCurrency = true
        };
        PlayerProfileViewConstraints viewConstraints = new PlayerProfileViewConstraints()
        {
            ShowLocations = true
        };
        PlayFabSettings.TitleId = "YOUR_TITLE_ID";

        GetPlayerCombinedInfoRequest request = new GetPlayerCombinedInfoRequest()
        {
            PlayFabId = getPlayfabId,
            InfoRequestParameters = infoParameters,
        };

        PlayFabClientAPI.GetPlayerCombinedInfo(request, OnGetPlayerCombinedInfoRequestSuccess, OnGetPlayerCombinedInfoRequestFailure);
    }

    void OnGetPlayerCombinedInfoRequestSuccess(PlayFab.ClientModels.GetPlayerCombinedInfoResult result)
    {
        Debug.Log("Get Player Combined Info Request Success");

        // Reads the integer balance stored under "CO". A payload without that key makes the
        // indexer throw, and the empty-string prefix converts the number, so 1200 becomes "1200".
        RemainingCoinsValueText.text = string.Empty + result.InfoResultPayload.UserVirtualCurrency["CO"];
    }

    void OnGetPlayerCombinedInfoRequestFailure(PlayFabError error)
    {
        // Leaves the balance text untouched and logs only the error code.
        Debug.LogWarning("Get Player Combined Info Request Failed");
        print(error.Error);
    }
}
