/*
 * Fills the gallery hold popup with the horse's track type and its sire and dam names, and logs
 * both names at error level.
 */
using UnityEngine;

//當按住自己已知的馬時，會顯示簡易圖鑑的緯度
public class HorseGalaryPopup : UIComponent
{
    public Data.HorseGalaryData data;

    //Sprite Label
    public HorseTrackType trackType;

    //Text Mesh
    public TextMesh fatherLabel;
    public TextMesh motherLabel;


    public void Setup(Data.HorseGalaryData gData)
    {
        data = gData;
        // data.track is an int cast to TrackType.
        trackType.Setup((TrackType)data.track);
        Debug.LogError(data.sire + "||" + data.dam);

        TextControl.SetText(fatherLabel, data.sire);
        TextControl.SetText(motherLabel, data.dam);
    }
}
