/*
 * Drag shadow for an item; Setup swaps its sprite to the given name.
 */
using UnityEngine;

public class ItemShadow : DraggableItemShadow 
{
    public tk2dSprite sprite = null;
    
    public override void Setup(string spriteName)
    {
        sprite.SetSprite(spriteName);
    }
}
