/*
 * Scrollable text block: Setup fills a UILabel with wrapped text and hands it to the ScrollView as
 * its only arranged content.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIScrollText : UIComponent
{
	public UILabel label;
	public ScrollView scrollView;

    private float contentWidth = 560f; //文字內容寬度，固定560

    public UIScrollText Create()
    {
        return ZALLALOR_ResourcesController.Create<UIScrollText>( PrefabID.UIScrollText );
    }

    public void Setup( string str, float wrapWidth = -1f, bool wrapSpaceBase = false)
    {
        if( label == null )
        {
            label = UILabel.Create();
        }

        // A wrapWidth of zero or less falls back to this component's width minus 10, so a width of
        // 300 gives 290.
        if( wrapWidth <= 0f )
        {
            wrapWidth = width - 10f;
        }

        label.Setup( str, 8f, wrapWidth, 0f, wrapSpaceBase);
        scrollView.SetupAutoArrangeContainer( new List<UIComponent>(){ label } );
    }
}
