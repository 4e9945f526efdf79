/*
 * Runs a consumable in-app purchase in two steps. The store purchase runs first, behind a loading
 * dialog. If the store reports success, its returned message and extra info go to a server
 * purchase request together with the product's IDs. The server result then plays a sound, shows
 * the amount gained and opens the gift flow from the shop view. At init, IAP.init is called and
 * product data is requested for two product ID lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class IAPController : MonoBehaviour
{
	static Action<List<IAPProduct>> Callback_GetProductionList;
	
	public static void init()
	{
		var base64EncodedPublicKey = "YOUR_STORE_LICENSE_PUBLIC_KEY";
		IAP.init (base64EncodedPublicKey);
		GetProductionList();
	}

	static void InsufficientFlow()
	{
		ViewController.ShowPopupView( ViewIdentifier.IAPPopup_View );
	}

	public static void Purchase( Data.IAPData iapData )
	{
		PurchaseThirdParty( iapData );
	}

	public static void PurchaseZALLALOR( string token, string extraInfo, Data.IAPData iapData )
	{
        var request = new API.IAP.Purchase( token, iapData.thirdPartyProductID, iapData.ID,  extraInfo, PurchaseSuccess );
        request.Request();
	}

	public static void PurchaseThirdParty( Data.IAPData iapData )
	{
		DialogController.ShowLoading();
		// The loading dialog is closed before the branch, so it is gone whether the store reports
		// failure or success.
		IAP.purchaseConsumableProduct(iapData.thirdPartyProductID, (bool didSucceed, string message, string extraInfo) => 
		{
			DialogController.CloseLoadingDialog();
			if (!didSucceed)
			{
				DialogController.Show(message);
			}
			else
			{
				// On success the store's message is what gets passed on as the token for the
				// server purchase.
				PurchaseZALLALOR(message,extraInfo, iapData);
			}
		});
	}

	public static void PurchaseSuccess( API.IAP.Result result)
	{
		AudioController.PlaySFX(SFX_ID.UI_Purchase);
		if (result.bonus > 0)
		{
			// The bonus is shown apart from the base amount: add 120 with bonus 20 shows 100 and
			// 20.
			DialogController.Show(Translate.T("dialog.iapSuccess.bouns", "@num1", result.add - result.bonus, "@num2", result.bonus));
		}
		else
		{
			DialogController.Show(Translate.T("dialog.iapSuccess", "@num1", result.add));
		}
		GameFlow.GetGift(ViewIdentifier.Shop_View);
	}

	public static void PurchaseFail()
	{
		
	}

	public static void GetProductionList()
	{
        //android
		var iap_token = new string[] {"gold001", "gold002", "gold003",	"gold004", "gold005", "gold006"};
		//ios
		var iap_token2 = new string[] {"Gold001","Gold002","Gold003","Gold007","Gold005","Gold006"};
		IAP.requestProductData(iap_token2, iap_token, (List<IAPProduct> productList) => {
			string _data = string.Empty;
			foreach(var data in productList)
			{
				_data += data.title + "|" + data.productId + "|" + data.price + "|" + data.description + "|" + data.currencyCode + "\n";
			}
		});

	}
}
