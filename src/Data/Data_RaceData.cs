/*
 * Holds a race definition read from a 23-element positional array, plus per-horse results.
 * RacePrize reads prize and placing data by key. RaceRecord reads four section times by key and
 * sums them into totalTime. The ToString overrides produce debug text.
 */
using UnityEngine;
using SimpleJSON;
namespace Data
{
	public class RaceData
	{
		public int raceID;
		public string name;
		public int type;
		public int raceCourse;
		public int bending;
		public int track;
		public int distance;
		public int difficulty;
		public int horseSex;
		public int horseRaceSpan;
		public int horsePrize;
		public int horseWin;
		public string horsePedigree;
		public int horseJockey;
		public int costTiredness;
		public int costAP;
		public bool costRaceSpan;
		public int tokenFirst;
		public int cashFirst;
		public bool canBet;
		public string remark;
		public bool isEvent;
		public string eventContent;
		public RaceData()
		{
		}
		
		public RaceData(string jsonStr)
		{
			// The element order must match the fields: ID, name, type, course, bending, track,
			// distance, difficulty, then the horse entry conditions (sex, race span, prize, wins,
			// pedigree, jockey), then costs at 14–16, first-place rewards at 17–18, and the bet
			// flag, remark and event data at 19–22.
			var N = JSON.Parse(jsonStr);
			raceID = N[0].AsInt;
			name = N[1];
			type = N[2].AsInt;
			raceCourse = N[3].AsInt;
			bending = N[4].AsInt;
			track = N[5].AsInt;
			distance = N[6].AsInt;
			difficulty = N[7].AsInt;
			horseSex = N[8].AsInt;
			horseRaceSpan = N[9].AsInt;
			horsePrize = N[10].AsInt;
			horseWin = N[11].AsInt;
			horsePedigree = N[12];
			horseJockey = N[13].AsInt;
			costTiredness = N[14].AsInt;
			costAP = N[15].AsInt;
			costRaceSpan = N[16].AsBool;
			tokenFirst = N[17].AsInt;
			cashFirst = N[18].AsInt;
			canBet = N[19].AsBool;
			remark = N[20];
			isEvent = N[21].AsBool;
			eventContent = N[22];
		}
		public bool isLeftTurn {
			get {
				// Only bending 1 counts as a left turn; any other value reads as not left.
				return bending == 1 ? true : false;
			}
		}
		
	}
	
	public class RacePrize {
		public int placing;
		public float finishTime;
		public int prize;
		public int token;
		public int betToken;
        public int ticketType;
        public int ticketQty;
		
		public RacePrize(string jsonStr)
		{
			var N = JSON.Parse(jsonStr);
			placing = N["placing"].AsInt;
			finishTime = N["finishTime"].AsFloat;
			prize = N["rPrize"].AsInt;
			token = N["rToken"].AsInt;
			betToken = N["rBetToken"].AsInt;
            ticketType = N["ticketType"].AsInt;
            ticketQty = N["ticketQty"].AsInt;
		}

        public override string ToString()
        {
            // ticketType and ticketQty are left out of this text.
            return "placing: "+placing+" | finishTime: "+finishTime+" | prize: "+prize+" | token: "+token+" | betToken: "+betToken;
        }
	}
	
	public class RaceRecord {
		public int attendHorseIndex;
		public float secOne, secTwo, secThree, secFour;
		
		public RaceRecord(string jsonStr)
		{
			var N = JSON.Parse(jsonStr);
			attendHorseIndex = N["attendHorseIndex"].AsInt;
			secOne = N["secOne"].AsFloat;
			secTwo = N["secTwo"].AsFloat;
			secThree = N["secThree"].AsFloat;
			secFour = N["secFour"].AsFloat;
		}

		public float totalTime {
			get {
				// Example: sections of 12.1, 11.9, 12.3 and 12.0 give 48.3, with the small
				// rounding error that float addition can add.
				return secOne + secTwo + secThree + secFour;
			}
		}

        public override string ToString()
        {
            return "attendHorseIndex: " + attendHorseIndex + 
                " | 1: " + secOne + 
                " | 2: " + secTwo + 
                " | 3: "+ secThree + 
                " | 4: " + secFour;
        }
	}
	
}
