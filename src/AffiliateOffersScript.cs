/*
 * Offers a one-time reward for visiting an external link: after a short delay it shows an entry
 * button only when the located country code is "US" and no offers are recorded as completed.
 * Pressing the link button opens the URL and sets a flag. While that flag is set, the pause and
 * focus callbacks measure how long the app was away. The coroutine then compares that time against
 * affiliateOfferPageStaySeconds. It either shows a failure page or closes the offer UI and
 * requests two PlayFab currency grants.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AffiliateOffersScript : MonoBehaviour
{
	/// <summary>
	/// Both references are looked up once in Awake and read later without null checks, so each
	/// scene needs one of each.
	/// </summary>
	IpAddressLocater ipAddressLocater;
	DiceController diceController;

	public GameObject Open_Affiliate_Offers_Page_Button;
	public GameObject Affiliate_Offer_Page;
	public GameObject Offer_Cancel_Page;
	public Button Go_To_Affiliate_Offer_Link_Button;
	public GameObject Please_Wait_Page;
	public GameObject Failed_To_Complete_Affiliate_Bonus_Steps_Page;

	public string affiliateOfferLink;

	public int affiliateOfferPageStaySeconds;

	public Text AffiliateOfferCoinRewardValueText1;
	public Text AffiliateOfferCoinRewardValueText2;

	public int affiliateOfferCoinRewardValue;

	int doneAffiliateOfferCount;

	/// <summary>
	/// Pause and focus timing is recorded only while this is true, so ordinary backgrounding
	/// outside an offer attempt is ignored.
	/// </summary>
	bool CheckGoToAffiliateOfferLinkButtonIsClicked;
	System.DateTime lastMinimize;
	/// <summary>
	/// Whole seconds between the last pause and the next focus, truncated by the int cast; 0 when
	/// the app was never left.
	/// </summary>
	int minimizedSeconds;

	void Awake()
	{
		ipAddressLocater = FindObjectOfType<IpAddressLocater> ();

		diceController = FindObjectOfType<DiceController> ();
	}

	// Use this for initialization
	void Start () 
	{
		Affiliate_Offer_Page.SetActive (false);

		Open_Affiliate_Offers_Page_Button.SetActive (false);

		Failed_To_Complete_Affiliate_Bonus_Steps_Page.SetActive (false);

		StartCoroutine (CheckAffiliateOffersButton ());
	}

	// Update is called once per frame
	void Update () 
	{
		
	}

	public void HideFailedToCompleteAffiliateBonusStepsButton()
	{
		Failed_To_Complete_Affiliate_Bonus_Steps_Page.SetActive (false);
	}

	/// <summary>
	/// Runs once per Start; if the country code or completed count isn't ready after 3.5 seconds,
	/// the button stays hidden for this session.
	/// </summary>
	IEnumerator CheckAffiliateOffersButton()
	{
		yield return new WaitForSeconds (3.5f);
		if (ipAddressLocater.userCountryCode == "US" && diceController.affiliateOffersCompletedCount == 0)
		{
			Open_Affiliate_Offers_Page_Button.SetActive (true);

			AffiliateOfferCoinRewardValueText1.text = "+" + affiliateOfferCoinRewardValue;

			AffiliateOfferCoinRewardValueText2.text = "+" + affiliateOfferCoinRewardValue;
		}
		else
		{
			Open_Affiliate_Offers_Page_Button.SetActive (false);
		}
	}

	public void OpenAffiliateOffersPageButton()
	{
		Affiliate_Offer_Page.SetActive (true);
	}

	public void CloseAffiliateOffersPageButton()
	{
		Offer_Cancel_Page.SetActive (true);
	}

	public void YesCancelAffiliateOfferPageButton()
	{
		Affiliate_Offer_Page.SetActive (false);

		Offer_Cancel_Page.SetActive (false);
	}

	public void NoHideOfferCancelPageButton()
	{
		Offer_Cancel_Page.SetActive (false);
	}

	public void GoToAffiliateOfferLinkButton()
	{
		StartCoroutine (GoToAffiliateOfferLinkButtonFunction());
	}

	IEnumerator GoToAffiliateOfferLinkButtonFunction()
	{		
		CheckGoToAffiliateOfferLinkButtonIsClicked = true;

		Application.OpenURL (affiliateOfferLink);

		// Disabled so repeated taps can't start overlapping checks while one attempt is pending.
		Go_To_Affiliate_Offer_Link_Button.interactable = false;

		yield return new WaitForSeconds (0.5f);

		Please_Wait_Page.SetActive (true);

		yield return new WaitForSeconds(3.5f);

		// For example, with affiliateOfferPageStaySeconds 20, staying away 30 seconds passes,
		// while staying away 12 seconds fails and lets the user retry.
		if (minimizedSeconds < affiliateOfferPageStaySeconds)
		{
			CheckGoToAffiliateOfferLinkButtonIsClicked = false;

			// Cleared in both branches so the next attempt measures only its own time away.
			minimizedSeconds = 0;			

			Failed_To_Complete_Affiliate_Bonus_Steps_Page.SetActive (true);

			Please_Wait_Page.SetActive (false);

			Go_To_Affiliate_Offer_Link_Button.interactable = true;
		}
		else
		{
			CheckGoToAffiliateOfferLinkButtonIsClicked = false;

			minimizedSeconds = 0;

			Affiliate_Offer_Page.SetActive (false);

			Please_Wait_Page.SetActive (false);

			// Left disabled on success, together with hiding the entry button, so the reward can't
			// be claimed again this session.
			Go_To_Affiliate_Offer_Link_Button.interactable = false;

			Open_Affiliate_Offers_Page_Button.SetActive (false);

			PlayFab.ClientModels.AddUserVirtualCurrencyRequest requestVirtualCurrencyCO = new PlayFab.ClientModels.AddUserVirtualCurrencyRequest ();
			requestVirtualCurrencyCO.VirtualCurrency = "CO";
			requestVirtualCurrencyCO.Amount = affiliateOfferCoinRewardValue;
			// The two grants are sent independently, so one can succeed while the other fails;
			// failures are only printed.
			PlayFab.PlayFabClientAPI.AddUserVirtualCurrency (requestVirtualCurrencyCO, OnAddUserVirtualCurrencySuccess4, OnAddUserVirtualCurrencyFailure4);

			PlayFab.ClientModels.AddUserVirtualCurrencyRequest requestVirtualCurrencyAO = new PlayFab.ClientModels.AddUserVirtualCurrencyRequest ();
			requestVirtualCurrencyAO.VirtualCurrency = "AO";
			requestVirtualCurrencyAO.Amount = 1;
			PlayFab.PlayFabClientAPI.AddUserVirtualCurrency (requestVirtualCurrencyAO, OnAddUserVirtualCurrencySuccess7, OnAddUserVirtualCurrencyFailure7);
		}
	}

	void OnAddUserVirtualCurrencySuccess4(PlayFab.ClientModels.ModifyUserVirtualCurrencyResult result)
	{
		// Shows the server-reported balance after the grant rather than adding locally.
		diceController.coinCountText.text = string.Empty + result.Balance;

		diceController.PlayCoinWinSound ();
	}

	void OnAddUserVirtualCurrencyFailure4(PlayFab.PlayFabError error)
	{
		print (error.Error);
	}

	void OnAddUserVirtualCurrencySuccess7(PlayFab.ClientModels.ModifyUserVirtualCurrencyResult result)
	{
		
	}

	void OnAddUserVirtualCurrencyFailure7(PlayFab.PlayFabError error)
	{
		print (error.Error);
	}

	void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus && CheckGoToAffiliateOfferLinkButtonIsClicked)
		{
			lastMinimize = System.DateTime.Now;
		}
	}

	void OnApplicationFocus (bool hasFocus)
	{
		if (hasFocus && CheckGoToAffiliateOfferLinkButtonIsClicked) {
			// Only the most recent pause counts, since lastMinimize is overwritten on each pause.
			minimizedSeconds = (int)((System.DateTime.Now - lastMinimize).TotalSeconds);
		}
	}
}
