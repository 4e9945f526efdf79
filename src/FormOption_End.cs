/*
 * One result row for a finished race. It is filled like the entry row, with these differences: the
 * rank is optionID plus one, background parity comes from optionID instead of the horse index, the
 * run type is always shown, and the distance string goes into timeLabel. There is no selection.
 */
using Data;
using UnityEngine;

public class FormOption_End : UIComponent
{
    public const string grey = "Bg_race_bar_Grey";
    public const string darkGrey = "Bg_race_bar_darkGrey";
    public const string yellow = "Bg_race_bar_yellow";
    public RectTransform rectT;
    public tk2dSlicedSprite background;
    public TextMesh  rankLabel;
    public TextMesh numLabel;
    public TextMesh horseLabel;
    public HorseSex sex;
    public UIProgressBar overallBar;
    public HorseRunType runtype;
    public TextMesh jockeyLabel;
    public TextMesh betRate_pop_Label;
    public TextMesh ownerLabel;
    public TextMesh timeLabel;
    public tk2dSprite metal;

    public void Setup(bool isMine, int optionID, Data.AttendHorse horse, bool canBet, string distance)
    {
        // Setup background
        if (isMine)
            background.SetSprite(yellow);
        else
        {
            // Parity follows the row position: optionID 0 gives dark grey and optionID 1 gives
            // grey.
            if (optionID % 2 == 0)
                background.SetSprite(darkGrey);
            else
                background.SetSprite(grey);
        }

        // The parentheses make the sum happen first. Without them "" + optionID + 1 would join the
        // digits, so optionID 0 would show "01" instead of "1".
        TextControl.SetText(rankLabel, string.Empty + (optionID+1));
        TextControl.SetText(numLabel, horse.horseAttendIndex + string.Empty);
        TextControl.SetText(horseLabel, horse.horseName);
        sex.Setup((Sex)horse.sex);
        overallBar.SetProgress(horse.overall / Game.Config.Max_horseStatus, DirectionAxis.Horizontal);
        runtype.Setup((RunType)horse.runType);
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
        TextControl.SetText(timeLabel, distance);
        metal.gameObject.SetActive(horse.lastSeason != 0);
    }
    public void SetupRectT()
    {
        // The row is indented 13 units from its left anchor and sits flush on the right.
        rectT.offsetMin = new Vector2(13, rectT.offsetMin.y);
        rectT.offsetMax = new Vector2(0, rectT.offsetMax.y);
        background.dimensions = new Vector2(rectT.rect.width, rectT.rect.height);
    }
}
