/*
 * Writes a coat name into the label from Game.Database.furDict. Coat IDs from 1 to 8 show their
 * own name, and 9 and above show one shared special label.
 */
using UnityEngine;

public class HorseFur : UIComponent
{
    public TextMesh label;

    public void Setup(int furID)
    {
        //避免抓取到furId為0的狀況而發生錯誤，故改為furID為1（黑鹿）
        if (furID <= 0)
        {
            furID = 1;
        }
        // By this point furID is at least 1: an input of 0 or -3 reads entry 1.
        var furData = Game.Database.furDict[furID];
        if (furData != null)
        {
            //以後端的物件DB為主，原本抓到特殊毛色時，會修改literalDB的內容，若該內容之後改動，則會發生問題
            if (furID < 9)
            {
                TextControl.SetText(label, furData.name);
            }
            else
            {
                TextControl.SetText(label, Translate.T("keyword.flur.special"));
            }
        }
    }

    /// <summary>
    /// Unity's editor Reset callback; it takes the first TextMesh in the children when the label is
    /// unassigned.
    /// </summary>
    public void Reset()
    {
        if (label == null)
        {
            label = GetComponentInChildren<TextMesh>();
        }
    }
}
