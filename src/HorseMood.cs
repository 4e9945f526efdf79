/*
 * Maps a horse condition to one of five mood icons. VLOW uses Icon_Mood_5 and VHIGH uses
 * Icon_Mood_1, so the icon numbers run opposite to the condition. Any other value leaves the
 * sprite unchanged.
 */
using UnityEngine;

public class HorseMood : UIComponent 
{
    public tk2dSprite sprite  = null;
    
    public const string vLow   = "Icon_Mood_5";
    public const string low    = "Icon_Mood_4";
    public const string normal = "Icon_Mood_3";
    public const string high   = "Icon_Mood_2";
    public const string vHigh  = "Icon_Mood_1";
    
    public void Setup(HorseCondition mood)
    {
        switch(mood)
        {
            case HorseCondition.VLOW:
                sprite.SetSprite(vLow); break;
            case HorseCondition.LOW:
                sprite.SetSprite(low); break;
            case HorseCondition.NORMAL:
                sprite.SetSprite(normal); break;
            case HorseCondition.HIGH:
                sprite.SetSprite(high); break;
            case HorseCondition.VHIGH:
                sprite.SetSprite(vHigh); break;
        }
    }
    
    /// <summary>
    /// Unity calls Reset in the editor when the component is added or reset, so sprite binds to a
    /// tk2dSprite on the same object if it is unset.
    /// </summary>
    public void Reset()
    {
        if(sprite == null)
        {
            sprite = GetComponent<tk2dSprite>();
        }
    }
    
}
