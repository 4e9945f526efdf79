/*
 * Builds a popup of ranking lists in four categories, each made of a tab strip scroll and an entry
 * scroll. Setup wires the close button and builds the race tabs; LateSetup binds the main tab
 * panel, whose index picks the category whose tab strip is rebuilt and entry list cleared. Tapping
 * a tab fills the matching entry scroll and updates which tab looks selected by looping over that
 * category's tab list. The lists mirror what each scroll view holds and are rebuilt from fixed
 * counts every time. Show and Dismiss only scale the root element.
 */
using System.Collections.Generic;
using System;

using UnityEngine;

using Game;
using Utility;

public class WorldRank_View : View
{
	public enum Category { RaceRank, Prize, Master, Event }
	/// <summary>
	/// Element animated by Show and Dismiss.
	/// </summary>
	public UIComponent root;
	public UIButton closeButton;
	/// <summary>
	/// Four main tabs whose indices 0 to 3 match the cases in ChangeMainTab.
	/// </summary>
	public UITabPanel tabPanel;
	/// <summary>
	/// Second-level race tabs; their index reaches SetupRaceTabScroll through ChangeRaceTab.
	/// </summary>
	public UITabPanel raceMainTabPanel;
	public ScrollView raceTabScrollView;
	public ScrollView raceScrollView;
	public ScrollView prizeTabScrollView;
	public ScrollView prizeScrollView;
	public ScrollView masterTabScrollView;
	public ScrollView masterScrollView;
	public ScrollView eventTabScrollView;
	public ScrollView eventScrollView;
	/// <summary>
	/// Each list holds the cells currently in its scroll view, so tap handlers can walk them to
	/// update highlighting.
	/// </summary>
	List<UIComponent> raceTabList = new List<UIComponent>();
	List<UIComponent> raceList = new List<UIComponent>();
	List<UIComponent> prizeTabList = new List<UIComponent>();
	List<UIComponent> prizeList = new List<UIComponent>();
	List<UIComponent> masterTabList = new List<UIComponent>();
	List<UIComponent> masterList = new List<UIComponent>();
	List<UIComponent> eventTabList = new List<UIComponent>();
	List<UIComponent> eventList = new List<UIComponent>();

	public override void Setup (object obj = null)
	{
		closeButton.Setup (() => {
			// Closes by this view's id, which closes the first open popup carrying that id.
			ViewController.ClosePopupView (viewIdentifier);
		}, string.Empty);

		// Race tabs are built during Setup so the first category has content before LateSetup
		// binds the tab panels.
		SetupRaceTabScroll(0);
	}

	/// <summary>
	/// Entries are cleared after the tab strip is rebuilt, so a category shows rows only after one
	/// of its tabs is tapped; ids outside 0 to 3 do nothing.
	/// </summary>
	public void ChangeMainTab(int tabID)
	{
		switch (tabID)
		{                    
			case 0: SetupRaceTabScroll(0); raceScrollView.Clear(); break;
			case 1: SetupPrizeTabScroll(); prizeScrollView.Clear(); break;
			case 2: SetupMasterTabScroll(); masterScrollView.Clear(); break;
			case 3: SetupEventTabScroll(); eventScrollView.Clear(); break;
		}
	}

	void ChangeRaceTab(int tabID)
	{
		SetupRaceTabScroll(tabID);
	}

	public void SetupRaceTabScroll(int tabID)
	{
		raceTabScrollView.Clear();
		raceTabList.Clear();

		for(int i =0; i< 5; i++)
		{
			// The tab list is emptied along with the scroll view, so each rebuild hands the
			// container only the five new entries.
			Rank_Race_TabOption option = ZALLALOR_ResourcesController.Create<Rank_Race_TabOption>(PrefabID.Rank_Race_TabOption);
			option.Setup(new Data.RaceData { name = "Race " + i, track = 1, raceCourse = 1, distance = 1200 });
			// option is declared inside the loop, so each tap handler captures its own cell and
			// UIID.
			option.UIID = i;
			option.button.OnTap += () => 
			{
				AudioController.PlaySFX(SFX_ID.UI_Click);
				SetupRaceScroll(0);
				raceTabList.ForEach(com => {
					Rank_Race_TabOption cell = (Rank_Race_TabOption)com;
					// Every cell except the tapped one is darkened: tapping UIID 2 darkens cells
					// 0, 1, 3 and 4.
					cell.Blacken(cell.UIID != option.UIID);   
				});
			};
			raceTabList.Add(option);
		}

		raceTabScrollView.SetupAutoArrangeContainer(raceTabList);
	}

