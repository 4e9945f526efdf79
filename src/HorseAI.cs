/*
 * Moves one horse along its own BezierSpline by elapsed time, not by speed. Setup(Course) takes
 * the spline for this id and clones the course routes. It then sums their times into totalRaceTime
 * and leaves the horse idle at the first route's start. After Activate, Update advances the route
 * timers and turns them into a distance fraction with GetTotalProgress, and Evaluate places the
 * horse there. Past the last route the horse runs straight ahead, then FinishRace reports the goal
 * and destroys the horse unless it is the player's.
 */
using UnityEngine;
using System.Collections.Generic;

public class HorseAI : MonoBehaviour {
	private const float autoRunLasting = 3;
	public int id; 
	public int attendIndex;
	public bool isRunning;

	public BezierSpline	spline;
	public bool loop;

	public List<Waypoint>	waypoints = new List<Waypoint>();
	public List<Route> routeList = new List<Route>();
	public List<float> timeCountList = new List<float>();

	public int	currentRouteID;
	private Transform xform;

	public float	totalTimeCount;
	public float routeTimeCount;

	public float	totalRaceTime;
	/// <summary>
	/// Fraction of totalRaceTime elapsed. Setting it also moves the horse, using the time fraction
	/// as the arc-length fraction along the spline.
	/// </summary>
	public float	timeProgress
	{
		get { return totalTimeCount / totalRaceTime; }
		set 
		{ 
			totalTimeCount = value * totalRaceTime;
			Evaluate(value);
		}
	}
	public void SetTimeProgress(float sec)
	{
		timeProgress = sec / totalRaceTime;
	}
	public float totalProgess;

	public bool isMe
	{
		get 
		{
			// horseAttendIndex is compared after subtracting one, so an entry with index 1 matches
			// id 0. With no entry, horse 0 counts as the player's.
			if(Game.RuntimeData.currentEntry != null)
				return id == Game.RuntimeData.currentEntry.horseAttendIndex-1;
			else
				return id == 0;
		}
	}
	
	private bool isAutoRunning; // for auto exit path
	private float autoRunSpeed; 
	private float autoRunCounter;

	public bool isFastForwarding;

	private Course course;

	public HorseControl horseControl;

	public void Start()
	{

	}

	public void baseSetup()
	{
		xform   = transform;
		xform.position = _LandPosition(spline.GetPoint(routeList[0].fromWP));
		xform.LookAt(xform.position + spline.GetDirection(routeList[0].fromWP));

		currentRouteID = 0;

		horseControl.Idle();
	}

	public void Setup()
	{
		totalRaceTime = 0;
		for (int i = 0; i < routeList.Count; ++i)
		{
			Route route = routeList[i];
			// Per-horse times from the course replace the cloned route times, indexed by route
			// position.
			if (course.unitRaceTimeDict.ContainsKey(id)) route.time = course.unitRaceTimeDict[id][i];
			totalRaceTime += route.time;
		}

		Route.SetupRoutes(routeList, spline);

		baseSetup();

		Deactivate();
	}

	public void Setup(Course in_course)
	{
		course = in_course;

		spline = course.unitSpline[id];
		spline.CalCurveLength();

		routeList = in_course.routeList.Clone<Route>();

		Setup();
	}

	public void Activate()
	{
		isRunning = true;
		totalTimeCount = 0;
		horseControl.Run();
	}

	public void Deactivate()
	{
		isRunning = false;
		horseControl.Idle();
	}

	public void ReadyForReplay()
	{
		isRunning = false;
	}

	public void TriggerAutoRun(bool noCounter = false)
	{
		isRunning	= false;
		isAutoRunning = true;
		// Speed is the last route's distance over its time. For example, curve length 1000,
		// distanceRatio 0.2 and time 20 give 10 units per second.
		autoRunSpeed = spline.TotalCurveLength * routeList[routeList.Count-1].distanceRatio / routeList[routeList.Count-1].time;
		if(!noCounter)
			autoRunCounter = 0f;
		else
			autoRunCounter = -100000000f;
	}

	public void Kill()
	{
		Destroy(gameObject);
	}

