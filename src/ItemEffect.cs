/*
 * Shows one effect row: a title translated from the effect type's name, and an icon named
 * "itemEffect_N" where N is the value clamped to 0 to 5. For example, 7 gives itemEffect_5.
 */
using UnityEngine;

public class ItemEffect : UIComponent 
{
    public TextMesh titleLabel;
    public tk2dSprite icon;

    public void Setup(ItemEffectType type, int num)
    {
        
        TextControl.SetText(titleLabel, Translate.T("keyword.itemEffect." + type.ToString()));
        // アイコンのセットアップ. 暫定的にClampしておく.
        num = Mathf.Clamp(num, 0, 5);
        icon.SetSprite("itemEffect_" + num.ToString());
    }
}
