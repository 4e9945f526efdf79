/*
 * Sets this sprite to the icon for a GachaType, with special mapped to the ticket icon; a type
 * with no case leaves the sprite unchanged. Reset fills an unassigned sprite from the same
 * GameObject.
 */
using UnityEngine;

public class GachaTypeIcon : UIComponent
{
    public const string fur = "gachaIcon_Fur";
    public const string inherit = "gachaIcon_Crystal";
    public const string train = "gachaIcon_Train";
    public const string food = "gachaIcon_Food";
    public const string accessory = "gachaIcon_Accessory";
    public const string gear = "gachaIcon_Gear";
    public const string horseCard = "gachaIcon_Horse";
	public const string ticket = "gachaIcon_Ticket";
    public tk2dSprite sprite;

    public void Setup(GachaType gachaType)
    {
        switch (gachaType)
        {
            case GachaType.inherit:
                sprite.SetSprite(inherit);
                break;
            case GachaType.train:
                sprite.SetSprite(train);
                break;
            case GachaType.food:
                sprite.SetSprite(food);
                break;
            case GachaType.accessory:
                sprite.SetSprite(accessory);
                break;
            case GachaType.gear:
                sprite.SetSprite(gear);
                break;
            case GachaType.horseCard:
                sprite.SetSprite(horseCard);
                break;
            // The special type has no icon of its own and uses the ticket icon.
            case GachaType.special:
				sprite.SetSprite(ticket);
				break;
            case GachaType.fur:
                sprite.SetSprite(fur);
                break;
        }
    }

    /// <summary>
    /// Unity calls Reset in the editor when the component is added or reset, so the sprite field
    /// fills itself in.
    /// </summary>
    public void Reset()
    {
        if (sprite == null)
        {
            sprite = GetComponent<tk2dSprite>();
        }
    }
}
