/*
 * Describes a race route for a course, track and distance, with paired lists of from and to
 * points. rc_Type is obtained from ZALLALOR_Common.GetRC_Type using those three values.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class RouteData {
	public RC_Type	rc_Type;
	public RaceCourse locale;
	public RaceTrack track;
	public int totalDistance;
	public List<int> fromPointList = new List<int>();
	public List<int> toPointList = new List<int>();

	public RouteData()
	{
	}

	public RouteData(RaceCourse in_locale, RaceTrack in_track, int distance, List<int> from, List<int> to)
	{
		rc_Type = ZALLALOR_Common.GetRC_Type(in_locale, in_track, distance);
		locale = in_locale;
		track = in_track;
		totalDistance = distance;
		// When rc_Type is NONE, the lists keep their empty defaults. Otherwise the caller's lists
		// are stored by reference, so later changes to them show up here.
		if (rc_Type != RC_Type.NONE)
		{
			fromPointList = from;
			toPointList = to;
		}
	}

	//例：1|0|2550|12,20,34,44|8,7,5,50
	public RouteData(string str)
	{
		// For the sample line this gives locale 1, track 0, distance 2550, from points 12, 20, 34,
		// 44 and to points 8, 7, 5, 50. Unlike the other constructor, this one fills the lists
		// whatever rc_Type turns out to be.
		string[] tempString = str.Split(new char[]{'|'});

		locale = (RaceCourse)(int.Parse(tempString[0]));
		track = (RaceTrack)(int.Parse(tempString[1]));
		totalDistance = int.Parse(tempString[2]);
		rc_Type = ZALLALOR_Common.GetRC_Type(locale, track, totalDistance);

		string[] tempFromList = tempString[3].Split(new char[]{','});
		string[] tempToList = tempString[4].Split(new char[]{','});

		for (int i = 0; i < tempFromList.Length; i++)
		{
			fromPointList.Add(int.Parse(tempFromList[i]));
		}

		for (int i = 0; i < tempToList.Length; i++)
		{
			toPointList.Add(int.Parse(tempToList[i]));
		}
	}
}
