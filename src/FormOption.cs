/*
 * One row of the race entry list for a horse. Setup fills the labels from AttendHorse and chooses
 * the background: yellow for the player's horse, otherwise dark grey or grey by the parity of
 * horseAttendIndex. It shows the bet rate when betting is possible and popularity otherwise, hides
 * the run type for the player's horse, wires the radio button to the callback and starts the row
 * unselected. isSelected keeps the radio-on sprite in step with the flag. SetupRectT stretches the
 * row and fits the background, and HideSelect hides the radio controls.
 */
using Data;
using UnityEngine;
using Game;

public class FormOption : UIComponent
{
    public const string        grey = "Bg_race_bar_Grey";
    public const string        darkGrey = "Bg_race_bar_darkGrey";
    public const string        yellow = "Bg_race_bar_yellow";
    public RectTransform     rectT;
    public tk2dSlicedSprite  background;
    public Data.AttendHorse  data;
    public TextMesh          numLabel;
    public TextMesh          horseLabel;
    public HorseSex          sex;
    public UIProgressBar     overallBar;
    public HorseRunType      runtype;
    public TextMesh          jockeyLabel;
    public TextMesh          betRate_pop_Label;
    public TextMesh          ownerLabel;
    public Button            radioButton;
    public tk2dSprite        radioOnSprite;
    public tk2dSprite        metal;

    private bool _isSelected;
    /// <summary>
    /// The setter shows or hides radioOnSprite. HideSelect hides that sprite without changing
    /// _isSelected.
    /// </summary>
    public bool isSelected
    {
        get { return _isSelected; }
        set
        {
            _isSelected = value;
            radioOnSprite.gameObject.SetActive(value);
        }
    }

    private System.Action OnSelected;

    // 《isMine》是否為我的馬隊
    public void Setup(bool isMine, Data.AttendHorse horse, bool canBet, System.Action in_OnSelected)
    {
        data = horse;
        OnSelected = in_OnSelected;

        // Setup background
        if (isMine)
            background.SetSprite(yellow);
        else
        {
            // Even indexes get dark grey and odd ones grey, so index 4 is dark grey and index 3 is
            // grey.
            if (horse.horseAttendIndex % 2 == 0)
                background.SetSprite(darkGrey);
            else
                background.SetSprite(grey);
        }
        TextControl.SetText(numLabel, horse.horseAttendIndex + string.Empty);
        TextControl.SetText(horseLabel, horse.horseName);
        sex.Setup((Sex)horse.sex);
        // The bar shows overall as a share of Game.Config.Max_horseStatus.
        overallBar.SetProgress(horse.overall / Game.Config.Max_horseStatus, DirectionAxis.Horizontal);
        if (isMine)
            runtype.gameObject.SetActive(false);
        else
        {
            runtype.gameObject.SetActive(true);
            runtype.Setup((RunType)horse.runType);
        }
        TextControl.SetText(jockeyLabel, horse.jockeyName);

        if (canBet)
        {
            TextControl.SetText(betRate_pop_Label, horse.betRatio + Translate.T("keyword.rate"));
        }
        else
        {
            TextControl.SetText(betRate_pop_Label, horse.pop + Translate.T("keyword.popularity"));
        }

        TextControl.SetText(ownerLabel, horse.userName);
        // The lambda reads the OnSelected field at tap time, so a null callback throws then. The
        // tap does not change isSelected itself, so the callback's owner has to set it. Each Setup
        // call adds another handler.
        radioButton.OnTap += () =>
        {
            OnSelected();
        };
        isSelected = false;

        // The medal shows only when lastSeason is non-zero.
        metal.gameObject.SetActive(horse.lastSeason != 0);
    }
    public void SetupRectT()
    {
        // Zero left and right offsets make the row span its anchors exactly; the background is
        // then sized to that rect.
        rectT.offsetMin = new Vector2(0, rectT.offsetMin.y);
        rectT.offsetMax = new Vector2(0, rectT.offsetMax.y);
        background.dimensions = new Vector2(rectT.rect.width, rectT.rect.height);
    }
    public void HideSelect()
    {
        radioButton.gameObject.SetActive(false);
        radioOnSprite.gameObject.SetActive(false);
    }
}
