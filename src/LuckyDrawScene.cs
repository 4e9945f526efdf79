/*
 * Creates the draw machine under machineRoot from a prefab chosen by the currency. Gold, cash and
 * token each have their own machine, and any other currency uses the event machine. It then passes
 * the count and items to the machine's Setup.
 */
using System.Collections.Generic;
using UnityEngine;
using Data;




public class LuckyDrawScene : MonoBehaviour
{
    public Transform            machineRoot;
    public LuckyDrawMachine     machine;

    public void Setup(GachaType gachaType, CurrencyType curType, int gachaCount, List<GachaItemData> itemDataList)
    {
        // 創建不同的機台
        switch (curType)
        {
            case CurrencyType.gold:
                machine = ZALLALOR_ResourcesController.Create<LuckyDrawMachine>(PrefabID.LuckyDraw_Gold, machineRoot);
                break;
            case CurrencyType.cash:
                machine = ZALLALOR_ResourcesController.Create<LuckyDrawMachine>(PrefabID.LuckyDraw_Cash, machineRoot);
                break;
            case CurrencyType.token:
                machine = ZALLALOR_ResourcesController.Create<LuckyDrawMachine>(PrefabID.LuckyDraw_Token, machineRoot);
                break;
            default:
                machine = ZALLALOR_ResourcesController.Create<LuckyDrawMachine>(PrefabID.LuckyDraw_Event, machineRoot);
                break;
        }
        // This only prepares the machine; Play is not started here.
        machine.Setup(gachaCount, itemDataList);

    }
}
