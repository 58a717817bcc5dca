// Stand-in for the Supersonic offerwall SDK: shows nothing, records what it was asked (Supersonic.Asked) and never credits by itself; only a test may.
using System;
using System.Collections.Generic;
using UnityEngine;

public class Supersonic
{
	public static readonly Supersonic Agent = new Supersonic();

	// Every call, e.g. "initOfferwall(KEY,USER)"
	public static readonly List<string> Asked = new List<string>();

	public void start() { Asked.Add("start()"); }
	public void initOfferwall(string appKey, string userId) { Asked.Add("initOfferwall(" + appKey + "," + userId + ")"); }

	// Opens the (invisible) offerwall: reported as opened, nothing is ever earned
	public void showOfferwall()
	{
		Asked.Add("showOfferwall()");
		SupersonicEvents.RaiseOfferwallOpened();
	}
}

public class SupersonicConfig
{
	public static readonly SupersonicConfig Instance = new SupersonicConfig();

	public void setClientSideCallbacks(bool status) { Supersonic.Asked.Add("setClientSideCallbacks(" + status + ")"); }
}

public class SupersonicEvents : MonoBehaviour
{
	public static event Action onOfferwallOpenedEvent;
	public static event Action<Dictionary<string, object>> onOfferwallAdCreditedEvent;

	internal static void RaiseOfferwallOpened()
	{
		if (onOfferwallOpenedEvent != null) onOfferwallOpenedEvent();
	}

	// Test-only: reports credits earned on the offerwall, as the service would
	public static void TestRaiseOfferwallAdCredited(int credits)
	{
		if (onOfferwallAdCreditedEvent != null)
			onOfferwallAdCreditedEvent(new Dictionary<string, object> { { "credits", credits }, { "totalCredits", credits } });
	}
}
