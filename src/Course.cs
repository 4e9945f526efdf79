/*
 * Runs one horse race scene on a single Course component, from loading race data to the finish.
 * The JSON Setup overload fills the runtime dictionaries and per-horse section times, then chains
 * through the other overloads to the parameterless Setup. That Setup places the start point and
 * gate, builds one offset Bezier spline per horse from the center spline, spawns sixteen horses
 * and, once the start camera event finishes, schedules StartRace. Spline data flows
 * CreateAllUnitSpline → getPointTList → AverageAllPointT → CreateHorseSpline. Goal, replay and
 * skip paths all end in OnCompleteRace, and each speed change goes through the timeScale property,
 * which is Unity's global Time.timeScale.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using SimpleJSON;

using Data;

/// <summary>
/// RequireComponent makes Unity add these two components with Course, so
/// GetComponent&lt;CourseSetting&gt;() below can find one.
/// </summary>
[RequireComponent(typeof(CourseCameraController))]
[RequireComponent(typeof(CourseSetting))]
public class Course : MonoBehaviour
{
    /// <summary>
    /// Per-anchor width override read from setting.pointRangeOverwriteList: pointIndex is compared
    /// with the anchor number i / 3 in CreateHorseSpline, and size is the total lateral spread used
    /// there. A size of 0 counts as no override.
    /// </summary>
    public struct PointRange
    {
        public int pointIndex;
        public float size;
    }

    /// <summary>
    /// Default total lateral spread of the field when no override applies. It is also the upper
    /// clamp in the id-only CreateHorseSpline.
    /// </summary>
    private const float gateRange = 13.14f;
    /// <summary>
    /// Bucket width used by getPointTList when it groups horses by section time.
    /// </summary>
    private const float checkTimeLimit = 0.4f;
    /// <summary>
    /// Lateral-fraction step between horses that fall into the same time bucket in getPointTList.
    /// </summary>
    private const float t_Gap = 0.065f;

    public const string sunSky = "RC_Skybox_01";
    public const string sunSky2 = "RC_Skybox_02";
    public const string cloudSky = "RC_Skybox_03";

    public const string goal_ST = "RC_ST_Goal";
    public const string goal_ST_G1 = "RC_ST_Goal_G1";
    public const string goal_ST_G2 = "RC_ST_Goal_G2";
    public const string goal_ST_G3 = "RC_ST_Goal_G3";

    public const string goal_Ascot = "RC_Ascot_GrassGoal";
    public const string goal_Ascot_G1 = "RC_Ascot_GrassGoal_G1";
    public const string goal_Ascot_G2 = "RC_Ascot_GrassGoal_G2";
    public const string goal_Ascot_G3 = "RC_Ascot_GrassGoal_G3";

    public const string goal_Tokyo = "RC_Tokyo_Goal";
    public const string goal_Tokyo_G1 = "RC_Tokyo_Goal_G1";
    public const string goal_Tokyo_G2 = "RC_Tokyo_Goal_G2";
    public const string goal_Tokyo_G3 = "RC_Tokyo_Goal_G3";

    public const string goal_zallalor = "RC_Glvck_goal";
    public const string goal_zallalor_G1 = "RC_Glvck_goal_G1";
    public const string goal_zallalor_G2 = "RC_Glvck_goal_G2";
    public const string goal_zallalor_G3 = "RC_Glvck_goal_G3";

    /// <summary>
    /// Assigned in Awake, so it points to whichever Course ran Awake last.
    /// </summary>
    public static Course instance;

    public BezierSpline centerSpline;
    public Transform startPoint_T;
    public Gate gate;

    private GameObject splineContainer;

    [HideInInspector]
    public RouteData routeData;
    /// <summary>
    /// Ordered route sections whose fromWP/toWP are waypoint indices on centerSpline.
    /// AverageAllPointT treats toWP - fromWP as the number of point rows each section owns.
    /// </summary>
    public List<Route> routeList = new List<Route>();
    private List<HorseAI> goalHorseList = new List<HorseAI>();

    [HideInInspector]
    public List<BezierSpline> unitSpline = new List<BezierSpline>();

    /// <summary>
    /// Keyed by 0-based horse index, each list holding one time per route section.
    /// CreateAllUnitSpline and AverageAllPointT index it with 0..Count-1, so the keys must run
    /// contiguously from 0.
    /// </summary>
    public Dictionary<int, List<float>> unitRaceTimeDict = new Dictionary<int, List<float>>();

    [HideInInspector]
    public List<HorseAI> horseList = new List<HorseAI>();
    public bool isLeftTurn;

    public CourseCameraController cameraController;
    public CourseSetting setting;

    public static readonly float horseNatureRandomRange;
    public static readonly float minRange = 1f;
    public static readonly float minTime = 0.3f;

    public Action OnRaceStart;
    public Action OnEndCameraAvailable;
    public Action OnFinishEventCameraAvailable;
    public Action OnRaceEnd;

    public Action ShowProgress;
    public Action HideProgress;

    public Action<float> OnFastForward;

    public bool ended = false;
    public bool firstSkipped;

    private float progress;
    private bool enableTimeProgress;

    public void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// The order of steps matters. Routes must be set up before the start point reads
    /// routeList[0].fromWP. The gate must exist before CreateAllUnitSpline, because
    /// CreateHorseSpline reads gate.gateNodeList. splineContainer must exist before the splines are
    /// parented to it. myHorse (a horse with isMe) must be among the created horses before
    /// CreateArrow and the camera setup run.
    /// </summary>
    public void Setup()
    {
        Route.SetupRoutes(routeList, centerSpline);

        // CreateStartPosition
        startPoint_T.position = Common.GroundPosition(centerSpline.GetPoint(routeList[0].fromWP));
        // Points the start marker along the center spline's direction at the first route's
        // starting waypoint, so the gate spawned under it faces down the track.
        startPoint_T.LookAt(startPoint_T.position + centerSpline.GetDirection(routeList[0].fromWP));

        gate = ZALLALOR_ResourcesController.Create<Gate>(PrefabID.Course_Gate, startPoint_T);
        // With a current race the gate gets the course and grade; otherwise, as in test scenes, it
        // is set up from the turn direction alone.
        if (Game.RuntimeData.currentRace != null)
        {
            RaceCourse course = (RaceCourse)Game.RuntimeData.currentRace.raceCourse;
            RaceType type = (RaceType)Game.RuntimeData.currentRace.type;
            gate.Setup(course, type, isLeftTurn);
        }
        else
        {
            gate.Setup(isLeftTurn);
        }

        // Create SplineContainer
        splineContainer = new GameObject("SplineContainer");
        splineContainer.transform.parent = transform;
        splineContainer.transform.localPosition = Vector3.zero;

        // The timer runs regardless of how the race proceeds. Skip and FastForward may already
        // have destroyed the gate, and Unity's overloaded equality makes a destroyed object
        // compare equal to null, which is why the check is needed.
        Game.GameBase.StartCoroutineAction(() => 
        { 
            // 当gate走完一段距离和时间后未finish，则视为错误模型需要删除
            if (gate != null)
            {
                Destroy(gate.gameObject);
            }
        }, 30f);

        CreateAllUnitSpline();

        // Create Hourse
        CreateHorse();
        // Each call takes its id from horseList.Count, so these sixteen calls produce ids 0–15 in
        // order. The id-only CreateHorseSpline (id / 15f) and GetCenterHorse (index 5) rely on
        // that count.
        CreateHorse();
        CreateHorse();
        CreateHorse();
        CreateHorse();
        CreateHorse();
        CreateHorse();
        CreateHorse();
        CreateHorse();
        CreateHorse();
        CreateHorse();
        CreateHorse();
        CreateHorse();
        CreateHorse();
        CreateHorse();
        CreateHorse();

        // The arrow, sky and goal steps read user, race and weather runtime data, so test scenes
        // skip them.
        if (!setting.isTesting)
        {
            CreateArrow();
            SetupSky();
            SetupGoal();
        }

        cameraController.Setup();
        // When the start event camera finishes, two timers start from that moment: StartRace after
        // a delay of 5, then the camera handover after a delay of 8. The gate therefore opens
        // before gameplay cameras take over.
        cameraController.SetupEventCamera(CameraGroup.StartEvent, myHorse, () => 
        {
            Game.GameBase.StartCoroutineAction(() => { StartRace(); }, 5);
            Game.GameBase.StartCoroutineAction(() =>
            {
                // Clears the event camera's look-at target and reparents it under the course
                // before the gameplay camera group is chosen.
                cameraController.eventCamera.GetComponent<AutoLookAt>().Setup(null);
                cameraController.eventCamera.transform.SetParent(transform);
                if (OnRaceStart != null) OnRaceStart();
                if (cameraController.isTestForceCameraGroup)
                {
                    cameraController.SetupCamera(cameraController.testforceCameraGroup, myHorse, true);
                }
                else
                {
                    // setting is fetched again here in case the serialized reference was never
                    // assigned.
                    if (setting == null) setting = GetComponent<CourseSetting>();
                    cameraController.SetupCamera(setting.startCameraGroup, myHorse, true);
                }
            }, 8);
        });
    }

    /// <summary>
    /// Overwrites each route's waypoints from RouteData by position. routeList must have at least
    /// fromPointList.Count entries, and toPointList must be at least as long, or the indexing
    /// throws.
    /// </summary>
    public void Setup(Dictionary<int, List<float>> in_unitRaceTimeList, RouteData rData, bool in_isLeftTurn)
    {
        routeData = rData;
        isLeftTurn = in_isLeftTurn;

        for (int i = 0; i < routeData.fromPointList.Count; i++)
        {
            routeList[i].fromWP = routeData.fromPointList[i];
            routeList[i].toWP = routeData.toPointList[i];
        }

        Setup(in_unitRaceTimeList);
    }

    public void Setup(Dictionary<int, List<float>> in_unitRaceTimeList)
    {
        unitRaceTimeDict = in_unitRaceTimeList;
        Setup();
    }

    /// <summary>
    /// Loads three text assets from Resources. Each "data" node is re-serialized and parsed again,
    /// and lookups then run on that fresh node. A duplicate horseAttendIndex or attendHorseIndex
    /// makes Dictionary.Add throw.
    /// </summary>
    public void Setup(string raceDataResourcePath, string matchJsonResourcePath, string joinJsonResourcePath)
    {
        // Match json
        JSONNode matchJson = JSON.Parse(Resources.Load(matchJsonResourcePath).ToString());
        JSONNode matchData = JSON.Parse(matchJson["data"].ToString());

        // attendHorse
        JSONNode attendHorse = matchData["attendHorse"];

        // weather
        Game.RuntimeData.weather = (WeatherType)matchData["weather"].AsInt;

        Dictionary<int, AttendHorse> attendHouseDict = new Dictionary<int, AttendHorse>();

        for (int i = 0; i < attendHorse.Count; i++)
        {
            AttendHorse data = new AttendHorse(attendHorse[i].ToString());
            attendHouseDict.Add(data.horseAttendIndex, data);
        }

        Game.RuntimeData.attendHouseDict = attendHouseDict;

        // Join json
        JSONNode joinJson = JSON.Parse(Resources.Load(joinJsonResourcePath).ToString());
        JSONNode joinData = JSON.Parse(joinJson["data"].ToString());

        // raceRecord
        JSONNode raceRecord = joinData["raceRecord"];

        Dictionary<int, RaceRecord> raceRecordDict = new Dictionary<int, RaceRecord>();

        for (int i = 0; i < raceRecord.Count; i++)
        {
            RaceRecord record = new RaceRecord(raceRecord[i].ToString());
            raceRecordDict.Add(record.attendHorseIndex, record);
        }

        Game.RuntimeData.raceRecordDict = raceRecordDict;

        // RaceData
        RaceData raceData = new RaceData(Resources.Load(raceDataResourcePath).ToString());
        RaceCourse course = (RaceCourse)raceData.raceCourse;
        RaceTrack track = (RaceTrack)raceData.track;
        int dist = raceData.distance;

        // Course, track and distance together select the RouteData. A combination missing from
        // Game.Database.routeDict throws KeyNotFoundException.
        RC_Type rc_type = ZALLALOR_Common.GetRC_Type(course, track, dist);

        // RouteData
        RouteData routeData = Game.Database.routeDict[rc_type];

        // Route point
        Dictionary<int, List<float>> unitRaceTimeList = new Dictionary<int, List<float>>();

        foreach (KeyValuePair<int, RaceRecord> pair in Game.RuntimeData.raceRecordDict)
        {
            // Race records are keyed by 1-based attend index, while the time dictionary uses
            // 0-based horse indices; for example, attendHorseIndex 1 becomes key 0. Each horse
            // gets its four section times in section order, and CreateAllUnitSpline indexes them
            // by route ID.
            int horseIndex = pair.Key - 1;

            unitRaceTimeList.Add(horseIndex, new List<float>());
            unitRaceTimeList[horseIndex].Add(pair.Value.secOne);
            unitRaceTimeList[horseIndex].Add(pair.Value.secTwo);
            unitRaceTimeList[horseIndex].Add(pair.Value.secThree);
            unitRaceTimeList[horseIndex].Add(pair.Value.secFour);
        }

        Setup(unitRaceTimeList, routeData, raceData.isLeftTurn);
    }

    public void CreateArrow()
    {
        // Attaches the player marker to my horse's arrowRoot and tints it with the user's main
        // silk colour. The looping tween then spins it through 0–359 degrees of local Y over a
        // duration of 5.
        GameObject arrow = ZALLALOR_ResourcesController.Create(PrefabID.PlayerArrow, myHorse.horseControl.arrowRoot);
        myHorse.horseControl.arrow = arrow;
        myHorse.horseControl.SetColor(arrow.GetComponentInChildren<Renderer>(), Game.Database.jockeySilkColorDict[Game.RuntimeData.user.silkMainColorID]);
        Common.iTweenChange(arrow.gameObject, 5f, 0f, 0, 359, iTween.LoopType.loop, (f) =>
        {
            arrow.transform.SetLocalEulerAngleY(f);
        }, null);
    }

    /// <summary>
    /// Sunny weather puts the sunny texture on every renderer tagged "Sky". Any other weather uses
    /// the cloud texture, and rain also spawns the rain camera under the course at local z 10000.
    /// </summary>
    public void SetupSky()
    {
        // Setup Sky
        GameObject[] skies = GameObject.FindGameObjectsWithTag("Sky");

        RaceCourse currentCourse = (RaceCourse)Game.RuntimeData.currentRace.type;

        // Sun
        if (Game.RuntimeData.weather == WeatherType.Sun)
        {
            if (currentCourse == RaceCourse.EN || currentCourse == RaceCourse.OG)
            {
                for (int i = 0; i < skies.Length; i++)
                {
                    skies[i].GetRenderer().material.mainTexture = Resources.Load<Texture2D>(sunSky2);
                }
            }
            else
            {
                for (int i = 0; i < skies.Length; i++)
                {
                    skies[i].GetRenderer().material.mainTexture = Resources.Load<Texture2D>(sunSky2);
                }
            }
        }
        else
        {
            for (int i = 0; i < skies.Length; i++)
            {
                skies[i].GetRenderer().material.mainTexture = Resources.Load<Texture2D>(cloudSky);
            }

            if (Game.RuntimeData.weather == WeatherType.Rain)
            {
                GameObject rainCam = ZALLALOR_ResourcesController.Create(PrefabID.RainCamera, transform);
                rainCam.transform.SetLocalZ(10000);
            }
        }
    }

    /// <summary>
    /// The texture is chosen by course, then by grade, falling back to the ungraded texture for any
    /// grade other than G1–G3. A course with no case leaves goalTexture null, and that null is then
    /// written to the goal materials.
    /// </summary>
    public void SetupGoal()
    {
        RaceType currentRaceType = (RaceType)Game.RuntimeData.currentRace.type;
        RaceCourse currentCourse = (RaceCourse)Game.RuntimeData.currentRace.raceCourse;

        Texture2D goalTexture = null;

        switch (currentCourse)
        {
            case RaceCourse.HK:
                if (currentRaceType == RaceType.G1)
                {
                    goalTexture = Resources.Load<Texture2D>(goal_ST_G1);
                }
                else if (currentRaceType == RaceType.G2)
                {
                    goalTexture = Resources.Load<Texture2D>(goal_ST_G2);
                }
                else if (currentRaceType == RaceType.G3)
                {
                    goalTexture = Resources.Load<Texture2D>(goal_ST_G3);
                }
                else
                {
                    goalTexture = Resources.Load<Texture2D>(goal_ST);
                }
                break;
            case RaceCourse.EN:
                if (currentRaceType == RaceType.G1)
                {
                    goalTexture = Resources.Load<Texture2D>(goal_Ascot_G1);
                }
                else if (currentRaceType == RaceType.G2)
                {
                    goalTexture = Resources.Load<Texture2D>(goal_Ascot_G2);
                }
                else if (currentRaceType == RaceType.G3)
                {
                    goalTexture = Resources.Load<Texture2D>(goal_Ascot_G3);
                }
                else
                {
                    goalTexture = Resources.Load<Texture2D>(goal_Ascot);
                }
                break;
            case RaceCourse.JP:
                if (currentRaceType == RaceType.G1)
                {
                    goalTexture = Resources.Load<Texture2D>(goal_Tokyo_G1);
                }
                else if (currentRaceType == RaceType.G2)
                {
                    goalTexture = Resources.Load<Texture2D>(goal_Tokyo_G2);
                }
                else if (currentRaceType == RaceType.G3)
                {
                    goalTexture = Resources.Load<Texture2D>(goal_Tokyo_G3);
                }
                else
                {
                    goalTexture = Resources.Load<Texture2D>(goal_Tokyo);
                }
                break;
            case RaceCourse.OG:
                if (currentRaceType == RaceType.G1)
                {
                    goalTexture = Resources.Load<Texture2D>(goal_zallalor_G1);
                }
                else if (currentRaceType == RaceType.G2)
                {
                    goalTexture = Resources.Load<Texture2D>(goal_zallalor_G2);
                }
                else if (currentRaceType == RaceType.G3)
                {
                    goalTexture = Resources.Load<Texture2D>(goal_zallalor_G3);
                }
                else
                {
                    goalTexture = Resources.Load<Texture2D>(goal_zallalor);
                }
                break;
        }

        // Assigns the chosen texture to every material slot of every object tagged "Goal".
        GameObject[] goals = GameObject.FindGameObjectsWithTag("Goal");

        for (int i = 0; i < goals.Length; i++)
        {
            for (int j = 0; j < goals[i].GetRenderer().materials.Length; j++)
            {
                goals[i].GetRenderer().materials[j].mainTexture = goalTexture;
            }
        }
    }

    public void Update()
    {
        // Releasing Q activates every horse, the same call StartRace makes.
        if (Input.GetKeyUp(KeyCode.Q))
        {
            horseList.ForEach(ai => ai.Activate());
        }
    }

    /// <summary>
    /// attendIndex is id + 1 to match the 1-based keys of attendHouseDict. When that dictionary is
    /// non-empty it must contain id + 1, or the lookups throw. Otherwise the fur index comes from
    /// Random.Range(int, int), whose upper bound is exclusive, giving 1..furDict.Count-1.
    /// </summary>
    public HorseAI CreateHorse()
    {
        HorseAI horseAI = ZALLALOR_ResourcesController.Create<HorseAI>(PrefabID.Horse_Race, transform);
        horseAI.id = horseList.Count;
        horseAI.attendIndex = horseAI.id + 1;
        horseAI.name = "Horse_" + string.Format("{0:00}", horseAI.id);
        horseAI.Setup(this);

        // 如果没有attendHouseDict，则选取random models和silks。
        if (Game.RuntimeData.attendHouseDict.Count > 0)
        {
            horseAI.horseControl.Setup(horseAI.id, Game.RuntimeData.attendHouseDict[horseAI.id + 1].color);
            horseAI.horseControl.SetupSilk(Game.RuntimeData.attendHouseDict[horseAI.id + 1].silkPatternID, Game.RuntimeData.attendHouseDict[horseAI.id + 1].silkMainColorID, Game.RuntimeData.attendHouseDict[horseAI.id + 1].silkSubColorID);
            horseAI.horseControl.SetupAccessory(Game.RuntimeData.attendHouseDict[horseAI.id + 1].accessoryDict);
        }
        else
        {
            horseAI.horseControl.Setup(horseAI.id, UnityEngine.Random.Range(1, Game.Database.furDict.Count));
        }

        horseList.Add(horseAI);

        return horseAI;
    }

    public void CreateHorse(List<float> raceTime)
    {
        HorseAI horseAI = CreateHorse();
    }

    /// <summary>
    /// Builds a table of rows, one per spline point, each holding one lateral fraction per horse.
    /// It then smooths the table and makes each horse's spline from its column. Row 0 is an even
    /// start spread; the remaining rows come from the section times of the point's route.
    /// </summary>
    public void CreateAllUnitSpline()
    {
        List<Dictionary<int, float>> allPointTList = new List<Dictionary<int, float>>();
        List<List<float>> pointTimeList = new List<List<float>>();
        List<float> startT = new List<float>();
        List<float> tList = centerSpline.GetCurveLengthRatio(out startT);

        for (int i = 0; i < tList.Count; i++)
        {
            pointTimeList.Add(new List<float>());
            // GetRouteIndex depends only on i, so a point outside every route drops its freshly
            // added row and the inner loop ends. Each kept row holds the times of that point's
            // route section for horses 0..n-1. If unitRaceTimeDict is empty, rows stay empty and
            // getPointTList's Min() throws on them.
            for (int j = 0; j < unitRaceTimeDict.Count; j++)
            {
                int routeID = Route.GetRouteIndex(routeList, i);

                if (routeID != -1)
                {
                    float time = unitRaceTimeDict[j][routeID];
                    pointTimeList[pointTimeList.Count - 1].Add(time);
                }
                else
                {
                    pointTimeList.RemoveAt(pointTimeList.Count - 1);
                    break;
                }
            }
        }

        Dictionary<int, float> targetTimeForPointList = new Dictionary<int, float>();

        // Spreads the horses evenly by key: with keys 0–15, horse 5 gets 5 / 15 ≈ 0.333. With a
        // single horse the division is 0 / 0f, which gives NaN.
        foreach (KeyValuePair<int, List<float>> pair in unitRaceTimeDict)
        {
            targetTimeForPointList.Add(pair.Key, pair.Key / (unitRaceTimeDict.Count - 1f));
        }

        allPointTList.Add(targetTimeForPointList);

        foreach (var info in pointTimeList)
        {
            allPointTList.Add(getPointTList(info));
        }

        AverageAllPointT(allPointTList);

        for (int i = 0; i < allPointTList.Count; i++)
        {
            int j = 0;
            foreach (var item in allPointTList[i])
            {
                j++;
            }
        }

        // Column p collects horse p's value from every row, so each row dictionary must contain
        // keys 0..Max_GamePlayHorse-1, and the gate must have at least that many nodes.
        for (int p = 0; p < Game.Config.Max_GamePlayHorse; p++)
        {
            List<float> row = new List<float>();

            for (int pi = 0; pi < allPointTList.Count; pi++)
            {
                row.Add(allPointTList[pi][p]);
            }

            BezierSpline spline = CreateHorseSpline(p, row);
            spline.name = "Spline_" + string.Format("{0:00}", p);
            spline.transform.parent = splineContainer.transform;

            unitSpline.Add(spline);
        }
    }

    /// <summary>
    /// For each anchor (every third control point), the offset d comes from the gate node's local x
    /// at the first anchor or where no override exists. Otherwise it spreads the field across the
    /// clamped override width by id. For example, size 10 and id 5 give Lerp(5, -5, 5 / 15) ≈
    /// 1.667. Each anchor is moved by d along the horizontal normal of the spline direction.
    /// </summary>
    public BezierSpline CreateHorseSpline(int id)
    {
        float d = 0;

        // Clone Bezier Curve
        BezierSpline newLine = GameObject.Instantiate(centerSpline.gameObject).GetComponent<BezierSpline>();

        List<Vector3> controlPoint = newLine.GetControlPoint();

        for (int i = 0; i < controlPoint.Count; i++)
        {
            // 对于每一个四个点，只需修改起始点，附属点为起始点的相对坐标，附属点和终点会联动变化
            if (i % 3 == 0)
            {
                float coefDist = 0f;

                // Overwrite distance
                foreach (var p in setting.pointRangeOverwriteList)
                {
                    if (p.pointIndex == i / 3)
                    {
                        coefDist = p.size;
                        break;
                    }
                }

                if (i == 0 || coefDist == 0)
                {
                    Vector3 gatePosition = gate.gateNodeList[id].transform.localPosition;
                    d = gatePosition.x;
                }
                else
                {
                    coefDist = Mathf.Clamp(coefDist, 8f, Course.gateRange);
                    d = Mathf.Lerp(coefDist / 2f, -coefDist / 2f, id / 15f);
                }

                // 根据 偏移量 和 朝向 计算偏移角度
                Vector3 n = Vector3.Cross(newLine.GetDirection(i / 3), Vector3.up);

                // 计算目前的点和将要偏移的点之间的向量
                Vector3 oldPoint = controlPoint[i];

                controlPoint[i] += n * d;

                Vector3 diff = Vector3.zero;
                float m = 0f;

                // Each neighbouring handle keeps its original direction from the old anchor but is
                // reattached to the moved anchor. Its length changes by -d, shorter for positive d
                // and longer for negative d.
                if (i > 0)
                {
                    diff = controlPoint[i - 1] - oldPoint;
                    m = diff.magnitude;
                    controlPoint[i - 1] = controlPoint[i] + diff.normalized * (m - d);
                }

                if (i < controlPoint.Count - 1)
                {
                    diff = controlPoint[i + 1] - oldPoint;
                    m = diff.magnitude;
                    controlPoint[i + 1] = controlPoint[i] + diff.normalized * (m - d);
                }
            }
        }

        return newLine;
    }

    /// <summary>
    /// Anchors up to and including routeList[0].fromWP use the horse's gate-stall offset, so the
    /// horse leaves from its own stall. Later anchors take lane positions from allPointT in order,
    /// across the override width or gateRange, here unclamped. Past the end of allPointT the last
    /// value repeats.
    /// </summary>
    public BezierSpline CreateHorseSpline(int id, List<float> allPointT)
    {
        float d = 0;

        // Clone Bezier Curve
        BezierSpline newLine = GameObject.Instantiate(centerSpline.gameObject).GetComponent<BezierSpline>();

        List<Vector3> controlPoint = newLine.GetControlPoint();

        int routeIndex = 0;

        for (int i = 0; i < controlPoint.Count; i++)
        {
            // 对于每一个四个点，只需修改起始点，附属点为起始点的相对坐标，附属点和终点会联动变化
            if (i % 3 == 0)
            {
                float coefDist = 0f;

                // Overwrite distance
                foreach (var p in setting.pointRangeOverwriteList)
                {
                    if (p.pointIndex == i / 3)
                    {
                        coefDist = p.size;
                        break;
                    }
                }

                // routeIndex counts only lane-driven anchors. When the first route starts at
                // waypoint 0, anchor 0 also consumes row 0, the even start spread, so lane anchors
                // begin at row 1.
                if (i == 0 || i / 3 <= routeList[0].fromWP)
                {
                    Vector3 gatePosition = gate.gateNodeList[id].transform.localPosition;
                    d = gatePosition.x;
                    // Mirrors the stall offset for left-turn courses so the gate order matches the
                    // track side.
                    if (isLeftTurn) d *= -1;
                    if (routeList[0].fromWP == 0) routeIndex++;
                }
                else
                {
                    float dist = (coefDist != 0) ? coefDist : gateRange;
                    if (routeIndex < allPointT.Count)
                    {
                        // Mathf.Lerp clamps t to 0..1, so a fraction of 0 sits at +dist/2 and 1 at
                        // -dist/2. For example, dist 13.14 and t 0.25 give 3.285, which becomes
                        // -3.285 on a right-turn course.
                        d = Mathf.Lerp(dist / 2f, -dist / 2f, allPointT[routeIndex]);
                    }
                    else
                    {
                        d = Mathf.Lerp(dist / 2f, -dist / 2f, allPointT[allPointT.Count - 1]);
                    }
                    if (!isLeftTurn) d *= -1;
                    routeIndex++;
                }

                // 根据 偏移量 和 朝向 计算偏移角度
                Vector3 n = Vector3.Cross(newLine.GetDirection(i / 3), Vector3.up);

                // 计算目前的点和将要偏移的点之间的向量
                Vector3 oldPoint = controlPoint[i];

                controlPoint[i] += n * d;

                Vector3 diff = Vector3.zero;
                float m = 0f;

                if (i > 0)
                {
                    diff = controlPoint[i - 1] - oldPoint;
                    m = diff.magnitude;
                    controlPoint[i - 1] = controlPoint[i] + diff.normalized * (m - d);
                }

                if (i < controlPoint.Count - 1)
                {
                    diff = controlPoint[i + 1] - oldPoint;
                    m = diff.magnitude;
                    controlPoint[i + 1] = controlPoint[i] + diff.normalized * (m - d);
                }
            }
        }

        return newLine;
    }

    /// <summary>
    /// Groups one row of section times into buckets about checkTimeLimit wide and returns, per
    /// horse index, its position in its bucket times t_Gap. Example: times 20, 20.3, 20.6, 21 span
    /// 1.0, giving floor(2.5) = 2 buckets of 0.5. Bucket indices become 0, 0, 0, 1 after the
    /// decrement, so the results are 0, 0.065, 0.13 and 0. A bucket of 16 horses reaches only 15 ×
    /// 0.065 = 0.975.
    /// </summary>
    public Dictionary<int, float> getPointTList(List<float> horsePointTimeList)
    {
        Dictionary<int, float> horseTimeForPointList = new Dictionary<int, float> { };

        float min = horsePointTimeList.Min();
        float max = horsePointTimeList.Max();
        float timeSpace = max - min;

        int pointCount = Mathf.FloorToInt(timeSpace / checkTimeLimit);
        // A spread below checkTimeLimit would give zero buckets and a zero divisor, so at least
        // one bucket is forced.
        if (pointCount <= 0) pointCount = 1;
        float timeForEveryCheckPoint = timeSpace / pointCount;

        List<Dictionary<int, float>> timeListForCheckPoints = new List<Dictionary<int, float>>();

        for (int i = 0; i < pointCount; i++)
        {
            Dictionary<int, float> l = new Dictionary<int, float>();
            timeListForCheckPoints.Add(l);
        }

        for (int i = 0; i < horsePointTimeList.Count; i++)
        {
            float evenTime = horsePointTimeList[i] - min;
            int checkPointIndex = Mathf.FloorToInt(evenTime / timeForEveryCheckPoint);
            // The decrement shifts bucket indices down by one, and the clamp puts the lowest times
            // into bucket 0 with their neighbours.
            checkPointIndex--;
            checkPointIndex = Mathf.Clamp(checkPointIndex, 0, pointCount);
            timeListForCheckPoints[checkPointIndex].Add(i, horsePointTimeList[i]);
        }

        for (int i = 0; i < timeListForCheckPoints.Count; i++)
        {
            int j = 0;
            foreach (var item in timeListForCheckPoints[i])
            {
                horseTimeForPointList.Add(item.Key, j * t_Gap);
                j++;
            }
        }

        return horseTimeForPointList;
    }

    /// <summary>
    /// For each horse, row 0 is kept as the starting value. Each route then owns the next toWP -
    /// fromWP rows, and the route's last row is the end value. The route's rows are replaced by a
    /// straight ramp from the previous end. Example: previous 0.2, end 0.6, 4 rows give 0.3, 0.4,
    /// 0.5, 0.6. The row count minus one must equal the sum of the route lengths, or the indexing
    /// runs past the table or past the routes.
    /// </summary>
    public void AverageAllPointT(List<Dictionary<int, float>> allPointT)
    {
        List<int> rangeBetweenPointList = new List<int>();

        foreach (Route route in routeList)
        {
            rangeBetweenPointList.Add(route.toWP - route.fromWP);
        }

        for (int horseId = 0; horseId < unitRaceTimeDict.Count; horseId++)
        {
            float beginTime = 0f;
            float lastEndTime = 0f;
            int routeId = 0;
            int i = 0;

            while (i < allPointT.Count)
            {
                beginTime = allPointT[i][horseId];

                if (i == 0)
                {
                    lastEndTime = beginTime;
                    i++;
                }
                else
                {
                    int routePointCount = rangeBetweenPointList[routeId];
                    float endTime = allPointT[i + routePointCount - 1][horseId];

                    for (int j = 0; j < routePointCount; j++)
                    {
                        allPointT[i + j][horseId] = Mathf.Lerp(lastEndTime, endTime, (j + 1f) / routePointCount);
                    }

                    i += routePointCount;
                    routeId++;
                    lastEndTime = endTime;
                }
            }
        }
    }

    /// <summary>
    /// Cached on first success. While no horse has isMe, the getter returns null and searches again
    /// on each access.
    /// </summary>
    public HorseAI myHorse
    {
        get
        {
            if (_myHorse == null)
            {
                _myHorse = horseList.Find(horse => horse.isMe);
            }

            return _myHorse;
        }
    }
    private HorseAI _myHorse;

    public HorseAI GetFirstHorse()
    {
        // GetRange(0, Count) copies the whole sorted list, so index 0 is the horse with the
        // greatest timeProgress. An empty horseList throws.
        List<HorseAI> l = horseList.OrderByDescending(horse => horse.timeProgress).ToList().GetRange(0, horseList.Count);
        return l[0];
    }

    public List<HorseAI> GetOrderedHorseList()
    {
        List<HorseAI> l = horseList.OrderByDescending(horse => horse.timeProgress).ToList().GetRange(0, horseList.Count);
        return l;
    }

    // 获得当前最快的馬(totalRaceTime內部已為同步)
    public HorseAI GetFastestHorse()
    {
        // Computed once and cached, so later calls return the horse chosen at the first call. The
        // 10000 sentinel means that if no horse's time is below it, or the list is empty,
        // fastestID stays -1 and the indexing throws.
        if (_fastestHorse == null)
        {
            int fastestID = -1;
            float fastestTime = 10000;
            for (int i = 0; i < horseList.Count; i++)
            {
                if (horseList[i].totalRaceTime < fastestTime)
                {
                    fastestTime = horseList[i].totalRaceTime;
                    fastestID = i;
                }
            }
            _fastestHorse = horseList[fastestID];
        }
        return _fastestHorse;
    }
    private HorseAI _fastestHorse;

    // 獲得當前中位數(totalRaceTime內部已為同步)
    public HorseAI GetCenterHorse()
    {
        if (_centerHorse == null)
        {
            // Sorted from slowest to fastest totalRaceTime and cached on first call. Index 5 is
            // the sixth-slowest horse, so at least six horses are required.
            List<HorseAI> l = horseList.OrderByDescending(horse => horse.totalRaceTime).ToList().GetRange(0, horseList.Count);
            _centerHorse = l[5];
        }
        return _centerHorse;
    }
    private HorseAI _centerHorse;

    // 到達路線事件
    public void OnReachRoute(int routeID)
    {
        // Each of routes 1–3 fires its effect at most once through the flags below, and any other
        // routeID is ignored. Route 1 shows progress; route 3 hides it, strikes every horse,
        // switches the crowd audio and sets firstSkipped.
        if (routeID == 1 && !route1reached)
        {
            route1reached = true;
            if (ShowProgress != null) ShowProgress();
        }
        else if (routeID == 2 && !route2reached)
        {
            route2reached = true;
        }
        else if (routeID == 3 && !route3reached)
        {
            route3reached = true;
            if (HideProgress != null) HideProgress();

            // 最終直線方式馬一起變角度
            foreach (HorseAI ai in horseList)
            {
                ai.horseControl.Strike(true);
            }

            AudioController.PlaySFX(SFX_ID.GP_Crowd_Start, null);
            AudioController.PlayBGM(1, BGM_ID.GP_Crowd_Mid_Loop);
            firstSkipped = true;
        }
    }
    private bool route1reached = false;
    private bool route2reached = false;
    private bool route3reached = false;

    // 馬匹到達終點觸發
    public void HorseGoal(int horseID)
    {
        // Horses are stored in arrival order, and ShowReplay uses element 0 as the first finisher.
        // A horse reported twice is added twice and counts toward the total.
        goalHorseList.Add(horseList[horseID]);

        if (goalHorseList.Count == horseList.Count)
        {
            OnCompleteRace();
        }
    }

    public void ShowReplay()
    {
        // 倒放拉近鏡頭
        float normalTime = 5;
        // The replay duration is multiplied by the 0.1 scale: 5 × 0.1 = 0.5. If the tween runs on
        // scaled time, it lasts about 5 real seconds.
        timeScale = 0.1f;
        float showReplayTime = normalTime * timeScale;

        float firstFinishTime = goalHorseList[0].totalRaceTime;
        Common.iTweenChange(gameObject, showReplayTime, 0, 1, 0, iTween.LoopType.none, (f) =>
        {
            foreach (HorseAI ai in horseList)
            {
                HorseAI _ai = ai;
                // Each horse is moved only while the replay time firstFinishTime - f is within its
                // own race time, so horses already at their end are not moved back. Horses whose
                // progress reaches 1 stop auto-running.
                if (firstFinishTime - f <= _ai.totalRaceTime)
                {
                    _ai.SetTimeProgress(firstFinishTime - f);
                }

                if (_ai.timeProgress >= 1f)
                {
                    _ai.TriggerAutoRun(false);
                }
            }
        }, () =>
        {
            StartCoroutine(WaitAndPrepareCompleteRace());
        });
    }

    // 显示操作介面
    public System.Collections.IEnumerator WaitAndPrepareCompleteRace()
    {
        // WaitForSeconds follows Time.timeScale. If the 0.1 replay scale is still set, this
        // 2-second wait lasts about 20 real seconds, after which the scale returns to 1.
        yield return new WaitForSeconds(2f);

        timeScale = 1;

        foreach (HorseAI ai in horseList)
        {
            HorseAI _ai = ai;
            if (_ai.isMe == false)
            {
                _ai.Kill();
            }
        }

        OnCompleteRace();
    }

    /// <summary>
    /// The route-3 effects run first. During the fade to black, the gate is removed and every horse
    /// jumps to where it would be 20 seconds before the fastest finish; for example, a fastest time
    /// of 95 gives 75. The isFastForwarding flag covers only the fade, and input is unblocked when
    /// the fade ends.
    /// </summary>
    public void FastForward()
    {
        firstSkipped = true;
        OnReachRoute(3);

        Game.GameBase.EnableTouchBlock(null);
        Game.GameBase.FadeInOutBlack(GameLayer.PopUpLayer, () =>
        {
            if (gate != null)
            {
                Destroy(gate.gameObject);
            }

            float targetTime = GetFastestHorse().totalRaceTime - 20;

            foreach (HorseAI ai in horseList)
            {
                int routeId = 0;
                float time = 0f;

                ai.GetInfoInTime(targetTime, out routeId, out time);
                ai.currentRouteID = routeId;
                ai.routeTimeCount = time;
                // The total time is the time accumulated by earlier routes plus the time inside
                // the current route, which keeps it consistent with the jumped route and route
                // time.
                ai.totalTimeCount = (ai.routeList[routeId].accumTime + time);

                ai.isFastForwarding = true;
            }

            if (OnFastForward != null) OnFastForward(targetTime);

        }, () =>
        {
            foreach (HorseAI ai in horseList)
            {
                ai.isFastForwarding = false;
            }

            Game.GameBase.DisableTouchBlock();
            cameraController.SetupCamera(CameraGroup.NearestSnipeCamera, myHorse, true);
        });
    }

    public void Skip()
    {
        // StartRace runs on a timer and reads this flag, so a skip before the gate opens keeps the
        // horses from being activated.
        skipped = true;

        if (gate != null)
        {
            Destroy(gate.gameObject);
        }

        timeScale = 1;

        foreach (HorseAI ai in horseList)
        {
            HorseAI _ai = ai;
            // Unity's null check also skips horses whose objects have already been destroyed.
            if (_ai == null)
                continue;
            if (_ai.isMe == false)
            {
                // 暴死
                _ai.Kill();
            }
            else
            {
                _ai.FinishRace();
            }
        }

        OnCompleteRace();
    }

    /// <summary>
    /// Reached from HorseGoal, the replay wait and Skip. Nothing here stops a repeat, so each
    /// caller reruns the finish sequence. The finish event camera takes OnRaceEnd as its completion
    /// callback, and the camera group stays locked to FinishEvent.
    /// </summary>
    public void OnCompleteRace()
    {
        ended = true;
        AudioController.StopBGM();
        AudioController.PlaySFX(SFX_ID.GP_RaceFinish, null);

        if (OnFinishEventCameraAvailable != null) OnFinishEventCameraAvailable();
        myHorse.SetupFinish();
        cameraController.unlockCamera(myHorse);
        cameraController.SetupEventCamera(CameraGroup.FinishEvent, myHorse, OnRaceEnd);
        cameraController.lockCameraGroup = CameraGroup.FinishEvent;

        timeScale = 1;
    }

    public void StartRace()
    {
        if (skipped == false)
        {
            horseList.ForEach(ai => 
            { 
                if (ai != null) ai.Activate(); 
            });
        }

        AudioController.PlaySFX(SFX_ID.GP_StartGate, null);
        AudioController.PlayBGM(0, BGM_ID.GP_Horses_Running);

        gate.Open();
        // A scale of 1.3 runs the whole game, not only the horses, 30% faster until a later path
        // resets it.
        timeScale = 1.3f;
    }

    bool skipped;

    /// <summary>
    /// A wrapper over the global Time.timeScale, so each change here also affects coroutine waits
    /// and every other scaled-time system.
    /// </summary>
    float timeScale
    {
        get
        {
            return Time.timeScale;
        }
        set
        {
            Time.timeScale = value;
        }
    }

    /// <summary>
    /// Writes a fixed-width table of rows by horses, 10 characters per cell and values rounded to 3
    /// decimals, to PointTime.txt under FileIOManager.RootPath. The header uses Max_GamePlayHorse,
    /// while each row prints its own count.
    /// </summary>
    public void PrintAllPointTime(List<List<float>> pointTimeList)
    {
        string contents = string.Empty;

        contents += string.Format("{0,10}", string.Empty);

        for (int horseid = 0; horseid < Game.Config.Max_GamePlayHorse; horseid++)
        {
            contents += string.Format("{0,10}", "Horse " + horseid);
        }

        contents += "\r\n";

        for (int pointIndex = 0; pointIndex < pointTimeList.Count; pointIndex++)
        {
            contents += string.Format("{0,10}", "Point " + pointIndex);

            for (int horseTimeListIndex = 0; horseTimeListIndex < pointTimeList[pointIndex].Count; horseTimeListIndex++)
            {
                contents += string.Format("{0,10}", System.Math.Round(pointTimeList[pointIndex][horseTimeListIndex], 3));
            }

            contents += "\r\n";
        }

        FileIOManager.WriteFile(FileIOManager.RootPath, "PointTime.txt", contents, FileIOManager.OpenFileOption.FILE);
    }

    /// <summary>
    /// Same table layout as above, but every dictionary must contain keys 0..Max_GamePlayHorse-1 or
    /// the lookup throws.
    /// </summary>
    public void PrintAllPointT(List<Dictionary<int, float>> allPointTList, string fileName)
    {
        string contents = string.Empty;

        contents += string.Format("{0,10}", string.Empty);

        for (int horseid = 0; horseid < Game.Config.Max_GamePlayHorse; horseid++)
        {
            contents += string.Format("{0,10}", "Horse " + horseid);
        }

        contents += "\r\n";

        for (int pointInedx = 0; pointInedx < allPointTList.Count; pointInedx++)
        {
            contents += string.Format("{0,10}", "Point " + pointInedx);

            for (int i = 0; i < Game.Config.Max_GamePlayHorse; i++)
            {
                contents += string.Format("{0,10}", System.Math.Round(allPointTList[pointInedx][i], 3));
            }

            contents += "\r\n";
        }

        FileIOManager.WriteFile(FileIOManager.RootPath, fileName + ".txt", contents, FileIOManager.OpenFileOption.FILE);
    }

    /// <summary>
    /// Unity calls Reset in the editor when the component is added or reset, which fills the
    /// setting reference automatically.
    /// </summary>
    private void Reset()
    {
        if (setting == null) setting = GetComponent<CourseSetting>();
    }
}
