/*
 * Builds a profile popup for one user. Setup fills the detail tab from a BaseUser, taken from the
 * caller's Param or from the logged-in runtime user when none is given. The isMe flag decides
 * whether the edit, ranking and prize controls appear. LateSetup wires the main tab panel and two
 * sub-tab panels, whose callbacks rebuild the trophy, horse-book or last-race scroll views when
 * those tabs are selected. Renaming is a chain of dialogs and a request that ends in Refresh. Show
 * and Dismiss pair a black fade with a scale animation on root.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using API.User;
using Data;

public class UserInfo_View : View
{
	/// <summary>
	/// Argument for Setup; isMe also controls which main tabs LateSetup hides.
	/// </summary>
	public class Param
	{
		public BaseUser user;
		public bool isMe;
	}

	public UIComponent root;
	public UIButton closeButton;
	public UITabPanel mainTabPanel;

	public GameObject infoRoot;
	public Transform userIconRoot;
	UserIcon userIcon;
	public TextMesh userName;
	public TextMesh userID;
	public UIButton changeNameButton;
	public UIButton changeIconButton;
	
	public TextMesh battleCount;
	public TextMesh win1stCount;
	public TextMesh win2ndCount;
	public TextMesh win3rdCount;
	
	public Transform prizeT;
	public TextMesh prizeCount;
	public TextMesh breedCount;
	public TextMesh hostJockeyCount;
	
	public TextMesh metalMasterCount;
	public TextMesh metalChallengeCount;
	public TextMesh metalG1Count;
	public TextMesh metalG2Count;
	public TextMesh metalG3Count;
	public tk2dSprite metal;
	public UIButton worldRankButton;
	
	public GameObject trophyRoot;
	public UITabPanel trophyTabPanel;
	public ScrollView trophyScrollView;
	public TextMesh trophyCount;
	public List<UIComponent> trophyList = new List<UIComponent>();
	
	public GameObject bookRoot;
	public UITabPanel bookTabPanel;
	public ScrollView bookScrollView;
	public TextMesh bookCount;
	public List<UIComponent> galaryList = new List<UIComponent>();

	/// <summary>
	/// Set by SetupLastRecord so the last-race request runs at most once per view instance, even if
	/// tab 3 is selected again.
	/// </summary>
	bool recordInited = false;
	public ScrollView recordScrollView;
	List<UIComponent> recordUIComList = new List<UIComponent>();

	public BaseUser user; //是誰的info，isMe為false時為別人的user
	public bool isMe = true;

	public override void Setup(object obj = null)
	{
		closeButton.Setup(delegate {
			ViewController.ClosePopupView( viewIdentifier );
		}, string.Empty);

		// A non-null obj of any type other than Param throws InvalidCastException at the cast.
		if( obj != null )
		{
			user = ((Param)obj).user;
			isMe = ((Param)obj).isMe;
		}

		// Without a Param, the logged-in user is shown and isMe keeps its field value, true by
		// default.
		if( user == null )		
			user = Game.RuntimeData.user;

		userIcon = ZALLALOR_ResourcesController.Create<UserIcon>(PrefabID.UserIcon, userIconRoot);
		userIcon.ScaleTransformTo(0.8f);
		userIcon.Setup(user, true);

        if (isMe)
        {
		    // Two handlers are added so that one tap both plays the click sound and opens the icon
		    // picker; for other users neither is attached.
		    userIcon.button.OnTap += ()=>{
			    AudioController.PlaySFX (SFX_ID.UI_Click);	
		    };
		    
		    userIcon.button.OnTap += ()=> {  // main, conversation views 共用，只有自己能換。
			    ViewController.ShowPopupView( ViewIdentifier.UserIcon_View );
		    };    
        }

		TextControl.SetText(userName, user.name);
		TextControl.SetText(userID, "ID: " + user.userID);

		changeNameButton.gameObject.SetActive(isMe);
		changeIconButton.gameObject.SetActive(isMe);

		if( isMe )
		{
			changeNameButton.Setup(delegate {
				AskChangeName();
			}, Translate.T("keyword.change") + Translate.T("keyword.name"));			
			
            changeIconButton.Setup(delegate {
                ViewController.ShowPopupView( ViewIdentifier.UserIcon_View );
            }, Translate.T("ui.changeUserIcon"));
		}

		// Always hidden for others; for self, the branch below shows it only when a ranking URL is
		// configured.
		worldRankButton.gameObject.SetActive(isMe);

		if (isMe)
		{
			if (!string.IsNullOrEmpty(Game.Config.rankingUrl))	
			{
				worldRankButton.gameObject.SetActive(true);
				worldRankButton.Setup(delegate {
					// The query is appended by plain concatenation, so rankingUrl must already end
					// in a separator such as "?". It uses the runtime user's uid and session, not
					// this.user.
					Game.GameBase.OpenURL( Game.Config.rankingUrl + "uid=" + Game.RuntimeData.user.uid + "&session=" + Game.RuntimeData.user.session );
				}, Translate.T("keyword.WorldRank"));				
			}
			else
			{
				worldRankButton.gameObject.SetActive(false);
			}
		}

		TextControl.SetText(battleCount, "" + user.raceRecord.all);
		TextControl.SetText(win1stCount, "" + user.raceRecord.win);
		TextControl.SetText(win2ndCount, "" + user.raceRecord.second);
		TextControl.SetText(win3rdCount, "" + user.raceRecord.third);

		prizeT.gameObject.SetActive(isMe);
		// The text is still written while the row is hidden; the tenthousand keyword is appended
		// after the raw totalPrize number.
		TextControl.SetText(prizeCount, user.totalPrize + Translate.T("keyword.tenthousand"));

		hostJockeyCount.gameObject.SetActive(isMe);
		// Counts the runtime data's dictionary, so it reflects the local player whatever user is
		// shown.
		TextControl.SetText(hostJockeyCount, Game.RuntimeData.hostJockeyDict.Count + "");
		
		TextControl.SetText(metalMasterCount, "" + user.master);
		TextControl.SetText(metalChallengeCount, "" + user.cc);
		TextControl.SetText(metalG1Count, "" + user.G1);
		TextControl.SetText(metalG2Count, "" + user.G2);
		TextControl.SetText(metalG3Count, "" + user.G3);
		// The metal sprite shows only when lastSeason is nonzero.
		metal.gameObject.SetActive(!(user.lastSeason == 0));
	}

	public void AskChangeName()
	{
		// ShowChangeNameDialog is handed to the spend dialog, so the name input is only reached
		// through this cost prompt for Cost_ChangeName gold.
		DialogController.Show(DialogTemplete.GetAskSpendDialogSetting(CurrencyType.gold, Translate.T("dialog.confirmChangeName"), Game.Config.Cost_ChangeName, ShowChangeNameDialog));
	}

    public void ShowChangeNameDialog()
    {
		// maxLength caps typing here; ConfirmName is where the minimum length is checked.
		ViewController.ShowPopupView( ViewIdentifier.InputPopup_View, new InputPopup_View.Parameter()
			{ 
				title = Translate.T("ui.register.inputName"),
				maxLength = Game.Config.Max_UserName_Length,
				onOK = (string name) => { 
					ConfirmName(name); 
				}
				, autoClose = true
			} );
    }

	public void ConfirmName(string name)
	{	
		bool nameCheck = false;

		// Inclusive bounds: with min 2 and max 8, a 2-letter name passes and a 9-letter one fails.
		// A null name would throw on Length.
		if( name.Length >= Game.Config.Min_UserName_Length && name.Length <= Game.Config.Max_UserName_Length )
			nameCheck = true;
		
		if( !nameCheck )
		{
			DialogController.ShowTalk(0, 
				new List<string>()		// Character name warning
				{ Translate.T("error.userNameWarning", "@num1", Game.Config.Min_UserName_Length, "@num2", Game.Config.Max_UserName_Length)}
				);
			// Nothing else runs after the warning; the user has to start the rename flow again.
			return;
		}

		var dialog = new DialogSetting(Translate.T("dialog.confirmNewName", "@name", name), 
					Translate.T("keyword.ok"), delegate {
						ChangeName(name);
					}, 
					Translate.T("keyword.back"));

		DialogController.Show(dialog);
	}

	public void ChangeName(string name)
	{
		// Only a success callback is given, and it redraws through Refresh instead of using the
		// name string.
		var request = new Rename(name, delegate {
			DialogController.Show(Translate.T("dialog.renameSuccess"));
			Refresh();
		});
		request.Request();
	}

	/// <summary>
	/// Reads Game.RuntimeData.user, not this.user, so it matches the panel only when isMe. It also
	/// needs userIcon from Setup.
	/// </summary>
	public void Refresh()
	{
		var u = Game.RuntimeData.user;
		TextControl.SetText(userName, u.name);
		userIcon.Setup(u.iconID);
	}

	public override void LateSetup()
	{
		// Sub-tab indexes 0, 1 and 2 select the G1, G2 and G3 lists in SetupTrophyScrollView.
		trophyTabPanel.Setup(SetupTrophyScrollView, new string[]{Translate.T("keyword.G1"), Translate.T("keyword.G2"), Translate.T("keyword.G3")});
		bookTabPanel.Setup(SetupBookScrollView, new string[]{Translate.T("keyword.sire"), Translate.T("keyword.dam"), Translate.T("keyword.raceHorse")});
		mainTabPanel.Setup(OnMainTabChanged, new string[]{Translate.T("keyword.owner") + Translate.T("keyword.detail"), Translate.T("keyword.trophy"), Translate.T("keyword.book"), Translate.T("ui.lastRaceRecord")});

		// Only the book and last-race tabs are hidden for other users; detail and trophy remain.
		if( !isMe )
		{
			mainTabPanel.HideTab( 2 );
			mainTabPanel.HideTab( 3 );
		}
	}

	public void OnMainTabChanged(int tabID)
	{
		// Tab 0 needs no work because Setup already filled it. The trophy and book tabs always
		// rebuild with sub-tab 0's data.
		if( tabID == 1 )
			SetupTrophyScrollView(0);
		if( tabID == 2 )
			SetupBookScrollView(0);
		if( tabID == 3 ) // LAST RACE
			SetupLastRecord();
	}

	public void SetupTrophyScrollView(int tabID)
	{
		// Both the view and the list are cleared first, so repeated tab switches don't pile up
		// items.
		trophyScrollView.Clear();
		trophyList.Clear();
		
		var dataList = new List<RaceGalaryData>();
		// Any tabID other than 0 or 1 falls through to the G3 list.
		if (tabID == 0)
			dataList = Game.Database.instance._g1GalaryList.ToList();
		else if (tabID == 1)
			dataList = Game.Database.instance._g2GalaryList.ToList();
		else 
			dataList = Game.Database.instance._g3GalaryList.ToList();
		
		for (int i = 0; i < dataList.Count; i++)
		{
			// ToList copies only the list, so isOwned is written onto the shared database records
			// and recomputed from user.raceGalary on each build.
			dataList[i].isOwned = user.raceGalary.Contains(dataList[i].raceID);

			var trophy = ZALLALOR_ResourcesController.Create<TrophyOption>(PrefabID.TrophyOption);
			trophy.Setup(dataList[i]);
			trophyList.Add(trophy);
		}		
		trophyScrollView.SetupAutoArrangeContainer(trophyList);
	}
	
	public void SetupBookScrollView(int tabID)
	{
		bookScrollView.Clear();
		galaryList.Clear();
		
		List<Data.HorseGalaryData> dataList = new List<Data.HorseGalaryData>();
		if (tabID == 0)
			dataList = Game.Database.horseCardGalaryDict.Values.ToList();
		else if (tabID == 1)
			dataList = Game.Database.breedGalaryDict.Values.ToList();
		else 
			dataList = Game.Database.childGalaryDict.Values.ToList();
		
		for (int i = 0; i < dataList.Count; i++)
		{
			// Ownership comes from the runtime user's galary and horse cards; this tab only
			// appears when isMe. The flag is only ever set to true, so a record already true stays
			// true.
			if (Game.RuntimeData.user.horseGalary.Contains(dataList[i].galaryID) || Game.RuntimeData.horseCardList.Exists(hCard => hCard.worldID == dataList[i].galaryID))
				dataList[i].isOwned = true;
			
			var horseCard = ZALLALOR_ResourcesController.Create<HorseGalaryCard>(PrefabID.HorseGalaryCard);
			// The second argument is true only for the race-horse sub-tab.
			horseCard.Setup(dataList[i], tabID == 2);
			horseCard.ScaleTransformTo(0.7f);
			galaryList.Add(horseCard);
		}
		
		bookScrollView.SetupAutoArrangeContainer(galaryList);
	}


	public void SetupLastRecord()
	{
		// Later visits keep the list built from the first response.
		if( recordInited ) return;

		recordInited = true;
		GetRecord();
	}

	public void GetRecord ()
	{
		// lastRecordID comes from the runtime user, so this is always the local player's last
		// race.
		var request = new API.Race.Api_GetResult(Game.RuntimeData.user.lastRecordID, GetRecordSuccess);
		request.Request();
	}

	public void GetRecordSuccess(API.Race.Api_GetResult.RaceResult result)
	{
		recordScrollView.Clear();
		recordUIComList.Clear();

		var horseDict = result.horseDict;
		var raceRecordDict = result.raceRecordDict;
		var racePrize = result.racePrize;
		var raceData = result.raceData;

		//result icon
		var resultIcon = ZALLALOR_ResourcesController.Create<RaceResultIcon> (PrefabID.RaceResultIcon);
		resultIcon.Setup (racePrize.placing);
		recordUIComList.Add (resultIcon);

		// A prize row is added only for a positive amount. Tokens and bet tokens share one row;
		// for example, 3 plus 2 shows 5.
		if (racePrize.prize > 0) {
			var resultIcon2 = ZALLALOR_ResourcesController.Create<RaceResultPrize> (PrefabID.RaceResultPrize);
			resultIcon2.transform.SetLocalZ (-200f);
			resultIcon2.Setup (CurrencyType.cash, racePrize.prize);
			recordUIComList.Add (resultIcon2);
		}

		if (racePrize.betToken > 0 || racePrize.token > 0) {
			var resultIcon3 = ZALLALOR_ResourcesController.Create<RaceResultPrize> (PrefabID.RaceResultPrize);
			resultIcon3.transform.SetLocalZ (-200f);
			resultIcon3.Setup (CurrencyType.token, racePrize.token + racePrize.betToken);
			recordUIComList.Add (resultIcon3);
		}

		if (racePrize.ticketType > 0) {
			var resultIcon4 = ZALLALOR_ResourcesController.Create<RaceResultPrize> (PrefabID.RaceResultPrize);
			resultIcon4.transform.SetLocalZ (-200f);
			// ticketType is cast straight to CurrencyType, so ticket codes must line up with that
			// enum's values.
			resultIcon4.Setup ((CurrencyType)racePrize.ticketType, racePrize.ticketQty);
			recordUIComList.Add (resultIcon4);
		}

		//get horse total time
		foreach (var attendHorse in horseDict) {
			// Horses missing from raceRecordDict keep whatever totalRaceTime they already had.
			if (raceRecordDict.ContainsKey (attendHorse.Key))
				attendHorse.Value.totalRaceTime = raceRecordDict [attendHorse.Key].totalTime;
		}

		//pop
		if (!raceData.canBet) {
			var orderHorse = horseDict.Values.OrderBy (h => h.betRatio).ToList ();
			var popDict = new Dictionary<int, int> ();
			for (int i = 0; i < orderHorse.Count; i++) 
				popDict.Add (orderHorse [i].horseAttendIndex, i + 1);
			foreach (var attendHorse in horseDict.Values)
				attendHorse.pop = popDict [attendHorse.horseAttendIndex];
		}

		//result
		var resultEnd = ZALLALOR_ResourcesController.Create<HorseForm_End> (PrefabID.FormPanel_End);
		resultEnd.Setup (-1, horseDict, raceData.canBet, raceData.distance);
		recordUIComList.Add (resultEnd);
		
		recordScrollView.SetupAutoArrangeContainer(recordUIComList);
	}

	public override void Show(System.Action onComplete = null)
	{
		// onComplete goes only to the scale-in animation, not to the fade.
		Game.GameBase.FadeInBlackAtPopupLayer(0.5f);
		root.ScaleIn(onComplete);
	}

	public override void Dismiss(System.Action onComplete = null, ViewIdentifier nextViewID = ViewIdentifier.NULL)
	{
		// This override does not call the base Dismiss, so AfterDismiss is not run for this view.
		Game.GameBase.FadeOutBlack();
		root.ScaleOut(onComplete);
	}
}
