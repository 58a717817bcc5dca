using UnityEngine;

/// <summary>
/// The store's purchase results: a bought "full_game_unlock" makes the game full (s_Player.fv)
/// and is saved at once.
/// </summary>
public class s_InApp : MonoBehaviour
{
	private const string SKU_FULL_GAME = "full_game_unlock";

	// Store price of the unlock, shown in the unlock message
	private static string price = "$1.99";
	private static string currency = "USD";

	// Kept for the whole run, like the store's event manager
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	void OnEnable()
	{
		OpenIABEventManager.purchaseSucceededEvent += PurchaseSucceeded;
	}

	void OnDisable()
	{
		OpenIABEventManager.purchaseSucceededEvent -= PurchaseSucceeded;
	}

	private static void PurchaseSucceeded(OnePF.Purchase purchase)
	{
		if(purchase.Sku == SKU_FULL_GAME)
		{
			s_Player.fv = true;
			s_Player.Save();
		}
	}

	public static string GetPrice()
	{
		return F.FormatPrice(price, currency);
	}
}
