/*
 * Displays a jockey card for a host or a guest jockey. Each Setup overload stores the data in
 * baseData, sets isGuest and showGuestCost, runs _Setup and then clears the black cover. _Setup
 * switches the host and guest roots and then fills either the host icon, level and type icons, or
 * the guest icon, rank background, rank and optional cost. The name is set last through nameLabel,
 * which follows isGuest.
 */
using UnityEngine;

/// <summary>
/// 騎手カードを表示、もしくは生成するコンポーネント.
/// </summary>
public class JockeyCard : UIComponent 
{
    public const string normalBG = "BG_04_round";
    public const string BG_A = "GuestJockeyCard_BG_A";
    public const string BG_S = "GuestJockeyCard_BG_S";
    public const string BG_SS = "GuestJockeyCard_BG_SS";
    /// <summary>
    /// These are explicit casts of the shared baseData field, so reading the one that does not
    /// match the stored type throws InvalidCastException. _Setup reads each only on its own branch.
    /// </summary>
    public Data.GuestJockeyData guestData { get { return (Data.GuestJockeyData)baseData; } }
    public Data.HostJockeyData hostData { get { return (Data.HostJockeyData)baseData; } }
    public Data.JockeyBaseData baseData = null;

    public bool isGuest;
    public bool showGuestCost;
    
    public tk2dSlicedSprite background;
    public DraggableButton button;
    
    
    private RectTransform _rect_T = null;
    private RectTransform rect_T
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

    public TextMesh nameLabel { get { return isGuest ? guestNameLabel : hostNameLabel; } }

    public Transform hostRoot;
    public Transform guestRoot;

    public TextMesh hostNameLabel;
    public TextMesh guestNameLabel;
    
    public tk2dSprite hostIcon;
    public tk2dSprite guestIcon;
    
    public TextMesh hostLevel;
    public RankIcon guestRank;
    
    public HorseTrackType trackType;
    public HorseRunType runType;
    public HorseDistanceType distanceType;
    
    public Transform guestCostRoot;
    public TextMesh guestCostLabel;

    /// <summary>
    /// ゲスト騎手カードデータセットアップ.
    /// </summary>
    public void Setup(Data.GuestJockeyData in_data, bool showCost = false)
    {
        baseData = in_data;
        isGuest = true;
        // showCost defaults to false, so the cost root appears only when the caller asks for it
        // and the cost is above 0.
        showGuestCost = showCost;
        _Setup();
        
        Blacken(false);
    }

    /// <summary>
    /// ホスト騎手カードデータセットアップ.
    /// </summary>
    public void Setup(Data.HostJockeyData in_data)
    {
        baseData = in_data;
        isGuest = false;
        showGuestCost = false;
        _Setup();
        Blacken(false);
    }


    /// <summary>
    /// 実行.
    /// </summary>
    private void _Setup()
    {
        hostRoot.gameObject.SetActive(! isGuest);
        guestRoot.gameObject.SetActive(isGuest);

        // guestData is read here even for host data, so the showGuestCost flag must short-circuit
        // before the cast. Host setup clears that flag.
        guestCostRoot.gameObject.SetActive(showGuestCost && guestData.cost > 0);
        
        if (! isGuest)
        {
            hostIcon.SetSprite(ZALLALOR_Common.GetJockeySpriteName (hostData));
            background.SetSprite(normalBG);
            float _interval = 0f;
            // Derives the level from experience and discards the out interval; for example, a
            // level of 5 shows as "Lv5".
            int _lv = GameLogic.GetJockeyLV(hostData.exp, out _interval);
            TextControl.SetText(hostLevel, "Lv" + _lv);
            trackType.Setup((TrackType)hostData.track);
            runType.Setup((RunType)hostData.run);
            distanceType.Setup((DistanceType)hostData.distance);
        }
        else
        {
            guestIcon.SetSprite(guestData.spriteName);
            // Only ranks A, S and SS have their own backgrounds; every other rank uses normalBG.
            switch ((Rank)guestData.rank)
            {
                case Rank.A:
                    background.SetSprite(BG_A);
                    break;
                case Rank.S:
                    background.SetSprite(BG_S);
                    break;
                case Rank.SS:
                    background.SetSprite(BG_SS);
                    break;
                default:
                    background.SetSprite(normalBG);
                    break;
            }
            guestRank.Setup((Rank)guestData.rank);

            if (showGuestCost)
            {
                // For example, a cost of 3 shows as "x3". With a cost of 0 the label is still
                // written, but its root stays hidden.
                TextControl.SetText(guestCostLabel, "x" + guestData.cost.ToString());
            }
        }
        
        // Set last because nameLabel picks the host or guest label by isGuest.
        TextControl.SetText(nameLabel, baseData.name);
    }
    
    /// <summary>
    /// カバー(黒)かけるかどうか
    /// </summary>
    public tk2dSlicedSprite blackCover;
    private bool isBlack = false;
    public void Blacken(bool activate)
    {
        // Alpha 150 of 255 is reapplied on each call, and activate only switches visibility.
        blackCover.color = new Color32(255, 255, 255, 150);
        isBlack = activate;
        if (activate)
        {
            blackCover.gameObject.SetActive(true);
        }else{
            blackCover.gameObject.SetActive(false);
        }
    }
    
}
