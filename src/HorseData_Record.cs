/*
 * Fills one row of a race record list from Data.RaceGalaryData: it sets a background shade from
 * the row number, the race rank, the race name, the course, the track and the distance with a
 * metre suffix.
 */
using UnityEngine;

public class HorseData_Record : UIComponent
{
    public Data.RaceGalaryData data;

    public TextMesh title;
    public RacePlace place;
    public RaceTrackObject track;
    public TextMesh distance;
    public RaceRank raceRank;
    public tk2dSlicedSprite bg;


    Color gray = new Color32(191,191,191,255);
    /// <summary>
    /// Even rows are white, odd rows gray.
    /// </summary>
    Color white = new Color(1,1,1,1);

    /// <summary>
    /// Rows where num%2 is 0 are white and all others gray, so rows 0 and 2 are white and row 3 is
    /// gray.
    /// </summary>
    public void Setup(int num, Data.RaceGalaryData rData, RaceType raceType)
    {
        data = rData;

        //背景灰階,白白
        if(num%2 == 0)
        {
            bg.color = white;
        }else{
            bg.color = gray;
        }
        raceRank.Setup(raceType);
        TextControl.SetText(title, data.raceName);
        // raceCourse and raceTrack come as plain numbers and are cast to their enums here.
        place.Setup((RaceCourse)data.raceCourse);
        track.Setup((RaceTrack)data.raceTrack);
        TextControl.SetText(distance, data.raceDistance + Translate.T("keyword.meter"));
    }
}
