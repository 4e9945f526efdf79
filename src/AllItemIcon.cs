/*
 * Shows the icon for an item or a currency using two sprites: horseIcon for horse cards and
 * itemIcon for every other item type. The first Setup looks up the sprite name through
 * ZALLALOR_Common.GetItemData from the type and ID. The second takes the sprite name directly. The
 * third maps a CurrencyType to the matching ItemType with ID 0 and forwards it to the first.
 */
using UnityEngine;
using API.User;
using Data;

public class AllItemIcon : UIComponent
{
    const string    AP_name = "Icon_Consumables_AP";
    const string    Gold_name = "Icon_Gold";
    const string    Cash_name = "Icon_Cash";
    const string    Token_name = "Icon_Token";
    const string    HouseExtend_name = "Icon_StableExpand";
    const string    FarmExtend_name = "Icon_FarmExpand";
    const string    JockeyExtend_name = "Icon_JockeyExpand";

    public tk2dSprite       itemIcon;
    public tk2dSprite       horseIcon;

    public void Setup(ItemType itemType, int ID)
    {
        // Only one of the two sprites is active at a time, and only the active one gets a new
        // sprite below.
        itemIcon.gameObject.SetActive(itemType != ItemType.horseCard);
        horseIcon.gameObject.SetActive(itemType == ItemType.horseCard);

        string itemName;
        string iconSpriteName;
        ZALLALOR_Common.GetItemData(itemType, ID, out itemName, out iconSpriteName);

        if (itemType != ItemType.horseCard)
            itemIcon.SetSprite(iconSpriteName);
        else
            horseIcon.SetSprite(iconSpriteName);
    }

    public void Setup(ItemType itemType, string spriteName)
    {
        itemIcon.gameObject.SetActive(itemType != ItemType.horseCard);
        horseIcon.gameObject.SetActive(itemType == ItemType.horseCard);

        if (itemType != ItemType.horseCard)
            itemIcon.SetSprite(spriteName);
        else
            horseIcon.SetSprite(spriteName);
    }

    public void Setup( CurrencyType curType)
    {
        // Each currency is looked up with ID 0. A CurrencyType missing from this switch leaves
        // both sprites as they were.
        switch (curType)
        {
            case CurrencyType.gold:
                Setup(ItemType.gold,0);
                break;
            case CurrencyType.cash:
                Setup(ItemType.cash, 0);
                break;
            case CurrencyType.token:
                Setup(ItemType.token, 0);
                break;
            case CurrencyType.ticket_black:
                Setup(ItemType.blackticket,0);
                break;
            case CurrencyType.ticket_red:
                Setup(ItemType.redticket,0);
                break;
            case CurrencyType.ticket_blue:
                Setup(ItemType.blueticket,0);
                break;
            case CurrencyType.ticket_yellow:
                Setup(ItemType.yellowticket,0);
                break;
            case CurrencyType.ticket_green:
                Setup(ItemType.greenticket,0);
                break;
            case CurrencyType.ticket_gold:
                Setup(ItemType.goldticket,0);
                break;
            case CurrencyType.ticket_silver:
                Setup(ItemType.silverticket,0);
                break;
        }
    }
}
