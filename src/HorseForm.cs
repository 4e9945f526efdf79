	/*
	 * Builds a scrollable list of FormOption rows, one per attending horse, and keeps a selection
	 * of at most three horses keyed by horseAttendIndex. Each row's tap calls OnOptionSelected,
	 * which toggles the horse, updates every row's isSelected flag and passes the list to the
	 * onSelect callback. After the scroll view finishes its layout it calls SetupRectT, which lets
	 * each row set up its RectTransform.
	 */
	using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class HorseForm : UIComponent
{
    public ScrollView scrollView;
    public TextMesh selectLabel;

    List<Data.AttendHorse> attendHorselist = new List<Data.AttendHorse>();
    public List<int> selectedHorseIDList = new List<int>();
    List<UIComponent> uiComList = new List<UIComponent>();

    Action<List<int>> onSelect;

    public void Setup(int myID, List<Data.AttendHorse> horseList, Action<List<int>> in_onSelect, bool canBet, bool showSelect = true)
    {
        onSelect = in_onSelect;

        selectLabel.gameObject.SetActive(showSelect);
        attendHorselist = horseList;
        // Rows are appended to uiComList without clearing it, so a second Setup adds rows to those
        // already there.
        for (int i = 0; i < attendHorselist.Count; i++)
        {
            var option = ZALLALOR_ResourcesController.Create<FormOption>(PrefabID.FormOption, null);
            // The loop index is copied for the closure; capturing i itself would give every lambda
            // the final value Count and index past the list.
            int index = i;
            option.Setup(
                myID == attendHorselist[i].ID,
                attendHorselist[i],
                canBet,
                () => OnOptionSelected(attendHorselist[index].horseAttendIndex ));
            
            if(!showSelect)
                option.HideSelect();
                

            uiComList.Add(option);
        }

        ScrollView.Setting setting = new ScrollView.Setting();
        setting.space = 0;
        setting.itemList = uiComList;
        // The scroll view calls SetupRectT once it completes.
        setting.onComplete = SetupRectT;

        scrollView.Setup(setting);
    }

    public void SetupRectT()
    {
        foreach (UIComponent ui in uiComList)
        {
            ((FormOption)ui).SetupRectT();
        }
    }

    /// <summary>
    /// Tapping a selected horse removes it; tapping an unselected one adds it at the end.
    /// </summary>
    public void OnOptionSelected(int id)
    {
        int index = selectedHorseIDList.FindIndex(i =>
        {
            return i == id;
        });

        if (index != -1)
        {
            selectedHorseIDList.RemoveAt(index);
        }
        else
        {
            // At three picks the oldest one is dropped: with [4, 7, 2] selected, tapping 5 gives
            // [7, 2, 5].
            if (selectedHorseIDList.Count == 3)
            {
                selectedHorseIDList.RemoveAt(0);
            }
            selectedHorseIDList.Add(id);
        }

        foreach (UIComponent ui in uiComList)
        {
            FormOption option = (FormOption)ui;
            option.isSelected = selectedHorseIDList.Contains(option.data.horseAttendIndex);
        }

        // The callback receives this same list instance, so later taps change what it holds.
        onSelect(selectedHorseIDList);
    }
}