	public void SetupPrizeTabScroll()
	{
		prizeTabScrollView.Clear();
		prizeTabList.Clear();

		for(int i =0; i< 5; i++)
		{
			Rank_Prize_TabOption option = ZALLALOR_ResourcesController.Create<Rank_Prize_TabOption>(PrefabID.Rank_Prize_TabOption);
			option.Setup();
			option.UIID = i;
			option.button.OnTap += () => 
			{
				AudioController.PlaySFX(SFX_ID.UI_Click);
				SetupPrizeScroll(0);
				prizeTabList.ForEach(com => {
					Rank_Prize_TabOption cell = (Rank_Prize_TabOption)com;
					cell.Blacken(cell.UIID != option.UIID);
				});
			};
			prizeTabList.Add(option);
		}

		prizeTabScrollView.SetupAutoArrangeContainer(prizeTabList);
	}

	public void SetupMasterTabScroll()
	{
		masterTabScrollView.Clear();
		masterTabList.Clear();

		for(int i=0; i< 5; i++)
		{
			UITabButton option = ZALLALOR_ResourcesController.Create<UITabButton>(PrefabID.Rank_Master_TabOption);
			option.UIID = i;
			// The first master tab gets its own sprite and is 20 taller than the others.
			if(i == 0)
			{				
				option.onSpriteName = "Button_BG_Rank_Horse";
				option.height += 20;
			}
			else
			{
				option.onSpriteName = "Button_BG_Rank_Event";
			}
			// The chosen sprite is applied before Setup, so each button starts with its own look.
			option.sprite.SetSprite(option.onSpriteName);

			option.Setup("Master " + i,
				(on) =>
				{
					// The int overload of Random.Range excludes its upper bound, so this yields 0
					// (horse rows) or 1 (grand-master rows) at random.
					SetupMasterScroll(UnityEngine.Random.Range(0,2));
					masterTabList.ForEach(com => {
						UITabButton bt = (UITabButton)com;
						// Only the tapped button is switched on; the rest are switched off.
						bt.Switch(bt.UIID == option.UIID, false);   
					});
				});
			masterTabList.Add(option);
		}

		masterTabScrollView.SetupAutoArrangeContainer(masterTabList);
	}

	public void SetupEventTabScroll()
	{
		eventTabScrollView.Clear();
		eventTabList.Clear();

		for(int i=0; i< 5; i++)
		{
			Rank_Event_Tap_Option option = ZALLALOR_ResourcesController.Create<Rank_Event_Tap_Option>(PrefabID.Rank_Event_Tap_Option);
			option.UIID = i;
			option.Setup("Event " + i,
				"2015 - 2016",
				(on) =>
				{
					SetupEventScroll(0);
					eventTabList.ForEach(com => {
						Rank_Event_Tap_Option bt = (Rank_Event_Tap_Option)com;
						bt.Switch(bt.UIID == option.UIID, false);   
					});
				});
			eventTabList.Add(option);
		}

		eventTabScrollView.SetupAutoArrangeContainer(eventTabList);
	}

	/// <summary>
	/// Entry layout: one header row (flag true), three large top-place rows, then five regular
	/// rows. raceList is emptied along with the scroll view, as in the tab setup. listID is not
	/// used.
	/// </summary>
	public void SetupRaceScroll(int listID)
	{
		raceScrollView.Clear();
		raceList.Clear();
		// The first row is set up with true, as the header of the list.
		RankOption option = ZALLALOR_ResourcesController.Create<RankOption>(PrefabID.RankOption);
		option.SetupRace(true);
		raceList.Add(option);

		RankOption option2 = ZALLALOR_ResourcesController.Create<RankOption>(PrefabID.RankOption);
		option2.SetupRaceBig();
		raceList.Add(option2);

		RankOption option3 = ZALLALOR_ResourcesController.Create<RankOption>(PrefabID.RankOption);
		option3.SetupRaceBig();
		raceList.Add(option3);

		RankOption option4 = ZALLALOR_ResourcesController.Create<RankOption>(PrefabID.RankOption);
		option4.SetupRaceBig();
		raceList.Add(option4);

		for(int i=0; i < 5; i++)
		{
			RankOption o = ZALLALOR_ResourcesController.Create<RankOption>(PrefabID.RankOption);
			o.SetupRace(false);
			raceList.Add(o);
		}


		raceScrollView.SetupAutoArrangeContainer(raceList);
	}

