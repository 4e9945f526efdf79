/*
 * Represents shop entries read from keyed JSON. ShopBaseItemData carries the fields that single
 * items and packages share. ShopItemData adds item type and quantity, and ShopPackageData adds an
 * icon and a list of contained items. Each package entry is re-serialized and parsed by
 * ShopPackageItemData, whose GetData passes its type, ID and quantity to
 * ZALLALOR_Common.GetItemData.
 */
using Data;
using SimpleJSON;
using System.Collections.Generic;

public class ShopBaseItemData {
	public int ID;
	public string name;
	public int currency;
	public int cost;
	public int limitSell;
	public int startTime;
	public int endTime;
	
	public ShopBaseItemData()
	{
	}
	
	public CurrencyType currencyType
	{
		get
		{
			return (CurrencyType)currency;
		}
	}
}

public class ShopItemData : ShopBaseItemData
{
	public int type;
	public int itemTypeID;
	public int qty;
	
	public ShopItemData(string jsonStr)
	{
		var N = JSON.Parse(jsonStr);
		ID = N["itemID"].AsInt;
		name = N["itemName"];
		currency = N["itemCurrency"].AsInt;
		cost = N["itemCost"].AsInt;
		type = N["itemType"].AsInt;
		// The same "itemValue" key that ShopPackageItemData stores as ID is stored here in
		// itemTypeID.
		itemTypeID = N["itemValue"].AsInt;
		qty = N["itemQty"].AsInt;
		limitSell = N["limitSell"].AsInt;
		startTime = N["startTime"].AsInt;
		endTime = N["endTime"].AsInt;
	}
	
	public ItemType itemType
	{
		get
		{
			return (ItemType)type;
		}
	}
}

public class ShopPackageData : ShopBaseItemData {
	public List<ShopPackageItemData> itemList = new List<ShopPackageItemData>();
	public int iconID;
	
	public ShopPackageData(string jsonStr)
	{
		var N = JSON.Parse(jsonStr);
		ID = N["itemID"].AsInt;
		name = N["itemName"];
		currency = N["itemCurrency"].AsInt;
		cost = N["itemCost"].AsInt;
		var packageContent = N["packageContent"];
		// Each element is turned back into text for its own parse; an empty packageContent array
		// leaves itemList empty.
		for (int i = 0; i < packageContent.Count; i++) {
			itemList.Add(new ShopPackageItemData(packageContent[i].ToString()));
		}
		iconID = N["packageIcon"].AsInt;
		limitSell = N["limitSell"].AsInt;
		startTime = N["startTime"].AsInt;
		endTime = N["endTime"].AsInt;
	}
}

public class ShopPackageItemData {
	public int ID;
	public int type;
	public int quantity;
	
	public ShopPackageItemData(string jsonStr)
	{
		var N = JSON.Parse(jsonStr);
		ID = N["itemValue"].AsInt;
		type = N["itemType"].AsInt;
		quantity = N["itemQty"].AsInt;
	}
	
	public ItemType itemType
	{
		get
		{
			return (ItemType)type;
		}
	}
	
	public ItemBaseData GetData()
	{
		return ZALLALOR_Common.GetItemData(itemType, ID, quantity);
	}
}
