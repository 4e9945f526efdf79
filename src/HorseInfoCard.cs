/*
 * Builds a horse card that shows either a race-horse layout or a breeding-horse layout, depending
 * on the data it is given. Setup takes horse data and Setup_Card takes card data. Both store the
 * object in the shared baseData field, set isCard and run _Setup. _Setup decides isBreed, switches
 * the two root objects, and passes the work to _SetupRace or _SetupBreed to fill in the rank,
 * background, icon and stats. Race layouts subscribe to the game's iTween value event to fade the
 * status block, and OnDestroy removes that subscription. Blacken, EnableLimit, EnableSoldOut and
 * Setup_ItemCount change the overlays after setup.
 */
using UnityEngine;

/// <summary>
/// 馬カードを表示、もしくは生成するコンポーネント.
/// </summary>
public class HorseInfoCard : UIComponent 
{
    /// <summary>
    /// Name-bar sprites, chosen in _Setup by baseData.sex: Male gets maleNameBG and every other
    /// value gets femaleNameBG.
    /// </summary>
    public const string maleNameBG = "TitleBar_Card_M";
    public const string femaleNameBG = "TitleBar_Card_F";
    
    public const string normalBG = "BG_04_round";
    
    /// <summary>
    /// _SetupBreed uses breedBG for breeding horses built from horse data. _SetupBG uses the rank
    /// variants below only when the card was built from card data.
    /// </summary>
    public const string breedBG = "BeedingHorseCard_BG";
    public const string BG_C = "BeedingHorseCard_BG_C";
    public const string BG_B = "BeedingHorseCard_BG_B";
    public const string BG_A = "BeedingHorseCard_BG_A";
    public const string BG_S = "BeedingHorseCard_BG_S";
    public const string BG_SS = "BeedingHorseCard_BG_SS";
    public const string BG_SSS = "BeedingHorseCard_BG_SSS";
    
    /// <summary>
    /// Both properties are explicit casts of the one baseData field, so reading the one that does
    /// not match the stored type throws InvalidCastException. data is safe only after Setup, and
    /// cardData only after Setup_Card.
    /// </summary>
    public Data.HorseData data { get { return (Data.HorseData)baseData; } }
    public Data.HorseCardData cardData { get { return (Data.HorseCardData)baseData; } }
    public HorseBaseData baseData = null;
    /// <summary>
    /// Setup sets this to false and Setup_Card sets it to true. _Setup and its helpers branch on it
    /// when choosing backgrounds and data sources.
    /// </summary>
    public bool isCard;     // オブジェクト指定による生成かどうか.
    public bool isBreed;    // 繁殖馬かどうか.
    
    public tk2dSlicedSprite background;
    public DraggableButton button;
    
    private RectTransform _rect_T = null;
    /// <summary>
    /// Looks up the RectTransform on first access and caches it in _rect_T for later reads.
    /// </summary>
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
    
    // 名前BG (繁殖馬かどうかで変わる)
    public tk2dSlicedSprite nameBGSprite { get { return isBreed ? breedNameBGSprite : horseNameBGSprite; } }
    
    // 名前ラベル (繁殖馬かどうかで変わる)
    public TextMesh nameLabel { get { return isBreed ? breedNameLabel : horseNameLabel; } }
    
    // ランク (繁殖馬かどうかで変わる)
    public RankIcon rank { get { return isBreed ? breedRank : horseRank; } }
    
    // 通常馬カードの中身 
    public Transform horseRoot;
    public tk2dSprite horseSprite;
    public tk2dSlicedSprite horseNameBGSprite;
    public TextMesh horseNameLabel;
    public RankIcon horseRank;
    public UIComponent horseStatus;
    public TextMesh horseStatusLabel;
    public HorseTrackType horseTrackType;
    public HorseRunType horseRunType;
    public HorseDistanceType horseDistanceType;
    public UIProgressBar horseOverallBar;
    
    // 繁殖馬カードの中身
    public Transform breedRoot;
    public tk2dSprite breedSprite;
    public tk2dSlicedSprite breedNameBGSprite;
    public TextMesh breedNameLabel;
    public RankIcon breedRank;
    public HorseFur fur;
    public HorseBreedType breedType;

    public tk2dSpriteCollectionData horseIconCollection;
    public tk2dSpriteCollectionData childIconCollection;
    
    // 購入制限中かどうか
    public tk2dSprite limitSprite;
    public TextMesh countLabel;
    
