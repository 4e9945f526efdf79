/*
 * Runs a row of tab buttons with one selected at a time. Setup numbers the buttons by position,
 * labels them from tabNames, makes each press call OnSwitch with its number, then selects tab 0;
 * one overload also forwards the number to a caller callback. OnSwitch shows the matching content
 * object, hides the rest and moves the selected button to the lowest z.
 */
using UnityEngine;
using System.Collections.Generic;

public class UITabPanel : UIComponent 
{
	public List<UITabButton> tabList 				= new List<UITabButton>();
	public int currentIndex							= 0;
	public System.Action<int> OnTabAction;
	public List<GameObject> tabObjectList			= new List<GameObject>();
	
	public void Setup(params string[] tabNames)
	{
		for (int i=0; i<tabList.Count; i++)
		{
			tabList[i].id = i;
			// A per-iteration copy, so each lambda keeps its own id instead of sharing the loop
			// variable.
			int id = tabList[i].id;
			tabList[i].Setup(tabNames[i], (bool isOn) => {
				OnSwitch(id );
			});
		}
		OnSwitch(0);
	}
	
	public void Setup(List<UITabButton> in_tabList, System.Action<int> OnTab, params string[] tabNames)
	{
		tabList = in_tabList;
		Setup(OnTab, tabNames);
	}
	
	public void Setup(System.Action<int> OnTab, params string[] tabNames)
	{
		OnTabAction = OnTab;
		for (int i=0; i<tabList.Count; i++)
		{
			tabList[i].id = i;
			int id = tabList[i].id;
			tabList[i].Setup(tabNames[i], (bool isOn) => {
				OnSwitch(id );
				OnTabAction(id);
			});
		}
		OnSwitch(0);
	}	
	public void OnSwitch(int index, bool withSwitchCallback = false)
	{
		currentIndex = index;
		for (int i=0; i<tabList.Count; i++)
		{
            if (tabList[i].id != index)
            {
                // Unselected tabs sit at -2(i+1) and the selected one at -2(Count+1): with three
                // tabs and tab 1 selected, z is -2, -8, -6.
                tabList[i].transform.SetLocalZ((i+1) * -2f);
                // A nonempty tabObjectList is indexed by tab position, so it needs an entry for
                // every tab.
                if (tabObjectList.Count > 0 && tabObjectList[i] != null)
                {
                    tabObjectList[i].SetActive(false);
                }
                tabList[i].Switch(false);
            }
            else
            {
                tabList[i].transform.SetLocalZ((tabList.Count+1) * -2f);
                if (tabObjectList.Count > 0 && tabObjectList[i] != null)
                {
                    tabObjectList[i].SetActive(true);
                }
                tabList[i].Switch(true, withSwitchCallback);
            }
		}
	}
	
	public void SwitchAll(bool toOn)
	{
		foreach (var tab in tabList)
		{
			tab.gameObject.SetActive( toOn);
		}
		foreach (var go in tabObjectList)
		{
			go.gameObject.SetActive( toOn);
		}
	}
	
	public void HideTab(int tabID)
	{
		if (tabID < tabList.Count)
		{
			tabList[tabID].gameObject.SetActive(false);
		}
		if (tabID < tabObjectList.Count)
		{
			tabObjectList[tabID].gameObject.SetActive(false);
		}
	}
}
