/*
 * Draws a horizontal race progress bar. Setup(Course) creates one RaceProgressNode marker per
 * horse. Setup() then scales the course length to screen units, sizes the grass background, places
 * a gap rod every 200 units plus a goal, and mirrors the layout for left turns. Update moves each
 * marker by its horse's progress and scrolls the background after the fastest horse. Setup(Course)
 * must run first, because it sets course, raceLength, isLeftTurn and shouldUpdate, which the rest
 * reads.
 */
using System.Collections.Generic;
using System.Linq;
using Data;
using CourseSystem;
using Game;
using UnityEngine;


public class RaceProgress : UIComponent {

	Course course;
	public Transform nodeRoot;
	public GameObject nodePrefab;
	public tk2dTiledSprite grassBackground;
	RectTransform bgRoot;

	public float raceLength;
	public float screenWidth;
	public float barWidth;
	public float barHeight;

	float realWidth;
	float scaleRatio;
	public bool shouldUpdate = false;

	bool isLeftTurn;

	List<HorseAI> horseList = new List<HorseAI>();

	public List<RaceProgressNode> nodelist = new List<RaceProgressNode>();
	public void Setup(Course in_course){
		course = in_course;
		raceLength = course.routeData.totalDistance;
		isLeftTurn = course.isLeftTurn;
		horseList = course.horseList;

		for (int i = 0; i < horseList.Count; i ++) {
			var rprogressNode = ResourcesController.Create<RaceProgressNode>(nodePrefab, nodeRoot);
			rprogressNode.Setup(horseList[i].id, isLeftTurn);

			nodelist.Add(rprogressNode);
		}
			
		shouldUpdate = true;
		Setup();
	}

	public void Setup(){
		bgRoot = grassBackground.GetComponent<RectTransform>();
		screenWidth = GameBase.ScreenSize.x;
		// scaleRatio converts course distance into bar units; for example, screenWidth 1000 and
		// barWidth 500 give 2, so a 1600 race spans 3200. The background gets an extra screenWidth
		// beyond that span.
		scaleRatio = screenWidth / barWidth;
		realWidth = raceLength * scaleRatio;

		var ownRect = this.transform.GetComponent<RectTransform>();
		// Right turns run left to right from a lower-left pivot. Left turns use a lower-right
		// pivot and negative x, which mirrors every position placed below.
		if (!isLeftTurn) {
			bgRoot.pivot = new Vector2(0f, 0f);

			bgRoot.offsetMax = Vector2.zero;
			bgRoot.offsetMin = Vector2.zero;

			ownRect.pivot = new Vector2(0f, 0f);
			ownRect.offsetMax = Vector2.zero;
			ownRect.offsetMin = Vector2.zero;

			grassBackground.anchor = tk2dBaseSprite.Anchor.LowerLeft;

		}else{
			bgRoot.pivot = new Vector2 (1f, 0f);
			bgRoot.offsetMax = Vector2.zero;
			bgRoot.offsetMin = Vector2.zero;

			ownRect.pivot = new Vector2(1f, 0f);
			ownRect.offsetMax = Vector2.zero;
			ownRect.offsetMin = Vector2.zero;


			grassBackground.anchor = tk2dBaseSprite.Anchor.LowerRight;
		}



		grassBackground.dimensions = new Vector2(realWidth + screenWidth, grassBackground.dimensions.y);



		// Rods are labelled with the distance remaining. For raceLength 1000, rods go at 200, 400,
		// 600 and 800, labelled 800m, 600m, 400m and 200m. No rod goes at 1000, because the loop
		// stops below raceLength; SetGoal marks that point instead.
		for(int j = 200;j < raceLength; j += 200){
			SetGapRod(j);
		}

		SetGoal(raceLength);

	}

	public void SetGapRod(float distance){
		var gaprod = ZALLALOR_ResourcesController.Create<GapRod>(PrefabID.RaceProgress_GapRod, bgRoot);
		gaprod.Setup((raceLength - distance) + "m");
		gaprod.transform.localPosition = new Vector3( (isLeftTurn ? -distance : distance) * scaleRatio, 0f, -5f);
	}

	public void SetGoal(float distance){
		var go = ZALLALOR_ResourcesController.Create(PrefabID.RaceProgress_Goal, bgRoot);
		go.transform.localPosition = new Vector3( (isLeftTurn ? -distance : distance) * scaleRatio, 0f, -5f);
	}

	void Update(){
		if (shouldUpdate && course != null) {
			for(int i=0;i<course.horseList.Count;i++){
				// Progress is multiplied by raceLength, so 1 reaches the goal. For example, 0.5 in
				// a 1000 race at scaleRatio 2 puts the marker at 1000, or at -1000 for a left
				// turn.
				var xPos = (isLeftTurn ? -1f : 1f) * course.horseList[i].totalProgess * raceLength * scaleRatio;

				// Markers are stacked by id from 0 up to barHeight / 2. For example, barHeight 100
				// with 5 horses gives steps of 12.5, so id 4 sits at 50. nodelist is indexed here
				// by list position and below by horse id, so each horse's id must equal its
				// position in horseList.
				nodelist[i].OnUpdate(xPos, barHeight / 2 / (Mathf.Max(1,this.horseList.Count - 1)) * course.horseList[i].id);
			}

			if (isLeftTurn) {
				// The background stays put until the fastest marker is more than half a screen
				// from the start. After that it shifts by the excess, opposite to the direction of
				// travel; for example, screenWidth 1000 and a right-turn marker at 700 give xPos
				// -200.
				var xPos = Mathf.Abs(nodelist [course.GetFastestHorse().id].transform.localPosition.x) - screenWidth / 2;
				if (xPos > 0f) {
					bgRoot.transform.SetLocalX (xPos);
				}
			} else {
				var xPos = -Mathf.Abs(nodelist [course.GetFastestHorse().id].transform.localPosition.x) + screenWidth / 2;
				if (xPos < 0f) {
					bgRoot.transform.SetLocalX (xPos);
				}
			}
		}
	}
}
