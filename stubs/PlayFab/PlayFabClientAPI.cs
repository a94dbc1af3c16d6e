// Stand-in for the PlayFab game server and its client API: player accounts by email (or a linked custom ID)
// and the title's virtual currencies, kept in memory, with one signed-in player. Answers reach the callbacks at once.
using System;
using System.Collections.Generic;
using System.Linq;
using PlayFab.ClientModels;

namespace PlayFab
{
    public static class PlayFabSettings
    {
        public static string TitleId;
    }

    public enum PlayFabErrorCode
    {
        AccountNotFound,
        EmailAddressNotAvailable,
        InvalidEmailOrPassword,
        NotAuthenticated,
        InsufficientFunds
    }

    public class PlayFabError
    {
        public PlayFabErrorCode Error;
    }

    public static class PlayFabClientAPI
    {
        class Account
        {
            public string PlayFabId;
            public string Email;
            public string Password;
            public string DisplayName;
            public string CustomId;
            public Dictionary<string, int> VirtualCurrency = Currencies.ToDictionary(c => c, c => 0);
        }

        // Coins, stamina, clicky points, rating points, completed app offers and affiliate offers.
        static readonly string[] Currencies = { "CO", "ST", "CP", "RP", "SO", "AO" };
        static readonly List<Account> accounts = new List<Account>();
        static Account player;

        internal static void Reset()
        {
            accounts.Clear();
            player = null;
        }

        public static void RegisterPlayFabUser(RegisterPlayFabUserRequest request, Action<RegisterPlayFabUserResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            if (accounts.Any(a => a.Email == request.Email))
            {
                errorCallback(new PlayFabError { Error = PlayFabErrorCode.EmailAddressNotAvailable });
                return;
            }
            // Any password and display name are accepted here; the real service rejects, for
            // example, passwords that are too short.
            player = new Account { PlayFabId = Guid.NewGuid().ToString("N").Substring(0, 16).ToUpper(), Email = request.Email, Password = request.Password, DisplayName = request.DisplayName };
            accounts.Add(player);
            resultCallback(new RegisterPlayFabUserResult { PlayFabId = player.PlayFabId });
        }

        public static void LoginWithEmailAddress(LoginWithEmailAddressRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Account account = accounts.FirstOrDefault(a => a.Email == request.Email);
            if (account == null || account.Password != request.Password)
            {
                errorCallback(new PlayFabError { Error = account == null ? PlayFabErrorCode.AccountNotFound : PlayFabErrorCode.InvalidEmailOrPassword });
                return;
            }
            player = account;
            resultCallback(new LoginResult { PlayFabId = player.PlayFabId });
        }

        public static void LoginWithCustomID(LoginWithCustomIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Account account = accounts.FirstOrDefault(a => a.CustomId != null && a.CustomId == request.CustomId);
            LoginWithEmailAddress(new LoginWithEmailAddressRequest { Email = account?.Email, Password = account?.Password }, resultCallback, errorCallback);
        }

        // Links a custom ID to the signed-in player's account, in place of the one it had.
        public static void LinkCustomID(LinkCustomIDRequest request, Action<LinkCustomIDResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            if (SignedIn(errorCallback))
            {
                // Replaces the linked ID without checking whether another account holds it; the
                // real service answers such a clash with an error.
                player.CustomId = request.CustomId;
                resultCallback(new LinkCustomIDResult());
            }
        }

        public static void AddUserVirtualCurrency(AddUserVirtualCurrencyRequest request, Action<ModifyUserVirtualCurrencyResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Modify(request.VirtualCurrency, request.Amount, resultCallback, errorCallback);
        }

        public static void SubtractUserVirtualCurrency(SubtractUserVirtualCurrencyRequest request, Action<ModifyUserVirtualCurrencyResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Modify(request.VirtualCurrency, -request.Amount, resultCallback, errorCallback);
        }

        static void Modify(string currency, int change, Action<ModifyUserVirtualCurrencyResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            if (SignedIn(errorCallback))
            {
                // A currency code outside the six throws KeyNotFoundException here, where the real
                // service answers through the error callback.
                player.VirtualCurrency[currency] += change;
                resultCallback(new ModifyUserVirtualCurrencyResult { Balance = player.VirtualCurrency[currency] });
            }
        }

        public static void GetUserInventory(GetUserInventoryRequest request, Action<GetUserInventoryResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            if (SignedIn(errorCallback))
            {
                resultCallback(new GetUserInventoryResult { VirtualCurrency = new Dictionary<string, int>(player.VirtualCurrency) });
            }
        }

        public static void GetPlayerCombinedInfo(GetPlayerCombinedInfoRequest request, Action<GetPlayerCombinedInfoResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            if (!SignedIn(errorCallback))
            {
                return;
            }
            Account account = accounts.FirstOrDefault(a => a.PlayFabId == request.PlayFabId);
            if (account == null)
            {
                errorCallback(new PlayFabError { Error = PlayFabErrorCode.AccountNotFound });
                return;
            }
            // Only the display name and the currencies are filled; every other flag is ignored,
            // unlike the real service.
            GetPlayerCombinedInfoRequestParams asked = request.InfoRequestParameters;
            resultCallback(new GetPlayerCombinedInfoResult
            {
                InfoResultPayload = new GetPlayerCombinedInfoResultPayload
                {
                    PlayerProfile = asked.GetPlayerProfile ? new PlayerProfileModel { DisplayName = account.DisplayName } : null,
                    UserVirtualCurrency = asked.GetUserVirtualCurrency ? new Dictionary<string, int>(account.VirtualCurrency) : null
                }
            });
        }

        public static void PurchaseItem(PurchaseItemRequest request, Action<PurchaseItemResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            if (!SignedIn(errorCallback))
            {
                return;
            }
            // The item and the price are not checked against a catalog, as the real service checks
            // them, and no item is granted; only the price is taken.
            if (player.VirtualCurrency[request.VirtualCurrency] < request.Price)
            {
                errorCallback(new PlayFabError { Error = PlayFabErrorCode.InsufficientFunds });
                return;
            }
            player.VirtualCurrency[request.VirtualCurrency] -= request.Price;
            resultCallback(new PurchaseItemResult());
        }

        static bool SignedIn(Action<PlayFabError> errorCallback)
        {
            if (player == null)
            {
                errorCallback(new PlayFabError { Error = PlayFabErrorCode.NotAuthenticated });
            }
            return player != null;
        }
    }
}

namespace PlayFab.Json
{
    // The scripts name this namespace and use nothing in it.
    internal static class Unused
    {
    }
}
