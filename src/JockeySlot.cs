/*
 * One jockey slot on the stable screen. A filled slot shows a card, a stamina bar and a hex; an
 * empty slot shows a button that starts hiring. Hiring runs a chain of callbacks: confirm the gold
 * spend, call the hire API, fade to black, animate the new card in, slide it aside, then ask for a
 * name. A successful rename closes everything and opens the new jockey's details. newData and
 * newCard carry the hired jockey through this chain. Touch input stays blocked from the fade until
 * the rename popup appears.
 */
using UnityEngine;
using System.Collections.Generic;

public class JockeySlot : UIComponent
{
	public Data.HostJockeyData data;

	private Data.HostJockeyData newData;
	
	public Transform cardRoot;
	private JockeyCard card;

	public Transform staminaRoot;
	public UIProgressBar staminaBar;

	public Transform hexRoot;
	private JockeyHex hex;

	public UIButton emptyCard;
	private JockeyCard newCard;

	public void Setup(Data.HostJockeyData jockey)
	{
		// A null argument keeps the current data, so a slot already filled stays filled rather
		// than being cleared.
		if(jockey != null)
		{
			data = jockey;
		}
		cardRoot.gameObject.SetActive(data != null);
		staminaRoot.gameObject.SetActive(data != null);
		hexRoot.gameObject.SetActive(data != null);
		emptyCard.gameObject.SetActive(data == null);

		if(data != null)
		{
			// The bar shows stamina against maxStamina, for example 30 of 100.
			staminaBar.SetProgress_WithLabel(data.stamina, data.maxStamina);

			card = ZALLALOR_ResourcesController.Create<JockeyCard>(PrefabID.JockeyCard, cardRoot);
			card.Setup(data);
			// The lambda captures the field, not the argument, so it shows whatever data holds
			// when the card is tapped.
			card.button.OnTap += ()=>ShowJockeyDetail(data);

			hex = ZALLALOR_ResourcesController.Create<JockeyHex>(PrefabID.JockeyHex, hexRoot);
			hex.Setup(data);
		}
		else
		{
			emptyCard.Setup(()=>AskNewJockey());
		}
	}

	public void AskNewJockey()
	{
		// The spend dialog uses the configured hire cost in gold, and HireJockey runs only when
		// the player confirms.
		DialogController.Show(DialogTemplete.GetAskSpendDialogSetting(CurrencyType.gold, Translate.T ("dialog.confirm.NewJockey"), Game.Config.Cost_HireJockey, HireJockey) );
	}

	public void HireJockey()
	{
		API.Jockey.Hire request = new API.Jockey.Hire((Data.HostJockeyData jockey)=>
		{
			// The result is stored in a field because the later animation and rename steps reach
			// it through callbacks.
			newData = jockey;
			BlackenBG();
		});

		request.Request (true, true);
	}

	public void BlackenBG()
	{
		// Input is blocked here and unblocked only after the card has slid aside in MoveNewCard.
		Game.GameBase.EnableTouchBlock();
		Game.GameBase.FadeInBlackAtDialogLayer(0.5f, ShowNewCard);
	}

	public void ShowNewCard()
	{
		newCard = ZALLALOR_ResourcesController.Create<JockeyCard>(PrefabID.JockeyCard, transform);
		newCard.Setup(newData);
		newCard.Blacken(true);
		// The cover starts fully opaque black so the card appears as a silhouette before the fade
		// reveals it.
		newCard.blackCover.color = new Color32(0,0,0,255);
		
		Vector3 pos = Game.GameBase.GetUIRoot_T().position;
		// The card is centred on the UI root but sits 1500 units lower in z than the slot, so it
		// does not line up with the slot's own layer.
		pos.z = transform.position.z - 1500f;
		newCard.transform.position = pos;

		AudioController.PlaySFX(SFX_ID.UI_LuckyDrawGet);
		
		float newCardStartScale = 4f;
		float newCardTime2 = 1.5f;
		float newCardScale =1.8f;
		
		// Sequence: shrink from 4x to 1.8x, fade the cover over 1.5 s, wait 1 s, then slide the card
		// aside and ask for a name.
		newCard.ScaleFromTo(newCardStartScale, newCardScale, ()=>
		{
			Common.iTweenChange(newCard.gameObject, newCardTime2, 
			(float f)=>
			{
				// fade
				f = 1f-f;
				// The alpha is 1 - f, so the cover clears as f rises.
				newCard.blackCover.color = new Color(0f,0f,0f,f);
				
			}, ()=>
			{
			
					Game.GameBase.StartCoroutineAction(()=>
					{
						MoveNewCard (newCard);
	
					}, 1f);			
				
			});
		});
	}

	public void MoveNewCard(JockeyCard card)
	{
		Game.GameBase.FadeOutBlack();

		if(card != null)
		{
			card.Move(card.transform.position, card.transform.position+new Vector3(-250f,0,0), 0.3f, ()=>
			{
				// Once the slide has finished, the card is set back to a local z of -100 relative
				// to the slot.
				card.transform.SetLocalZ(-100f);

				RenameJockey(newData.ID);
				Game.GameBase.DisableTouchBlock();
			});
		}
	}

	void RenameJockey(int jID)
	{
		ViewIdentifier viewID = ViewIdentifier.InputPopup_View;
		InputPopup_View.Parameter parameter = new InputPopup_View.Parameter();
		parameter.title = Translate.T("dialog.jockey.rename");
		parameter.maxLength = Game.Config.Max_JockeyName_Length;
		// With no auto-close and no close button, the popup stays open until a non-empty name is
		// accepted by the server.
		parameter.autoClose = false;
		parameter.haveCloseButton = false;
		parameter.onOK = (string str)=>{ConfirmName(str, jID);};
		parameter.afterPopup = ()=>
		{
			// while inputPopup is poping up
			InputPopup_View view = ViewController.GetPopupView<InputPopup_View>(ViewIdentifier.InputPopup_View);
			// Shifting the popup 185 units right leaves room for the card, which sits 250 units
			// left of centre.
			view.root.Move(view.root.transform.position, view.root.transform.position+new Vector3(185, 0,0), 0.5f, null);
		};

		ViewController.ShowPopupView(viewID, parameter);
	}

	void ConfirmName(string name, int jID)
	{
		// An empty name only shows a warning, and the popup stays open for another try.
		if(string.IsNullOrEmpty(name))
		{
			_ShowNameWarning();
			return;
		}

		API.Jockey.Rename request = new API.Jockey.Rename((string n)=>
		{
			newCard.ScaleOut(()=>
			{
				Destroy(newCard.gameObject);
			});

			ViewController.ClosePopupView(ViewIdentifier.InputPopup_View);
			DialogController.Show(new DialogSetting( Translate.T ("dialog.jockeyHired", "@name", n), Translate.T("Keyword.ok")  ) );

			// The jockey view is refreshed before the detail popup opens for the newly hired
			// jockey.
			GameFlow.RefreshJockeyView(true);

			ShowJockeyDetail(newData);
		}, jID, name);

		request.Request (true, true);
	}

	void _ShowNameWarning()
	{
		DialogController.ShowTalk(0, new List<string>(){Translate.T("dialog.jockey.rename")});
	}

	public void ShowJockeyDetail(Data.HostJockeyData jData)
	{
		ViewController.ShowPopupView(ViewIdentifier.JockeyInfo_View, new JockeyInfo_View.Parameter(){ jockeyData = jData});
	}
}
