/*
 * Shows a horse's category badge as child, sire, dam or race horse, resizing the root
 * RectTransform and clamping the translated label. Child badges are 60 wide with the label clamped
 * to 50; adult and race badges are 85 wide with a 75 clamp, and every badge is 36 high.
 */
using UnityEngine;

public class HorseBreedType : UIComponent
{
    public const float childLength = 60f;
    public const float adultLength = 85f;
    public const float Height = 36f;

    public const string Child = "horseCard_child";
    public const string Male = "horseCard_sex_M";
    public const string Female = "horseCard_sex_F";
    public const string RaceHouse = "horseCard_race";

    public tk2dSlicedSprite sprite;
    public TextMesh label;
    public RectTransform rootT;

    public void Setup(Data.HorseData data)
    {
        // Only HorseType.Child counts as a child; for children the sex argument is ignored.
        Setup(data.horseType == HorseType.Child, data.sex);
    }

    public void Setup(bool isChild, Sex sex)
    {
        if (isChild)
        {
            rootT.sizeDelta = new Vector2(childLength, Height);
            sprite.SetSprite(Child);
            TextControl.SetText(label, Translate.T("keyword.horseChild"));
            TextControl.ClampText(label, 50f);
        }
        else
        {
            // Any sex other than Male gets the dam badge.
            bool isMale = sex == Sex.Male;
            rootT.sizeDelta = new Vector2(adultLength, Height);
            if (isMale)
            {
                sprite.SetSprite(Male);
                TextControl.SetText(label, Translate.T("keyword.sire"));
            }
            else
            {
                sprite.SetSprite(Female);
                TextControl.SetText(label, Translate.T("keyword.dam"));
            }
            TextControl.ClampText(label, 75f);
        }
    }

    /// <summary>
    /// Uses the adult size and ignores the horse's age and sex.
    /// </summary>
    public void SetupRaceHouse()
    {
        sprite.SetSprite(RaceHouse);
        rootT.sizeDelta = new Vector2(adultLength, Height);
        TextControl.SetText(label, Translate.T("keyword.raceHorse"));
        TextControl.ClampText(label, 75f);
    }
    /// <summary>
    /// Unity's editor Reset callback; it fills the sprite from the same GameObject when unassigned.
    /// </summary>
    public void Reset()
    {
        if (sprite == null)
        {
            sprite = GetComponent<tk2dSlicedSprite>();
        }
    }
}
