// Stand-in for the PlayFab client API's requests and results, with the members that the scripts use.
using System.Collections.Generic;

namespace PlayFab.ClientModels
{
    public class LoginWithEmailAddressRequest
    {
        public string TitleId;
        public string Email;
        public string Password;
    }

    public class LoginWithCustomIDRequest
    {
        public string TitleId;
        public string CustomId;
    }

    public class LinkCustomIDRequest
    {
        public string CustomId;
    }

    public class LinkCustomIDResult
    {
    }

    public class LoginResult
    {
        public string PlayFabId;
    }

    public class RegisterPlayFabUserRequest
    {
        public string TitleId;
        public string DisplayName;
        public string Email;
        public string Password;
        public bool RequireBothUsernameAndEmail;
    }

    public class RegisterPlayFabUserResult
    {
        public string PlayFabId;
    }

    public class AddUserVirtualCurrencyRequest
    {
        public string VirtualCurrency;
        public int Amount;
    }

    public class SubtractUserVirtualCurrencyRequest
    {
        public string VirtualCurrency;
        public int Amount;
    }

    public class ModifyUserVirtualCurrencyResult
    {
        public int Balance;
    }

    public class GetUserInventoryRequest
    {
    }

    public class GetUserInventoryResult
    {
        public Dictionary<string, int> VirtualCurrency;
    }

    public class GetPlayerCombinedInfoRequestParams
    {
        public bool GetCharacterInventories;
        public bool GetCharacterList;
        public bool GetPlayerProfile;
        public bool GetPlayerStatistics;
        public bool GetTitleData;
        public bool GetUserAccountInfo;
        public bool GetUserData;
        public bool GetUserInventory;
        public bool GetUserReadOnlyData;
        public bool GetUserVirtualCurrency;
    }

    public class PlayerProfileViewConstraints
    {
        public bool ShowLocations;
    }

    public class GetPlayerCombinedInfoRequest
    {
        public string PlayFabId;
        public GetPlayerCombinedInfoRequestParams InfoRequestParameters;
    }

    public class GetPlayerCombinedInfoResult
    {
        public GetPlayerCombinedInfoResultPayload InfoResultPayload;
    }

    public class GetPlayerCombinedInfoResultPayload
    {
        public PlayerProfileModel PlayerProfile;
        public Dictionary<string, int> UserVirtualCurrency;
    }

    public class PlayerProfileModel
    {
        public string DisplayName;
    }

    public class PurchaseItemRequest
    {
        public string ItemId;
        public int Price;
        public string VirtualCurrency;
    }

    /// <summary>
    /// Empty in this stub; the real PlayFab result lists the item instances bought.
    /// </summary>
    public class PurchaseItemResult
    {
    }
}
