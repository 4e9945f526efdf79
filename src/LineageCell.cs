/*
 * Draws one cell of a lineage chart: it shows the name if there is one, picks the background by
 * sex and resizes it to the given width and height.
 */
using UnityEngine;

public class LineageCell : UIComponent
{
	public TextMesh label;
	public tk2dSlicedSprite bg;

	public const string MaleBG = "Bg_Lineage_M";
	public const string FemaleBG = "Bg_Lineage_F";

	public void Setup(string name, Sex sex, float bgWidth, float bgHeight)
	{
		if(!string.IsNullOrEmpty(name))
		{
			label.gameObject.SetActive(true);
			TextControl.SetText(label, name);
		}
		else
		{
			label.gameObject.SetActive(false);
		}

		// Any value other than Sex.Male gets the female background.
		if(sex == Sex.Male)
		{
			bg.SetSprite(MaleBG);
		}
		else
		{
			bg.SetSprite(FemaleBG);
		}

		bg.dimensions = new Vector2(bgWidth, bgHeight);
	}
}
