/*
 * Shows one gacha shop entry from Data.GachaData: title, machine icon, type icon, price and buy
 * buttons. SetUI chooses between a currency panel for cash, gold and token and a ticket panel;
 * ticket types also show the user's stock from Game.RuntimeData.user. A purchase goes from a buy
 * button to AskConfirm's dialog, then to Gacha's API request, then to OnPaymentSuccess, which
 * opens Gacha_View with the drawn items and calls SetUI again so the stock label shows the current
 * runtime counts. The first button draws once; the second appears only when costTen is positive
 * and draws 11.
 */
using System.Collections.Generic;
using UnityEngine;

public class GachaShopOption : UIComponent
{

    /// <summary>
    /// Large machine sprites chosen by currency; every ticket currency uses the Event machine.
    /// </summary>
    static readonly string Cash = "LuckyDrawMachine_Cash";
    static readonly string Gold = "LuckyDrawMachine_Gold";
    static readonly string Token = "LuckyDrawMachine_Token";
    static readonly string Event = "LuckyDrawMachine_Event";

    static readonly string CashIcon = "Icon_Cash_100";
    static readonly string GoldIcon = "Icon_Gold_s";
    static readonly string TokenIcon = "Icon_Token_s";

    /// <summary>
    /// Ticket sprite names for each ticket colour, used only in the ticket panel.
    /// </summary>
    static readonly string Ticket_Red = "Icon_consumables_LuckyDrawTicket01";
    static readonly string Ticket_Yellow = "Icon_consumables_LuckyDrawTicket03";
    static readonly string Ticket_Green = "Icon_consumables_LuckyDrawTicket04";
    static readonly string Ticket_Blue = "Icon_consumables_LuckyDrawTicket02";
    static readonly string Ticket_Black = "Icon_consumables_LuckyDrawTicket";
    static readonly string Ticket_Silver = "Icon_consumables_LuckyDrawTicket06";
    static readonly string Ticket_Gold = "Icon_consumables_LuckyDrawTicket05";

    Data.GachaData data;
    public TextMesh titleLabel;
    public tk2dSprite icon;
    public GachaTypeIcon typeIcon;
    public UIButton detailButton;
    public Transform cashRoot;
    public tk2dSprite currencyIcon;
    public TextMesh cashLabel;
    public Transform ticketRoot;
    public tk2dSprite ticketIcon;
    public TextMesh ticketCostLabel;
    public TextMesh ticketStockLabel;

    public UIButton buyButton1;
    public UIButton buyButton2;

    bool isTicket = false;

    public void Setup(Data.GachaData gData)
    {
        data = gData;

        TextControl.SetText(titleLabel, data.title);

        detailButton.Setup(ShowDetail, Translate.T("keyword.detail"));

        SetUI(data.currencyType);

        typeIcon.Setup(data.gachaType);

        // The lambdas read data when tapped, so they use whatever GachaData was set most recently.
        buyButton1.Setup((()=>{AskConfirm(data.gachaType, 1, data.currencyType);}), Translate.T("keyword.gacha"));

        // The eleven-draw button is hidden when costTen is zero or negative and is only wired when
        // it is shown.
        buyButton2.gameObject.SetActive(data.costTen > 0);
        if(data.costTen > 0)
        { 
            buyButton2.Setup((()=>{AskConfirm(data.gachaType, 11, data.currencyType);}), Translate.T("ui.11gacha"));
        }
    }

