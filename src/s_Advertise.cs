/*
 * Static helpers that link game flow to ads, purchases, analytics and the rate-app prompt, all
 * reading shared static flags on s_Player and s_Common. A load-time hook sets up the interstitial
 * ads when s_Common.appodeal is set. It then creates host GameObjects for analytics, purchase
 * events and the in-app service, and starts the offerwall. The rate prompt walks level thresholds
 * and shows at most one prompt per call. RateApp saves that rating was done, which stops later
 * prompts.
 */
using UnityEngine;

public class s_Advertise : MonoBehaviour 
{
    // App Url
    private static string rateMyAppLink = "market://details?id=com.example.birdgame";
	private static string appodealAppKey = "YOUR_APPODEAL_APP_KEY";
	private static string supersonicAppKey = "YOUR_SUPERSONIC_APP_KEY";

	private static s_Appodeal sAppodeal;

	// Flurry api key
	public static string flurryApiKey_android = "YOUR_FLURRY_API_KEY";
	public static string flurryApiKey_ios = "";
	
	public static void BuyGame()
	{
		OnePF.OpenIAB.purchaseProduct("full_game_unlock", "");
	}
	
	/// <summary>
	/// An interstitial appears only when s_Player.fv is false and ads are enabled; forced skips the
	/// rule that the player must be on level 4 or later.
	/// </summary>
	public static void ShowAppodealBanner(bool forced)
	{
		if(!s_Player.fv && s_Common.appodeal)
		{
			if(s_Player.level >= 4 || forced)
				AppodealAds.Unity.Api.Appodeal.show(AppodealAds.Unity.Api.Appodeal.INTERSTITIAL);
		}
	}
	
	public static void MoreGames()
	{
		s_Flurry.LogEvent("MoreGames_Tap");
		ChartboostSDK.Chartboost.showMoreApps(ChartboostSDK.CBLocation.Default);
	}

	//Checks, and if it's necessary to show rate app msg - show it, mark as shown
	public static void CheckForShowRateAppMessage()
	{
		// Entry i of rateAppWereMade pairs with rateAppAfterLevel[i]. For example, with thresholds
		// {5, 15}, 20 opened levels and neither prompt shown, index 0 is marked and shown; the
		// next call marks index 1.
		if(!s_Player.rateAppWasMade)
		{
			int count = s_Player.rateAppWereMade.Length;
			int openedLevelsCount = s_Player.GetOpenedLevels();
			for(int i = 0;i < count;i++)
			{
				if(openedLevelsCount >= s_Player.rateAppAfterLevel[i])
				{
					if(!s_Player.rateAppWereMade[i])
					{
						s_Player.rateAppWereMade[i] = true;
						// The entry is marked before the prompt shows, so each threshold prompts
						// once and the break keeps it to one per call.
						ShowRateAppMessage();
						break;
					}
				}
			}
		}
	}

    public static void ShowRateAppMessage()
    {
        s_Common sCommon = GameObject.Find("Common").gameObject.GetComponent<s_Common>();
		if(sCommon != null)
		{
			sCommon.ShowMessage(s_Text.msg_rate, new Vector3(0f, -0.33f, 0f), TMessageKind.RateApp, TMessageName.RateApp);
		}
    }

	public static void RateApp()
	{
		Application.OpenURL(rateMyAppLink);
		// Saving the flag makes CheckForShowRateAppMessage skip all further prompts.
		s_Player.rateAppWasMade = true;
		s_Player.Save();
	}

	/// <summary>
	/// Unity runs this at startup without any scene object, so every service object here is created
	/// in code.
	/// </summary>
	[RuntimeInitializeOnLoadMethod]
	private static void OnRuntimeMethodLoad() 
	{
		if(s_Common.appodeal)
		{
			//Appodeal - all
			AppodealAds.Unity.Api.Appodeal.disableNetwork("chartboost");
			AppodealAds.Unity.Api.Appodeal.initialize(appodealAppKey, AppodealAds.Unity.Api.Appodeal.INTERSTITIAL);

			s_Appodeal appodealListener = new s_Appodeal();
			AppodealAds.Unity.Api.Appodeal.setInterstitialCallbacks(appodealListener);

			if(s_Common.appodeal_test)
			{
				AppodealAds.Unity.Api.Appodeal.setTesting(true);
			}
		}

		//Start Flurry manually
		GameObject gameObjectFlurry = new GameObject();
		gameObjectFlurry.AddComponent<s_Flurry>();

		//Start OpenIAB EventManager
		GameObject gameObjectOpenIAB = new GameObject();
		gameObjectOpenIAB.name = "OpenIABEventManager";
		gameObjectOpenIAB.AddComponent<OpenIABEventManager>();

		//IAP service
		GameObject gameObjwctIAP = new GameObject();
		gameObjwctIAP.AddComponent<s_InApp>();

		//Supersonic
		Supersonic.Agent.start();
		SupersonicConfig.Instance.setClientSideCallbacks(true);
		// The device identifier serves as the offerwall user ID.
		string userID = SystemInfo.deviceUniqueIdentifier;
		Supersonic.Agent.initOfferwall( supersonicAppKey, userID );

		// A credited offerwall ad calls s_Supersonic, which unlocks the pending level pack.
		SupersonicEvents.onOfferwallOpenedEvent += s_Supersonic.OfferwallOpenedEvent;
		SupersonicEvents.onOfferwallAdCreditedEvent += s_Supersonic.OfferwallAdCreditedEvent;

		GameObject gameObj = new GameObject();
		gameObj.AddComponent<SupersonicEvents>();
	}
}
