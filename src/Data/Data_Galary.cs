/*
 * Holds a gallery race entry and a placing record, both read from positional JSON arrays.
 */
using UnityEngine;
using SimpleJSON;
namespace Data
{
	public class RaceGalaryData
	{
		public int raceID;
		public string raceName;
		public int raceCourse;
		public int raceTrack;
		public int raceDistance;
		/// <summary>
		/// The constructor doesn't read this field, so it stays false unless assigned after
		/// construction.
		/// </summary>
		public bool isOwned;
		
		public RaceGalaryData(string jsonStr)
		{
			var N = JSON.Parse(jsonStr);
			raceID = N[0].AsInt;
			raceName = N[1];
			raceCourse = N[2].AsInt;
			raceTrack = N[3].AsInt;
			raceDistance = N[4].AsInt;
		}
	}
	
	public class RecordData {
		public int all, win, second, third;
		
		public RecordData()
		{
		}
		
		public RecordData(string jsonStr)
		{
			var N = JSON.Parse(jsonStr);
			all = N[0].AsInt;
			win = N[1].AsInt;
			// second and third are optional. For example, the array [10, 3] gives all 10 and win
			// 3, and leaves second and third at 0.
			if (N.Count >= 3) {
				second = N[2].AsInt;
			}
			if (N.Count >= 4) {
				third = N[3].AsInt;
			}
		}
	}
}