    /// <summary>
    /// The panel choice uses the currency argument, while the sprite switch below reads
    /// data.currencyType; every caller here passes data.currencyType, so the two agree.
    /// </summary>
    public void SetUI(CurrencyType currency)
    {
        if (
            (currency == CurrencyType.gold) ||
            (currency == CurrencyType.cash) ||
            (currency == CurrencyType.token)
        )
        {
            cashRoot.gameObject.SetActive(true);
            ticketRoot.gameObject.SetActive(false);
        }
        else
        {
            cashRoot.gameObject.SetActive(false);
            ticketRoot.gameObject.SetActive(true);
        }

        // A currency type with no case leaves the icons and the stock label as they were.
        switch (data.currencyType)
        {
            case CurrencyType.cash:
                icon.SetSprite(Cash);
                currencyIcon.SetSprite(CashIcon);
                break;

            case CurrencyType.gold:
                icon.SetSprite(Gold);
                currencyIcon.SetSprite(GoldIcon);
                break;

            case CurrencyType.token:
                icon.SetSprite(Token);
                currencyIcon.SetSprite(TokenIcon);
                break;

            case CurrencyType.ticket_black:
                icon.SetSprite(Event);
                ticketIcon.SetSprite(Ticket_Black);
                TextControl.SetText(ticketStockLabel, string.Empty + Game.RuntimeData.user.blackTicket);
                break;

            case CurrencyType.ticket_red:
                icon.SetSprite(Event);
                ticketIcon.SetSprite(Ticket_Red);
                TextControl.SetText(ticketStockLabel, string.Empty + Game.RuntimeData.user.redTicket);
                break;

            case CurrencyType.ticket_blue:
                icon.SetSprite(Event);
                ticketIcon.SetSprite(Ticket_Blue);
                TextControl.SetText(ticketStockLabel, string.Empty + Game.RuntimeData.user.blueTicket);
                break;

            case CurrencyType.ticket_yellow:
                icon.SetSprite(Event);
                ticketIcon.SetSprite(Ticket_Yellow);
                TextControl.SetText(ticketStockLabel, string.Empty + Game.RuntimeData.user.yellowTicket);
                break;

            case CurrencyType.ticket_green:
                icon.SetSprite(Event);
                ticketIcon.SetSprite(Ticket_Green);
                TextControl.SetText(ticketStockLabel, string.Empty + Game.RuntimeData.user.greenTicket);
                break;

            case CurrencyType.ticket_silver:
                icon.SetSprite(Event);
                ticketIcon.SetSprite(Ticket_Silver);
                TextControl.SetText(ticketStockLabel, string.Empty + Game.RuntimeData.user.silverTicket);
                break;

            case CurrencyType.ticket_gold:
                icon.SetSprite(Event);
                ticketIcon.SetSprite(Ticket_Gold);
               TextControl.SetText(ticketStockLabel, string.Empty + Game.RuntimeData.user.goldTicket);
                break;
        }

        // Both cost labels are written whichever panel is visible; a cash price gets the
        // translated ten-thousand suffix, so cost 5 shows "5" followed by that word.
        var str = string.Empty + data.cost;

        if(data.currencyType == CurrencyType.cash)
        {
            str += Translate.T("keyword.tenThousand");
        }
        TextControl.SetText(cashLabel, str);

        // This label always shows the single-draw cost, not costTen.
        TextControl.SetText(ticketCostLabel, string.Empty + data.cost);

        

    }

    public void ShowDetail()
    {
        ViewController.ShowPopupView(ViewIdentifier.GachaDetail_View, new GachaDetail_View.Parameter{itemList = data.itemList});
    }

    public void AskConfirm(GachaType gachaType, int gachaCount, CurrencyType type)
    {
        // Any count above 1 uses costTen: count 11 takes costTen, count 1 takes cost.
        int cost = gachaCount > 1 ? data.costTen : data.cost;
        DialogController.Show(DialogTemplete.GetAskSpendDialogSetting(
            type, 
            gachaCount > 1? Translate.T("dialog.confirm11Gacha") : Translate.T("dialog.confirmGacha"),
            cost,
            () => Gacha(gachaType, gachaCount, type)
        ));
    }

    public void Gacha(GachaType gachaType, int gachaCount, CurrencyType type)
    {
        // The request gets a flag rather than the count; it is true whenever gachaCount is above
        // 1.
        var request = new API.User.Gacha(data.ID, gachaCount > 1 ? true:false, 
        
        ((List<Data.GachaItemData> itemList) => 
            OnPaymentSuccess(gachaType, gachaCount, type, itemList)
        ));

        request.Request();
    }

    public void OnPaymentSuccess(GachaType gachaType, int gachaCount, CurrencyType curType, List<Data.GachaItemData> itemList)
    {
        ViewController.ShowPopupView(ViewIdentifier.Gacha_View,
        new Gacha_View.Parameter
        {
            gachaCount = gachaCount,
            gachaType = gachaType,
            curType = curType,
            gachaItemDataList = itemList
        });

        // Runs after the result view opens, so the ticket stock label picks up the runtime counts
        // as they stand at that point.
        SetUI(data.currencyType);
    }
}