    //購入不可かどうかをアイテム所持数表示非表示で
    public TextMesh soldLabel;
    

    
    /// <summary>
    /// Creates the prefab without data. The caller then runs Setup or Setup_Card to fill it.
    /// </summary>
    public static HorseInfoCard Create(Transform parent = null)
    {
        return ZALLALOR_ResourcesController.Create<HorseInfoCard>(PrefabID.HorseInfoCard, parent);
    }

    /// <summary>
    /// 馬カード用UnitComponentの生成 (Data.Horse.Dataから生成)
    /// </summary>
    public static HorseInfoCard Create(Data.HorseData data, Transform parent = null)
    {
        // Creates the same prefab and fills it from horse data straight away. parent is passed
        // through to the resources controller.
        HorseInfoCard info = ZALLALOR_ResourcesController.Create<HorseInfoCard>(PrefabID.HorseInfoCard, parent);
        info.Setup(data);
        return info;
    }

    /// <summary>
    /// 馬データセットアップ.
    /// </summary>
    public void Setup(Data.HorseData in_data)
    {
        baseData = in_data;
        isCard = false;
        _Setup();
    }

    /// <summary>
    /// 馬カードデータセットアップ.
    /// </summary>
    public void Setup_Card(Data.HorseCardData in_cardData)
    {
        baseData = in_cardData;
        isCard = true;
        _Setup();
    }

    /// <summary>
    /// 実行.
    /// </summary>
    private void _Setup()
    {
        // Card data always counts as breeding. Horse data counts as breeding for every horseType
        // except Race, so a Child horse takes the breed path.
        if (!isCard)
        {
            isBreed = data.horseType == HorseType.Race ? false : true;
        }else{
            isBreed = true;
        }
        horseRoot.gameObject.SetActive(!isBreed);
        breedRoot.gameObject.SetActive(isBreed);
        // Removes any handler left over from an earlier setup of this card, so a card reused for a
        // breeding horse stops fading. _SetupRace adds the handler back for race horses.
        Game.GameBase.instance.onITweenValueUpdate -= UpdateHorseCardAlpha;
        if (!isBreed)
        {
            // The race rank comes from the overall status, and track, run type and distance are
            // cast from the stored ints to their enums.
            _SetupRace(isCard, data.GetRank(HorseStatus.overall), (TrackType)data.track, (RunType)data.runType, (DistanceType)data.distance, data.overallRatio);
        }else if(isCard){
            _SetupBreed(true, (Rank)cardData.rank,0);
        }else{
            _SetupBreed(false, data.GetRank(HorseStatus.overall),0);
        }
        // The name and name bar are set after the branch because nameLabel and nameBGSprite
        // resolve through isBreed.
        TextControl.SetText(nameLabel, baseData.name);
        nameBGSprite.SetSprite(baseData.sex == Sex.Male ? maleNameBG : femaleNameBG);
        
        // Clears the cover, limit, sold-out and count overlays so a reused card does not keep them
        // from an earlier use.
        Blacken(false);
        
        EnableLimit(false);
        EnableSoldOut(false);
        countLabel.gameObject.SetActive(false);
    }

    /// <summary>
    /// With isCard true, picks the background for ranks C to SSS; any other rank leaves the current
    /// background in place. With isCard false, picks breedBG or normalBG by isBreed.
    /// </summary>
    private void _SetupBG(bool isCard, Rank rank)
    {
        // カードの場合
        if (isCard)
        {
            switch (rank)
            {
                case Rank.C:
                    background.SetSprite(BG_C); break;
                case Rank.B:
                    background.SetSprite(BG_B); break;
                case Rank.A:
                    background.SetSprite(BG_A); break;
                case Rank.S:
                    background.SetSprite(BG_S); break;
                case Rank.SS:
                    background.SetSprite(BG_SS); break;
                case Rank.SSS:
                    background.SetSprite(BG_SSS); break;
            }
        }
        else
        {
            //Background
            if (isBreed)
            {
                background.SetSprite(breedBG);
            }
            else
            {
                background.SetSprite(normalBG);
            }
        }
    }

