/*
 * Race screen: Setup builds the 3D course from the race data and the recorded section times, then
 * wires course events to the HUD. Show fades in, plays the start sound and shows the start banner
 * after a second. The course then drives the HUD through events: race start slides in the camera
 * tabs, skip button and timer and starts the clock. Fast-forward moves the clock, the end camera
 * hides the HUD, and the finish camera opens the race record view. Update advances the clock only
 * while isCounting is set, and WalkOutUI clears that flag.
 */
using UnityEngine;
using System.Collections.Generic;
using Game;

public class GamePlay_View : View
{
    Course course;

    RaceProgress raceProgress;
    RaceStartBanner banner;

    /// <summary>
    /// Defaults used to build the course when Setup gets no Parameter.
    /// </summary>
    public RaceCourse raceCourse = RaceCourse.JP;
    public RaceTrack trackType = RaceTrack.Grass;
    public int distance = 1400;

    public Transform raceProgressRoot;

    public UITabPanel cameraPanel;
    public UIButton skipButton;
    public UIComponent timeCounter;
    public TextMesh timeLabel;

    public class Parameter
    {
        public Data.RaceData raceData;
    }

    /* Variables */
    Data.RaceData raceData;
    /// <summary>
    /// Read by Update: countTime grows by the frame time only while this is true; StartCounter sets
    /// it and WalkOutUI clears it.
    /// </summary>
    public bool isCounting = false;
    public float countTime = 0f;
    Parameter param;

    /* Methods */
    public override void Setup(object obj = null)
    {
        // Course, track and distance come from the Parameter when one is given, but course.Setup
        // further down reads param directly, so Setup still needs a Parameter.
        if(obj != null)
        {
            param = (Parameter)obj;

            raceCourse = (RaceCourse)param.raceData.raceCourse;
            trackType = (RaceTrack)param.raceData.track;
            distance = param.raceData.distance;
            raceData = param.raceData;
        }

        // The banner is stretched to fill this view through zeroed offsets and starts hidden until
        // ShowBanner.
        banner = ZALLALOR_ResourcesController.Create<RaceStartBanner>(PrefabID.RaceStartBanner);
        banner.transform.SetParent(transform);
        banner.transform.localPosition = Vector3.zero;
        banner.rectT.offsetMin = new Vector2(0, 0);
        banner.rectT.offsetMax = new Vector2(0, 0);
        banner.gameObject.SetActive(false);
        banner.Setup(raceData);

        raceProgress = ZALLALOR_ResourcesController.Create<RaceProgress>(PrefabID.RaceProgress, raceProgressRoot);

        // The tab index passed to OnSwitchCamera follows the label order here: 0 auto, 1 side, 2
        // back.
        cameraPanel.Setup((id) =>
        {
            OnSwitchCamera(id);
        }, new string[] { Translate.T("keyword.auto"), Translate.T("keyword.position.side"), Translate.T("keyword.position.back") });
        skipButton.Setup(Skip, string.Empty);

        // All race HUD parts start hidden; race start and ShowProgress reveal them later.
        cameraPanel.gameObject.SetActive(false);
        skipButton.gameObject.SetActive(false);
        raceProgress.gameObject.SetActive(false);
        timeCounter.gameObject.SetActive(false);

        // 建置賽道
        course = BuildCourse(raceCourse, trackType, distance);
        Dictionary<int, List<float>> scoreDict = new Dictionary<int, List<float>>();
        foreach (var r in Game.RuntimeData.raceRecordDict)
        {
            // Record keys are shifted down by one, so record 3 becomes entry 2, holding its four
            // section times in order secOne to secFour.
            int id = r.Key - 1;
            scoreDict.Add(id, new List<float>());
            scoreDict[id].Add(r.Value.secOne);
            scoreDict[id].Add(r.Value.secTwo);
            scoreDict[id].Add(r.Value.secThree);
            scoreDict[id].Add(r.Value.secFour);
        }

        // The route is looked up by a type combined from course, track and distance, so the route
        // table needs an entry for that combination.
        RC_Type type = ZALLALOR_Common.GetRC_Type(raceCourse, trackType, distance);
        RouteData route = Game.Database.routeDict[type];
        course.setting.isTesting = false;
        course.Setup(scoreDict, route, param.raceData.isLeftTurn);
        course.OnEndCameraAvailable = delegate
        {
            WalkOutUI();
        };
        course.OnFinishEventCameraAvailable = ToResultView;
        course.ShowProgress = ShowProgress;
        course.HideProgress = HideProgress;
        course.OnRaceStart += delegate
        {
            WalkInUI();
            StartCounter();
        };
        // Fast-forward sets the clock to the time the course reports, so the timer jumps instead
        // of counting through the skipped part.
        course.OnFastForward += delegate(float time)
        {
            countTime = time;
        };

        SetupRaceProgress();

        AudioController.StopBGM();

        Game.GameBase.instance.SetGAScreen(Game.GameBase.GoogleAnalyticsScreen.GamePlay);
    }

