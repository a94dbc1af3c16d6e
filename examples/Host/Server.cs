using UnityEngine;

// The user's hand on the game server: gives the signed-in player currency through the client API.
public static class Server
{
    public static void Give(string currency, int amount)
    {
        PlayFab.PlayFabClientAPI.AddUserVirtualCurrency(new PlayFab.ClientModels.AddUserVirtualCurrencyRequest { VirtualCurrency = currency, Amount = amount },
            result => Debug.Log(currency + " balance: " + result.Balance), error => Debug.Log(error.Error));
    }
}
