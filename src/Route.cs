/*
 * Describes route segments over a Bézier spline, each running from waypoint index fromWP to toWP
 * in a given time. SetupRoutes fills each segment's share of the spline length and the running
 * totals of time and length, and the two lookups map a spline point index to a segment.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class Route {
	public int fromWP = 0; 
	public int toWP = 0;
	public float time = 0.0f;
	public float distanceRatio = 0.0f;
	public float accumTime = 0.0f;
	public float accumDistanceRatio = 0.0f;

	public static void UpdateAccumTime(List<Route> routeList)
	{
		float totalTime = 0.0f;
		for (int i = 0; i < routeList.Count; i++)
		{
			totalTime += routeList [i].time;
			routeList [i].accumTime = totalTime;
		}
	}

	public static void SetupRoutes(List<Route> routeList, BezierSpline spline)
	{
		float totalTime = 0.0f;
		List<float> accumRatio;
		// Example: per-curve ratios [0.2, 0.3, 0.5] and a route from 0 to 2 give distanceRatio 0.2
		// + 0.3 = 0.5 and accumDistanceRatio = accumRatio[1].
		var curveRatioList = spline.GetCurveLengthRatio(out accumRatio);

		for (int i = 0; i < routeList.Count; i++) {
			if (routeList [i].fromWP >= 0
			    && routeList [i].fromWP <= (curveRatioList.Count - 1)
			    && routeList [i].toWP > 0
			    && routeList [i].toWP <= curveRatioList.Count) {
				routeList [i].accumDistanceRatio = accumRatio [routeList [i].toWP - 1];

				float distance = 0.0f;
				for (int j = routeList [i].fromWP; j < routeList [i].toWP; j++)
					distance += curveRatioList [j];
				
				routeList [i].distanceRatio = distance;

			} else {
				Debug.Log (spline.name);
				if (routeList [i].fromWP < 0)
					Debug.LogWarning ("[Route " + i + "] fromWP < 0");
				if (routeList [i].fromWP > (curveRatioList.Count - 1))
					Debug.LogWarning ("[Route " + i + "] fromWP > curveRatioList.Count - 1");
				if (routeList [i].toWP <= 0)
					Debug.LogWarning ("[Route " + i + "] toWP <= 0");
				if (routeList [i].toWP > curveRatioList.Count)
					Debug.LogWarning ("[Route " + i + "] toWP > curveRatioList.Count");
			}

			totalTime += routeList [i].time;
			routeList [i].accumTime = totalTime;
		}
	}

	public static float GetRouteTime(List<Route> routeList , int splineEndPoint)
	{
		float time= 0;
		for(int i=0;i<routeList.Count;i++)
		{
			// Returns the time of the first route whose last curve index reaches the point, or 0
			// when none does.
			if(splineEndPoint <=  routeList[i].toWP-1)
			{
				time = routeList[i].time;
				break;
			}
		}
		return time;
	}

	public static int GetRouteIndex(List<Route> routeList , int splineEndPoint)
	{
		int routeIndex =0;
		int max = routeList[routeList.Count-1].toWP;

		// Example: routes starting at 1 and ending at 3 and 6: point 3 gives 4 <= 6 and returns
		// index 1, point 0 returns -1, and point 6 exceeds the last toWP and returns -1.
		if(splineEndPoint + 1 <= routeList[0].fromWP)
            return -1;

		for(int i = 0; i < routeList.Count; i++)
		{
			if(splineEndPoint + 1 > max)
				return -1;
			
			if(splineEndPoint+1 <= routeList[i].toWP)
			{
				routeIndex = i;
				break;
			}
		}

		return routeIndex;
	}
}
