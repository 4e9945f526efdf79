/*
 * Builds the finishing order for the race result view: it sorts horses by total race time, aligns
 * the player's horse with the placing in racePrize, and fills a scroll view with FormOption_End
 * rows. The winner's row shows its full time, and every other row shows a translated gap to the
 * horse just ahead. When layout completes, SetupChildRectT lets each row set up its RectTransform.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class HorseForm_End : UIComponent
{
    public ScrollView scrollView;

    List<Data.AttendHorse> attendHorselist = new List<Data.AttendHorse>();
    List<UIComponent> uiComList = new List<UIComponent>();

    //Specially for RaceResultView Setup's method
    public void Setup(int myID ,Dictionary<int,Data.AttendHorse> horseDict, bool canBet, int distance)
    {
        // Sorted ascending by totalRaceTime, so the fastest horse comes first.
        attendHorselist = horseDict.Values.OrderBy(entry=>entry.totalRaceTime).ToList();

        //比對myID然後檢查自己是第幾名，該名稱原本是placing，已經代表勝負
        //但萬一後端哪天修改，把placing改成不代表勝負，則會造成檢查的狀況依舊顯示第一名
        //所以這邊檢查後會調換位置，原本就能排好的陣列與第幾名，則也不會更動。
        
        if(Game.RuntimeData.racePrize != null)
        {
            for (int i = 0; i < attendHorselist.Count; i++)
            {
                if(attendHorselist[i].ID == myID)
                {
                    // placing is 1-based and i is 0-based: a player at index 2 with placing 1 is
                    // moved to index 0.
                    if(i+1 != Game.RuntimeData.racePrize.placing)
                    {
                        attendHorselist = attendHorselist.MoveTo(i, Game.RuntimeData.racePrize.placing-1);
                    }
                    break;
                }
            }
        }

        // Rows are appended to uiComList without clearing it.
        for (int i = 0; i < attendHorselist.Count; i++)
        {
            var option = ZALLALOR_ResourcesController.Create<FormOption_End>(PrefabID.FormOption_End, null);
            int index = i;

            float totalTime = attendHorselist[i].totalRaceTime;
            string time = string.Empty;

            if (i == 0)
            {
                // Only the first row shows an absolute time.
                time = Common.TimeTextMs(totalTime);
            }
            else
            {
                //若不是第一名則要計算與前一名的差距
                float diffTime = totalTime - attendHorselist[i-1].totalRaceTime;

                // The gap level depends on the race distance and the time gap; level+1 is capped
                // at 17, so a level of 20 reads the key "ui.horseDistance.17".
                var num = GameLogic.GetHorseDistanceLevel(distance, diffTime);

                if(num+1 <= 17){
                    time = Translate.T("ui.horseDistance." + (num+1));
                }else{
                    time = Translate.T("ui.horseDistance." + (17));
                }
            }

            option.Setup(
                myID == attendHorselist[i].ID,
                i,
                attendHorselist[i],
                canBet,
                time);

            uiComList.Add(option);
        }

        ScrollView.Setting setting = new ScrollView.Setting();
        setting.space = 0;
        setting.itemList = uiComList;
        setting.onComplete = SetupChildRectT;

        scrollView.Setup(setting);
    }

    /// <summary>
    /// Stretches this object across its parent by zeroing the horizontal offsets while keeping the
    /// vertical ones, then sets up the AutoFill_Sprite that must be on the same GameObject.
    /// </summary>
    public void SetupRectT()
    {
        rectT.offsetMin = new Vector2(0, rectT.offsetMin.y);
        rectT.offsetMax = new Vector2(0, rectT.offsetMax.y);

        GetComponent<AutoFill_Sprite>().Setup();
    }

    public void SetupChildRectT()
    {
        foreach (UIComponent ui in uiComList)
        {
            ((FormOption_End)ui).SetupRectT();
        }
    }
}
