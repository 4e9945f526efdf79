/*
 * Sets its sprite to the currency sprite name from ZALLALOR_Common. Reset fills sprite from the
 * same GameObject when it is unset.
 */
using UnityEngine;

public class CurrencyIcon : UIComponent
{
    public tk2dSprite sprite;


    public void Setup( CurrencyType curType )
	{
        sprite.SetSprite(ZALLALOR_Common.GetCurrencySpriteName(curType));
	}

    public void Reset()
    {
        if (sprite == null)
            sprite = GetComponent<tk2dSprite>();
    }
}
