// The Inspector's part: which scripts each scene holds, their value fields, the pages that a
// scene's scripts share, and the objects saved hidden. References that are not set here get
// objects of their own (Runtime).
using System;
using UnityEngine;

public static class Scenes
{
    /// <summary>
    /// Host.Start also sets Application.version to this, and HomeScene gets it as latestVersion, so
    /// the two are equal.
    /// </summary>
    public const string Version = "1.0";
    /// <summary>
    /// Given to each IpAddressLocater, the one in PayoutScene and the one in GameScene.
    /// </summary>
    public const string GeolocationSite = "http://ip-api.example/json";

    /// <summary>
    /// Called with the loaded scene's name. A name that no case matches still gets the Hide list
    /// and RootedDeviceCheck.
    /// </summary>
    public static void Build(string scene)
    {
        // The same names are passed on every load, whichever scene it is and whether or not it has
        // them.
        Runtime.Hide("Offer_Cancel_Page", "Please_Wait_Page", "Warning_Image", "Login_Warning_Image", "Register_Warning_Image", "warningImage", "Tickmark", "tickmark",
            "Half_Dollar_Receive_Payment_Details_Page", "Twenty_Cents_Receive_Payment_Details_Page", "Ten_Rupees_Receive_Payment_Details_Page",
            "TwentyFive_Rupees_Receive_Payment_Details_Page", "OneHundred_Rupees_Receive_Payment_Details_Page");
        // Every scene except RootedDeviceScene gets the root check.
        if (scene != "RootedDeviceScene")
        {
            Add<RootedDeviceCheck>();
        }
        switch (scene)
        {
            case "StartScene":
                Add<StartSceneScript>();
                break;
            case "NoConnectionScene":
                Add<ReconnectScript>();
                Add<ExitFromGameDueToNoConnection>();
                break;
            case "RootedDeviceScene":
                Add<ExitFromGameDueToDeviceIsRooted>();
                break;
            case "AuthenticationScene":
                // Matches what AGDeviceInfo.GetApplicationPackage and the phone report for the
                // game.
                Add<AuthenticationScript>().DiceRollAppPackageId = Phone.packageName;
                break;
            case "HomeScene":
                Add<InternetConnectionCheck>();
                HomeSceneScript home = Add<HomeSceneScript>();
                home.showRatingsPage = 3;
                home.latestVersion = Version;
                // Equal to Phone.packageName, like AuthenticationScript's.
                home.DiceRollAppPackageId = Phone.packageName;
                // The AudioSource goes onto the object before the controller does; HomeScene's
                // controller gets no Cube, spawn point or other values.
                Add<DiceController>(typeof(AudioSource));
                break;
            case "GameScene":
                BuildGameScene();
                break;
            case "HelpScene":
                // Share is called for these page names before any of the scene's scripts is added.
                Runtime.Share("Game_Overview_Page", "How_To_Play_Page", "How_To_Get_More_Stamina_Page", "When_Will_I_Get_Paid_Page", "How_Do_I_Get_Paid_Page", "Why_Submit_Button_Is_Locked_Page");
                Add<HelpSceneScript>();
                Add<GameOverviewPageScript>();
                Add<HowToPlayPageScript>();
                Add<HowToGetMoreStaminaScript>();
                Add<WhenWillIGetPaidScript>();
                Add<HowDoIGetPaidScript>();
                Add<WhySubmitButtonIsLockedScript>();
                break;
            case "PayoutScene":
                Runtime.Share("One_Dollar_Receive_Payment_Details_Page", "Three_Dollar_Receive_Payment_Details_Page", "Five_Dollar_Receive_Payment_Details_Page",
                    "Fifty_Rupees_Receive_Payment_Details_Page", "OneFifty_Rupees_Receive_Payment_Details_Page", "TwoFifty_Rupees_Receive_Payment_Details_Page");
                Add<PayoutSceneScript>();
                Add<PaypalPayoutSceneScript>();
                Add<PaytmPayoutSceneScript>();
                Add<OneDollarReceivePaymentDetailsScript>();
                Add<ThreeDollarReceivePaymentDetailsScript>();
                Add<FiveDollarReceivePaymentDetailsScript>();
                Add<FiftyRupeesReceivePaymentDetailsScript>();
                Add<OneFiftyRupeesReceivePaymentDetailsScript>();
                Add<TwoFiftyRupeesReceivePaymentDetailsScript>();
                Add<PaymentSuccessfulPageScript>();
                Add<UserLocationScript>();
                Add<IpAddressLocater>().OriginalJsonSite = GeolocationSite;
                break;
            case "LoginScene":
                Add<LoginScript>();
                break;
            case "RegisterScene":
                Add<RegisterScript>();
                break;
        }
    }

