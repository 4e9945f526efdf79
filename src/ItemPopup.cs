/*
 * Fills the detail popup in one of two modes. An effect dictionary fills the effect rows in
 * enumeration order and hides the description box. A string shows wrapped text, sizes the popup to
 * fit it, and hides every effect row.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ItemPopup
/// </summary>
public class ItemPopup : UIComponent 
{
    public ItemEffect[] itemEffects;
    const float DescDialogLength = 280;
    const float DescLabelLenght = 240;

    public tk2dSlicedSprite descBG;
    public TextMesh descLabel;

    public void Setup(Dictionary<ItemEffectType, int> in_effectDict)
    {
        effectDict = in_effectDict;
        // Effect rows past the dictionary's count are left in whatever state the prefab had.
        descBG.gameObject.SetActive(false);
        var index = 0;
        foreach (var effect in effectDict)
        {
            itemEffects[index].Setup(effect.Key, effect.Value);
            index++;
        }
    }

    public void Setup(string str)
    {
        descBG.gameObject.SetActive(true);
        // Wraps the text at 240 units, fixes the width at 260, and sets the height to the text
        // height plus 40. For example, text 60 units tall gives a height of 100.
        TextControl.SetText(descLabel, TextControl.WrapText(descLabel, str, DescLabelLenght));
        width = 260;
        height = TextControl.GetSize(descLabel).y + 40;
        rectT.sizeDelta = new Vector2(width, height);

        foreach (var itemEffect in itemEffects)
        {
            itemEffect.gameObject.SetActive(false);
        }

    }

    private Dictionary<ItemEffectType, int> effectDict = new Dictionary<ItemEffectType, int>();
}
