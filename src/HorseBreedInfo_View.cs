/*
 * Shows one horse's details in a popup. Setup takes a Data.HorseData and picks one of two layouts.
 * A child horse gets a countdown toward data.endTime and a house button. Any other horse gets a
 * breeding-progress bar, a feed panel that takes dragged food cards, and a breed button. The
 * fields data and remainTimeS are shared across calls: UpdateTime refreshes remainTimeS every
 * second, and the house button and the rename callback read it when they run. Server replies
 * replace data and the runtime dictionaries. ShowTutorial advances the farm tutorial one step per
 * call, from Show, RenameChild and GoHouseSuccess.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Data;
using CellClass;
public class HorseBreedInfo_View : View
{
	
	/// <summary>
	/// Local Y that root is moved to for non-child horses, whose layout also shows the feed panel.
	/// </summary>
	const float dialogUpPos = 85;
	const float subPanelShowPos = 0;
	const float subPanelHidePos = 160;
	
	public UIComponent root;
	public UIButton closeButton;
	public RankIcon horseRank;
	public TextMesh nameLabel;
	public HorseSex sex;
	public HorseTrackType track;
	public HorseFur horseFur;
	
	public UITabButton extraSkill1;
	public UITabButton extraSkill2;
	
	public tk2dSprite image;
	public HorseBreedType breedType;	//類別
	public TextMesh fatherLabel;
	public TextMesh motherLabel;
	public TextMesh descLabel;
	public UIProgressBar bar;
	
	public RankIconSmall speedRank;
	public RankIconSmall staminaRank;
	public RankIconSmall boostRank;
	public RankIconSmall gutRank;
	public RankIconSmall turnRank;
	public RankIconSmall startRank;
		
	public UIButton houseButton;
	public UIButton feedButton;
	public UIButton breedButton;
	public UIButton sellButton;
	public UIButton lineageButton;
	
	public UIComponent feedPanel;
	public ScrollView foodScrollView;
	public Button feedDropArea;
	public List<UIComponent> foodList;

	public tk2dSpriteCollectionData horseIconCollection;
	public tk2dSpriteCollectionData childIconCollection;
		
	/// <summary>
	/// Horse being shown; set by Setup and replaced by rename and feed replies, so closures read
	/// its current value when they run.
	/// </summary>
	public Data.HorseData data;
	
	/// <summary>
	/// Seconds left until data.endTime. UpdateTime writes it, and only child horses schedule
	/// UpdateTime; otherwise it keeps its default of 0.
	/// </summary>
	int remainTimeS;

	public override void Setup(object obj = null)
	{
		// obj must be a Data.HorseData; any other type makes this cast throw.
		data = (Data.HorseData)obj;
		
		closeButton.Setup(()=> {
			ViewController.ClosePopupView(viewIdentifier);
		}, string.Empty);
		
		TextControl.SetText(nameLabel, data.name);
		horseRank.Setup(data.GetRank(HorseStatus.overall));
		sex.Setup(data.sex);
		track.Setup((TrackType)data.track);
		horseFur.Setup(data.color);
		breedType.Setup(data);
		if(data.horseType == HorseType.Child)
		{
			// Child horses use a separate sprite collection and the fur's icon name with "_s"
			// appended; both look up furDict by data.color.
			image.SetSprite(childIconCollection, Game.Database.furDict[data.color].horseIconSpriteName+"_s");
		}
		else
		{
			image.SetSprite(horseIconCollection, Game.Database.furDict[data.color].horseIconSpriteName);
		}

		// The first pedigree entry holds the parent names: index 0 is shown as father and index 1
		// as mother.
		TextControl.SetText(fatherLabel, Translate.T("keyword.father")+": "+ data.pedigree[0][0] );
		TextControl.SetText(motherLabel, Translate.T("keyword.mother")+": "+ data.pedigree[0][1] );
				
		#region 特定需求
		if(data.horseType == HorseType.Child)
		{
			TextControl.SetText(descLabel, Translate.T("ui.houseRemainTime"));
			bar.label.transform.SetLocalY(0);
			// Runs UpdateTime now and then once a second. It stops through CancelInvoke, either in
			// UpdateTime once time is up or in Dismiss.
			InvokeRepeating("UpdateTime", 0, 1);
			// remainTimeS is read at click time. With time left the player is asked to pay gold;
			// at zero or below the free request is used.
			houseButton.Setup(()=>{
				if(remainTimeS > 0){
					GoToHouseNow(remainTimeS);
				}else{
					GoToHouse(false);
				}
			}, Translate.T("ui.goHouseNow"));
			feedButton.gameObject.SetActive(false);
			breedButton.gameObject.SetActive(false);
			feedPanel.gameObject.SetActive(false);
		}else{
			TextControl.SetText(descLabel, Translate.T("ui.breedRemainTime"));
			bar.label.transform.SetLocalY(32);
			// The bar text is used over limit, e.g. breedUsed 2 and breedLimit 5 give "2/5".
			bar.SetProgress(data.breedProgress, data.breedUsed+"/"+data.breedLimit);
			houseButton.gameObject.SetActive(false);
			feedButton.gameObject.SetActive(false);
			breedButton.Setup(Breed, Translate.T("keyword.breed"));
			feedPanel.gameObject.SetActive(true);
			root.transform.SetLocalY(dialogUpPos);
			feedDropArea.OnDropIn += FoodDropIn;
			RefreshFoodList();
		}
		#endregion
		
		// Each skill tab is shown only for a positive factor, whose value forms the translation
		// key, e.g. 3 gives "keyword.horseSkill.3".
		extraSkill1.gameObject.SetActive(data.skillFactA >0);
		if(data.skillFactA > 0){
			extraSkill1.onSpriteName = "Icon_SPSkill_On";
			extraSkill1.Setup(Translate.T("keyword.horseSkill."+ data.skillFactA), null);
		}
		extraSkill2.gameObject.SetActive(data.skillFactB >0);
		if(data.skillFactB >0){
			extraSkill2.onSpriteName = "Icon_SPSkill_On";
			extraSkill2.Setup(Translate.T("keyword.horseSkill."+ data.skillFactB), null);
		}
		
		speedRank.Setup(data.GetRank(HorseStatus.speed));
		staminaRank.Setup(data.GetRank(HorseStatus.stamina));
		boostRank.Setup(data.GetRank(HorseStatus.boost));
		gutRank.Setup(data.GetRank(HorseStatus.gut));
		turnRank.Setup(data.GetRank(HorseStatus.turn));
		startRank.Setup(data.GetRank(HorseStatus.start));
		
		sellButton.Setup(Sell, Translate.T("keyword.sell"));
		lineageButton.Setup(ShowLineage, string.Empty);
	}
	public void UpdateTime()
	{
		var baseTime = Common.timestamp;
		// Both values are seconds. For example, endTime 1000 and timestamp 940.7 (cast to 940)
		// give 60 seconds left.
		remainTimeS = data.endTime - (int)baseTime;
		if(remainTimeS <= 0)
		{
			descLabel.gameObject.SetActive(false);
			bar.gameObject.SetActive(false);
		}else{
			// InverseLerp gives the fraction of the wait that has passed. For example, startTime
			// 900, endTime 1000 and now 940 give 0.4.
			bar.SetProgress(Mathf.InverseLerp(data.startTime, data.endTime, Common.timestamp)
				, Common.TimeText(remainTimeS));
		}
		
		// Once time is up, the button text switches to the free house label and the per-second
		// updates stop.
		if(remainTimeS <= 0){
			TextControl.SetText(houseButton.text, Translate.T("ui.goHouse"));
			CancelInvoke();
		}
	}
	
	void GoToHouse(bool useGold)
	{
		// A child must be named before it can move. RenameChild leads to ConfirmName, whose reply
		// calls back into GoToHouseNow or GoToHouse, so the move resumes after naming.
		if(data.isRenamed == false){
			RenameChild();
			return;
		}
		
		if(useGold == false)
		{
			// Free and gold paths both end in GoHouseSuccess; only the request type differs.
			API.Horse.GrowChild API_GrowChild = new API.Horse.GrowChild(data.ID, GoHouseSuccess);
			API_GrowChild.Request();
		}
		else
		{
			API.Horse.SpeedUpChild API_SpeedUpChild = new API.Horse.SpeedUpChild(data.ID, GoHouseSuccess);
			API_SpeedUpChild.Request();
		}
	}
	
	void GoToHouseNow(int remainSec)
	{
		DialogSetting setting = new DialogSetting();
		// The gold cost comes from the remaining seconds. Confirming the dialog retries through
		// the gold path.
		var cost = GameLogic.GoHouseCost(remainSec);
		
		DialogController.Show(DialogTemplete.GetAskSpendDialogSetting(CurrencyType.gold, Translate.T("dialog.confirm.GoHouseNow"), cost
			, ()=>{
				GoToHouse(true);
			}));
	}
	
	void GoHouseSuccess(Data.HorseData hData)
	{
		// Refreshes the centre panel, closes this popup, then shows a notice whose OK button runs
		// the next tutorial step.
		GameFlow.RefreshCenterPanel(false, true);
		ViewController.ClosePopupView(viewIdentifier);
		DialogController.Show(new DialogSetting(Translate.T("ui.horseGoHouse", "@name", data.name), Translate.T("keyword.ok"), ()=>{
			#region tutorial
			ShowTutorial();
			#endregion
		}));
	}
	
	void RenameChild()
	{
		bool haveCloseButton = true;
		// During the RenameChild1 tutorial step, the naming popup has no close button, so the
		// player cannot skip naming.
		if(TutorialController.farmStep == TutorialController.Step.RenameChild1){
			haveCloseButton = false;
		}
		
		int viewID = (int)ViewIdentifier.InputPopup_View;
		InputPopup_View.Parameter param = new InputPopup_View.Parameter();
		param.title = Translate.T("ui.breed.pleaseNaming");
		param.maxLength = Game.Config.Max_HorseName_Length;
		// The input popup stays open after OK; the rename reply closes it, so an empty name leaves
		// it up for another try.
		param.autoClose = false;
		param.haveCloseButton = haveCloseButton;
		param.onOK = (str)=>{ConfirmName(str);};
		param.instruction = Translate.T("ui.childNameInstruction", "@num1", Game.Config.Min_HorseName_Length, "@num2", Game.Config.Max_HorseName_Length);
		ViewController.ShowPopupView((ViewIdentifier)viewID, param);
		
		#region tutorial
		ShowTutorial();
		#endregion
	}
	
	void ConfirmName(string name)
	{
		// Only an empty name is refused here; it shows a warning and sends no request.
		if(name.Length == 0){
			_ShowNameWarning();
			return;
		}
		
		API.Horse.Rename rename_API = new API.Horse.Rename(
		(Data.HorseData horse)=>{
			ViewController.ClosePopupView(ViewIdentifier.InputPopup_View);
			//在這裡將取回的新名字data更新
			Game.RuntimeData.childHorseDict[data.ID] = horse;
			data = Game.RuntimeData.childHorseDict[data.ID];
			
			if(remainTimeS > 0){
				GoToHouseNow(remainTimeS);
			}else{
				GoToHouse(false);
			}
		}, data.ID, name);
		
		rename_API.Request();
	}
	
	void _ShowNameWarning()
	{
		DialogController.ShowTalk(0, new List<string>(){Translate.T("ui.breed.pleaseNaming")}, null);
	}
	void FoodDropIn(DraggableButton button, System.Action onComplete)
	{
		ItemCard item = button.GetComponent<ItemCard>();
		// Drops of anything other than a food card are ignored.
		if( item != null && item.isFood){
			var foodData = item.foodData;
			// With one item the player only confirms; with more, a slider picks a whole count from
			// 1 to the amount owned.
			if(foodData.count == 1){
				//只有1個不做滑動列
				DialogController.Show(new DialogSetting(Translate.T("ui.confirmUseFood", "@name", foodData.name), Translate.T("keyword.ok"), ()=>{ Feed(data.ID, foodData.ID, 1); }
					, Translate.T("keyword.back"), null));
			}else{
				ViewController.ShowPopupView(
					ViewIdentifier.SliderPopup_View
					, new SliderPopup_View.Parameter{
						title = Translate.T("ui.confirmUseFood", "@name", foodData.name),
						isInt = true, min = 1, max = foodData.count,
						onOK = (t)=>{confirmMultiFood(foodData, t);}
				});
			}
		}
	}
	
	void confirmMultiFood(Data.FoodData foodData, float t)
	{
		// The slider gives a float, and the count is rounded down, e.g. 3.0 becomes 3.
		int count = Mathf.FloorToInt(t);
		DialogController.Show(new DialogSetting(Translate.T("ui.confirmUseXFood", "@num", count, "@name", foodData.name), Translate.T("keyword.ok"), ()=>{ Feed(data.ID, foodData.ID, count); }
			, Translate.T("keyword.back"), null));
	}
	
	void RefreshFoodList()
	{
		// Both the scroll view and foodList are emptied first, so each refresh rebuilds the cards
		// rather than adding to them.
		foodScrollView.Clear();
		foodList.Clear();
		
		// Owned foods are listed by rank, highest first.
		List<Data.FoodData> foods =
			Game.RuntimeData.userfoodDict.Values.OrderByDescending((f)=>{return f.rank;})
			.ToList();
		foreach(var food in foods){
			var foodData = food;
			var item = ZALLALOR_ResourcesController.Create<ItemCard>(PrefabID.ItemCard);
			item.Setup_Draggable(foodData, foodScrollView);
			item.Setup_ItemCount(foodData.count);
			item.SetupOnHoldDetail(Direction.Right);
			item.ScaleTransformTo(0.7f);
			
			this.foodList.Add(item);
		}
		
		foodScrollView.SetupAutoArrangeContainer(this.foodList, null);
	}
	
	void Feed(int horseID, int foodID, int count)
	{
		var API_Feed = new API.Horse.Feed(horseID, foodID, count, FeedSuccess);
		API_Feed.Request();
	}
	
	void FeedSuccess(Data.HorseData hData)
	{
		RefreshFoodList();
		
		// Old and new values are compared before data is replaced. If the limit rose, e.g. from 3
		// to 4, the bar fills to 1, then a message shows, the bar resets to 0 with the new
		// used/limit text, and it animates to the new progress.
		int limit = data.breedLimit;
		int newBreedLimit = hData.breedLimit;
		float progress = data.breedProgress;
		float newProgress = hData.breedProgress;
		
		if(newBreedLimit > limit)
		{
			bar.ChangeValue(1, UIProgressBar.DescType.NONE, ()=>{
				string talk = Translate.T("dialog.breedLimitIncrease") + "#2";
				DialogController.ShowTalk(0, talk, null);
				bar.SetProgress(0, hData.breedUsed+"/"+newBreedLimit);
				bar.ChangeValue(newProgress);
				
			});
		}else{
			bar.ChangeValue(newProgress);
		}
		
		// Stores the reply only after the comparison above, which needs the old values.
		data = hData;
		Game.RuntimeData.breedHorseDict[hData.ID] = hData;
		GameFlow.RefreshCenterPanel(false, false);
	}
	
	void Breed()
	{
		// Closes this popup before opening the full breeding view.
		ViewController.ClosePopupView(viewIdentifier);
		ViewController.Show(ViewIdentifier.Breed_View, null);
	}
	
	void Sell()
	{
		bool isChildHorse = data.horseType == HorseType.Child;
		string dialog = string.Empty;
		
		if(isChildHorse){
			// The predicted sale price is a config value chosen by horse type, appended to the
			// type's sell prompt.
			dialog = Translate.T("dialog.SellChild") + Translate.T("dialog.sellPredict", "@num", Game.Config.sellChildCost);
		}else{
			dialog = Translate.T("dialog.SellBreed") + Translate.T("dialog.sellPredict", "@num", Game.Config.sellBreedCost);
		}
		
		DialogController.Show(new DialogSetting(dialog, Translate.T("keyword.ok"), ()=>{
			// The sell request is sent only after the player confirms.
			API.Horse.API_Sell req = new API.Horse.API_Sell(data.ID, SellSuccess);
			req.Request();
		}, Translate.T("keyword.back"), null));
	}
	
	void SellSuccess()
	{
		// After a sale the horse is gone, so the popup closes and the centre panel reloads.
		DialogController.Show(new DialogSetting(Translate.T("dialog.sellSuccess"), Translate.T("keyword.ok")));
		ViewController.ClosePopupView(viewIdentifier);
		GameFlow.RefreshCenterPanel(false, true);
	}
	
	public void ShowLineage()
	{
		ViewController.ShowPopupView(ViewIdentifier.HorseLineage_View, new HorseLineage_View.Parameter{lineage = data.pedigree});
	}
	
	#region show dismiss
	public override void Show(System.Action onComplete = null)
	{
		// Showing the view advances the tutorial if a farm step is active.
		ShowTutorial();
		Game.GameBase.FadeInBlackAtPopupLayer(0.5f, null);
		root.ScaleIn(onComplete);
	}
	public override void Dismiss(System.Action onComplete, ViewIdentifier nextViewID)
	{
		// Stops any scheduled UpdateTime calls so they do not run after the view is dismissed.
		CancelInvoke();
		Game.GameBase.FadeOutBlack(null);
		root.ScaleOut(onComplete);
	}
	#endregion
	
	#region Tutorial
	/// <summary>
	/// Moves the farm tutorial on one step per call. SelectChild1 masks all but the house button
	/// and moves to RenameChild1. RenameChild1 removes the mask, talks, and moves to FinishFarm.
	/// FinishFarm talks, then masks all but the farm back button.
	/// </summary>
	public void ShowTutorial()
	{
		if(TutorialController.farmStep == TutorialController.Step.SelectChild1){
			TutorialMaskGenerator.CreateFullScreen(houseButton.button.GetCenterBaseRect());
			TutorialController.farmStep = TutorialController.Step.RenameChild1;
		}else if(TutorialController.farmStep == TutorialController.Step.RenameChild1){
			TutorialMaskGenerator.DisableMask();
			DialogController.ShowTalk(0, Translate.T("secretary.tutorial.008"), null);
			TutorialController.farmStep = TutorialController.Step.FinishFarm;
		}else if(TutorialController.farmStep == TutorialController.Step.FinishFarm){
			TutorialMaskGenerator.DisableMask();
			int sayer = 0;
			var talks = new List<string>(){
				Translate.T("secretary.tutorial.011"),
				Translate.T("secretary.tutorial.012")
			};
			DialogController.ShowTalk(sayer, talks, ()=>{
				var bottom_view = ViewController.GetStaticView<Farm_Bottom_View>(ViewIdentifier.Farm_Bottom_View);
				
				TutorialMaskGenerator.CreateFullScreen(bottom_view.backButton.button.GetCenterBaseRect());
			});
			
			// Steps are changed right away, not after the talk ends; only the mask on the back
			// button waits for the talk to finish.
			TutorialController.farmStep = TutorialController.Step.NONE;
			TutorialController.trainStep = TutorialController.Step.BackToMainMenu;
		}
	}
	#endregion
}