	public void SetupPrizeScroll(int listID)
	{
		prizeScrollView.Clear();
		prizeList.Clear();
		// Same shape as the race list: one header, three big rows, five regular rows, nine cells
		// in all.
		RankOption option = ZALLALOR_ResourcesController.Create<RankOption>(PrefabID.RankOption);
		option.SetupPrize(true);
		prizeList.Add(option);

		RankOption option2 = ZALLALOR_ResourcesController.Create<RankOption>(PrefabID.RankOption);
		option2.SetupPrizeBig();
		prizeList.Add(option2);

		RankOption option3 = ZALLALOR_ResourcesController.Create<RankOption>(PrefabID.RankOption);
		option3.SetupPrizeBig();
		prizeList.Add(option3);

		RankOption option4 = ZALLALOR_ResourcesController.Create<RankOption>(PrefabID.RankOption);
		option4.SetupPrizeBig();
		prizeList.Add(option4);

		for(int i=0; i < 5; i++)
		{
			RankOption o = ZALLALOR_ResourcesController.Create<RankOption>(PrefabID.RankOption);
			o.SetupPrize(false);
			prizeList.Add(o);
		}       
		prizeScrollView.SetupAutoArrangeContainer(prizeList);
	}

	public void SetupMasterScroll(int listID)
	{
		// One flag picks between two setup families for every row, keeping the same one, three and
		// five layout.
		bool isHorse = listID == 0 ? true : false;

		masterScrollView.Clear();
		masterList.Clear();
		RankOption option = ZALLALOR_ResourcesController.Create<RankOption>(PrefabID.RankOption);
		if(isHorse)
			option.SetupGrandHorse(true);
		else
			option.SetupGrandMasterSmall(true);
		masterList.Add(option);

		RankOption option2 = ZALLALOR_ResourcesController.Create<RankOption>(PrefabID.RankOption);
		if(isHorse)
			option2.SetupGrandHorseBig();
		else
			option2.SetupGrandMasterBig();
		masterList.Add(option2);

		RankOption option3 = ZALLALOR_ResourcesController.Create<RankOption>(PrefabID.RankOption);
		if(isHorse)
			option3.SetupGrandHorseBig();
		else
			option3.SetupGrandMasterBig();
		masterList.Add(option3);

		RankOption option4 = ZALLALOR_ResourcesController.Create<RankOption>(PrefabID.RankOption);
		if(isHorse)
			option4.SetupGrandHorseBig();
		else
			option4.SetupGrandMasterBig();
		masterList.Add(option4);

		for(int i=0; i < 5; i++)
		{
			RankOption o = ZALLALOR_ResourcesController.Create<RankOption>(PrefabID.RankOption);
			if(isHorse)
				o.SetupGrandHorse(false);
			else
				o.SetupGrandMasterSmall(false);
			masterList.Add(o);
		}       
		masterScrollView.SetupAutoArrangeContainer(masterList);
	}

	public void SetupEventScroll(int listID)
	{
		eventScrollView.Clear();
		eventList.Clear();
		// Event lists have a header and five regular rows, with no big rows.
		RankOption option = ZALLALOR_ResourcesController.Create<RankOption>(PrefabID.RankOption);
		option.SetupEvent(true);
		eventList.Add(option);

		for(int i=0; i < 5; i++)
		{
			RankOption o = ZALLALOR_ResourcesController.Create<RankOption>(PrefabID.RankOption);
			o.SetupEvent(false);
			eventList.Add(o);
		}       
		eventScrollView.SetupAutoArrangeContainer(eventList);
	}

	public override void LateSetup()
	{
		// The order of the label arrays sets the index each handler receives: "keyword.prizeRank"
		// is index 1, so it calls ChangeMainTab(1).
		tabPanel.Setup(ChangeMainTab, new String[]{Translate.T("keyword.raceRank"),Translate.T("keyword.prizeRank"),Translate.T("keyword.masterRank"),Translate.T("keyword.eventRank")});
		raceMainTabPanel.Setup(ChangeRaceTab, new String[]{Translate.T("keyword.G1"),Translate.T("keyword.G2"),Translate.T("keyword.G3"),Translate.T("keyword.race.new_s")});
	}

	public override void Show(Action onComplete = null)
	{
		// The controller passes AfterShow as onComplete, so it runs when the scale-in ends.
		root.ScaleIn(onComplete);
	}

	public override void Dismiss(Action onComplete = null, ViewIdentifier nextViewID = ViewIdentifier.NULL)
	{
		// nextViewID is not read; onComplete runs after the scale-out, and that is where the
		// controller destroys this popup and removes it from popupViews.
		root.ScaleOut(onComplete);
	}
}
