/*
 * Popup that shows one training facility's level and what it affects, plus the cost and owner
 * level needed to raise it while the level is at most 4. Setup reads the train type from its
 * parameter, and Set reads the facility level from user data and fills the labels. Upgrading takes
 * two confirmations: AskUpgrade shows a general confirm, ConfirmUpgrade shows a spend dialog for
 * the cost, and only then does Upgrade send the request. UpgradeSuccess updates local user data
 * and reopens the popup so Set runs again with the new level.
 */
using UnityEngine;
using System;

public class UpgradeFacility_View : View {
    public const string dirtSpriteName = "Button_Tranning_Dirt";
    public const string grassSpriteName = "Button_Tranning_Grass";
    public const string slopeSpriteName = "Button_Tranning_Slope";
    public const string swimSpriteName = "Button_Tranning_Swim";
    public const string woodSpriteName = "Button_Tranning_Wood";
    public const string restSpriteName = "Button_Tranning_Rest";
    
	/// <summary>
	/// Set by Set; Upgrade and UpgradeSuccess both read it.
	/// </summary>
	public TrainType trainType;
	/// <summary>
	/// Level read in Set; it picks the requirement row and is passed to UserControl.facilityUpgrade
	/// after a successful upgrade.
	/// </summary>
	private int facilityLevel;

	public UIComponent dialogBase;

	public tk2dSprite icon;
	public UIButton closeButton;
	public TextMesh mainTitle;
	public TextMesh subtitle;
	public TextMesh levelLabel;
	public TextMesh levelContentLabel;
	public TextMesh subjectLabel;
	public TextMesh subjectContentLabel;
	public TextMesh requirementLabel;
	public TextMesh requirementContentLabel;
	public TextMesh resultLabel;
	public TextMesh resultContentLabel;
	public Transform upgradeRoot;
	public CurrencyIcon currencyIcon;
	public TextMesh cashLabel;
	public UIButton upgradeButton;
	

    public class parameter
    {
        public TrainType trainType;
    }

    public override void Setup(object obj = null)
    {
        Set(((parameter)obj).trainType);
    }

	public void Set(TrainType type)
	{
		this.trainType = type;
		facilityLevel = Game.RuntimeData.user.GetFacilityLV(trainType);
		
		TextControl.SetText(mainTitle, Translate.T("keyword.train") + Translate.T("keyword.facility"));
		// Shows the user's cash; for levels up to 4 the code below rewrites this label with the
		// upgrade cost.
		TextControl.SetText(cashLabel, Translate.CurrencyStr(Game.RuntimeData.user.cash));
		upgradeButton.Setup(AskUpgrade, Translate.T("keyword.levelup"));
		closeButton.Setup(()=>ViewController.ClosePopupView(viewIdentifier), string.Empty);
		
		TextControl.SetText(levelLabel, Translate.T("keyword.level"));
		TextControl.SetText(levelContentLabel, "" + facilityLevel);
        TextControl.SetText(subjectLabel, Translate.T("ui.upgradeFacility.subject"));
        if (facilityLevel <= 4)
        {
            // Requirements are indexed by level minus one, so a level 3 facility reads
            // facilityRequirement[2].
            UpgradeRequirement req = Game.Database.instance.facilityRequirement[facilityLevel-1];

            TextControl.SetText(requirementLabel, Translate.T("ui.upgradeFacility.requirement"));
            TextControl.SetText(requirementContentLabel, Translate.T("dialog.ownerLvReqire", "@num", req.requireOwnerLv));
           
			currencyIcon.Setup(req.currencyType);
			TextControl.SetText(cashLabel, "" + req.cost);


        }
        else
        {
            // Levels above 4 hide the requirement text and the whole upgrade area.
            requirementLabel.gameObject.SetActive(false);
            requirementContentLabel.gameObject.SetActive(false);
            upgradeRoot.gameObject.SetActive(false);
        }
		
		switch(trainType)
		{
			case TrainType.Dirt:
				TextControl.SetText(subtitle, Translate.T("keyword.train.dirt") + Translate.T("keyword.facility"));
                TextControl.SetText(subjectContentLabel, Translate.T("ui.facility.dirt.affect"));
                icon.SetSprite(dirtSpriteName);
				break;
			case TrainType.Grass:
				TextControl.SetText(subtitle, Translate.T("keyword.train.grass") + Translate.T("keyword.facility"));
				TextControl.SetText(subjectContentLabel, Translate.T("ui.facility.grass.affect"));
                icon.SetSprite(grassSpriteName);
				break;
			case TrainType.Slope:
				TextControl.SetText(subtitle, Translate.T("keyword.train.slope") + Translate.T("keyword.facility"));
				TextControl.SetText(subjectContentLabel, Translate.T("ui.facility.slope.affect"));
                icon.SetSprite(slopeSpriteName);
				break;
			case TrainType.Swim:
				TextControl.SetText(subtitle, Translate.T("keyword.train.swim") + Translate.T("keyword.facility"));
				TextControl.SetText(subjectContentLabel, Translate.T("ui.facility.swim.affect"));
                icon.SetSprite(swimSpriteName);
				break;
			case TrainType.Wood:
				TextControl.SetText(subtitle, Translate.T("keyword.train.wood") + Translate.T("keyword.facility"));
				TextControl.SetText(subjectContentLabel, Translate.T("ui.facility.wood.affect"));
                icon.SetSprite(woodSpriteName);
				break;
            case TrainType.Rest:
                TextControl.SetText(subtitle, Translate.T("keyword.train.rest") + Translate.T("keyword.facility"));
                TextControl.SetText(subjectContentLabel, Translate.T("ui.facility.rest.affect"));
                icon.SetSprite(restSpriteName);
                break;
		}
	}
	
	public void AskUpgrade()
	{
		// This first dialog only confirms: ok runs ConfirmUpgrade and back does nothing.
		DialogController.Show(new DialogSetting(Translate.T("dialog.facility.upgradeConfirm"), Translate.T("dialog.facility.upgradeContent"), Translate.T("keyword.ok"), ConfirmUpgrade, Translate.T("keyword.back"), null));
	}
	
	public void ConfirmUpgrade()
	{
		// Same level-minus-one indexing as Set, so the spend dialog shows the same currency and
		// cost the popup displayed.
		var req = Game.Database.instance.facilityRequirement[facilityLevel-1];
		
        DialogSetting setting = DialogTemplete.GetAskSpendDialogSetting(req.currencyType, Translate.T("dialog.facility.upgradeConfirm"), req.cost, Upgrade);
        DialogController.Show(setting);
	}
	
	public void Upgrade()
	{
		var req = new API.Facility.Upgrade(trainType, UpgradeSuccess);
		req.Request();
	}
	
	public void UpgradeSuccess()
	{
		// facilityLevel still holds the level from before the upgrade when it is passed here.
		UserControl.facilityUpgrade(trainType, facilityLevel);
		
		DialogController.Show(new DialogSetting(Translate.T("dialog.facility.upgraded"), Translate.T("keyword.ok")));
		// Closing and reopening the popup runs Setup again, which rereads the level so the labels
		// and cost reflect the upgrade.
		ViewController.ClosePopupView(viewIdentifier);
        ViewController.ShowPopupView(ViewIdentifier.UpgradeFacility_View, new parameter { trainType = trainType });
	}

    public override void Show(Action onComplete = null)
    {
        dialogBase.ScaleIn(onComplete);
    }
    public override void Dismiss(Action onComplete = null, ViewIdentifier nextViewID = ViewIdentifier.NULL)
    {
        dialogBase.ScaleOut(onComplete);
    }
}
