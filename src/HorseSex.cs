/*
 * Shows the male or female icon for a sex value and leaves the sprite unchanged for anything else.
 * In the editor, Reset binds the sprite reference when it is empty.
 */
using UnityEngine;

/// <summary>
/// HorseSex
/// </summary>
public class HorseSex : UIComponent 
{
    public tk2dSprite sprite = null;
    
    public const string Female = "Icon_Sex_Female";
    public const string Male   = "Icon_Sex_Male";

    
    public void Setup(Sex sex)
    {
        switch(sex)
        {
            case Sex.Female:
                sprite.SetSprite(Female); break;
            case Sex.Male:
                sprite.SetSprite(Male); break;
        }
    }

    public void Reset()
    {
        if (sprite == null)
        {
            sprite = GetComponent<tk2dSprite>();
        }
    }

}
