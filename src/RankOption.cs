/*
 * A pooled ranking row with a small and a big layout. Each public Setup method first assigns
 * isBig, whose setter swaps backgrounds, resizes rectT, sets width and height and picks the center
 * or right panel. Big variants also assign centerType, whose setter chooses which center widgets
 * and which big background show. The private helpers then fill the user icon, the rank and either
 * a single text line or horse info. GetHeight reports the small or big height for the pool.
 */
using UnityEngine;

public class RankOption: UIComponent, IUIPoolUnit
{
    /// <summary>
    /// Both layouts share this width. The two heights feed both the isBig setter and GetHeight,
    /// which keeps row size and pool spacing in step.
    /// </summary>
    public const float ContentWidth      = 590f;
    public const float ContentHeight_Small = 95f;
    public const float ContentHeight_Big = 220f;

    private const string bg_red    = "BG_worldRank_Red";
    private const string bg_green  = "BG_worldRank_Green";
    private const string bg_blue   = "BG_worldRank_Blue";
    private const string bg_purple = "BG_worldRank_Purple";

    private const string rank_1 = "icon_Rank_1";
    private const string rank_2 = "icon_Rank_2";
    private const string rank_3 = "icon_Rank_3";

    public enum CenterType
    {
        GrandMaster,
        GrandHorse,
        WorldChampion,
    }

    //left
    public Transform   userIconRoot;
    private UserIcon   userIcon;
    public TextMesh    userNameLabel;
    public tk2dSlicedSprite smallBG;
    public tk2dSprite  bigBG;

    //right
    public GameObject horseInfo_Small_GO;
    public TextMesh    horseNameLabel;
    public TextMesh    horseSexLabel;
    public TextMesh    horseRunTypeLabel;
    public TextMesh    horseRecordLabel;

    //right2
    public GameObject rightPanel_GO;
    public TextMesh    rankLabel;
    public tk2dSprite  rankIcon_Small;


    // center
    public GameObject center_GO;
    public tk2dSprite   horseImage;
    public GameObject  centerLabelRoot_GO;
    public TextMesh    horseNameLabel_Big;
    public TextMesh    horseSexLabel_Big;
    public TextMesh    horseRunTypeLabel_Big;
    public TextMesh    horseRecordLabel_Big;

    public tk2dSprite  rankIcon_Big;

    // only for grandHorse
    public GameObject grandHorse_GO;
    public GameObject worldChampion_GO;

    //row1
    public GameObject textField1_GO;
    public TextMesh    textField1;
    //row2
    public GameObject grandMaster_GO;

    bool _isBig;
    CenterType _centerType;

    /// <summary>
    /// The setter does all the layout switching, so assigning the same value again re-applies it.
    /// The setter changes width and height, so set isBig before any step that needs them.
    /// </summary>
    bool isBig
    {
        get
        {
            return _isBig;
        }
        set
        {
            _isBig = value;
            if (_isBig)
            {
                smallBG.gameObject.SetActive(false);
                bigBG.gameObject.SetActive(true);
                rectT.sizeDelta = new Vector2(ContentWidth, ContentHeight_Big);
                width = ContentWidth;
                height = ContentHeight_Big;
                center_GO.SetActive(true);
                rightPanel_GO.SetActive(false);
            }
            else
            {
                smallBG.gameObject.SetActive(true);
                bigBG.gameObject.SetActive(false);
                rectT.sizeDelta = new Vector2(ContentWidth, ContentHeight_Small);
                width = ContentWidth;
                height = ContentHeight_Small;
                center_GO.SetActive(false);
                rightPanel_GO.SetActive(true);
            }
        }
    }

