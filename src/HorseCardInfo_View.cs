/*
 * Read-only popup for a HorseCardData. Setup fills the name, overall rank, sex, track, fur, sire
 * and dam names, and six stat ranks; the only control is the close button. Show fades the popup
 * layer to black and scales root in, and Dismiss fades out and scales root out.
 */
using UnityEngine;
using Data;

public class HorseCardInfo_View : View {
	
	public UIComponent root;
	
	public UIButton closeButton;
	public RankIcon horseRank;
	public TextMesh nameLabel;
	public HorseSex sex;
	public HorseTrackType track;
	public HorseFur horseFur;
	
	public tk2dSprite image;
	public TextMesh fatherLabel;
	public TextMesh motherLabel;
	
	public RankIconSmall speedRank;
	public RankIconSmall staminaRank;
	public RankIconSmall boostRank;
	public RankIconSmall gutRank;
	public RankIconSmall turnRank;
	public RankIconSmall startRank;
	
	public HorseCardData data;
	
	public override void Setup (object obj = null)
	{
		// obj must be a HorseCardData; any other type makes this cast throw.
		data = (HorseCardData)obj;
		
		closeButton.Setup(()=> {
			ViewController.ClosePopupView(viewIdentifier);
		}, string.Empty);
		TextControl.SetText(nameLabel, data.name);
		horseRank.Setup(data.GetRank(HorseStatus.overall));
		sex.Setup(data.sex);
		track.Setup((TrackType)data.track);
		horseFur.Setup(data.color);

		// Parent names come straight from sire and dam here, not from a pedigree list.
		TextControl.SetText(fatherLabel, Translate.T("keyword.father")+": "+ data.sire );
		TextControl.SetText(motherLabel, Translate.T("keyword.mother")+": "+ data.dam );
		
		speedRank.Setup(data.GetRank(HorseStatus.speed));
		staminaRank.Setup(data.GetRank(HorseStatus.stamina));
		boostRank.Setup(data.GetRank(HorseStatus.boost));
		gutRank.Setup(data.GetRank(HorseStatus.gut));
		turnRank.Setup(data.GetRank(HorseStatus.turn));
		startRank.Setup(data.GetRank(HorseStatus.start));
	}
	
	#region show dismiss
	public override void Show(System.Action onComplete = null)
	{
		Game.GameBase.FadeInBlackAtPopupLayer(0.5f, null);
		root.ScaleIn(onComplete);
	}
	public override void Dismiss(System.Action onComplete, ViewIdentifier nextViewID)
	{
		CancelInvoke();
		Game.GameBase.FadeOutBlack(null);
		root.ScaleOut(onComplete);
	}
	#endregion

}
