// Stand-in for the store billing plug-in (IAP): there is no store here, so every purchase reports not made; only a test's own call to TestOnlyReportNextPurchase can make one purchase report success.
using System;
using System.Collections.Generic;

public class IAP {

	public const string NotAvailableMessage = "The store is not available.";

	static bool nextPurchaseSucceeds;
	static string nextToken;
	static string nextExtraInfo;

	public static void init(string androidPublicKey) {
	}

	// The store sells nothing here: the product list comes back empty.
	public static void requestProductData(string[] iosProductIdentifiers, string[] androidSkus, Action<List<IAPProduct>> completionHandler) {
		if (completionHandler != null) {
			completionHandler(new List<IAPProduct>());
		}
	}

	// Reports (didSucceed, message or store token, extraInfo) to the handler.
	public static void purchaseConsumableProduct(string productId, Action<bool, string, string> completionHandler) {
		bool succeeds = nextPurchaseSucceeds;
		string token = nextToken;
		string extraInfo = nextExtraInfo;
		nextPurchaseSucceeds = false;
		nextToken = null;
		nextExtraInfo = null;
		if (completionHandler == null) {
			return;
		}
		if (succeeds) {
			completionHandler(true, token, extraInfo);
		} else {
			completionHandler(false, NotAvailableMessage, null);
		}
	}

	// For tests only: the next purchase (one) reports success with this store token and extra info.
	public static void TestOnlyReportNextPurchase(string token, string extraInfo) {
		nextPurchaseSucceeds = true;
		nextToken = token;
		nextExtraInfo = extraInfo;
	}
}
