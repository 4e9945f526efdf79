/*
 * Text label component: Create instantiates its prefab, and Setup writes text into the TextMesh
 * through TextControl, optionally wrapping and clamping it, then stores the measured text size as
 * width and height for layout.
 */
using UnityEngine;

public class UILabel : UIComponent 
{
	public TextMesh tm;

    public static UILabel Create()
    {
        return ZALLALOR_ResourcesController.Create<UILabel>(PrefabID.UILabel);
    }

    //
    // characterSize : char size 根據這個來wrap
    // wrapTextWidth : 字斷行寬度(若有給值則背景長度以這個為基準, 否則以文字實際寬度計算)
    // clampWidth    : 最長的文字寬度(若為0則不裁剪)
    // wrapSpaceBase : 更改斷行方式(預設為英文單字組合, 設成true則為文字本體)
    //

    public void Setup(string text, float characterSize = 0f, float wrapTextWidth = 0f, float clampWidth = 0f, bool wrapSpaceBase = false)
    {
        // Zero or less keeps the prefab's characterSize; the size is applied before wrapping
        // because the wrap is measured on tm.
        if( characterSize > 0f )
        {
            tm.characterSize = characterSize;
        }

        if( wrapTextWidth > 0f )
        {
            if (wrapSpaceBase)
            {
                TextControl.SetText(tm, TextControl.WrapText_SpaceBase(tm, text, wrapTextWidth));
            }
            else
            {
                TextControl.SetText(tm, TextControl.WrapText(tm, text, wrapTextWidth));
            }
        }
        else
        {
            TextControl.SetText(tm, text);
        }

        if( clampWidth > 0f )
        {
            TextControl.ClampText( tm, clampWidth );
        }

        // Measured after wrapping and clamping, so width and height describe the final text.
        Vector2 textSize = TextControl.GetSize(tm);
        width = textSize.x;
        height = textSize.y;
    }
}