    /// <summary>
    /// GrandMaster shows the text line and grandMaster_GO and hides the horse image and labels.
    /// GrandHorse and WorldChampion show the image and labels plus their own object. WorldChampion
    /// gets the purple background and the others get blue.
    /// </summary>
    public CenterType centerType
    {
        get
        {
            return _centerType;
        }
        set
        {
            _centerType = value;

            horseImage.gameObject.SetActive(_centerType != CenterType.GrandMaster);          
            centerLabelRoot_GO.SetActive(_centerType != CenterType.GrandMaster);
            textField1_GO.gameObject.SetActive(_centerType == CenterType.GrandMaster);
            grandMaster_GO.SetActive(_centerType == CenterType.GrandMaster);
            grandHorse_GO.SetActive(_centerType == CenterType.GrandHorse);
            worldChampion_GO.SetActive(_centerType == CenterType.WorldChampion);

            rankIcon_Big.gameObject.SetActive(true);

            if (_centerType == CenterType.WorldChampion)
            {
                bigBG.SetSprite(bg_purple);
            }
            else
            {
                bigBG.SetSprite(bg_blue);
            }
        }
    }

    /// <summary>
    /// The text written to textField1 here is replaced right away by SetupTextField1, which also
    /// shows that field and hides the small horse info. Rank 200 is above 3, so the rank shows as
    /// text.
    /// </summary>
    public void SetupGrandMasterSmall(bool isSelf)
    {
        isBig = false;

        SetupUser();
        TextControl.SetText(textField1, "!!!!!!!");
        SetupRankSmall(200);
        SetupTextField1("GG");

        // isSelf chooses the red small background when true and green when false. The other small
        // Setup methods repeat the same rule.
        if (isSelf)
        {
            smallBG.SetSprite(bg_red);
        }
        else
        {
            smallBG.SetSprite(bg_green);
        }
    }
    /// <summary>
    /// The big layouts never touch smallBG. Their look comes from isBig and centerType alone.
    /// </summary>
    public void SetupGrandMasterBig()
    {
        isBig = true;
        centerType = CenterType.GrandMaster;

        SetupUser();
        SetupTextField1("!!!!!");
        SetupRankBig(1);
    }

    public void SetupGrandHorse(bool isSelf)
    {
        isBig = false;

        SetupUser();
        SetupRankSmall(15);
        SetupHorseInfoSmall();

        if (isSelf)
        {
            smallBG.SetSprite(bg_red);
        }
        else
        {
            smallBG.SetSprite(bg_green);
        }

    }
    public void SetupGrandHorseBig()
    {
        isBig = true;

        SetupUser();
        // Unlike the GrandMaster variant, centerType is set after SetupUser. The two touch
        // different objects, so the order does not change the result.
        centerType = CenterType.GrandHorse;
        SetupRankBig(2);
        SetupHorseInfoBig();
    }

    public void SetupEvent(bool isSelf)
    {
        isBig = false;

        SetupUser();
        SetupRankSmall(1);
        // Shows the literal score text "6000 pt" in the single text field.
        SetupTextField1(6000 + " pt");

        if (isSelf)
        {
            smallBG.SetSprite(bg_red);
        }
        else
        {
            smallBG.SetSprite(bg_green);
        }
    }

    public void SetupPrize(bool isSelf)
    {
        isBig = false;

        SetupUser();
        // Rank 11 is above 3, so the rank shows as text and the icon is hidden.
        SetupRankSmall(11);
        SetupHorseInfoSmall();

        if (isSelf)
        {
            smallBG.SetSprite(bg_red);
        }
        else
        {
            smallBG.SetSprite(bg_green);
        }
    }
    public void SetupPrizeBig()
    {
        isBig = true;
        centerType = CenterType.WorldChampion;

        SetupUser();
        SetupRankBig(3);
        SetupHorseInfoBig();
    }

    public void SetupRace(bool isSelf)
    {
        isBig = false;

        SetupUser();
        SetupRankSmall(150);
        SetupHorseInfoSmall();

        if (isSelf)
        {
            smallBG.SetSprite(bg_red);
        }
        else
        {
            smallBG.SetSprite(bg_green);
        }
    }
    public void SetupRaceBig()
    {
        isBig = true;
        centerType = CenterType.WorldChampion;

        SetupUser();
        SetupRankBig(3);
        SetupHorseInfoBig();
    }

