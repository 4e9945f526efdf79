/*
 * Shows a popup listing the items a gacha can give. Setup reads a Parameter, builds one scaled
 * card per item according to its item type, and hands all the cards to a ScrollView. Show and
 * Dismiss fade the view and scale its container in or out.
 */
using UnityEngine;
using System.Collections.Generic;

public class GachaDetail_View : View {
    public TextMesh titleLabel;
    public UIButton closeButton;
    public UIComponent container;

    public ScrollView scrollView;

    List<Data.GachaItemData> itemList = new List<Data.GachaItemData>();

    public override void Setup(object obj = null)
    { 
        TextControl.SetText(titleLabel,Translate.T("keyword.detail"));

        closeButton.Setup(() => { AudioController.PlaySFX(SFX_ID.UI_Close); ViewController.ClosePopupView(viewIdentifier); },string.Empty);
        // obj must be a Parameter, because the cast throws on any other type and a null obj fails
        // when itemList is read.
        itemList = ((Parameter) obj).itemList;

        List<UIComponent> tempList = new List<UIComponent> ();
        foreach (var item in itemList) {

            // Fetched for every item, but only the food and fallback branches use it.
            ItemBaseData data = item.GetData ();
            if (item.itemType == ItemType.horseCard) {
                var horseCard = ZALLALOR_ResourcesController.Create<HorseInfoCard> (PrefabID.HorseInfoCard);
                horseCard.ScaleTransformTo (new Vector2 (0.7f , 0.7f));

                Data.HorseCardData cardData = null;
                // A horse card whose ID is missing from horseCardDict is still added to the list,
                // but it gets no card data and no tap handlers.
                if (Game.Database.horseCardDict.ContainsKey (item.ID)) {
                    cardData = Game.Database.horseCardDict [item.ID];
                    horseCard.Setup_Card(cardData);

                    // A plain tap and a long tap both open the same HorseCardInfo_View with this
                    // card's data.
                    horseCard.button.OnTap += () => {
                        AudioController.PlaySFX (SFX_ID.UI_Click);
                        ViewController.ShowPopupView (ViewIdentifier.HorseCardInfo_View, cardData);
                    };
					horseCard.button.OnLongTap += () => {
						AudioController.PlaySFX (SFX_ID.UI_Click);
						ViewController.ShowPopupView (ViewIdentifier.HorseCardInfo_View, cardData);
					};
				}
                tempList.Add(horseCard);
            }
            else if (item.itemType == ItemType.food) {
                var foodData = (Data.FoodData) data;
                var itemCard = ZALLALOR_ResourcesController.Create<ItemCard> (PrefabID.ItemCard);
                itemCard.Setup (foodData);
                itemCard.SetupOnHoldDetail (Direction.Right);
                itemCard.ScaleTransformTo (new Vector2 (0.8f , 0.8f));
                tempList.Add(itemCard);
            } else {
                var consumableData = (Data.ConsumableItemData)data;
                var itemCard = ZALLALOR_ResourcesController.Create<ItemCard> (PrefabID.ItemCard);
                itemCard.Setup (consumableData);
                // Accessories get a card without the hold-to-see-details behaviour that every
                // other consumable gets.
                if (item.itemType != ItemType.accessory) {
                    itemCard.SetupOnHoldDetail (Direction.Right);
                }
                itemCard.ScaleTransformTo (new Vector2 (0.8f , 0.8f));
                tempList.Add(itemCard);
            }
        }
			
        // The cards are laid out in list order with 20 units of space between them.
        ScrollView.Setting setting = new ScrollView.Setting();
        setting.space = 20f;
        setting.itemList = tempList;
        scrollView.Setup(setting);

    }

    public class Parameter {
        public List<Data.GachaItemData> itemList = new List<Data.GachaItemData> ();
    }

    public override void Show(System.Action onComplete = null) {
        FadeIn ();
        container.ScaleIn (onComplete);
    }

    /// <summary>
    /// The reverse of Show: the view fades out while the container scales out, and onComplete is
    /// passed to ScaleOut.
    /// </summary>
    public override void Dismiss (System.Action onComplete = null, ViewIdentifier nextViewID = ViewIdentifier.NULL) {
        FadeOut ();
        container.ScaleOut (onComplete);
    }
}
