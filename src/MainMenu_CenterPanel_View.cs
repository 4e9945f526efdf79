/*
 * Builds the main menu's center panel, which shows horses as tappable cards in two tabbed scroll
 * views. The first tab lists race horses or breed horses depending on a mode flag, and the second
 * tab lists child horses. Setup reads the optional Param to pick the mode, wires the two level-up
 * buttons and fills both scrolls; Refresh can later switch the mode and rebuild the lists,
 * optionally behind a walk-out/walk-in animation. Upgrades and extensions run as a chain for each
 * horse type: a dialog, then an API request, then a success callback that updates the labels.
 * Counts, levels and capacities are read from RuntimeData at the moment each method runs.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Game;
using Data;

public class MainMenu_CenterPanel_View : View
{
    /// <summary>
    /// Passed to Setup as its object argument; isRaceHorse true makes the first tab list race
    /// horses, false makes it list breed horses.
    /// </summary>
    public class Param
    {
        public bool isRaceHorse;
    }

    public UIButton             horseLevelupButton;
    public UIButton             childLevelupButton;
    public UITabPanel           tabPanel;
    public TextMesh             houseLabel;
    public TextMesh             houseLvLabel;
    public TextMesh             houseCapacityLabel;
    public TextMesh             farmLabel;
    public TextMesh             farmLvLabel;
    public TextMesh             farmCapacityLabel;
    public ScrollView           houseScrollView;
    public ScrollView           chidlFarmScrollView;

    private Param param;
    /// <summary>
    /// Defaults to true, so a Setup call with no argument opens in race-horse mode. UpgradeHouse,
    /// the parameterless Refresh and the deferred tab hiding all read this flag when they run.
    /// </summary>
    private bool isShowRaceHorse = true;

    public override void Setup(object obj = null)
    {
        if (obj != null)
        {
            // A non-null argument that is not a Param throws InvalidCastException here.
            param = (Param)obj;
            isShowRaceHorse = param.isRaceHorse;
        }

        // UpgradeHouse reads isShowRaceHorse when tapped, so the house button follows the current
        // mode rather than the mode at Setup time.
        horseLevelupButton.Setup(UpgradeHouse, Translate.T("keyword.levelup"));
        childLevelupButton.Setup(() => ShowUpgradeDetailDialog(HorseType.Child), Translate.T("keyword.levelup"));

        SetupHouseScroll(isShowRaceHorse);
        SetupChildScroll();
        // The closure reads the field when the action runs, so a mode change made before then
        // decides whether the farm tab is hidden.
        GameBase.StartCoroutineAction(() =>
        {
            if(isShowRaceHorse)
                tabPanel.HideTab(1);
        });
    }

    public override void LateSetup()
    {
        // Tab order matters: index 0 is the house tab and index 1 the farm tab, which HideTab(1)
        // and OnSwitch(tabIndex) rely on.
        tabPanel.Setup(new string[]{ Translate.T("keyword.house"), Translate.T("keyword.farm")});
    }

    /// <summary>
    /// Race mode upgrades the house (Race); any other mode upgrades the breed farm (Retire).
    /// </summary>
    public void UpgradeHouse()
    {
        if(isShowRaceHorse)
            ShowUpgradeDetailDialog(HorseType.Race);
        else
            ShowUpgradeDetailDialog(HorseType.Retire);
    }

    #region House
    /// <summary>
    /// Clears and rebuilds the first tab from raceHorseDict or breedHorseDict, sets the three
    /// header labels, and appends an add card last. For example, 3 race horses with houseCapacity 5
    /// give the capacity label "(3/5)".
    /// </summary>
    public void SetupHouseScroll(bool isRaceHorse)
    {
        houseScrollView.Clear();
        List<UIComponent> components = new List<UIComponent>();

        if(isRaceHorse)
        {
            TextControl.SetText(houseLabel, Translate.T("keyword.house"));
            // Only the race branch resets the label scale; the breed branch leaves it at whatever
            // scale it already has.
            houseLabel.transform.localScale = Vector3.one;
            TextControl.SetText(houseLvLabel, "Lv." + RuntimeData.user.houseLV);
            TextControl.SetText(houseCapacityLabel, "(" + RuntimeData.raceHorseDict.Count + "/" + RuntimeData.user.houseCapacity + ")");

            foreach(HorseData data in RuntimeData.raceHorseDict.Values)
            {
                HorseInfoCard card = HorseInfoCard.Create(data);
                card.button.Setup(houseScrollView);
                // card is declared inside the loop, so each lambda captures its own card and reads
                // card.data at tap time.
                card.button.OnTap += () => ShowHorseInfoView(card.data);
                card.ScaleTransformTo(0.95f);
                components.Add(card);
            }
        }
        else
        {
            // The two translated keywords are joined with no separator.
            TextControl.SetText(houseLabel, Translate.T("keyword.breedHorse") + Translate.T("keyword.farm"));
            TextControl.SetText(houseLvLabel, "Lv." + RuntimeData.user.farmLV);
            TextControl.SetText(houseCapacityLabel, "(" + RuntimeData.breedHorseDict.Count + "/" + RuntimeData.user.farmCapacity + ")");

            foreach (HorseData data in RuntimeData.breedHorseDict.Values)
            {
                HorseInfoCard card = HorseInfoCard.Create(data);
                card.button.Setup(houseScrollView);
                card.button.OnTap += () => ShowHorseInfoView(card.data);
                card.ScaleTransformTo(0.95f);
                components.Add(card);
            }
        }

        UIButton addButton = ZALLALOR_ResourcesController.Create<UIButton>(PrefabID.HorseInfoCard_Add);
        // The isRaceHorse argument is captured, so the add card keeps the mode of this build until
        // the scroll is rebuilt.
        addButton.Setup(() => ShowExtendDialog(isRaceHorse ? HorseType.Race : HorseType.Retire), string.Empty);
        // Long tap is cleared only on this add card; the child farm add card keeps its default
        // long-tap handler.
        addButton.button.OnLongTap = null;
        addButton.ScaleTransformTo(0.95f);
        components.Add(addButton);

        // Components are arranged in the order they were added: dictionary value order first, then
        // the add card.
        houseScrollView.SetupAutoArrangeContainer(components);
    }
    #endregion

    #region ChildFarm
    /// <summary>
    /// Rebuilds the second tab from childHorseDict in the same way. Its add card always extends the
    /// child farm.
    /// </summary>
    public void SetupChildScroll()
    {
        TextControl.SetText(farmLabel, Translate.T("keyword.horseChild") + Translate.T("keyword.farm"));
        TextControl.SetText(farmLvLabel, "Lv." + RuntimeData.user.childFarmLV);
        TextControl.SetText(farmCapacityLabel, "(" + RuntimeData.childHorseDict.Count + "/" + RuntimeData.user.childFarmCapacity + ")");

        List<UIComponent> components = new List<UIComponent>();
        chidlFarmScrollView.Clear();
        foreach (HorseData data in RuntimeData.childHorseDict.Values)
        {
            HorseInfoCard card = HorseInfoCard.Create(data);
            card.button.Setup(chidlFarmScrollView);
            card.button.OnTap += () => ShowHorseInfoView(card.data);
            card.ScaleTransformTo(0.95f);
            components.Add(card);
        }

        UIButton addButton = ZALLALOR_ResourcesController.Create<UIButton>(PrefabID.HorseInfoCard_Add);
        addButton.Setup(() => ShowExtendDialog(HorseType.Child), string.Empty);
        addButton.ScaleTransformTo(0.95f);
        components.Add(addButton);

        chidlFarmScrollView.SetupAutoArrangeContainer(components);
    }
    #endregion

    /// <summary>
    /// Race horses open HorseInfo_View wrapped in its parameter object; every other type passes the
    /// HorseData itself to HorseBreedInfo_View.
    /// </summary>
    public void ShowHorseInfoView(HorseData horse)
    {
        AudioController.PlaySFX(SFX_ID.UI_Click);

        if(horse.horseType == HorseType.Race)
            ViewController.ShowPopupView(ViewIdentifier.HorseInfo_View, new HorseInfo_View.parameter(){ horseData = horse });
        else
            ViewController.ShowPopupView(ViewIdentifier.HorseBreedInfo_View, horse);
    }
    /// <summary>
    /// First step of the upgrade chain. Level 5 gets a limit notice with only OK. If the owner's
    /// level is below the requirement entry keyed by the next level, a notice shows that required
    /// level. Otherwise a confirm dialog opens whose OK leads to ShowUpgradeDialog. Example:
    /// houseLV 2, entry 3 requiring lv 10, user lv 8 gives the notice showing 10. Any other
    /// HorseType leaves dialog null when it is shown.
    /// </summary>
    public void ShowUpgradeDetailDialog(HorseType horseType)
    {
        DialogSetting dialog = null;

        switch(horseType)
        {
        case HorseType.Race:
            if(RuntimeData.user.houseLV == 5)
            {
                dialog = new DialogSetting(Translate.T("dialog.reachLvLimit"), Translate.T("keyword.ok"));
            }
            else if(RuntimeData.user.lv < Database.houseUpgradeRequirementDict[RuntimeData.user.houseLV + 1].lv)
            {
                // The "@num" placeholder in the translated text is replaced with the required
                // level.
                dialog = new DialogSetting(Translate.T("dialog.ownerLvReqire", "@num", Database.houseUpgradeRequirementDict[RuntimeData.user.houseLV + 1].lv), Translate.T("keyword.ok"));
            }
            else
            {
                dialog = new DialogSetting(Translate.T("dialog.house.upgradeConfirm"), Translate.T("keyword.ok"), () => ShowUpgradeDialog(horseType), Translate.T("keyword.back"));
                // The content text is set after construction, below the confirm message.
                dialog.content = Translate.T("keyword.effect") + ": " + Translate.T("ui.house.upgradeEffect");
            }
            break;
        case HorseType.Retire:
            if(RuntimeData.user.farmLV == 5)
            {
                dialog = new DialogSetting(Translate.T("dialog.reachLvLimit"), Translate.T("keyword.ok"));
            }
            else if(RuntimeData.user.lv < Database.breedFarmUpgradeRequirementDict[RuntimeData.user.farmLV + 1].lv)
            {
                dialog = new DialogSetting(Translate.T("dialog.ownerLvReqire", "@num", Database.breedFarmUpgradeRequirementDict[RuntimeData.user.farmLV + 1].lv), Translate.T("keyword.ok"));
            }
            else
            {
                dialog = new DialogSetting(Translate.T("dialog.breedFarm.upgradeConfirm"), Translate.T("keyword.ok"), () => ShowUpgradeDialog(horseType), Translate.T("keyword.back"));
                dialog.content = Translate.T("keyword.effect") + ": " + Translate.T("ui.breedFarm.upgradeEffect");
            }
            break;
        case HorseType.Child:
            if(RuntimeData.user.childFarmLV == 5)
            {
                dialog = new DialogSetting(Translate.T("dialog.reachLvLimit"), Translate.T("keyword.ok"));
            }
            else if(RuntimeData.user.lv < Database.childFarmUpgradeRequirementDict[RuntimeData.user.childFarmLV + 1].lv)
            {
                dialog = new DialogSetting(Translate.T("dialog.ownerLvReqire", "@num", Database.childFarmUpgradeRequirementDict[RuntimeData.user.childFarmLV + 1].lv), Translate.T("keyword.ok"));
            }
            else
            {
                dialog = new DialogSetting(Translate.T("dialog.childFarm.upgradeConfirm"), Translate.T("keyword.ok"), () => ShowUpgradeDialog(horseType), Translate.T("keyword.back"));
                dialog.content = Translate.T("keyword.effect") + ": " + Translate.T("ui.childFarm.upgradeEffect");
            }
            break;
        }

        DialogController.Show(dialog);
    }
    /// <summary>
    /// Second step. It looks up the same next-level entry and builds a spend dialog with that
    /// entry's currency and cost; confirming calls Upgrade. It is reached only through the confirm
    /// branch above, which exists only below level 5.
    /// </summary>
    public void ShowUpgradeDialog(HorseType horseType)
    {
        DialogSetting dialog = null;
        UpgradeRequirement upgradeRequire = null;

        switch(horseType)
        {
        case HorseType.Race:
            upgradeRequire = Database.houseUpgradeRequirementDict[RuntimeData.user.houseLV + 1];
            dialog = DialogTemplete.GetAskSpendDialogSetting(upgradeRequire.currencyType, Translate.T("dialog.house.upgradeConfirm"), upgradeRequire.cost, ()=>Upgrade(horseType));
            break;
        case HorseType.Retire:
            upgradeRequire = Database.breedFarmUpgradeRequirementDict[RuntimeData.user.farmLV + 1];
            dialog = DialogTemplete.GetAskSpendDialogSetting(upgradeRequire.currencyType, Translate.T("dialog.breedFarm.upgradeConfirm"), upgradeRequire.cost, ()=>Upgrade(horseType));
            break;
        case HorseType.Child:
            upgradeRequire = Database.childFarmUpgradeRequirementDict[RuntimeData.user.childFarmLV + 1];
            dialog = DialogTemplete.GetAskSpendDialogSetting(upgradeRequire.currencyType, Translate.T("dialog.childFarm.upgradeConfirm"), upgradeRequire.cost, ()=>Upgrade(horseType));
            break;
        }

        DialogController.Show(dialog);
    }
    /// <summary>
    /// Sends the upgrade request that matches the horse type, with UpgradeSuccess as its completion
    /// callback.
    /// </summary>
    public void Upgrade(HorseType horseType)
    {
        switch(horseType)
        {
        case HorseType.Race:
            API.House.Upgrade houseUpgrade = new API.House.Upgrade(() => UpgradeSuccess(horseType));
            houseUpgrade.Request(true, true);
            break;
        case HorseType.Retire:
            API.Farm.BreedFarmUpgrade breedFarmUpgrade = new API.Farm.BreedFarmUpgrade(() => UpgradeSuccess(horseType));
            breedFarmUpgrade.Request(true, true);
            break;
        case HorseType.Child:
            API.Farm.ChildFarmUpgrade childFarmUpgrade = new API.Farm.ChildFarmUpgrade(() => UpgradeSuccess(horseType));
            childFarmUpgrade.Request(true, true);
            break;
        }
    }
    /// <summary>
    /// The level label is rewritten from RuntimeData, so it shows the new level only if the request
    /// has updated RuntimeData before calling back. Race and Retire both write houseLvLabel because
    /// both modes share the first tab's labels. Capacity labels and cards are not touched.
    /// </summary>
    public void UpgradeSuccess(HorseType horseType)
    {
        switch(horseType)
        {
        case HorseType.Race:
            DialogController.Show(new DialogSetting(Translate.T("dialog.house.upgraded"), Translate.T("keyword.ok")));
            TextControl.SetText(houseLvLabel, "Lv." + RuntimeData.user.houseLV);
            break;
        case HorseType.Retire:
            DialogController.Show(new DialogSetting(Translate.T("dialog.breedFarm.upgraded"), Translate.T("keyword.ok")));
            TextControl.SetText(houseLvLabel, "Lv." + RuntimeData.user.farmLV);
            break;
        case HorseType.Child:
            DialogController.Show(new DialogSetting(Translate.T("dialog.childFarm.upgraded"), Translate.T("keyword.ok")));
            TextControl.SetText(farmLvLabel, "Lv." + RuntimeData.user.childFarmLV);
            break;
        }
    }

    /// <summary>
    /// Builds a gold spend dialog priced from Config and puts the capacity change before the
    /// template's content. Example: houseCapacity 10 with houseExCapacity 5 gives "10 &gt; 15", a
    /// newline, and then the template text.
    /// </summary>
    public void ShowExtendDialog(HorseType horseType)
    {
        DialogSetting dialog = null;
        switch(horseType)
        {
        case HorseType.Race:
            dialog = DialogTemplete.GetAskSpendDialogSetting(CurrencyType.gold, Translate.T("dialog.house.ExtendConfirm"), Config.houseExCost, ()=>Extend(horseType));
            dialog.content = RuntimeData.user.houseCapacity + " > " + (RuntimeData.user.houseCapacity + Config.houseExCapacity) + "\n" + dialog.content;
            break;
        case HorseType.Retire:
            dialog = DialogTemplete.GetAskSpendDialogSetting(CurrencyType.gold, Translate.T("dialog.breedFarm.ExtendConfirm"), Config.breedFarmExCost, ()=>Extend(horseType));
            dialog.content = RuntimeData.user.farmCapacity + " > " + (RuntimeData.user.farmCapacity + Config.breedFarmExCapacity) + "\n" + dialog.content;
            break;
        case HorseType.Child:
            dialog = DialogTemplete.GetAskSpendDialogSetting(CurrencyType.gold, Translate.T("dialog.childFarm.ExtendConfirm"), Config.childFarmExCost, ()=>Extend(horseType));
            dialog.content = RuntimeData.user.childFarmCapacity + " > " + (RuntimeData.user.childFarmCapacity + Config.childFarmExCapacity) + "\n" + dialog.content;
            break;    
        }
        
        DialogController.Show(dialog);
    }
    /// <summary>
    /// Sends the matching extend request; ExtendSuccess runs as its callback.
    /// </summary>
    public void Extend(HorseType horseType)
    {
        switch(horseType)
        {
        case HorseType.Race:
            API.House.Extend houseExtend = new API.House.Extend(() => ExtendSuccess(horseType));
            houseExtend.Request(true, true);
            break;
        case HorseType.Retire:
            API.Farm.BreedFarmExtend breedFarmExtend = new API.Farm.BreedFarmExtend(() => ExtendSuccess(horseType));
            breedFarmExtend.Request(true, true);
            break;
        case HorseType.Child:
            API.Farm.ChildFarmExtend childFarmExtend = new API.Farm.ChildFarmExtend(() => ExtendSuccess(horseType));
            childFarmExtend.Request(true, true);
            break;
        }
    }
    /// <summary>
    /// Rewrites only the capacity label, using the current horse count and the capacity now in
    /// RuntimeData.
    /// </summary>
    public void ExtendSuccess(HorseType horseType)
    {
        switch(horseType)
        {
        case HorseType.Race:
            DialogController.Show(new DialogSetting(Translate.T("dialog.house.extended"), Translate.T("keyword.ok")));
            TextControl.SetText(houseCapacityLabel, "(" + RuntimeData.raceHorseDict.Count + "/" + RuntimeData.user.houseCapacity + ")");

            break;
        case HorseType.Retire:
            DialogController.Show(new DialogSetting(Translate.T("dialog.breedFarm.extended"), Translate.T("keyword.ok")));
            TextControl.SetText(houseCapacityLabel, "(" + RuntimeData.breedHorseDict.Count + "/" + RuntimeData.user.farmCapacity + ")");
            break;
        case HorseType.Child:
            DialogController.Show(new DialogSetting(Translate.T("dialog.childFarm.extended"), Translate.T("keyword.ok")));
            TextControl.SetText(farmCapacityLabel, "(" + RuntimeData.childHorseDict.Count + "/" + RuntimeData.user.childFarmCapacity + ")");
            break;
        }
    }

    // refresh datas but not re-create view
    public void Refresh(bool in_isRaceHorse, bool withAnimation)
    {
        // The mode is stored before either path, so the animated callback rebuilds with the new
        // mode.
        isShowRaceHorse = in_isRaceHorse;

        if (withAnimation == true)
        {
            // The rebuild runs in the walk-out completion, after Show starts walking the panel
            // back in from the right.
            WalkOut(delegate
            {
                Show(null);
                _Refresh(isShowRaceHorse);
            });
        }
        else
        {
            _Refresh(isShowRaceHorse);
        }
    }
    /// <summary>
    /// Re-enables every tab, undoing an earlier HideTab, then rebuilds the house scroll. The child
    /// scroll is rebuilt only in breed mode; in race mode it keeps its previous cards behind the
    /// hidden tab.
    /// </summary>
    private void _Refresh(bool in_isRaceHorse)
    {
        isShowRaceHorse = in_isRaceHorse;
        // The deferred closure may change this local: it stays 0 (house tab) unless the farm
        // tutorial is at SelectChild1, which selects the farm tab.
        int tabIndex = 0;
        tabPanel.SwitchAll(true);
        SetupHouseScroll(isShowRaceHorse);
        if(!isShowRaceHorse)
            SetupChildScroll();

        GameBase.StartCoroutineAction(()=>{
            // When ShowTutorial is reached through the train step, it still checks firstInFarm ==
            // 2 first, so that talk can run in place of the train branch.
            if(TutorialController.farmStep == TutorialController.Step.SelectChild1 || TutorialController.trainStep == TutorialController.Step.BackToMainMenu)
            {
                ShowTutorial();
                if(TutorialController.farmStep == TutorialController.Step.SelectChild1)
                    tabIndex = 1;
            }
            // The tab is switched before hiding, so race mode always ends on tab 0 with tab 1
            // hidden.
            tabPanel.OnSwitch(tabIndex, false);
            if(isShowRaceHorse)
            {
                tabPanel.HideTab(1);
            }
        });
    }
    /// <summary>
    /// Keeps the current mode and animates unless told otherwise.
    /// </summary>
    public void Refresh(bool withAnimation = true)
    {
        Refresh(isShowRaceHorse, withAnimation);
    }

    public override void Show(System.Action onComplete)
    {
        WalkInFromRight(onComplete);
    }

    public override void Dismiss(System.Action onComplete, ViewIdentifier nextViewID = ViewIdentifier.NULL)
    {
        WalkOut(onComplete);
    }

    /// <summary>
    /// Checks three exclusive cases in order: the child-selection farm step, a first farm visit
    /// (firstInFarm == 2), and the return-to-menu training step.
    /// </summary>
    public void ShowTutorial()
    {
        if(TutorialController.farmStep == TutorialController.Step.SelectChild1)
        {
            TutorialMaskGenerator.DisableMask();
            DialogController.ShowTalk(0, new List<string>() {    Translate.T("secretary.tutorial.007"),
                Translate.T("secretary.tutorial.009")}, ()=>{
                // After the talk ends, a full-screen mask targets the first entry of the child
                // farm scroll.
                TutorialMaskGenerator.CreateFullScreen(chidlFarmScrollView.GetContainList()[0].GetComponent<Button>().GetCenterBaseRect());
            });
            TutorialController.farmStep = TutorialController.Step.SelectChild1;
        }
        else if(PlayerPrefController.firstInFarm == 2)
        {
            // The pref is advanced before the talk, so this talk runs once for the value 2.
            PlayerPrefController.firstInFarm = 3;
            DialogController.ShowTalk(0, new List<string>() {    Translate.T("secretary.tutorial.045"),
                Translate.T("secretary.tutorial.046"), Translate.T("secretary.tutorial.047"), Translate.T("secretary.tutorial.048")});
        }
        else if(TutorialController.trainStep == TutorialController.Step.BackToMainMenu)
        {
            TutorialMaskGenerator.DisableMask();
            int index = 0;
            // First() throws InvalidOperationException if raceHorseDict is empty; the text names
            // the first race horse in dictionary order.
            List<string> list = new List<string>(){ Translate.T("secretary.tutorial.013"),
                Translate.T("secretary.tutorial.014", "@name", RuntimeData.raceHorseDict.Values.First().name),
                Translate.T("secretary.tutorial.015")};
            DialogController.ShowTalk(index, list, ()=>{
                // This mask targets the bottom view's house button instead of a card on this
                // panel.
                TutorialMaskGenerator.CreateFullScreen(ViewController.GetStaticView<MainMenu_Bottom_View>(ViewIdentifier.MainMenu_Bottom_View).houseButton.button.GetCenterBaseRect());
            });

            // Clearing farmStep and moving trainStep on keeps _Refresh from entering this branch
            // again.
            TutorialController.farmStep = TutorialController.Step.NONE;
            TutorialController.trainStep = TutorialController.Step.StartTrain;
        }
    }
}
