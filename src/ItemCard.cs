/*
 * Displays one inventory card for either a consumable item or a food, with isFood telling which of
 * itemData and foodData is in use. Both Setup overloads store the data, set isFood and call
 * _Setup. _Setup fills the name, rank, icon and type label, lays out food effects, and then hides
 * the count and the cover. The Setup_Draggable variants also bind scroll-view dragging,
 * Setup_ItemCount shows a quantity afterwards, and SetupOnHoldDetail adds a press-and-hold detail
 * popup.
 */
using UnityEngine;

/// <summary>
/// アイテムカード
/// </summary>
public class ItemCard : UIComponent 
{
    
    // データベース参照(現状食べ物を使用する場合にはisFoodをtrueにして使用する)
    public Data.ConsumableItemData itemData;
    public Data.FoodData            foodData;
    public bool                     isFood;
    
    public int count;

    // Label, Sprite
    public TextMesh itemNameLabel;
    public TextMesh itemCountLabel;
    public TextMesh itemTypeLabel;
    public tk2dSprite icon;
    public RankIcon rankIcon;
    public ItemEffect[] itemEffects;
    
    // DraggableButton
    public DraggableButton draggableButton = null;
    
    /// <summary>
    /// Reads foodData when isFood is set and itemData otherwise. Setup does not clear the other
    /// field, so it may still hold an earlier object.
    /// </summary>
    public string dataName
    {
        get
        {
            if (isFood)
            {
                return foodData.name;
            }
            return itemData.name;
        }
    }

    public Rank dataRank
    {
        get
        {
            if (isFood)
            {
                return (Rank)(foodData.rank);
            }
            return (Rank)(itemData.rank);
        }
    }

    /// <summary>
    /// データセットアップ.
    /// </summary>
    public void Setup(Data.ConsumableItemData in_data)
    {
        itemData = in_data;
        isFood = false;
        _Setup();
    }

    /// <summary>
    /// Setup runs first and draggableButton is bound afterwards, so the button must already be
    /// assigned on the prefab.
    /// </summary>
    public void Setup_Draggable(Data.ConsumableItemData data, ScrollView scrollView)
    {
        Setup(data);
        draggableButton.Setup(scrollView);
    }

    /// <summary>
    /// データセットアップ.
    /// </summary>
    public void Setup(Data.FoodData in_data)
    {
        foodData = in_data;
        isFood = true;
        _Setup();
    }

    public void Setup_Draggable(Data.FoodData data, ScrollView scrollView)
    {
        Setup(data);
        draggableButton.Setup(scrollView);
    }

