/*
 * Sets this sprite to the early, normal or late growth icon; a value with no case leaves the
 * sprite unchanged. Reset fills an unassigned sprite from the same GameObject.
 */
using UnityEngine;

public class HorseGrowthType : UIComponent
{
    public const string early = "Icon_Growth_Early";
    public const string normal = "Icon_Growth_Normal";
    public const string late = "Icon_Growth_Late";

    public tk2dSprite sprite;

    public void Setup(GrowthType grow)
    {
        switch (grow)
        {
            case GrowthType.EARLY:
                sprite.SetSprite(early);
                break;
            case GrowthType.NORMAL:
                sprite.SetSprite(normal);
                break;
            case GrowthType.LATE:
                sprite.SetSprite(late);
                break;
        }
    }

    /// <summary>
    /// Unity's editor Reset callback.
    /// </summary>
    public void Reset()
    {
        if(sprite == null){
            sprite = this.GetComponent<tk2dSprite>();
        }
    }
}