	public void Update()
	{
		if (isAutoRunning)
		{
			xform.position = xform.position + xform.forward * autoRunSpeed * Time.deltaTime;
			Vector3 yPos = _LandPosition(xform.position);
			if (yPos != Vector3.zero)
				xform.position = yPos;
			autoRunCounter += Time.deltaTime;

			if (autoRunCounter > autoRunLasting)
				FinishRace();

		}
		else if (isRunning && totalProgess < 1f)
		{
			routeTimeCount += Time.deltaTime;
			totalTimeCount += Time.deltaTime;
			// Leftover time carries into the next route, and at most one route boundary is crossed
			// per frame.
			if (routeTimeCount >= routeList[currentRouteID].time)
			{
				routeTimeCount -= routeList[currentRouteID].time;
				currentRouteID++;
				if(currentRouteID == 1)
				{
					course.OnReachRoute(1);
				}
				else if(currentRouteID == 2)
				{
					course.OnReachRoute(2);
				}
				else if(currentRouteID == 3)
				{
					course.OnReachRoute(3);
				}

				if (currentRouteID == routeList.Count-1)
				{
					horseControl.Strike(true);
				}
			}
			// This check comes before GetTotalProgress, which would otherwise index past the end
			// of routeList.
			if (currentRouteID >= routeList.Count)
			{
				currentRouteID = 0;
				TriggerAutoRun();
				return;
			}

			totalProgess = GetTotalProgress();

			Evaluate(totalProgess);
		}
	}

	public float GetTotalProgress()
	{
		float fromRatio = 0f;
		// Progress is the accumulated ratio before this route plus this route's share by time. For
		// example, previous accumDistanceRatio 0.3, distanceRatio 0.4 and 5 of 10 seconds give
		// 0.5.
		if (currentRouteID > 0) fromRatio = routeList[currentRouteID-1].accumDistanceRatio;
		else if (routeList[0].fromWP != 0) fromRatio = routeList[currentRouteID].accumDistanceRatio - routeList[currentRouteID].distanceRatio;

		return Mathf.Clamp01(fromRatio + routeList[currentRouteID].distanceRatio * (routeTimeCount / routeList[currentRouteID].time));
	}

	public void Evaluate(float t)
	{
		int n;
		float u;
		xform.position = spline.GetArcLenPoint(t, out n, out u);
		xform.LookAt(xform.position + spline.GetDirection(n, u));
		
		Vector3 yPos = _LandPosition(xform.position);
		if(yPos != Vector3.zero)
			xform.position = yPos;
	}

	private Vector3 _LandPosition(Vector3 from)
	{
		RaycastHit hit;
		// Casts down from 10 units above the point, over 60 units. A miss returns Vector3.zero,
		// which callers treat as no ground.
		Physics.Raycast(from + new Vector3(0f, 10f, 0f), Vector3.down, out hit, 60f);
		
		if(hit.transform != null)
		{
			return hit.point;
		}

		return Vector3.zero;
	}

	public void GetInfoInTime(float time, out int routeID, out float routeTime)
	{
		routeID = 0;
		routeTime = time;
		for (int i = 0; i < routeList.Count; ++i)
		{
			// Finds the first route whose accumTime exceeds time. For example, accumTimes 10, 25,
			// 40 and time 18 give route 1, with 8 seconds into it.
			if (time < routeList[i].accumTime)
			{
				routeID = i;
				if (i > 0) routeTime = time - routeList[i-1].accumTime;
				else routeTime = time;

				break;
			}
		}
	}

	public void FinishRace()
	{
		isAutoRunning = false;
		course.HorseGoal(id);

		if(horseControl.arrow != null)
			horseControl.arrow.gameObject.SetActive(false);

		if(!isMe)
			Kill();
		else
			ReadyForReplay();
	}

	public void SetupFinish()
	{
		if(Game.RuntimeData.racePrize != null && Game.RuntimeData.racePrize.placing == 1)
			horseControl.Win(true);
		else
			horseControl.Win(false);

		xform.position = _LandPosition(spline.GetPoint(routeList[routeList.Count - 1].toWP));
		xform.LookAt(xform.position + spline.GetDirection(routeList[routeList.Count - 1].toWP));

		// Each tweened value is written to timeProgress, which repositions the horse. When the
		// tween completes, the screen fades to black.
		Common.iTweenChange(this.gameObject, (float)Game.RuntimeData.currentRace.distance/7, 0f, 0f, 1f,
          	iTween.LoopType.none,
          	f=> {
            	timeProgress = f;
		    },()=>{
				Game.GameBase.FadeInBlackAtStaticLayer(1f,null);
			});
	}

	public void SetFollowCamera(Camera camera)
	{
		horseControl.SetFollowCamera(camera);
	}
	
	public void SetSideCamera(Camera camera)
	{
		horseControl.SetSideCamera(camera);
	}

	public void SetSnipeCamera(Camera camera)
	{
		horseControl.SetSnipeCamera(camera);
	}

	// for debug
	public void OnDrawGizmos()
	{
	}

	private Color GetColor(int id)
	{
		// Ids up to 8 blend red to green with full blue, and higher ids blend green to blue with
		// full red. For example, id 4 gives (0.5, 0.5, 1).
		if (id <= 8)
		{
			Color from = Color.Lerp(Color.red, Color.green, id/8f);
			from.b = 1f;
			return from;
		}
		else
		{
			Color to = Color.Lerp(Color.green, Color.blue, (id-8f)/8f);
			to.r = 1f;
			return to;
		}
	}
}
