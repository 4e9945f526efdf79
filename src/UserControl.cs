/*
 * Applies currency and item changes to the logged-in user held in RuntimeData.user and keeps
 * RuntimeData's per-item lookups in step. Item counts live twice: as plain ID-to-count maps on the
 * user, and as cloned Database entries whose count field mirrors them; each Edit method writes
 * both. Currency and AP setters take absolute values and raise UserUpdate, so callers such as
 * UpdateUserItem compute the new total first. Gear is tracked per worldID in RuntimeData. Mail and
 * achievement helpers edit RuntimeData lists and the user's achievement map.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Game;
using Data;
using UnityEngine.UI;

/// <summary>
/// Each member maps to one user balance field in CanPay and UpdateUserCurrency. A member without a
/// case in those switches reads as 0 and is never written.
/// </summary>
public enum CurrencyType : int
{
    gold,
    cash,
    token,  //Guild中的贡献
    ticket_black,
    ticket_red,
    ticket_blue,
    ticket_yellow,
    ticket_green,
    ticket_gold,
    ticket_silver
}

public class UserControl : MonoBehaviour
{
	/// <summary>
	/// Null after RuntimeData.ClearAll, so every method here expects a logged-in user.
	/// </summary>
	public static Data.User user{get{ return RuntimeData.user;}}
	/// <summary>
	/// Invoked without a null check after each currency or AP change, so it must be assigned before
	/// those calls.
	/// </summary>
	public static System.Action<Data.User> UserUpdate = null;

	/// <summary>
	/// pay判定（env）
	/// </summary>
	/// <param name="type"></param>
	/// <param name="cost"></param>
	/// <returns></returns>
	public static bool CanPay(CurrencyType type, int cost){
		bool isPayAdmit = false;
		// num stays 0 for a type with no case, so only a cost of 0 or less passes. Example: with
		// 100 gold, a cost of 100 can be paid and a cost of 101 cannot.
		int num = 0;
		switch(type){
		case CurrencyType.gold:
			num = user.gold;
			break;
		case CurrencyType.cash:
			num = user.cash;
			break;
		case CurrencyType.token:
			num = user.token;
			break;
		case CurrencyType.ticket_black:
			num = user.blackTicket;
			break;
		case CurrencyType.ticket_red:
			num = user.redTicket;
			break;
		case CurrencyType.ticket_blue:
			num = user.blueTicket;
			break;
		case CurrencyType.ticket_yellow:
			num = user.yellowTicket;
			break;
		case CurrencyType.ticket_green:
			num = user.greenTicket;
			break;
		case CurrencyType.ticket_gold:
			num = user.goldTicket;
			break;
		case CurrencyType.ticket_silver:
			num = user.silverTicket;
			break;
		}
		isPayAdmit = (num >= cost);
		return isPayAdmit;
	}


	//ゲーム内現在APの手入力用（運営）
	public static void UpdateUserAPEx (int newVal)
	{
		// Sets the absolute value; callers pass the old value plus the delta.
		user.APEx = newVal;
		UserUpdate (user);
	}

	public static void UpdateUserCurrency (CurrencyType type, int newVal)
	{
		// Sets the balance to newVal rather than adding to it. There is no bounds check, so a
		// negative value is stored as given.
		switch (type) {
		case CurrencyType.gold:
			user.gold = newVal;
			break;
		case CurrencyType.cash:
			user.cash = newVal;
			break;
		case CurrencyType.token:
			user.token = newVal;
			break;
		case CurrencyType.ticket_black:
			user.blackTicket = newVal;
			break;	
		case CurrencyType.ticket_red:
			user.redTicket = newVal;
			break;	
		case CurrencyType.ticket_blue:
			user.blueTicket = newVal;
			break;	
		case CurrencyType.ticket_yellow:
			user.yellowTicket = newVal;
			break;
		case CurrencyType.ticket_green:
			user.greenTicket = newVal;
			break;	
		case CurrencyType.ticket_gold:
			user.goldTicket = newVal;
			break;	
		case CurrencyType.ticket_silver:
			user.silverTicket = newVal;
			break;	
		}
		UserUpdate (user);
	}

	/// <summary>
	/// 道具情報の取り込み
	/// </summary>
	/// <param name="itemList"></param>
	public static void UpdateUserItem(List<GachaItemData> itemList)
	{
		//●皆に共通の判定処理
		foreach(var itemData in itemList){
			// The new total is the gained quantity plus the current count, or 0 if the ID is
			// absent. Owning 3 and receiving 2 calls EditFood(id, 5). The checks are separate ifs,
			// but an item has one type, so at most one branch runs.
			if(itemData.itemType.Equals(ItemType.food))
			{
				EditFood(itemData.ID,   itemData.quantity                   + (user.foodDict.ContainsKey(itemData.ID)         ? user.foodDict[itemData.ID]                :   0));
			}
			if(itemData.itemType.Equals(ItemType.consumable))
			{
				EditConsumableItem(itemData.ID,   itemData.quantity         + (user.consumableItemDict.ContainsKey(itemData.ID)     ? user.consumableItemDict[itemData.ID]      :   0));
			}
			if(itemData.itemType.Equals(ItemType.accessory))
			{
				EditAccessory(itemData.ID,   itemData.quantity              + (user.accessoryDict.ContainsKey(itemData.ID)          ? user.accessoryDict[itemData.ID]           :   0));
			}
			if(itemData.itemType.Equals(ItemType.gear))
			{
				// Gear ignores quantity: one piece is added per worldID.
				AddGear(itemData.ID, itemData.worldID);
			}
			if(itemData.itemType.Equals(ItemType.horseCard))
			{
				EditHorseCard(itemData.ID,   itemData.quantity              + (user.horseCardDict.ContainsKey(itemData.ID)          ? user.horseCardDict[itemData.ID]           :   0));
				// Records the card in horseGalary the first time it arrives. The NewItemData
				// overload below does not do this.
				if(user.horseGalary.Contains(itemData.ID) == false)
				    user.horseGalary.Add(itemData.ID);
			}
		}
	}


	/// <summary>
	/// 道具情報の取り込み
	/// </summary>
	/// <param name="itemList"></param>
	public static void UpdateUserItem(List<NewItemData> itemList)
	{
		//●皆に共通の判定処理
		foreach(var itemData in itemList){
			if(itemData.itemType.Equals(ItemType.food))
			{
				EditFood(itemData.ID,   itemData.quantity                   + (user.foodDict.ContainsKey(itemData.ID)             ? user.foodDict[itemData.ID]                :   0));
			}
			if(itemData.itemType.Equals(ItemType.consumable))
			{
				EditConsumableItem(itemData.ID,   itemData.quantity         + (user.consumableItemDict.ContainsKey(itemData.ID)     ? user.consumableItemDict[itemData.ID]      :   0));
			}
			if(itemData.itemType.Equals(ItemType.accessory))
			{
				EditAccessory(itemData.ID,   itemData.quantity              + (user.accessoryDict.ContainsKey(itemData.ID)          ? user.accessoryDict[itemData.ID]           :   0));
			}
			if(itemData.itemType.Equals(ItemType.gear))
			{
				AddGear(itemData.ID, itemData.worldID);
			}
			if(itemData.itemType.Equals(ItemType.horseCard))
			{
				EditHorseCard(itemData.ID,   itemData.quantity              + (user.horseCardDict.ContainsKey(itemData.ID)          ? user.horseCardDict[itemData.ID]           :   0));
			}

			// Currencies go through UpdateUserCurrency, so UserUpdate fires once for each currency
			// item in the list.
			if(itemData.itemType.Equals(ItemType.gold))
			{
				UpdateUserCurrency (CurrencyType.gold,          user.gold           +   itemData.quantity);
			}
			if(itemData.itemType.Equals(ItemType.cash))
			{
                UpdateUserCurrency (CurrencyType.cash,          user.cash           +   itemData.quantity);
			}
			if(itemData.itemType.Equals(ItemType.AP))
			{
				UpdateUserAPEx(user.APEx                        +   itemData.quantity);
			}
			if(itemData.itemType.Equals(ItemType.token))
			{
				UpdateUserCurrency (CurrencyType.token,         user.token          +   itemData.quantity);
			}
			if(itemData.itemType.Equals(ItemType.blackticket))
			{
				UpdateUserCurrency (CurrencyType.ticket_black,  user.blackTicket    +   itemData.quantity);
			}
			if(itemData.itemType.Equals(ItemType.redticket))
			{
				UpdateUserCurrency (CurrencyType.ticket_red,    user.redTicket      +   itemData.quantity);
			}
			if(itemData.itemType.Equals(ItemType.blueticket))
			{
				UpdateUserCurrency (CurrencyType.ticket_blue,   user.blueTicket     +   itemData.quantity);
			}
			if(itemData.itemType.Equals(ItemType.yellowticket))
			{
				UpdateUserCurrency (CurrencyType.ticket_yellow, user.yellowTicket   +   itemData.quantity);
			}
			if(itemData.itemType.Equals(ItemType.greenticket))
			{
				UpdateUserCurrency (CurrencyType.ticket_green,  user.greenTicket    +   itemData.quantity);
			}
			if(itemData.itemType.Equals(ItemType.goldticket))
			{
				UpdateUserCurrency (CurrencyType.ticket_gold,   user.goldTicket     +   itemData.quantity);
			}
			if(itemData.itemType.Equals(ItemType.silverticket))
			{
				UpdateUserCurrency (CurrencyType.ticket_silver, user.silverTicket   +   itemData.quantity);
			}

			// Capacity items add a fixed Config step regardless of quantity. House, breed and
			// child capacity refresh the center panel; jockey capacity does not.
			if (itemData.itemType.Equals(ItemType.House_Capacity)) {
				user.houseCapacity += Config.houseExCapacity;
				GameFlow.RefreshCenterPanel (false);
			}
			if(itemData.itemType.Equals(ItemType.Breed_Capacity))
			{
				user.farmCapacity += Config.breedFarmExCapacity;
				GameFlow.RefreshCenterPanel(false);
			}
			if(itemData.itemType.Equals(ItemType.Child_Capacity))
			{
				user.childFarmCapacity += Config.childFarmExCapacity;
				GameFlow.RefreshCenterPanel(false);
			}
			if(itemData.itemType.Equals(ItemType.Jockey_Capacity))
			{
				user.jockeyCapacity += Config.jockeyExCapacity;
			}
		}
	}

	/// <summary>
	/// Stores the new level for the facility type, adding the entry if it is absent.
	/// </summary>
	public static void facilityUpgrade(TrainType type, int level)
	{
		if(user.facilityDict.ContainsKey(type))
		{
			user.facilityDict[type] = level;
		}else
		{
			user.facilityDict.Add(type, level);
		}
	}



	/// <summary>
	/// count is the new total, not a delta. Only exactly 0 removes the entry from both maps; any
	/// other value, including a negative one, is stored. A new runtime entry clones
	/// Database.foodDict[id], which throws KeyNotFoundException for an unknown ID after
	/// user.foodDict has already been changed.
	/// </summary>
	public static void EditFood(int id, int count)
	{
		if(count == 0)
		{
			user.foodDict.Remove(id);
			RuntimeData.userfoodDict.Remove(id);
		}else
		{
			if(user.foodDict.ContainsKey(id))
			{
				user.foodDict[id] = count;
			}else
			{
				user.foodDict.Add(id, count);
			}

			if(RuntimeData.userfoodDict.ContainsKey(id))
			{
				RuntimeData.userfoodDict[id].count = count;
			}else
			{
				var item = Database.foodDict[id].Clone();
				item.count = count;
				RuntimeData.userfoodDict.Add(id, item);
			}
		}
	}

	/// <summary>
	/// Same pattern as EditFood, applied to the consumable maps and Database.consumableItemDict.
	/// </summary>
	public static void EditConsumableItem(int id, int count)
	{
		if(count == 0)
		{
			user.consumableItemDict.Remove(id);
			RuntimeData.userConsumableItemDict.Remove(id);
		}
		else
		{
			if(user.consumableItemDict.ContainsKey(id))
			{
				user.consumableItemDict[id] = count;
			}else
			{
				user.consumableItemDict.Add(id, count);
			}

			if(RuntimeData.userConsumableItemDict.ContainsKey(id))
			{
				RuntimeData.userConsumableItemDict[id].count = count;
			}else
			{
				var item = Database.consumableItemDict[id].Clone();
				item.count = count;
				RuntimeData.userConsumableItemDict.Add(id, item);
			}
		}
	}

	/// <summary>
	/// Unlike the other Edit methods, a nonzero count for an ID absent from Database.horseCardDict
	/// changes nothing. Otherwise it sets the count and rebuilds the whole expanded horseCardList.
	/// </summary>
	public static void EditHorseCard(int id, int count)
	{
		if(count == 0)
		{
			user.horseCardDict.Remove(id);
			// Every matching card is removed from the expanded list, since several copies may
			// exist.
			RuntimeData.horseCardList.RemoveAll(c => c.ID == id);

		}
		else
		{
			if(Database.horseCardDict.ContainsKey(id))
			{
				var card = Database.horseCardDict[id].Clone();

				if(user.horseCardDict.ContainsKey(id))
				{
					user.horseCardDict[id] = count;
				}else
				{
					user.horseCardDict.Add(id, count);
				}

				RuntimeData.RenewHorseCardList();
			}
		}
	}

	/// <summary>
	/// Same pattern as EditFood, applied to the accessory maps and Database.accessoryDict.
	/// </summary>
	public static void EditAccessory(int id, int count)
	{
		if(count == 0)
		{
			user.accessoryDict.Remove(id);
			RuntimeData.userAccessoryDict.Remove(id);
		}else
		{
			if(user.accessoryDict.ContainsKey(id))
			{
				user.accessoryDict[id] = count;
			}else
			{
				user.accessoryDict.Add(id, count);
			}

			if(RuntimeData.userAccessoryDict.ContainsKey(id))
			{
				RuntimeData.userAccessoryDict[id].count = count;
			}else
			{
				var item = Database.accessoryDict[id].Clone();
				item.count = count;
				RuntimeData.userAccessoryDict.Add(id, item);
			}
		}
	}

	/// <summary>
	/// Adds one gear clone under its worldID. An unknown catalogue ID or an already-owned worldID
	/// is ignored. No userGearUsedDict entry is created.
	/// </summary>
	public static void AddGear(int id, int worldID)
	{
		if(Database.gearDict.ContainsKey(id) && (!RuntimeData.userGearDict.ContainsKey(worldID)))
		{
			var gear = Database.gearDict[id].Clone();
			gear.worldID = worldID;
			RuntimeData.userGearDict.Add(worldID, gear);		
		}
	}

	/// <summary>
	/// Drops the piece and any jockey assignment for it. Remove ignores keys that are absent.
	/// </summary>
	public static void SellGear(int worldID)
	{
		RuntimeData.userGearDict.Remove(worldID);
		RuntimeData.userGearUsedDict.Remove(worldID);
	}

	/// <summary>
	/// A jID of 0 or less unequips. A positive jID only reassigns a worldID already present in
	/// userGearUsedDict; an absent worldID stays absent.
	/// </summary>
	public static void EditGear(int worldID, int jID)
	{
		if(jID <= 0)
		{
			RuntimeData.userGearUsedDict.Remove(worldID);
		}
		else
		{
			if(RuntimeData.userGearUsedDict.ContainsKey(worldID))
			{
				RuntimeData.userGearUsedDict[worldID] = jID;
			}
		}
	}

	/// <summary>
	/// Text mail is matched by ID alone. Reward mail must match both ID and special, so two rewards
	/// sharing an ID can be removed separately.
	/// </summary>
	public static void DeleteMail(int ID, int specialValue, MailType mailType)
	{
		if(mailType == MailType.text)
		{
			RuntimeData.mailList.RemoveAll(mail => mail.ID.Equals(ID));
		}else{
			RuntimeData.mailRewardList.RemoveAll(mail => mail.ID.Equals(ID) && mail.special.Equals(specialValue));
		}
	}

	/// <summary>
	/// Records the achievement as completed but unclaimed (false). An existing entry, claimed or
	/// not, is left as it is.
	/// </summary>
	public static void CompleteAchievement(int ID)
	{
		if(!user.achievementStatus.ContainsKey(ID))
		{
			user.achievementStatus.Add(ID, false);
		}
	}

	/// <summary>
	/// Marks the achievement claimed only if CompleteAchievement recorded it first; otherwise
	/// nothing happens.
	/// </summary>
	public static void ClaimAchievement(int ID)
	{
		if(user.achievementStatus.ContainsKey(ID))
		{
			user.achievementStatus[ID] = true;
		}
	}


}
