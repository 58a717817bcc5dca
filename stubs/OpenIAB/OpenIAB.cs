// Stand-in for the OpenIAB billing SDK: there is no store, every purchase fails (unpaid); only a test may report a success.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace OnePF
{
	public class Purchase
	{
		public string Sku;
	}

	public static class OpenIAB
	{
		// Every call, e.g. "purchaseProduct(full_game_unlock,)"
		public static readonly List<string> Asked = new List<string>();

		public static void purchaseProduct(string sku, string developerPayload)
		{
			Asked.Add("purchaseProduct(" + sku + "," + developerPayload + ")");
		}
	}
}

public class OpenIABEventManager : MonoBehaviour
{
	public static event Action<OnePF.Purchase> purchaseSucceededEvent;

	// Test-only: reports a paid purchase of sku, as a store would
	public static void TestRaisePurchaseSucceeded(string sku)
	{
		if (purchaseSucceededEvent != null) purchaseSucceededEvent(new OnePF.Purchase { Sku = sku });
	}
}