    /// <summary>
    /// レース馬カードの生成
    /// </summary>
    private void _SetupRace(bool isCard, Rank rank, TrackType track, RunType run, DistanceType dis,float overallRatio)
    {
        // Race horses built from horse data always get normalBG, whatever their rank.
        if (isCard)
        {
            _SetupBG(isCard, rank);
        }else{
            background.SetSprite(normalBG);
        }

        // RankIcon
        this.rank.Setup(rank);

        // Status
        string stat = string.Empty;
        // Statuses other than the three listed leave the label as an empty string.
        switch ((HorseLifeStatus)data.status)
        {
            case HorseLifeStatus.CanTrain:
                stat = Translate.T("ui.horse.status.canTrain"); break;
            case HorseLifeStatus.CanFeed:
                stat = Translate.T("ui.horse.status.canFeed"); break;
            case HorseLifeStatus.CanRace:
                stat = Translate.T("ui.horse.status.canRace"); break;
        }
        TextControl.SetText(horseStatusLabel, stat);
        // ITween値の更新時にアルファを更新
        Game.GameBase.instance.onITweenValueUpdate -= UpdateHorseCardAlpha;
        Game.GameBase.instance.onITweenValueUpdate += UpdateHorseCardAlpha;

        // TrackType
        horseTrackType.Setup(track);

        // RunType
        horseRunType.Setup(run);

        // DistanceType
        horseDistanceType.Setup(dis);

        // Overall Progress
        horseOverallBar.SetProgress(overallRatio, DirectionAxis.Horizontal);

        // Icon
        if (baseData.color <= 0)
        {
            baseData.color = 1;
        }
        horseSprite.SetSprite(horseIconCollection, 
                              Game.Database.furDict[baseData.color].horseIconSpriteName);
        // The rebuild comes after SetSprite so the UV adjustment reads the new sprite.
        RebuildImage(horseSprite);
    }

    /// <summary>
    /// 繁殖馬カードの生成
    /// </summary>
    private void _SetupBreed(bool isCard, Rank rank, int flur)
    {
        if (isCard)
        {
            _SetupBG(isCard, rank);
            // Card data passes false and the card's sex to breedType, while horse data passes the
            // whole object.
            breedType.Setup(false,cardData.sex);
        }else{
            background.SetSprite(breedBG);
            breedType.Setup(data);
        }
        
        // RankIcon
        this.rank.Setup(rank);
        
        // Icon
        if (baseData.color <= 0)
        {
            baseData.color = 1;
        }
        fur.Setup(baseData.color);
        // Only non-card Child horses use the child icon collection, with "_s" appended to the
        // fur's icon name. For example, a name "X" becomes "X_s".
        if (!isCard && data.horseType == HorseType.Child)
        {
            breedSprite.SetSprite(childIconCollection, 
                                  Game.Database.furDict[baseData.color].horseIconSpriteName + "_s");
        }
        else
        {
            breedSprite.SetSprite(horseIconCollection, 
                                  Game.Database.furDict[baseData.color].horseIconSpriteName);
        }
        RebuildImage(breedSprite);


        
    }

    /// <summary>
    /// 馬カードのアルファを更新(ITweenDelegate).
    /// </summary>
    public void UpdateHorseCardAlpha(float a)
    {
        // Receives each iTween value and applies it as the alpha of the status block only.
        horseStatus.SetAlpha(a);
    }

    /// <summary>
    /// SpriteのForceBuildを行い、リビルドしたUVに応じたUIUVAdjustの再計算を行う.
    /// </summary>
    public void RebuildImage(tk2dSprite sprite)
    {
        // ForceBuild runs first so that UIUVAdjust.Setup recalculates from the rebuilt UVs. Every
        // sprite passed in is expected to carry a UIUVAdjust component.
        sprite.ForceBuild();
        sprite.gameObject.GetComponent<UIUVAdjust>().Setup();
    }
    
    public void OnDestroy()
    {
        // Unsubscribes only when the last setup was a race card. For breeding cards, _Setup has
        // already removed the handler.
        if (!isBreed)
        {
            Game.GameBase.instance.onITweenValueUpdate -= UpdateHorseCardAlpha;
        }
    }

    /// <summary>
    /// カバー(黒)かけるかどうか
    /// </summary>
    public tk2dSlicedSprite cover;
    private bool isBlack = false;
    public void Blacken(bool activate = true)
    {
        // The cover colour, white at alpha 150 of 255, is reset on every call; only its visibility
        // follows activate.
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
    /// 購入制限中かどうか
    /// </summary>
    public void EnableLimit(bool toOn)
    {
        limitSprite.gameObject.SetActive(toOn);
    }


    /// <summary>
    /// ItemCountをデータから設定に使う
    /// </summary>
    public void Setup_ItemCount(int in_count)
    {
        countLabel.gameObject.SetActive(true);
        // Shows the count with an "x" prefix; for example, 3 becomes "x3".
        TextControl.SetText(countLabel, "x" + in_count);
    }
    
    /// <summary>
    /// 店の残り数0になったら使える。
    /// </summary>
    public void EnableSoldOut(bool toOn)
    {
        // Sold-out also drives the cover, so EnableSoldOut(false) hides a cover that Blacken(true)
        // showed.
        Blacken(toOn);
        soldLabel.gameObject.SetActive(toOn);
    }

}
