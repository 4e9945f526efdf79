/*
 * Sets this sprite to the range icon for a DistanceType. Reset fills an unassigned sprite from the
 * same GameObject.
 */
using UnityEngine;

public class HorseDistanceType : UIComponent
{
    public const string Short = "Icon_Range_Short";
    public const string Medium = "Icon_Range_Mid";
    public const string Long = "Icon_Range_Long";
    public const string Short_Medium = "Icon_Range_ShortToMid";
    public const string Medium_Long = "Icon_Range_MidToLong";
    public const string All = "Icon_Range_All";
    public tk2dSprite sprite;

    /// <summary>
    /// A distance value with no case leaves the sprite unchanged.
    /// </summary>
    public void Setup(DistanceType distance)
    {
        switch (distance)
        {
            case DistanceType.SHORT:
                sprite.SetSprite(Short);
                break;
            case DistanceType.MEDIUM:
                sprite.SetSprite(Medium);
                break;
            case DistanceType.LONG:
                sprite.SetSprite(Long);
                break;
            case DistanceType.SHORT_MEDIUM:
                sprite.SetSprite(Short_Medium);
                break;
            case DistanceType.MEDIUM_LONG:
                sprite.SetSprite(Medium_Long);
                break;
            case DistanceType.ALL:
                sprite.SetSprite(All);
                break;
        }
    }

    /// <summary>
    /// Unity's editor Reset callback; it finds the sprite on the same GameObject.
    /// </summary>
    public void Reset()
    {
        if (sprite == null)
        {
            sprite = GetComponent<tk2dSprite>();
        }
    }
}