    /// <summary>
    /// One DiceController with its Cube and throw point, then the scene's other scripts, each on
    /// its own object and in the order below.
    /// </summary>
    static void BuildGameScene()
    {
        Add<InternetConnectionCheck>();
        DiceController dice = Add<DiceController>(typeof(AudioSource));
        dice.adsShowingRate = 3;
        // The Cube comes from Runtime.Prefab and then gets its tag and its Rigidbody, DiceRotater
        // and DiceMoveBoundry components.
        dice.Cube = Runtime.Prefab("Cube");
        dice.Cube.tag = "Cube";
        dice.Cube.AddComponent<Rigidbody>();
        dice.Cube.AddComponent<DiceRotater>();
        DiceMoveBoundry bounds = dice.Cube.AddComponent<DiceMoveBoundry>();
        // The box runs from -4 to 4 on x and z; only yMax (8) is set for y.
        bounds.xMin = bounds.zMin = -4;
        bounds.xMax = bounds.zMax = 4;
        bounds.yMax = 8;
        // The throw point is SpawnRotate's own object. Its transform is raised to y = 6, under the
        // box's yMax of 8.
        dice.throwSpawn = Add<SpawnRotate>().transform;
        dice.throwSpawn.position = new Vector3(0, 6, 0);
        Add<BonusPageScript>().Show_RVA_Bonus_Page = 10;
        // ClickyGameScript also gets an AudioSource on its object.
        Add<ClickyGameScript>(typeof(AudioSource)).showQuickClickyGameAds = 1;
        FentatecOffersScript offers = Add<FentatecOffersScript>();
        offers.appOnePackageId = "com.example.offer.one";
        offers.appOnePromotionLink = "https://offers.example/one";
        offers.appTwoPackageId = "com.example.offer.two";
        offers.appTwoPromotionLink = "https://offers.example/two";
        offers.appThreePackageId = "com.example.offer.three";
        offers.appThreePromotionLink = "https://offers.example/three";
        offers.appFourPackageId = "com.example.offer.four";
        offers.appFourPromotionLink = "https://offers.example/four";
        AffiliateOffersScript affiliate = Add<AffiliateOffersScript>();
        affiliate.affiliateOfferLink = "https://offers.example/affiliate";
        affiliate.affiliateOfferPageStaySeconds = 30;
        affiliate.affiliateOfferCoinRewardValue = 100;
        Add<IpAddressLocater>().OriginalJsonSite = GeolocationSite;
        Add<UserLocationScript>();
        Add<TurnOnLocationScript>();
        Add<EnableRequiredPermissionsScript>();
        Add<InstantHelpScript>();
        Add<SpeedHackDetectorScript>();
        // The tag goes on the script's GameObject.
        Add<DiceRollTable_DontDestroyScript>().tag = "DiceRollTable";
        // These five scripts belong to the five payment pages that Build hides on every load;
        // PayoutScene shares its six instead.
        Add<HalfDollarReceivePaymentDetailsScript>();
        Add<TwentyCentsReceivePaymentDetailsScript>();
        Add<TenRupeesReceivePaymentDetailsScript>();
        Add<TwentyFiveRupeesReceivePaymentDetailsScript>();
        Add<OneHundredRupeesReceivePaymentDetailsScript>();
        Add<PaymentSuccessfulPageScript>();
    }

    // A scene object holding the script, and the components that it asks its object for.
    static T Add<T>(params Type[] components) where T : MonoBehaviour
    {
        // The object is named after the script type. Extra components are added before the script,
        // so they are on the object when the script arrives.
        GameObject go = new GameObject(typeof(T).Name);
        foreach (Type component in components)
        {
            go.AddComponent(component);
        }
        return go.AddComponent<T>();
    }
}
