/*
 * Fills a horse detail panel from one horse data object. It sets the icon, overall rank, name,
 * mood, sex, six stat bars with translated labels, the track, run and distance icons, and the race
 * and win counts. Setup does everything in one pass and can be called again to show another horse,
 * as long as all the serialized references are assigned.
 */
using UnityEngine;
/// <summary>
/// 馬情報パネルの表示.
/// </summary>
public class HorseInfoPanel : UIComponent 
{
    private Data.HorseData data;
    // Mood
    public TextMesh horseName = null;
    public tk2dSprite horseImage = null;
    public HorseMood mood = null;
    // Rank
    public RankIcon icon = null;
    // Sex
    public HorseSex sex = null;
    // TrackType
    public HorseTrackType trackType = null;
    public HorseRunType runType = null;
    public HorseDistanceType distanceType = null;

    public UIProgressBar overallBar = null;

    public TextMesh speedLabel = null;
    public UIProgressBar speedBar = null;

    public TextMesh staminaLabel = null;
    public UIProgressBar staminaBar = null;

    public TextMesh boostLabel = null;
    public UIProgressBar boostBar = null;

    public TextMesh gutLabel = null;
    public UIProgressBar gutBar = null;

    public TextMesh turnLabel = null;
    public UIProgressBar turnBar = null;

    public TextMesh startLabel = null;
    public UIProgressBar startBar = null;

    public TextMesh horseBattleCountLabel;
    public TextMesh horseWinCountLabel;

    public void Setup(Data.HorseData horse)
    {
        data = horse;

        // Set Sprite
        horseImage.SetSprite(Game.Database.furDict[horse.color].horseIconSpriteName);
        // Rebuilds the sprite and then recalculates the UV adjustment, in the same order
        // HorseInfoCard.RebuildImage uses.
        horseImage.ForceBuild();
        horseImage.GetComponent<UIUVAdjust>().Setup();

        // Set Rank
        icon.Setup(horse.GetRank(HorseStatus.overall));
    
        // Mood
        TextControl.SetText(horseName,data.name);
        mood.Setup((HorseCondition)data.condition);
    
        // Sex Setup
        sex.Setup(data.sex);
    
        // Overall Progress
        overallBar.SetProgress(data.overallRatio, DirectionAxis.Horizontal);

        TextControl.SetText(speedLabel, Translate.T("keyword.status.speed"));
        // Each stat ratio fills its bar horizontally, and every label is translated again on each
        // Setup.
        speedBar.SetProgress(data.speedRatio, DirectionAxis.Horizontal);
        
        TextControl.SetText(staminaLabel, Translate.T("keyword.status.stamina"));
        staminaBar.SetProgress(data.staminaRatio, DirectionAxis.Horizontal);

        TextControl.SetText(boostLabel, Translate.T("keyword.status.boost"));
        boostBar.SetProgress(data.boostRatio, DirectionAxis.Horizontal);

        TextControl.SetText(gutLabel, Translate.T("keyword.status.gut"));
        gutBar.SetProgress(data.gutRatio, DirectionAxis.Horizontal);

        TextControl.SetText(turnLabel, Translate.T("keyword.status.turn"));
        turnBar.SetProgress(data.turnRatio, DirectionAxis.Horizontal);

        TextControl.SetText(startLabel, Translate.T("keyword.status.start"));
        startBar.SetProgress(data.startRatio, DirectionAxis.Horizontal);

        // The stored ints are cast to enums. A value that matches no case in the icon component
        // leaves the previous sprite showing.
        trackType.Setup((TrackType)data.track);
        runType.Setup((RunType)data.runType);
        distanceType.Setup((DistanceType)data.distance);


        // Joining with an empty string turns the number into text; for example, a count of 12 is
        // shown as "12".
        TextControl.SetText(horseBattleCountLabel, string.Empty + data.raceRecord.all);
        TextControl.SetText(horseWinCountLabel, string.Empty + data.raceRecord.win);
    }
}