    public void ShowBanner(System.Action onComplete = null)
    {
        banner.gameObject.SetActive(true);

        banner.Show(null, onComplete);
    }

    public void ShowProgress()
    {
        raceProgress.gameObject.SetActive(true);
        raceProgress.WalkInFromTop_Half();
    }

    public void HideProgress()
    {
        raceProgress.WalkOutToTop_Half();
    }

    public void StartCounter()
    {
        isCounting = true;
    }

    public void Update()
    {
        if (isCounting)
        {
            // Time.deltaTime keeps the timer in real seconds regardless of frame rate.
            countTime += Time.deltaTime;
            TextControl.SetText(timeLabel, Common.TimeTextMs(countTime));
        }
    }

    public void OnSwitchCamera(int id)
    {
        // Any id other than 0, 1 or 2 leaves the camera unchanged.
        switch (id)
        {
            case 0:
                course.cameraController.unlockCamera(course.myHorse);
                break;
            case 1:
                course.cameraController.SetupLockCamera(CameraGroup.SideCamera, course.myHorse);
                break;
            case 2:
                course.cameraController.SetupLockCamera(CameraGroup.FollowCamera, course.myHorse);
                break;

        }
    }

    public void Skip()
    {
        // The first press only fast-forwards; once the course reports firstSkipped, a further
        // press hides the HUD and skips behind a black fade.
        if (course.firstSkipped)
        {
            WalkOutUI();
            GameBase.FadeInOutBlack(GameLayer.PopUpLayer, delegate
            {
                course.Skip();
            });
        }
        else
        {
            course.FastForward();
        }
    }

    /* Methods */
    public void WalkInUI()
    {
        cameraPanel.gameObject.SetActive(true);
        skipButton.gameObject.SetActive(true);
        // The progress panel is hidden while the race HUD is shown, and ShowProgress brings it
        // back.
        raceProgress.gameObject.SetActive(false);
        timeCounter.gameObject.SetActive(true);

        cameraPanel.WalkInFromLeft_Half();
        skipButton.WalkInFromRight_Half();
        timeCounter.WalkInFromRight_Half();
    }

    public void WalkOutUI(System.Action onComplete = null)
    {
        // Only the camera panel's walk-out reports completion, so onComplete follows that panel's
        // animation.
        cameraPanel.WalkOutToLeft_Half(onComplete);
        skipButton.WalkOutToRight_Half();
        timeCounter.WalkOutToRight_Half();

        // Stopping the clock here freezes the shown time when the end camera hides the HUD.
        isCounting = false;
    }

    public void ToResultView()
    {
        ViewController.Show(ViewIdentifier.RaceRecord_View);
    }

    public Course BuildCourse(RaceCourse rc, RaceTrack track, int in_distance)
    {
        return CourseBuilder.Build(rc, track, in_distance);
    }

    public void SetupRaceProgress()
    {
        raceProgress.Setup(course);
    }

    /* Override */
    public override void Show(System.Action onComplete = null)
    {

        GameBase.FadeOutBlack(delegate
        {
            AudioController.PlaySFX(SFX_ID.GP_RaceStart);

            // Rain is the only weather that starts background music here, since Setup stopped the
            // music.
            if (Game.RuntimeData.weather == WeatherType.Rain)
                AudioController.PlayBGM(2, BGM_ID.GP_Weather_Rain);

            if (onComplete != null)
                onComplete();

            // The start banner appears one second after the fade completes.
            GameBase.StartCoroutineAction(delegate
            {
                ShowBanner();
            },
            1f);
        });
    }

    public override void Dismiss(System.Action onComplete = null, ViewIdentifier nextViewID = ViewIdentifier.NULL)
    {
        WalkOutUI(onComplete);
    }

    private void GetRaceData()
    {
        // The request result supplies race results to the course, and the progress panel is bound
        // to the course again afterwards.
        new API.GamePlay.Setting((result) =>
        {
            var parameter = result;
            course.Setup(parameter.horseRaceResult);
            SetupRaceProgress();
        }).Request(true, true);
    }

}