    private void _Setup()
    {
        // Label
        TextControl.SetText(itemNameLabel, dataName);
        // Clips the name to the card width minus 14 units; for example, a width of 200 gives 186.
        TextControl.ClampText(itemNameLabel, width - 14f);
        
        // RankIcon
        rankIcon.Setup(dataRank);

        // Sprite
        if( isFood )
        {
            TextControl.SetText(itemTypeLabel, Translate.T("keyword.food"));
            
            if( ! string.IsNullOrEmpty(foodData.spriteName) )
            {
                icon.SetSprite(foodData.spriteName);
            }
            
            // ItemEffect
            if (itemEffects.Length > 0)
            {
                // Reset
                foreach (var effect in itemEffects)
                {
                    effect.gameObject.SetActive(false);
                }

                var effectDict = foodData.effectDict;
                // Effects fill the slots from the last one backwards. With 4 slots and 2 effects,
                // slots 3 and 2 are shown and slots 0 and 1 stay hidden by the reset loop above.
                var index = itemEffects.Length - 1;
                foreach (var effect in effectDict)
                {
                    itemEffects[index].gameObject.SetActive(true);
                    itemEffects[index].Setup(effect.Key, effect.Value);
                    index--;
                }
            }
        }
        else
        {
            if( ! string.IsNullOrEmpty(itemData.spriteName) )
            {
                icon.SetSprite(itemData.spriteName);
            }
            // アイテムの場合のみ実行
            switch (itemData.consumableType)
            {
                // Each listed consumable type gets its own translated label. Unlisted types keep
                // whatever text the label already had.
                case ConsumableType.flur:
                    TextControl.SetText(itemTypeLabel, Translate.T("keyword.itemtype.flur")); break;
                case ConsumableType.inherit:
                    TextControl.SetText(itemTypeLabel, Translate.T("keyword.itemtype.inherit")); break;
                case ConsumableType.sex:
                    TextControl.SetText(itemTypeLabel, Translate.T("keyword.itemtype.sex")); break;
                case ConsumableType.track:
                    TextControl.SetText(itemTypeLabel, Translate.T("keyword.itemtype.track")); break;
                case ConsumableType.racespan:
                    // A racespan item with subType 1 is labelled racespan, and any other subType
                    // is labelled growType. The break inside each branch ends the switch.
                    if (itemData.subType == 1)
                    {
                        TextControl.SetText(itemTypeLabel, Translate.T("keyword.itemtype.racespan")); break;
                    }
                    else
                    {
                        TextControl.SetText(itemTypeLabel, Translate.T("keyword.itemtype.growType")); break;
                    }
                case ConsumableType.skillfactor:
                    TextControl.SetText(itemTypeLabel, Translate.T("keyword.itemtype.noble")); break;
                case ConsumableType.train:
                    TextControl.SetText(itemTypeLabel, Translate.T("keyword.itemtype.train")); break;
                case ConsumableType.race:
                    TextControl.SetText(itemTypeLabel, Translate.T("keyword.itemtype.race")); break;
                case ConsumableType.jockey:
                    TextControl.SetText(itemTypeLabel, Translate.T("keyword.itemtype.jockey")); break;
                case ConsumableType.gear:
                    TextControl.SetText(itemTypeLabel, Translate.T("keyword.gear")); break;
                case ConsumableType.accessory:
                    TextControl.SetText(itemTypeLabel, Translate.T("keyword.horseTool")); break;

            }
            // Runs after the switch so it overrides that label: item ID 0 hides the rank icon and
            // is labelled apRecover.
            if (itemData.ID == 0)
            {
                rankIcon.gameObject.SetActive(false);
                TextControl.SetText(itemTypeLabel, Translate.T("keyword.apRecover"));
            }
        }
        
        // Every setup hides the count and clears the cover. Call Setup_ItemCount after setup to
        // show a quantity.
        DisableItemCount();
        Blacken(false);
    }

    /// <summary>
    /// ItemCountをデータから設定に使う
    /// </summary>
    public void Setup_ItemCount(int in_count)
    {
        itemCountLabel.gameObject.SetActive(true);
        count = in_count;
        
        // A count of 5 shows as "+5" for item ID 0 and as "X5" for every other item and for all
        // foods.
        if (!isFood && itemData.ID == 0)
        {
            TextControl.SetText(itemCountLabel, "+" + count);
        }
        else
        {
            TextControl.SetText(itemCountLabel, "X" + count);
        }
    }

    public void DisableItemCount()
    {
        itemCountLabel.gameObject.SetActive(false);
    }
    
    /// <summary>
    /// カバー(黒)かけるかどうか
    /// </summary>
    public tk2dSlicedSprite cover;
    public bool isBlack = false;
    public void Blacken(bool activate)
    {
        // Alpha 150 of 255 is reapplied on each call; activate only switches the cover's
        // visibility.
        cover.color = new Color32(255,255,255,150);
        isBlack = activate;
        if (activate)
        {
            cover.gameObject.SetActive(true);
        }else{
            cover.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Each call adds another hold handler and another release handler without removing earlier
    /// ones.
    /// </summary>
    public void SetupOnHoldDetail(Direction dir = Direction.Right)
    {
        // 詳細ポップアップのセットアップ
        draggableButton.OnHold += () =>
        {
            // A new popup is created on every hold. Foods show their effect list and items show
            // their detail text, and DetailPopup places the popup beside this card in direction
            // dir.
            var popup = ZALLALOR_ResourcesController.Create<ItemPopup>(PrefabID.ItemPopup);
            if (isFood)
            {
                popup.Setup(foodData.effectDict);
            }else{
                popup.Setup(itemData.detail);
            }
            DetailPopup.GetInstance().Setup(transform, dir, popup);
        };
        //ボタンを離した場合には詳細ポップアップを終了
        draggableButton.OnFingerUp += (Vector3 pos) =>
        {
            // Releasing the finger dismisses the shared DetailPopup instance.
            DetailPopup.GetInstance().Dismiss();
        };

    }
}
