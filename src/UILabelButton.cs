/*
 * Button whose sliced background sprite is resized to fit its label once the base setup has
 * written the text.
 */
using UnityEngine;

public class UILabelButton : UIButton 
{
	public float minWidth;

	public override void Setup (System.Action onClick, string label = "")
	{
        base.Setup(onClick, label);

        tk2dSlicedSprite bg = (tk2dSlicedSprite)sprite;
        if (bg != null)
        {
            // Padding is 40 by 20; with minWidth 200, a 100 by 30 label gives a 200 by 50
            // background.
            Vector2 bgSize = TextControl.GetSize(text) + new Vector2(40f, 20f);
            bgSize.x = Mathf.Max(minWidth, bgSize.x);

            bg.dimensions = bgSize;
        }
	}
}
