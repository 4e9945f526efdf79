/*
 * Banner showing a race's name and rank icon. Show fades it in and calls onComplete, then hands
 * Dismiss to GameBase.StartCoroutineAction with 1.5f. Dismiss fades out, calls its callback and
 * destroys the banner's GameObject. Null callbacks are skipped.
 */
using UnityEngine;
using Data;
using Game;
public class RaceStartBanner : UIComponent {

	public RaceRank rankIcon;
	public tk2dSlicedSprite bg;
	public tk2dSprite deco_Top;
	public tk2dSprite deco_Bottom;

	public TextMesh raceNameLabel;

	public void  Setup(RaceData raceData){
		TextControl.SetText (raceNameLabel, raceData.name);

		rankIcon.Setup((RaceType)raceData.type);
	}

	public void Show(System.Action onComplete = null, System.Action onDismussComplete = null){

		FadeIn(1.5f, () => {
			if(onComplete != null){
				onComplete();
			}
			GameBase.StartCoroutineAction(()=>{Dismiss(onDismussComplete);}, 1.5f);
		});
	}

	public void Dismiss(System.Action onComplete = null){

		FadeOut(1.2f, () => {
			if(onComplete != null){
				onComplete();
			}
			GameObject.Destroy(this.gameObject);
		});
	}
}
