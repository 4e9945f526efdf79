/*
 * A selectable pattern tile. Setup picks the icon sprite by ID, wires the button to report this
 * tile, clears the dark cover and hides the price. EnablePrice and DisablePrice toggle the price
 * panel. The two darkening properties share one cover object, so whichever was set last decides
 * whether it shows and how dark it is.
 */
using UnityEngine;
using System;

public class JockeySilk_PatternOption : UIComponent
{		
	private const string iconNamePanel = "Jockey_Pattern_icon";
	public tk2dSprite icon;
	public tk2dSlicedSprite blackCover;
	public UIButton button;
	public PricePanel pricePanel;

	[HideInInspector] public int patternID;
	public Action<JockeySilk_PatternOption> onSelected;

	private bool _isBlacken;
	private bool _isDeepBlacken;

	public void Setup(int id, Action<JockeySilk_PatternOption> onClick)
	{
		patternID = id;
		onSelected = onClick;
		// The sprite name is the prefix plus the ID, so ID 3 loads "Jockey_Pattern_icon3".
		icon.SetSprite(iconNamePanel + id);

		button.Setup(()=>{ onSelected(this); });
		isBlacken = false;

		DisablePrice();
	}

	public void EnablePrice(CurrencyType curType, int price)
	{
		pricePanel.gameObject.SetActive(true);
		pricePanel.Setup(curType, price);
	}

	public void DisablePrice()
	{
		pricePanel.gameObject.SetActive(false);
	}

	public bool isBlacken
	{
		get{ return _isBlacken; }
		set
		{
			_isBlacken = value;
			// The cover is shared with isDeepBlacken, so setting this to false also hides a deep
			// cover.
			blackCover.gameObject.SetActive(_isBlacken);
			// An alpha of 110 out of 255 gives a light cover, against 195 for the deep variant.
			blackCover.color = new Color32(255,255,255,110);
		}
	}

	public bool isDeepBlacken
	{
		get{ return _isDeepBlacken; }
		set
		{
			_isDeepBlacken = value;
			blackCover.gameObject.SetActive(_isDeepBlacken);
			// With an alpha of 195 out of 255 the tile is mostly obscured.
			blackCover.color = new Color32(255,255,255,195);
		}
	}
}
