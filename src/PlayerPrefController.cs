/*
 * Persists tutorial progress flags, sound mute settings, two counters and a list of pending iOS
 * purchase receipts in Unity PlayerPrefs. Each static property reads PlayerPrefs on every get.
 * Flag and mute setters write and save only when the value changes, and they also copy the value
 * into the matching public field of the single instance. That instance is set in Awake, so using
 * any flag or mute property before this component wakes throws a NullReferenceException. The
 * counters and the receipt list don't touch the instance.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class PlayerPrefController : MonoBehaviour
{
	/// <summary>
	/// Set by Awake; a later Awake replaces it.
	/// </summary>
	public static PlayerPrefController instance;

	/// <summary>
	/// These fields mirror the stored values and are refreshed on each property get. Assigning one
	/// of them directly does not write to PlayerPrefs.
	/// </summary>
	public bool _firstInGame;                                   //第一次进入游戏开始动画
	public int _firstInFarm;                                    //第一次进入牧场 家 ;0:home内容全部引导 10:只home跳转TAB
	public int _firstInRace;                                    //第一次进入赛场;0:home内容全部引导 10:只home跳转TAB
	public bool _firstEndRace;                                  //第一次出发(AdHoc Tutorial)
	public bool _firstInJockey;                                 //第一次进入骑手住所
	public bool _firstInShop;                                   //第一次进入商店
	public bool _firstInAnnouncement;                           //第一次进入公告
	public bool _firstInAuction;                         		//第一次进入竞拍行
	public bool _muteBGM;										//禁用BGM
	public bool _muteSFX;										//禁用SFX

	/// <summary>
	/// Storage keys. Renaming one leaves the value saved under the old key unread.
	/// </summary>
	public const string PP_firstInGame = "tutorial_firstInGame";
	public const string PP_firstInFarm = "tutorial_firstInFarm";
	public const string PP_firstInRace = "tutorial_firstInRace";
	public const string PP_firstEndRace = "tutorial_firstEndRace";
	public const string PP_firstInJockey = "tutorial_firstInJockey";
	public const string PP_firstInShop = "tutorial_firstInShop";
	public const string PP_firstInAnnouncement = "tutorial_firstInAnnouncement";
	public const string PP_firstInAuction = "tutorial_firstInAuction";
	public const string PP_muteBGM = "tutorial_muteBGM";
	public const string PP_muteSFX = "tutorial_muteSFX";

	public const string PP_MessageCount = "MessageCount"; //计数器
	public const string PP_MailCount = "MailCount";     //计数器

	public const string PP_IOS_Transaction = "IOS_Transaction";     //未补单游戏币购买(IOS)


	public static bool firstInGame
	{
		get{
			// A missing key defaults to 1, so on a fresh install every tutorial flag reads true,
			// meaning not yet seen.
			instance._firstInGame = PlayerPrefs.GetInt(PP_firstInGame, 1) == 0? false: true;
			return instance._firstInGame;
		}
		set{
			// Compares against the stored value through the getter, so setting an unchanged value
			// skips the write and the Save.
			if(firstInGame != value){
				instance._firstInGame = value;
				if(value){
					PlayerPrefs.SetInt(PP_firstInGame, 1);
				}else{
					PlayerPrefs.SetInt(PP_firstInGame, 0);
				}
				PlayerPrefs.Save();
			}
		}
	}

	public static int firstInFarm
	{
		get{
			// Defaults to 0, which per the field notes means the full home guide.
			instance._firstInFarm = PlayerPrefs.GetInt(PP_firstInFarm, 0);
			return instance._firstInFarm;
		}
		set{
			if(firstInFarm != value){
				instance._firstInFarm  = value;
				PlayerPrefs.SetInt(PP_firstInFarm, value);
				PlayerPrefs.Save();
			}
		}
	}
	public static int firstInRace
	{
		get{
			instance._firstInRace = PlayerPrefs.GetInt(PP_firstInRace, 0);
			return instance._firstInRace;
		}
		set{
			if(firstInRace != value){
				instance._firstInRace  = value;
				PlayerPrefs.SetInt(PP_firstInRace, value);
				PlayerPrefs.Save();
			}
		}
	}
	public static bool firstEndRace
	{
		get{
			instance._firstEndRace = PlayerPrefs.GetInt(PP_firstEndRace, 1) == 0? false: true;
			return instance._firstEndRace;
		}
		set{

			if(firstEndRace != value){
				instance._firstEndRace  = value;
				PlayerPrefs.SetInt(PP_firstEndRace, value?1:0);
				PlayerPrefs.Save();
			}
		}
	}

	public static bool firstInJockey
	{
		get{
			instance._firstInJockey = PlayerPrefs.GetInt(PP_firstInJockey, 1) == 0? false: true;
			return instance._firstInJockey;
		}
		set{

			if(firstInJockey != value){
				instance._firstInJockey = value;
				PlayerPrefs.SetInt(PP_firstInJockey, value?1:0);
				PlayerPrefs.Save();
			}
		}
	}

	public static bool firstInShop
	{
		get{
			instance._firstInShop = PlayerPrefs.GetInt(PP_firstInShop, 1) == 0? false: true;
			return instance._firstInShop;
		}
		set{

			if(firstInShop != value){
				instance._firstInShop = value;
				PlayerPrefs.SetInt(PP_firstInShop, value?1:0);
				PlayerPrefs.Save();
			}
		}
	}

	public static bool firstInAnnouncement
	{
		get{
			instance._firstInAnnouncement = PlayerPrefs.GetInt(PP_firstInAnnouncement, 1) == 0? false: true;
			return instance._firstInAnnouncement;
		}
		set{

			if(firstInAnnouncement != value){
				instance._firstInAnnouncement = value;
				PlayerPrefs.SetInt(PP_firstInAnnouncement, value?1:0);
				PlayerPrefs.Save();
			}
		}
	}

	public static bool firstInAuction
	{
		get{
			instance._firstInAuction = PlayerPrefs.GetInt(PP_firstInAuction, 1) == 0? false: true;
			return instance._firstInAuction;
		}
		set{

			if(firstInAuction != value){
				instance._firstInAuction = value;
				PlayerPrefs.SetInt(PP_firstInAuction, value?1:0);
				PlayerPrefs.Save();
			}
		}
	}

	/// <summary>
	/// Marks every tutorial except firstInGame as done, setting farm and race to 10 instead of
	/// clearing them. Each setter saves separately, so this can cause up to seven writes.
	/// </summary>
	public static void SetOldUser()
	{
		firstInFarm = 10;
		firstInRace = 10;
		firstEndRace = false;
		firstInJockey = false;
		firstInShop = false;
		firstInAnnouncement = false;
		firstInAuction = false;
	}

	public static bool muteBGM
	{
		get{
			// Mute flags default to 0, so sound is on until the player mutes it.
			instance._muteBGM = PlayerPrefs.GetInt(PP_muteBGM, 0) == 0? false: true;
			return instance._muteBGM;
		}
		set{
			if(muteBGM != value){
				instance._muteBGM = value;
				PlayerPrefs.SetInt(PP_muteBGM, value?1:0);
				PlayerPrefs.Save();
			}
		}
	}
	public static bool muteSFX
	{
		get{
			instance._muteSFX = PlayerPrefs.GetInt(PP_muteSFX, 0) == 0? false: true;
			return instance._muteSFX;
		}
		set{
			if(muteSFX != value){
				instance._muteSFX = value;
				PlayerPrefs.SetInt(PP_muteSFX, value?1:0);
				PlayerPrefs.Save();
			}
		}
	}

	//累积Message计数器
	public static int MessageCount
	{
		// Writes and saves on every set, even when the value is unchanged.
		set {
			PlayerPrefs.SetInt (PP_MessageCount, value);
			PlayerPrefs.Save ();
		}

		get {
			return PlayerPrefs.GetInt (PP_MessageCount, 0);
		}
	}
	//累积Mail计数器
	public static int MailCount
	{
		set {
			PlayerPrefs.SetInt (PP_MailCount, value);
			PlayerPrefs.Save ();
		}

		get {
			return PlayerPrefs.GetInt (PP_MailCount, 0);
		}
	}

	//未补单游戏币购买(IOS)
	public static List<string> transactionReceiptList
	{
		get{
			// With nothing stored, Split returns one empty string, so the list starts as [""].
			// Receipts are joined with commas, so a receipt containing a comma comes back as
			// several entries.
			string dataString = PlayerPrefs.GetString (PP_IOS_Transaction, string.Empty);
			string[] strArray = dataString.Split (',');
			return strArray.ToList ();
		}

		set
		{
			// Replaces the whole stored string with the joined list.
			string[] strArray = value.ToArray ();
			string dataString = string.Join (",", strArray);
			PlayerPrefs.SetString(PP_IOS_Transaction, dataString);
			PlayerPrefs.Save();
		}
	}
	/// <summary>
	/// Read-modify-write of the whole list; duplicate receipts are kept.
	/// </summary>
	public static void AddTransaction(string receipt)
	{
		List<string> receiptList = transactionReceiptList;
		receiptList.Add(receipt);
		transactionReceiptList = receiptList;
	}
	/// <summary>
	/// List.Remove drops only the first matching entry, so a receipt added twice needs two calls.
	/// </summary>
	public static void RemoveTransaction(string receipt)
	{
		List<string> receiptList = transactionReceiptList;
		if (receiptList.Contains (receipt)) {
			receiptList.Remove (receipt);
		}
		transactionReceiptList = receiptList;
	}
	/// <summary>
	/// Must run before any flag or mute property is used, since their getters write to instance
	/// fields.
	/// </summary>
	public void Awake()
	{
		instance = this;
	}


}
