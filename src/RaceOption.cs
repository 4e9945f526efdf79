/*
 * Tab options used on the ranking screens. Rank_Event_Tap_Option adds a content line and passes
 * title and callback on to the tab button's own setup. Rank_Race_TabOption fills name, locale,
 * track and distance from a Data.RaceData and picks a grass or dirt background.
 * Rank_Prize_TabOption's Setup only clears its overlay. Both TabOption classes dim themselves
 * through Blacken, which toggles a black overlay object.
 */
using UnityEngine;
using System;

public class Rank_Event_Tap_Option: UITabButton
{
    public TextMesh contentLabel;

    public void Setup(string title, string content, Action<bool> onSwitch)
    {
        TextControl.SetText(contentLabel, content);

        // Calls the two-argument Setup inherited from UITabButton, after the content label is
        // already written.
        Setup(title, onSwitch);
    }
}

public class Rank_Race_TabOption: UIComponent
{
    public TextMesh         raceNameLabel;
    public TextMesh         localeLabel;
    public TextMesh         trackLabel;
    public TextMesh         distanceLabel;
    public tk2dSlicedSprite background;
    public tk2dSlicedSprite black;
    public Button           button;

    private Data.RaceData data;

    private string grassSpriteName = "BG_RaceGrass";
    private string dirtSpriteName  = "BG_RaceDirt";

    public void Setup(Data.RaceData raceData)
    {
        data = raceData;
        TextControl.SetText(raceNameLabel, data.name);
        // raceCourse and track are stored as numbers and cast to enums. A value with no matching
        // case leaves that label, and for the track also the background, as it was.
        switch ((RaceCourse)data.raceCourse)
        {
            case RaceCourse.HK:
                TextControl.SetText(localeLabel, Translate.T("keyword.race.locale.hk"));
                break;

            case RaceCourse.JP:
                TextControl.SetText(localeLabel, Translate.T("keyword.race.locale.jp"));
                break;

            case RaceCourse.EN:
                TextControl.SetText(localeLabel, Translate.T("keyword.race.locale.en"));
                break;

            case RaceCourse.OG:
                TextControl.SetText(localeLabel, Translate.T("keyword.race.locale.og"));
                break;
        }

        switch ((RaceTrack)data.track)
        {
            case RaceTrack.Grass:
                TextControl.SetText(trackLabel, Translate.T("keyword.race.track.grass"));
                background.SetSprite(grassSpriteName);
                break;

            case RaceTrack.Dirt:
                TextControl.SetText(trackLabel, Translate.T("keyword.race.track.dirt"));
                background.SetSprite(dirtSpriteName);
                break;
        }

        // The distance number is followed directly by the translated meter unit. For example, 1600
        // shows as "1600" plus that unit.
        TextControl.SetText(distanceLabel, data.distance + Translate.T("keyword.meter"));

        // Setup always ends undimmed, so an option that is set up again clears any earlier
        // Blacken(true).
        Blacken(false);
    }

    /// <summary>
    /// Shows the black overlay when true and hides it when false. Nothing else about the option
    /// changes.
    /// </summary>
    public void Blacken(bool toBlack)
    {
        black.gameObject.SetActive(toBlack);
    }
}

public class Rank_Prize_TabOption: UIComponent
{
    public Transform        userIconT;
    public TextMesh         titleLabel;
    public TextMesh         prizeLabel;
    public TextMesh         userNameLabel;
    public TextMesh         horseNameLabel;
    public TextMesh         horseSexLabel;
    public TextMesh         horseRunTypeLabel;
    public TextMesh         horseRecordLabel;
    public tk2dSlicedSprite black;
    public Button           button;

    private string grassSpriteName = "BG_RaceGrass";
    private string dirtSpriteName  = "BG_RaceDirt";

    private UserIcon userIcon;
    
    /// <summary>
    /// Only resets the overlay; no labels are filled here.
    /// </summary>
    public void Setup()
    {
        Blacken(false);
    }

    public void Blacken(bool toBlack)
    {
        black.gameObject.SetActive(toBlack);
    }
}
