/*
 * Runs the auction screen. PreSetup fetches the child and mare product lists through the GetList
 * API, and Setup builds a scroll list of horse cards for each. Tapping a card stores it as
 * selectedData, fills the detail widgets and shows the horse model through AuctionScene, drawn by
 * camera3Dto2D into the area of viewCover. The buy button asks for confirmation with the product's
 * currency and cost, then sends a Bid request and clears the selection on success. AfterShow
 * assigns camera3D, which ShowLineage and Dismiss rely on.
 */
using UnityEngine;
using System.Collections.Generic;
using Data;
using API.Auction;
using System;

public class Auction_View : View {
  public UITabPanel tabPanel;
  public ScrollView auctionScrollView_Mare;
  public ScrollView auctionScrollView_Child;

  public TextMesh horseName;
  public HorseFur horseFur;
  public HorseBreedType horseBreedType;

  //base parameter
  public RankIconSmall speed;
  public RankIconSmall stamina;
  public RankIconSmall boost;
  public RankIconSmall gut;
  public RankIconSmall turn;
  public RankIconSmall start;

  //advance parameter
  public HorseTrackType track;
  public HorseDistanceType distance;

  public UIButton lineageButton;

  public TextMesh priceLabel;
  public CurrencyIcon currencyIcon;
  public UIButton buyButton;

  public tk2dSlicedSprite viewCover;

  /*-----Data-----*/
  private Camera3Dto2D camera3D;
  private AuctionScene auctionScene;

  /// <summary>
  /// Hold viewCover's dimensions as recorded in AfterShow.
  /// </summary>
  public float coverX, coverY;

  /// <summary>
  /// Starts at 0, and ChangeAuctionTab compares against it to detect a real tab change.
  /// </summary>
  public int currentAuctionTabId;
  public Data.AuctionProductData selectedData;

  private List<Data.AuctionProductData> childList = new List<Data.AuctionProductData>();
  private List<Data.AuctionProductData> mareList = new List<Data.AuctionProductData>();

  public override void PreSetup(Action onComplete = null)
  {
    GetList getApi = new GetList(
      (result) =>
      {
        // The caller's onComplete is passed through so it runs only after the lists from the
        // result have been stored.
        this.GetListSuccess(result, onComplete);
      }
    );
    getApi.Request();
  }

  public void GetListSuccess(GetList.Result result, Action onApiComplete)
  {
    this.childList = result.childList;
    this.mareList = result.mareList;

    if (onApiComplete != null) onApiComplete();
  }

  /*---------Basic functions---------*/
  public override void Setup(object obj = null)
  {
    // auctionScene must exist before SetupProduct(null) below, because the null branch calls
    // DisableHorse on it.
    auctionScene = ModelController.Setup<AuctionScene> (ModelType.Auction);
    SetupChildList();
    SetupMareList();

    buyButton.Setup (AskBid, Translate.T ("keyword.buy"));

    // Starts with no selection: detail widgets are hidden, the price is cleared and the model is
    // disabled.
    SetupProduct(null);
    
    AudioController.PlayBGM(BGM_ID.BGM_Auction);
    Game.GameBase.instance.SetGAScreen(Game.GameBase.GoogleAnalyticsScreen.Auction);
  }

  public void SetupMareList()
  {
    auctionScrollView_Mare.Clear();
    List<UIComponent> itemList = new List<UIComponent>();

    foreach(var data in this.mareList)
    {
      // Each tap handler captures its own product, so tapping a card selects that card's entry.
      var product = data;
      HorseInfoCard horseCard = ZALLALOR_ResourcesController.Create<HorseInfoCard>(PrefabID.HorseInfoCard, null);
      horseCard.Setup(data.horseData);
      horseCard.button.OnTap += () => {
        this.selectedData = product;
        this.SetupProduct (product);
      };
      // Cards are shown at 70% scale, and each one is given its product's limit.
      horseCard.ScaleTransformTo(new Vector2(0.7f, 0.7f));
			horseCard.EnableLimit (data.limit);

      itemList.Add(horseCard);
    }

    auctionScrollView_Mare.SetupAutoArrangeContainer (itemList);
  }