    /// <summary>
    /// Creates the user icon under userIconRoot on the first call and reuses it in userIcon after
    /// that.
    /// </summary>
    void SetupUser()
    {
        // The icon is created under userIconRoot only once per component, so calling Setup on a
        // reused row does not stack more icons.
        if (userIcon == null)
            userIcon = ZALLALOR_ResourcesController.Create<UserIcon>(PrefabID.UserIcon, userIconRoot);
        userIcon.Setup(2);
        // Scales the icon to 0.8 on both axes and sets the name label to "???" after the icon is
        // set up.
        userIcon.ScaleTransformTo( new Vector2(0.8f, 0.8f));
        TextControl.SetText(userNameLabel, "???");
    }

    /// <summary>
    /// Ranks above 3 show text. For example, 15 shows as "15" plus the translated rank unit. Ranks
    /// 1 to 3 show the matching icon. Zero or a negative rank takes the icon branch without
    /// matching a case, so the icon keeps its previous sprite.
    /// </summary>
    void SetupRankSmall(int rank)
    {
        if (rank > 3)
        {
            rankIcon_Small.gameObject.SetActive(false);
            rankLabel.gameObject.SetActive(true);
            TextControl.SetText(rankLabel, rank + Translate.T("keyword.rankUnit"));
        }
        else
        {
            rankLabel.gameObject.SetActive(false);
            rankIcon_Small.gameObject.SetActive(true);
            switch (rank)
            {
                case 1:
                    rankIcon_Small.SetSprite(rank_1);
                    break;
                case 2:
                    rankIcon_Small.SetSprite(rank_2);
                    break;
                case 3:
                    rankIcon_Small.SetSprite(rank_3);
                    break;
            }
        }
    }

    /// <summary>
    /// Only 1, 2 and 3 change the sprite. Whether the big icon shows is set by the centerType
    /// setter.
    /// </summary>
    void SetupRankBig(int rank)
    {
        switch (rank)
        {
            case 1:
                rankIcon_Big.SetSprite(rank_1);
                break;
            case 2:
                rankIcon_Big.SetSprite(rank_2);
                break;
            case 3:
                rankIcon_Big.SetSprite(rank_3);
                break;
        }
    }

    /// <summary>
    /// SetupTextField1 and SetupHorseInfoSmall each show their own block and hide the other, so the
    /// last one called wins.
    /// </summary>
    void SetupTextField1(string str)
    {
        horseInfo_Small_GO.SetActive(false);
        textField1_GO.SetActive(true);
        TextControl.SetText(textField1, str);
    }

    void SetupHorseInfoSmall()
    {
        textField1_GO.SetActive(false);
        horseInfo_Small_GO.SetActive(true);
        TextControl.SetText(horseNameLabel, string.Empty);
        TextControl.SetText(horseSexLabel, string.Empty);
        TextControl.SetText(horseRunTypeLabel, string.Empty);
        TextControl.SetText(horseRecordLabel, string.Empty);
    }

    /// <summary>
    /// Only clears the big labels. Whether they show is left to the centerType setter.
    /// </summary>
    void SetupHorseInfoBig()
    {
        TextControl.SetText(horseNameLabel_Big, string.Empty);
        TextControl.SetText(horseSexLabel_Big, string.Empty);
        TextControl.SetText(horseRunTypeLabel_Big, string.Empty);
        TextControl.SetText(horseRecordLabel_Big, string.Empty);
    }


    #region IUIPoolUnit implementation

    /// <summary>
    /// Index 0 gives the small height and any other index gives the big one. The result does not
    /// depend on the row's current isBig state.
    /// </summary>
    public float GetHeight(int i = 0)
    {
        if (i == 0)
        {
            return ContentHeight_Small;
        }
        else
        {
            return ContentHeight_Big;
        }
    }

    #endregion
}
