/*
 * Small race-screen display parts that fill text meshes or choose a tk2d sprite name from a value
 * passed to Setup. RaceResultPrize and RaceResultBet build strings and write them through
 * TextControl.SetText. The icon classes map a placing or an enum onto fixed sprite names. Those
 * classes also have Reset, which fills an unassigned sprite field from the tk2dSprite on the same
 * GameObject. Setup can be called again to overwrite what an earlier call showed.
 */
using UnityEngine;
using System.Collections.Generic;

public class RaceResultPrize: UIComponent
{
    public TextMesh    numLabel;
    public TextMesh    xLabel;
    public AllItemIcon icon;

    /// <summary>
    /// Writes the literal "x" separator, the amount and the currency icon, so the row reads as
    /// icon, x and amount whatever the currency.
    /// </summary>
    public void Setup(CurrencyType curType, int prize)
    {
        TextControl.SetText(xLabel, "x");

        // A cash prize gets the translated "keyword.tenThousand" text appended directly after the
        // number. For example, prize 5 shows as "5" followed by that text. Other currencies show
        // only the number.
        if (curType == CurrencyType.cash)
        {
            TextControl.SetText(numLabel, prize + Translate.T("keyword.tenThousand"));
        }
        else
        {
            // Concatenating with string.Empty turns the int into its plain decimal text.
            TextControl.SetText(numLabel, string.Empty + prize);
        }

        icon.Setup(curType);
    }
}

public class RaceResultBet: UIComponent
{
    public TextMesh    titleLabel;
    public TextMesh    betListLabel;
    public TextMesh    betNumLabel;
    public TextMesh    betRateNumLabel;
    public TextMesh    tokenNumLabel;
    public TextMesh    xLabel;
    public TextMesh    tokenXLabel;
    public tk2dSprite winSprite;

    /// <summary>
    /// The title depends first on total and then on how many selections betList holds. The
    /// remaining labels always show the joined selections, betCount, betRate and total.
    /// </summary>
    public void Setup(List<int> betList, float betCount, float betRate, float total)
    {
        // A total of zero or less always shows the miss title, whatever the list length.
        if (total <= 0)
        {
            TextControl.SetText(titleLabel, Translate.T("keyword.bet.Miss"));
        }
        else
        {
            // Only lists of 1, 2 or 3 entries set a title (the W, Q and T keys). Any other length
            // with a positive total leaves titleLabel showing its previous text.
            if (betList.Count == 1)
            {
                TextControl.SetText(titleLabel, Translate.T("keyword.bet.W"));
            }
            else if (betList.Count == 2)
            {
                TextControl.SetText(titleLabel, Translate.T("keyword.bet.Q"));
            }
            else if (betList.Count == 3)
            {
                TextControl.SetText(titleLabel, Translate.T("keyword.bet.T"));
            }
        }

        var s = string.Empty;
        // Joins the selections with " - " between them and none after the last. For example, [3,
        // 7, 12] becomes "3 - 7 - 12", and an empty list gives an empty string.
        for (var i = 0; i < betList.Count; i++)
        {
            s = s + betList[i];

            if (i < betList.Count - 1)
            {
                s += " - ";
            }
        }

        TextControl.SetText(betListLabel,   s);
        // The float values use default float-to-string formatting, so 2.5 shows as "2.5" and 3
        // shows as "3".
        TextControl.SetText(betNumLabel,    string.Empty + betCount);
        TextControl.SetText(betRateNumLabel, string.Empty + betRate);
        TextControl.SetText(xLabel,        "x");
        TextControl.SetText(tokenXLabel,   "x");
        TextControl.SetText(tokenNumLabel, string.Empty + total);
    }
}

public class RaceResultIcon: UIComponent
{
    public const string win_1st = "Icon_Winner";
    public const string win_2nd = "Icon_2ndPlace";
    public const string win_3rd = "Icon_3rdPlace";
    public const string win_4th = "Icon_4thPlace";

    public tk2dSprite sprite;

    /// <summary>
    /// Places 1 to 3 get their own icons. Every other value, including 0 and negatives, shows the
    /// fourth-place icon.
    /// </summary>
    public void Setup(int placing)
    {
        switch (placing)
        {
            case 1:
                sprite.SetSprite(win_1st);
                break;

            case 2:
                sprite.SetSprite(win_2nd);
                break;

            case 3:
                sprite.SetSprite(win_3rd);
                break;

            default:
                sprite.SetSprite(win_4th);
                break;
        }
    }

    /// <summary>
    /// Only looks the sprite up when none is assigned, so a sprite set on the field is kept.
    /// </summary>
    public void Reset()
    {
        if (sprite == null)
            sprite = GetComponent<tk2dSprite>();
    }
}

public class RaceWeather: UIComponent
{
    public const string SUN   = "Icon_RaceDetails_Sunny";
    public const string CLOUD = "Icon_RaceDetails_Cloudy";
    public const string RAIN  = "Icon_RaceDetails_Rain";
    public tk2dSprite sprite;

    /// <summary>
    /// Only Sun, Cloud and Rain set a sprite. Any other WeatherType value leaves the sprite
    /// unchanged.
    /// </summary>
    public void Setup(WeatherType wType)
    {
        switch (wType)
        {
            case WeatherType.Sun:
                sprite.SetSprite(SUN);
                break;

            case WeatherType.Cloud:
                sprite.SetSprite(CLOUD);
                break;

            case WeatherType.Rain:
                sprite.SetSprite(RAIN);
                break;
        }
    }

    public void Reset()
    {
        if (sprite == null)
            sprite = GetComponent<tk2dSprite>();
    }
}

public class RaceTrackObject: UIComponent
{
    public const string grass = "Icon_RaceDetails_Grass";
    public const string dirt  = "Icon_RaceDetails_Dirt";

    public tk2dSprite sprite;

    /// <summary>
    /// Only Grass and Dirt set a sprite. Any other RaceTrack value leaves the previous image.
    /// </summary>
    public void Setup(RaceTrack raceTrack)
    {
        switch (raceTrack)
        {
            case RaceTrack.Grass:
                sprite.SetSprite(grass);
                break;

            case RaceTrack.Dirt:
                sprite.SetSprite(dirt);
                break;
        }
    }

    public void Reset()
    {
        if (sprite == null)
            sprite = GetComponent<tk2dSprite>();
    }
}

public class RaceRank: UIComponent
{
    public const string G1       = "Icon_G1";
    public const string G2       = "Icon_G2";
    public const string G3       = "Icon_G3";
    public const string NewHorse = "Icon_RaceRank_New";
    public const string Open     = "Icon_RaceRank_OP";

    public tk2dSprite sprite;

    /// <summary>
    /// Open and any RaceType not listed both fall through to the Open icon, so every value sets
    /// some sprite.
    /// </summary>
    public void Setup(RaceType raceType)
    {
        switch (raceType)
        {
            case RaceType.G1:
                sprite.SetSprite(G1);
                break;

            case RaceType.G2:
                sprite.SetSprite(G2);
                break;

            case RaceType.G3:
                sprite.SetSprite(G3);
                break;

            case RaceType.New:
                sprite.SetSprite(NewHorse);
                break;

            case RaceType.Open:
            default:
                sprite.SetSprite(Open);
                break;
        }
    }

    public void Reset()
    {
        if (sprite == null)
            sprite = GetComponent<tk2dSprite>();
    }
}