  public void SetupChildList()
  {
    auctionScrollView_Child.Clear();
    List<UIComponent> itemList = new List<UIComponent>();

    foreach(var data in this.childList)
    {
      var product = data;
      HorseInfoCard horseCard = ZALLALOR_ResourcesController.Create<HorseInfoCard>(PrefabID.HorseInfoCard, null);
      horseCard.Setup(data.horseData);
      horseCard.button.OnTap += () => {
        this.selectedData = product;
        this.SetupProduct (product);
      };
      horseCard.ScaleTransformTo(new Vector2(0.7f, 0.7f));
			horseCard.EnableLimit (data.limit);

      itemList.Add(horseCard);
    }

    auctionScrollView_Child.SetupAutoArrangeContainer (itemList);
  }

  public void SetupProduct (Data.AuctionProductData data)
  {
    // Every detail widget is visible only while a product is selected.
    horseName.gameObject.SetActive (data != null);
    horseFur.gameObject.SetActive  (data != null);
    horseBreedType.gameObject.SetActive (data != null);
    speed.gameObject.SetActive (data != null);
    stamina.gameObject.SetActive (data != null);
    boost.gameObject.SetActive (data != null);
    gut.gameObject.SetActive    (data != null);
    turn.gameObject.SetActive   (data != null);
    start.gameObject.SetActive  (data != null);
    track.gameObject.SetActive  (data != null);
    distance.gameObject.SetActive  (data != null);
    lineageButton.gameObject.SetActive (data != null);

    if (data != null)
    {
      SetHorse(data.horseData);

      currencyIcon.Setup  ((CurrencyType)data.currency);
      TextControl.SetText (priceLabel, Translate.CurrencyStr (data.cost));
      lineageButton.Setup(() => { ShowLineage(data.horseData); }, string.Empty);

      // For child horses with rank 4 or higher, shows a talk keyed by "auctionDesc." plus the
      // horse ID; for example, ID 12 gives "auctionDesc.12".
      if( data.horseData.horseType == HorseType.Child && data.rank >= 4 ){
        DialogController.ShowTalk(0, Translate.T("auctionDesc." + data.horseData.ID), null);
      }
    }
    else
    {
      TextControl.SetText (priceLabel, string.Empty);
      // Clearing selectedData here makes a later AskBid show the empty-selection dialog.
      this.selectedData = null;
      this.auctionScene.DisableHorse();
    }
  }

  public void ShowLineage (Data.HorseData data)
  {
    // Fades the 3D camera in, deactivates it, then opens the lineage popup. On close, the popup
    // fades the camera back out and reactivates it.
    camera3D.FadeIn
    (
      () => {
        camera3D.Deactivate();
        ViewController.ShowPopupView(
          ViewIdentifier.HorseLineage_View,
          new HorseLineage_View.Parameter() { 
            lineage = data.pedigree, 
            onClose = () => {
              camera3D.FadeOut(null);
              camera3D.Activate();
            }
          }
        );
      }
    );
  }

  public void AskBid ()
  {
    if (this.selectedData == null)
    {
      DialogController.Show (Translate.T ("dialog.auction.emptySelection"));
      return;
    }
    
    // Shows a spend confirmation with the selected product's currency and cost, and passes Bid as
    // the dialog's callback.
    DialogController.Show(
      DialogTemplete.GetAskSpendDialogSetting(
        (CurrencyType)selectedData.currency,
        Translate.T ("dialog.auction.bid", "@name", selectedData.horseData.name),
        this.selectedData.cost,
        this.Bid
      )
    );
  }

  public void Bid ()
  {
    // Identifies the product by the horse's type and ID.
    Bid api = new Bid (this.selectedData.horseData.horseType, this.selectedData.horseData.ID, this.BidSuccess);
    api.Request ();
  }

  public void BidSuccess ()
  {
    // The name is read before SetupProduct(null) clears selectedData, so this order must be kept.
    DialogController.Show (Translate.T ("dialog.auction.bidded", "@name", this.selectedData.horseData.name));
    SetupProduct (null);
  }

  public override void LateSetup ()
  {
    tabPanel.Setup(
      ChangeAuctionTab,
      new string[]{
        Translate.T ("keyword.dam"),
        Translate.T ("keyword.horseChild")
      }
    );
  }

