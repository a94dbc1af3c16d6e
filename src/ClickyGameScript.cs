/*
 * Runs a timed tap minigame backed by PlayFab virtual currency. Starting a round fetches the
 * player's inventory; if the "CP" balance is at least 1, it arms a 3-tick countdown, enables the
 * tap button and spends one "CP". The first tap starts the countdown coroutine. When the countdown
 * reaches zero, the tap count is added as "CO" currency, the count is reset and an interstitial ad
 * is shown. The balance returned by that award is held in coinBalance until the claim button
 * pushes it to the DiceController coin text and re-enables the start and close buttons.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using PlayFab;
using PlayFab.ClientModels;
using Tapdaq;

public class ClickyGameScript : MonoBehaviour {

	private DiceController diceController;
	public AudioClip Button_Click_Sound_1;
	private AudioSource ado;
	public Text timeCountText;
	public Text clickyGameCollectableCoinText;
	private int timeLeft;
	public GameObject Clicky_Game_Page,Time_Count_Timer, Clicky_Game_Collectable_Coin_Image, No_Clicky_Points_Page, Showing_Ads_Page;
	public Button Clicky_Button, Start_Playing_Clicky_Game_Button, Close_Clicky_Game_Page_Button;
	public Text Click_Count_Text;
	public int showQuickClickyGameAds;
	int firstTimeCount;
	/// <summary>
	/// Tap count for the current round. The first tap starts the countdown, and the final count is
	/// the "CO" amount awarded.
	/// </summary>
	ObscuredByte clickyButtonClicksCount;
	/// <summary>
	/// Server "CO" balance from the last successful award callback, shown and then cleared by the
	/// claim button.
	/// </summary>
	private int coinBalance;
	/// <summary>
	/// Player's "CO" balance read when the round started, before that round's award; it chooses the
	/// ad path.
	/// </summary>
	private int userCoinValue;

	private void Awake()
	{
		ado = GetComponent<AudioSource> ();
		diceController = FindObjectOfType<DiceController> ();
	}

	// Use this for initialization
	void Start () {
		AdManager.Init();
		Clicky_Game_Page.SetActive (false);
		Time_Count_Timer.SetActive (false);
		Clicky_Button.interactable = false;
		Clicky_Game_Collectable_Coin_Image.SetActive (false);
		No_Clicky_Points_Page.SetActive (false);
		Showing_Ads_Page.SetActive (false);



		StartCoroutine (MyUpdateFunction ());
	}
	

	// Update is called once per frame
	void Update () {



	}


	IEnumerator MyUpdateFunction()
	{
		while (true)
		{
			yield return new WaitForSeconds(2f);
		}
	}











	public void OpenClickyPageButton()
	{
		Destroy (GameObject.FindWithTag("Cube"));
		Clicky_Game_Page.SetActive (true);
	}



	public void CloseClickyPageButton()
	{
		Clicky_Game_Page.SetActive (false);
	}


	/// <summary>
	/// Each 0.8 s tick lowers timeLeft, so from 3 the round ends on the third tick, about 2.4 s
	/// after the first tap.
	/// </summary>
	IEnumerator LoseTime () {

		while (true) {
			yield return new WaitForSeconds(0.8f);
			timeLeft--;
			timeCountText.text = "" + timeLeft;

			if(timeLeft <= 0) {
				Clicky_Button.interactable = false;
				StopCoroutine ("LoseTime");

				// The award is requested before the ad coroutine starts, so it carries the
				// finished tap count.
				IncrementCoinsVirtualCurrencyByPayingClickyGame ();
				StartCoroutine (WaitSometimesAndShowAds ());
			}
		}
	}



	IEnumerator WaitSometimesAndShowAds ()
	{
		// The ad is shown at once only when the flag is 1 and the player held more than 150 "CO".
		// Otherwise the covering page shows for 0.5 s first and is hidden 0.1 s after the ad call.
		if (showQuickClickyGameAds == 1 && userCoinValue > 150) 
		{
			AdManager.ShowInterstitial ("interstitial-ad");
		} 

		else 
		{
			Showing_Ads_Page.SetActive (true);
			yield return new WaitForSeconds (0.5f);


			AdManager.ShowInterstitial ("interstitial-ad");

			yield return new WaitForSeconds (0.1f);
			Showing_Ads_Page.SetActive (false);


		}


	}



	public void ClickyButton()
	{
		StartCoroutine (ClickyButtonFuction ());
	}


	IEnumerator ClickyButtonFuction () {


		ado.PlayOneShot (Button_Click_Sound_1);
		clickyButtonClicksCount++;
		Click_Count_Text.text = "" + clickyButtonClicksCount;

		// Only the first tap starts the countdown, so the timer runs from the player's first tap
		// rather than from the start button.
		if(clickyButtonClicksCount == 1) {
			StartCoroutine ("LoseTime");
		} 

		// Disabling the button for 0.2 s after each tap spaces taps apart, limiting how many fit
		// in the round.
		if(timeLeft >= 0) {
			Clicky_Button.interactable = false;
			yield return new WaitForSeconds(0.2f);
			Clicky_Button.interactable = true;
		} 

		// Checked after the wait because the round may have ended during it, and the block above
		// has just re-enabled the button.
		if(timeLeft <= 0) {
			Clicky_Button.interactable = false;

		}

	}




	void IncrementCoinsVirtualCurrencyByPayingClickyGame()
	{
		var request = new AddUserVirtualCurrencyRequest
		{
			VirtualCurrency = "CO",
			Amount = clickyButtonClicksCount

		};
		PlayFabClientAPI.AddUserVirtualCurrency (request, OnAddUserVirtualCurrencySuccess2, OnAddUserVirtualCurrencyFailure2);
		clickyGameCollectableCoinText.text = "" + clickyButtonClicksCount;
		Clicky_Game_Collectable_Coin_Image.SetActive (true);
		// The count is reset only after the request and the label have read it, so the next round
		// starts from zero.
		clickyButtonClicksCount = 0;


	}

	void OnAddUserVirtualCurrencySuccess2 (ModifyUserVirtualCurrencyResult result) 
	{
		coinBalance = result.Balance;

	}

	void OnAddUserVirtualCurrencyFailure2 (PlayFabError error) 
	{
		print (error.Error);
	}


	public void ClickyGameCoinClaimButton()
	{
		// Shows whatever the last award callback stored; before that callback arrives the value is
		// 0.
		diceController.coinCountText.text = "" + coinBalance;
		coinBalance = 0;
		Clicky_Game_Collectable_Coin_Image.SetActive (false);
		Start_Playing_Clicky_Game_Button.interactable = true;
		Close_Clicky_Game_Page_Button.interactable = true;
		diceController.PlayCoinWinSound ();
	}






	public void StartPlayingClickyGameButton()
	{
		Start_Playing_Clicky_Game_Button.interactable = false;
		CheckStartPlayingClickyGame ();
	}

	void CheckStartPlayingClickyGame()  {
		var request = new GetUserInventoryRequest();
		PlayFabClientAPI.GetUserInventory(request, OnGetUserInventorySuccess, OnGetUserInventoryFailure);

	}

	void OnGetUserInventorySuccess(GetUserInventoryResult result) {

		userCoinValue  = result.VirtualCurrency["CO"];


		// A round needs at least one "CP". The start and close buttons stay disabled until the
		// claim button re-enables them.
		if(result.VirtualCurrency["CP"] >= 1) {
			timeLeft = 3;
			timeCountText.text = "" + timeLeft;
			Clicky_Button.interactable = true;
			Time_Count_Timer.SetActive (true);
			DecrementOneClickyPointsVirtualCurrency ();
			Start_Playing_Clicky_Game_Button.interactable = false;
			Close_Clicky_Game_Page_Button.interactable = false;
		} 
		
		else {

			No_Clicky_Points_Page.SetActive (true);
			// The start button is re-enabled on both the no-points and failure paths so the player
			// can try again.
			Start_Playing_Clicky_Game_Button.interactable = true;
		}
	}
	
	void OnGetUserInventoryFailure(PlayFabError error) {
		print (error.Error);
		Start_Playing_Clicky_Game_Button.interactable = true;
	}



	public void BackFromClickyGameOkButton()
	{
		No_Clicky_Points_Page.SetActive (false);
		Clicky_Game_Page.SetActive (false);
	}




	void DecrementOneClickyPointsVirtualCurrency()
	{
		var request = new SubtractUserVirtualCurrencyRequest
		{
			VirtualCurrency = "CP",
			Amount = 1

		};
		PlayFabClientAPI.SubtractUserVirtualCurrency (request, OnSubtractUserVirtualCurrencySuccess, OnSubtractUserVirtualCurrencyFailure);
	}
	

	void OnSubtractUserVirtualCurrencySuccess (ModifyUserVirtualCurrencyResult result) 
	{	
		// Both DiceController labels show the server's remaining "CP" balance after the charge.
		int balance = result.Balance;
		diceController.clickyPointCountText.text = "" + balance;
		diceController.clickyPointsRemainingCountText.text = "" + balance;
	}
	
	void OnSubtractUserVirtualCurrencyFailure (PlayFabError error) 
	{
		print (error.Error);
	}
}
