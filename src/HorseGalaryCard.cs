/*
 * Shows one horse gallery card: name with a sex-coloured bar, coat, category badge, horse sprite
 * for the coat and rarity. Horses the player does not own get a cover and no input handlers. For
 * owned horses, holding the card builds a HorseGalaryPopup and shows it to the right of the card
 * through DetailPopup, and lifting the finger dismisses it.
 */
using UnityEngine;

public class HorseGalaryCard : UIComponent
{
    public const string maleNameBG = "TitleBar_Card_M";
    public const string femaleNameBG = "TitleBar_Card_F";
    public const string normalBG = "BG_04_round";
    public const string breedBG = "BeedingHorseCard_BG";
    
    public const string BG_C = "BeedingHorseCard_BG_C";
    public const string BG_B = "BeedingHorseCard_BG_B";
    public const string BG_A = "BeedingHorseCard_BG_A";
    public const string BG_S = "BeedingHorseCard_BG_S";
    public const string BG_SS = "BeedingHorseCard_BG_SS";
    public const string BG_SSS = "BeedingHorseCard_BG_SSS";

    public Data.HorseGalaryData data;

    public tk2dSlicedSprite background;                 //背景顏色
    public DraggableButton button;

    RectTransform _rect_T;
	/// <summary>
	/// The RectTransform is looked up once and cached on first access.
	/// </summary>
	RectTransform rect_T
	{
		get
		{
			if (_rect_T == null)
			{
				_rect_T = GetComponent<RectTransform>();
			}
			return _rect_T;
		}
	}

    public tk2dSprite horseSprite;
    public tk2dSlicedSprite horseNameBGSprite;          //名字顏色
    public TextMesh horseNameLabel;
    public RankIcon horseRank;                          //稀有度
    public HorseFur fur;                                //毛色
    public HorseBreedType breedType;                    //配種種類

    public tk2dSpriteCollectionData horseIconCollection;            //馬匹Texture暫存
    public tk2dSpriteCollectionData childIconCollection;            //馬匹幼體Texture暫存

    bool isBlocked = false;
    public tk2dSlicedSprite cover;

    public void Setup( Data.HorseGalaryData gData, bool isRace = false)
    {
        data = gData;

        TextControl.SetText(horseNameLabel, data.name);

        // Any sex value other than Male gets the female name bar.
        if (data.sex == (int)Sex.Male)
        {
            horseNameBGSprite.SetSprite(maleNameBG);
        }
        else
        {
            horseNameBGSprite.SetSprite(femaleNameBG);
        }

        // fur.Setup maps zero or negative colors to 1; the lookup below does the same.
        fur.Setup(data.color);

        if (isRace)
        {
            breedType.SetupRaceHouse();
        }
        else
        {
            // The gallery always shows the adult sire or dam badge, never the child badge.
            breedType.Setup(false, (Sex)data.sex);
        }

        // Zero or negative colors read coat 1, matching fur.Setup.
        horseSprite.SetSprite(horseIconCollection, Game.Database.furDict[data.color > 0 ? data.color : 1].horseIconSpriteName);
        // data.rank is an int cast to Rank.
        horseRank.Setup((Rank)data.rank);

        // Handlers are added with +=, so calling Setup again on an owned card adds another set.
        if(!data.isOwned)
        {
            Blocked(true);
        }else{
            Blocked(false);
            button.OnHold += () =>
            {
                var popup = ZALLALOR_ResourcesController.Create<HorseGalaryPopup>(PrefabID.HorseGalaryPopup);
                popup.Setup(data);
                // The popup is anchored to this card's transform and opens to its right.
                DetailPopup.GetInstance().Setup(transform, Direction.Right, popup);
            };

            button.OnFingerUp += (v3) =>
            {
                DetailPopup.GetInstance().Dismiss();
            };
        }
    }

    /// <summary>
    /// Records the state in isBlocked and shows the cover only while blocked.
    /// </summary>
    public void Blocked(bool activate)
    {
        isBlocked = activate;

        if(activate){
            cover.gameObject.SetActive(true);
        }else{
            cover.gameObject.SetActive(false);
        }
        
    }
}