  /*---Show/Hide---*/
  public override void Show (Action onComplete = null)
  {
    ViewController.WalkOutAllStaticView_Exclude(ViewIdentifier.MainMenu_UserInfo_View, ViewIdentifier.MainMenu_HeaderButton_View);
    ViewController.GetStaticView<MainMenu_HeaderButton_View> (ViewIdentifier.MainMenu_HeaderButton_View).Change(
			MainMenu_HeaderButton_View.IconType.x, false);
    WalkInFromBottom(onComplete);
  }

  public override void AfterShow ()
  {
    // Converts viewCover's world position into UI-root local space, then shifts it by half the
    // root's size. A cover at (0, 100) in a 640×960 root becomes (320, 580).
    var viewPos = new Vector3(0, 0, 0);
    viewPos = Game.GameBase.GetUIRoot_T ().InverseTransformPoint (viewCover.transform.position);
    viewPos.x += Game.GameBase.GetUIRoot_T ().rect.width / 2f;
    viewPos.y += Game.GameBase.GetUIRoot_T ().rect.height / 2f;

    camera3D = Game.GameBase.instance.camera3Dto2D;

    this.coverX = this.viewCover.dimensions.x;
    this.coverY = this.viewCover.dimensions.y;
    // The camera's render area is sized to the cover's dimensions on the view layer.
    camera3D.Setup(viewPos, new Vector2(viewCover.dimensions.x, viewCover.dimensions.y), GameLayer.ViewLayer);
    camera3D.FadeOut (null);

    ShowTutorial ();
  }

  public override void Dismiss (Action onComplete = null, ViewIdentifier nextViewID = ViewIdentifier.NULL)
  {
    // The 3D camera fades in first; only then are the horse and models cleared, the camera
    // deactivated, the static views restored and the view walked out.
    camera3D.FadeIn
    (
      () =>
      {
        auctionScene.DisableHorse();
        ModelController.Clear();

        camera3D.Deactivate();

        ViewController.WalkInAllStaticView_Exclude(ViewIdentifier.MainMenu_UserInfo_View, ViewIdentifier.MainMenu_HeaderButton_View);
        ViewController.GetStaticView<MainMenu_HeaderButton_View> (ViewIdentifier.MainMenu_HeaderButton_View).Change(
          MainMenu_HeaderButton_View.IconType.gear, false);

        WalkOut (onComplete);
      }
    );
  }

  //------------Basic behavior-----------
  public void ChangeAuctionTab (int sortId)
  {
    // The selection is cleared only when the tab actually changes; tapping the current tab again
    // does nothing.
    if (this.currentAuctionTabId != sortId)
    {
      this.currentAuctionTabId = sortId; 
      SetupProduct (null);
    }
  }

  public void SetHorse (Data.HorseData data)
  {
    TextControl.SetText (horseName, data.name);
    horseFur.Setup (data.color);
    horseBreedType.Setup (data);
    speed.Setup (data.GetRank(HorseStatus.speed));
    stamina.Setup (data.GetRank (HorseStatus.stamina));
    boost.Setup (data.GetRank(HorseStatus.boost));
    gut.Setup (data.GetRank(HorseStatus.gut));
    turn.Setup (data.GetRank(HorseStatus.turn));
    start.Setup (data.GetRank(HorseStatus.start));

    // track and distance are stored as integers and cast to their enum types. The distance widget
    // is reactivated explicitly before it is set up.
    track.Setup((TrackType)data.track);
    //advanced attribute
    distance.gameObject.SetActive(true);
    distance.Setup((DistanceType)data.distance);

    ZALLALOR_Common.PlayHorseSFX();

    // The model shows a child horse when horseType is Child, using the horse's color and mark.
    auctionScene.Setup(
      data.horseType == HorseType.Child,
      data.color,
      data.mark
    );
  }

  public void ShowTutorial ()
  {
    // The flag is cleared before the five tutorial lines play, so they appear only on the first
    // visit.
    if (PlayerPrefController.firstInAuction)
    {
      PlayerPrefController.firstInAuction = false;
      DialogController.ShowTalk
      (
        0,
        new List<string>()
        {
          Translate.T("secretary.tutorial.049"),
          Translate.T("secretary.tutorial.050"),
          Translate.T("secretary.tutorial.051"),
          Translate.T("secretary.tutorial.052"),
          Translate.T("secretary.tutorial.053")
        },
        null
      );
    }
  }
}
