using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;
using Galtato.Account;
using System;

public class GameLogic {

	/// <summary>
	/// Each extra pick divides by the number of its orderings: with ratios 2, 3 and 4 the result is
	/// 2*3*4/6 = 4. An empty list or one with more than three entries gives 0.
	/// </summary>
	public static float CalFinalBetRatio(List<float> ratioList){
		float finalBetRatio = 0f;
		switch(ratioList.Count){
		case 0:
			break;
		case 1:
			finalBetRatio = ratioList[0];
			break;
		case 2:
			finalBetRatio = ratioList[0] * ratioList[1] / 2f;
			break;
		case 3:
			finalBetRatio = ratioList[0] * ratioList[1] * ratioList[2]/ 6f;
			break;
		}
		return finalBetRatio;
	}
	
	/// <summary>
	/// Any part of an hour is charged as a full hour: 3601 seconds costs 2 * speedUpChildCost.
	/// Whole days count as hours too, so 25 hours is charged as 25.
	/// </summary>
	public static int GoHouseCost(int sec){
		TimeSpan ts = TimeSpan.FromSeconds(sec);
		int hour = (int)ts.TotalHours;
		if(ts.Minutes > 0 || ts.Seconds > 0)
			hour++;
		hour = hour * Game.Config.speedUpChildCost;
		
		return hour;
	}	
	
	public static int GetOwnerLV(int exp, out float remainPercent)
	{
		int retVal = 0;
		remainPercent = 0f;
		
		for(int i = 0; i < Game.Database.instance.ownerExpTable.Count ;i ++)
		{
			// The table holds ascending cumulative thresholds; the level is the index of the first
			// one above exp, with at least level 1.
			if(exp < Game.Database.instance.ownerExpTable[i])
			{
				retVal = i;
				int preValue = 0;
				if (i > 0) {
					preValue = Game.Database.instance.ownerExpTable [i - 1];
				} else {
					preValue = 0;
				}
				
				// Fraction of the way through the current level: with thresholds 100 and 250, exp
				// 175 gives (175-100)/(250-100) = 0.5.
				remainPercent = ( (float)exp - (float)preValue ) / ( (float)Game.Database.instance.ownerExpTable[i] - (float)preValue );
				if (retVal == 0){
					retVal = 1;
				}
				break;
			}
		}
		
		// exp at or above the last threshold gives the top level, equal to the table length.
		if(Game.Database.instance.ownerExpTable.Count > 0 && exp >= Game.Database.instance.ownerExpTable[Game.Database.instance.ownerExpTable.Count - 1]){
			retVal = Game.Database.instance.ownerExpTable.Count;
			remainPercent = 0;
		}
		
		return retVal;
	}
	
	//騎師的等級
	public static int GetJockeyLV(int exp, out float remainPercent)
	{
		int retVal = 0;
		remainPercent = 0f;
		
		//go through Lv up table
		for(int i=0 ; i<Game.Database.instance.jockeyExpTable.Count ; i++){
			if(exp < Game.Database.instance.jockeyExpTable[i])
			{
				retVal = i;
				
				int preValue = 0;
				if(i > 0)
					preValue = Game.Database.instance.jockeyExpTable[i-1];
				else
					preValue = 0;
				
				remainPercent = ((float)exp - (float)preValue)/((float)Game.Database.instance.jockeyExpTable[i] - (float)preValue);
				if (retVal == 0){
					retVal = 1;
				}
				break;
			}
		}
		
		// As with the owner level, reaching the last threshold gives the top level, equal to the
		// table length. An empty table throws here.
		if(exp >= Game.Database.instance.jockeyExpTable[Game.Database.instance.jockeyExpTable.Count - 1]){
			retVal = Game.Database.instance.jockeyExpTable.Count;
			remainPercent = 0;
		}
		
		return retVal;
	}
	
	
	public static int GetHorseDistanceLevel(int distance, float timeDiff)
	{
		List<float> levelTable = null;
		// 30 is returned when timeDiff is not below any entry in the table.
		int retVal = 30;
		
		// Distance picks one of six tables by bands of under 1600, 2400, 3000, 3600 and 4000, then
		// everything above.
		if(distance < 1600)
		{
			levelTable = Game.Database.instance.horseRaceDistance1;
		}
		else if(distance < 2400)
		{
			levelTable = Game.Database.instance.horseRaceDistance2;
		}
		else if(distance < 3000)
		{
			levelTable = Game.Database.instance.horseRaceDistance3;
		}
		else if(distance < 3600)
		{
			levelTable = Game.Database.instance.horseRaceDistance4;
		}
		else if(distance < 4000)
		{
			levelTable = Game.Database.instance.horseRaceDistance5;
		}
		else
		{
			levelTable = Game.Database.instance.horseRaceDistance6;
		}
		
		for(int i=0 ; i<levelTable.Count ; i++)
		{
			// The level is the index of the first entry above timeDiff, so the entries are
			// expected in ascending order.
			if(timeDiff < levelTable[i])
			{
				retVal = i;
				break;
			}
		}
		
		return retVal;
	}	
}
