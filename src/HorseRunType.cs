/*
 * Shows one of four foot icons for a run type, FIRST through LAST; any other value keeps the
 * current sprite. In the editor, Reset binds sprite to this object's tk2dSprite when it is
 * unassigned.
 */
using UnityEngine;

public class HorseRunType : UIComponent 
{
    public tk2dSprite sprite = null;
    
    public const string first  = "Icon_Foot_Escape";
    public const string second = "Icon_Foot_Front";
    public const string third  = "Icon_Foot_Mid";
    public const string last   = "Icon_Foot_Chase";
    
    public void Setup(RunType runtype)
    {
        switch(runtype)
        {
            case RunType.FIRST:
                sprite.SetSprite(first); break;
            case RunType.SECOND:
                sprite.SetSprite(second); break;
            case RunType.THIRD:
                sprite.SetSprite(third); break;
            case RunType.LAST:
                sprite.SetSprite(last); break;
        }
    }
    
    public void Reset()
    {
        if(sprite == null)
        {
            sprite = GetComponent<tk2dSprite>();
        }
    }
    
}
