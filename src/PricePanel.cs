/*
 * Shows a currency icon with the price written as "x" plus the number, so 250 shows as "x250".
 */
using UnityEngine;

public class PricePanel : UIComponent
{
	public CurrencyIcon icon;
	public TextMesh tm;

	public void Setup(CurrencyType curType, int price)
	{
		icon.Setup(curType);
		TextControl.SetText(tm, "x"+price);
	}
}
