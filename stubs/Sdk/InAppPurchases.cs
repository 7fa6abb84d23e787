// Stand-in for the Android in-app billing plug-in (InAppPurchasesSystem,
// InAppPurchasesSystem_Android). There is no store here: a purchase is answered as the device's
// plug-in answers a cancelled or failed one, by the message OnPurchaseFail(productId) sent to the
// shop dialog "dlgShop".
using UnityEngine;

public class InAppPurchasesSystem
{
	// The store's title, description and currency code for the gem packs.
	public static string[] m_productInfo1 = new string[] { "Gems", "A pack of gems", "CNY" };
}

public class InAppPurchasesSystem_Android
{
	// Values are the shop's gem button numbers (Button01 is 1, ...).
	public enum InAppPurchase
	{
	}

	public const string ShopObject = "dlgShop";

	static InAppPurchasesSystem_Android instance = new InAppPurchasesSystem_Android();

	public static InAppPurchasesSystem_Android Instance
	{
		get { return instance; }
	}

	public void PurchaseProduct(InAppPurchase product)
	{
		string productId = ((int)product).ToString();
		string answer = "OnPurchaseFail";
		Debug.Log("InAppPurchasesSystem_Android.PurchaseProduct " + productId + ": " + answer);
		GameObject shop = GameObject.Find(ShopObject);
		if (shop)
		{
			shop.SendMessage(answer, productId, SendMessageOptions.DontRequireReceiver);
		}
	}
}
