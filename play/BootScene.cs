// Stand-in for Unity's player: builds the boot scene (build index 0) with the objects and serialized fields it holds.
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Game;

/// <summary>
/// Builds scene 0 in code, not from a scene file; the three tables below key each entry by a prefab
/// name, then an optional "/part" path, then ".field" for list lengths.
/// </summary>
public static class BootScene
{
	/// <summary>How many elements the art gives a prefab's list where the code needs the exact count: one tab a tab name.</summary>
	static readonly Dictionary<string, int> listLengths = new Dictionary<string, int>
	{
		{ "MainMenu_CenterPanel_ViewPrefab/tabPanel.tabList", 2 },
		{ "HorseInfo_ViewPrefab/tabPanel.tabList", 3 },
		{ "Breed_ViewPrefab/maleTabPanel.tabList", 2 },
		{ "Achievement_ViewPrefab/tabPanel.tabList", 3 },
		{ "Race_ViewPrefab/raceRegularTabPanel.tabList", 5 },
		{ "Race_ViewPrefab/raceOtherTabPanel.tabList", 4 },
		{ "Race_ViewPrefab/raceTabPanel.tabList", 2 },
		{ "Bet_ViewPrefab/runTypeTabPanel.tabList", 4 },
		{ "GamePlay_ViewPrefab/cameraPanel.tabList", 3 },
		// A course holds one Route a section of the Database routes (4); the gate one stall a runner (16).
		{ "Course_Tokyo_Grass.routeList", 4 },
		{ "Course_Tokyo_Dirt.routeList", 4 },
		{ "Course_Ascot.routeList", 4 },
		{ "Course_ST_Grass_1600_1800.routeList", 4 },
		{ "Course_ST_Grass.routeList", 4 },
		{ "Course_ST_Dirt.routeList", 4 },
		{ "Course_Glvck_Grass.routeList", 4 },
		{ "Course_Glvck_Dirt.routeList", 4 },
		{ "Gate.gateNodeList", 16 },
		{ "Horse_Race/horseControl.numberTexs", 16 },
		{ "Social_ViewPrefab/mainTabPanel.tabList", 2 },
		{ "Shop_ViewPrefab/tabPanel.tabList", 2 },
		{ "Auction_ViewPrefab/tabPanel.tabList", 2 },
		{ "WorldRank_ViewPrefab/tabPanel.tabList", 4 },
		{ "WorldRank_ViewPrefab/raceMainTabPanel.tabList", 4 },
		{ "JockeyInfo_ViewPrefab/tabPanel.tabList", 2 },
		{ "UserInfo_ViewPrefab/trophyTabPanel.tabList", 3 },
		{ "UserInfo_ViewPrefab/bookTabPanel.tabList", 3 },
		{ "UserInfo_ViewPrefab/mainTabPanel.tabList", 4 },
		{ "Store_ViewPrefab/tabPanel.tabList", 6 },
		{ "JockeySilk_ViewPrefab/colorTabPanel.tabList", 2 },
		{ "MainMenu_Bottom_ViewPrefab/scrollBanner.bannerList", 2 },
		{ "Setting_ViewPrefab/bgmPanel.tabList", 2 },
		{ "Setting_ViewPrefab/sfxPanel.tabList", 2 },
		{ "Daily_ViewPrefab.itemList", 0 },
		// The shop and the draws build their own sorting tabs (Shop_View.SetupShopSorting, SetupGachaSorting).
		{ "Shop_ViewPrefab/shop_sortingTabPanel.tabList", 0 },
		{ "Shop_ViewPrefab/gacha_sortingTabPanel.tabList", 0 },
	};

	// Local rotations the art sets (Host.PlaceholderRotations): the draw's wheel centre faces the viewer, so the
	// handle's angle is measured round it on the screen (Gacha_View.OnDrag).
	static readonly Dictionary<string, Vector3> rotations = new Dictionary<string, Vector3>
	{
		{ "Gacha_ViewPrefab/center", new Vector3(-90f, 0f, 0f) },
	};

	/// <summary>Parts the art puts under another part of the same prefab: a panel or row the code hides as one.</summary>
	static readonly Dictionary<string, string> parents = new Dictionary<string, string>
	{
		{ "Landing_ViewPrefab/accNameBackgroundLabel", "loginPanel" },
		{ "Landing_ViewPrefab/accNameLabel", "loginPanel" },
		{ "Landing_ViewPrefab/accNameInputField", "loginPanel" },
		{ "Landing_ViewPrefab/accPwdBackgroundLabel", "loginPanel" },
		{ "Landing_ViewPrefab/accPwdLabel", "loginPanel" },
		{ "Landing_ViewPrefab/accPwdInputField", "loginPanel" },
		{ "Landing_ViewPrefab/loginBtton", "loginPanel" },
		{ "AccountLogin_ViewPrefab/userNameLabel", "userNameRoot" },
		{ "AccountLogin_ViewPrefab/userNameInputLabel", "userNameRoot" },
		{ "AccountLogin_ViewPrefab/userNameInstructionLabel", "userNameRoot" },
		{ "AccountLogin_ViewPrefab/userNameInputButton", "userNameRoot" },
		{ "MainMenu_Left_ViewPrefab/boxNoticeLabel", "boxNoticeT" },
		{ "MainMenu_Left_ViewPrefab/socialNoticeLabel", "socialNoticeT" },
		{ "MainMenu_Left_ViewPrefab/achievementNoticeLabel", "achievementNoticeT" },
		{ "MailContent/textMsg_ContentLabel", "textMsgRoot" },
		{ "MailContent/textMsg_InfoLabel", "textMsgRoot" },
		{ "MailContent/textMsg_Button", "textMsgRoot" },
		{ "MailContent/itemMsg_ContentLabel", "itemMsgRoot" },
		{ "MailContent/itemMsg_ObjectRoot", "itemMsgRoot" },
		{ "MailContent/itemMsg_Button", "itemMsgRoot" },
	};

	/// <summary>Points the game at the server, keeps PlayerPrefs in dataDir, registers and loads scene 0, then lets the boot run.</summary>
	public static void Start(string server, string dataDir)
	{
		// Made first, so the folder exists before Host.DataPath points at it; CreateDirectory
		// leaves an existing folder as it is.
		Directory.CreateDirectory(dataDir);
		// The three tables are copied into Host before the scene is registered and loaded, so they
		// are already there when Build runs and the boot code starts making placeholders.
		foreach (KeyValuePair<string, int> length in listLengths) Host.PlaceholderListLengths[length.Key] = length.Value;
		foreach (KeyValuePair<string, Vector3> rotation in rotations) Host.PlaceholderRotations[rotation.Key] = rotation.Value;
		foreach (KeyValuePair<string, string> parent in parents) Host.PlaceholderParents[parent.Key] = parent.Value;
		// Data path and server address are set before LoadScene, so they already hold these values
		// when any component built in scene 0 starts.
		Host.DataPath = dataDir;
		Config.apiServerAddress = server;
		// Build is only handed over as the builder for index 0 here, not called; the scene's
		// objects come into being through Host.
		Host.RegisterScene(0, Build);
		Host.LoadScene(0);
		// Moves the host on by 3 before Start returns, so Program's first ScreenText shows the
		// boot after it has had that time to run.
		Host.Advance(3f);
	}

	/// <summary>
	/// Returns the new component, so it can be stored in a serialized field in the same expression
	/// that adds it.
	/// </summary>
	static T Add<T>(GameObject go) where T : Component
	{
		return go.AddComponent<T>();
	}

	/// <summary>
	/// SetParent with worldPositionStays false keeps the fresh object at zero local position under
	/// its parent; active only sets the object's own flag, so under the inactive root nothing wakes
	/// yet.
	/// </summary>
	static GameObject Child(string name, Transform parent, bool active = true)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent, false);
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// Each UI layer is a RectTransform sized to Config.GameTargetScreenSize, so every layer spans
	/// the whole target screen.
	/// </summary>
	static RectTransform Layer(string name, Transform parent)
	{
		GameObject go = new GameObject(name, typeof(RectTransform));
		go.transform.SetParent(parent, false);
		RectTransform rt = go.GetComponent<RectTransform>();
		rt.sizeDelta = Config.GameTargetScreenSize;
		return rt;
	}

	/// <summary>The boot scene: every object is made inactive, filled, then activated, so Awake sees its serialized fields.</summary>
	public static void Build()
	{
		// The main camera sits outside root and is active at once. An orthographic size of half
		// the target height makes the view exactly that many units tall: a height of 1000 gives
		// size 500, seeing y from -500 to 500.
		GameObject camera_GO = new GameObject("Main Camera");
		camera_GO.tag = "MainCamera";
		Camera camera = Add<Camera>(camera_GO);
		camera.orthographic = true;
		camera.orthographicSize = Config.GameTargetScreenSize.y / 2;
		// Far back on z, so UI placed around z 0 lies in front of it along its forward +z.
		camera_GO.transform.position = new Vector3(0, 0, -10000);

		GameObject root = new GameObject("Scene");
		// Root is inactive while it is filled, so every child made below stays inactive in the
		// hierarchy until the last line; no Awake runs before its fields are set.
		root.SetActive(false);

		GameObject game_GO = Child("GameBase", root.transform);
		GameBase gameBase = Add<GameBase>(game_GO);
		gameBase.UIRoot_T = Layer("UIRoot", game_GO.transform);
		// All four layers are children of UIRoot, each sized to the target screen.
		gameBase.viewLayer_T = Layer("ViewLayer", gameBase.UIRoot_T);
		gameBase.staticViewLayer_T = Layer("StaticViewLayer", gameBase.UIRoot_T);
		gameBase.popupViewLayer_T = Layer("PopupViewLayer", gameBase.UIRoot_T);
		gameBase.dialogLayer_T = Layer("DialogLayer", gameBase.UIRoot_T);
		gameBase.black = Add<tk2dSprite>(Child("black", gameBase.UIRoot_T));
		gameBase.white = Add<tk2dSprite>(Child("white", gameBase.UIRoot_T));
		// Starts inactive; once turned on, its collider, as wide and tall as the target screen and
		// 1 deep, takes touches anywhere on screen.
		GameObject touchBlock_GO = Child("touchBlock", gameBase.UIRoot_T, false);
		Add<BoxCollider>(touchBlock_GO).size = new Vector3(Config.GameTargetScreenSize.x, Config.GameTargetScreenSize.y, 1);
		gameBase.touchBlock = Add<Button>(touchBlock_GO);
		gameBase.text_M = new Material(Shader.Find("Unlit/Transparent"));
		gameBase.GoogleAnalyticsPrefab = Host.MakePlaceholder("GoogleAnalytics");

		GameObject camera3D_GO = Child("Camera3Dto2D", root.transform);
		Camera3Dto2D camera3D = Add<Camera3Dto2D>(camera3D_GO);
		GameObject camera3DCam_GO = Child("Camera3D", camera3D_GO.transform);
		camera3D.cam = Add<Camera>(camera3DCam_GO);
		camera3D.bloomEffect = Add<UnityStandardAssets.ImageEffects.BloomOptimized>(camera3DCam_GO);
		// The cover sprite is parented under UIRoot, not under the 3D camera's object, so it sits
		// among the UI.
		camera3D.cover = Add<tk2dSprite>(Child("cover", gameBase.UIRoot_T));
		gameBase.camera3Dto2D = camera3D;

		// ViewController gets the same UIRoot transform that GameBase holds.
		Add<ViewController>(Child("ViewController", root.transform)).UIRoot = gameBase.UIRoot_T;

		DialogController dialogs = Add<DialogController>(Child("DialogController", root.transform));
		// Each dialog prefab field gets its own placeholder, made from the name passed to
		// Host.MakePlaceholder.
		dialogs.dialogBase_Prefab = Host.MakePlaceholder("Dialog");
		dialogs.talkDialogBase_Prefab = Host.MakePlaceholder("TalkDialog");
		dialogs.eventDialogBase_Prefab = Host.MakePlaceholder("EventDialog");
		dialogs.coopEventDialogBase_Prefab = Host.MakePlaceholder("CoopEventDialog");
		dialogs.teamEventDialogBase_Prefab = Host.MakePlaceholder("TeamEventDialog");
		dialogs.teamEventDialogBase_Get_Prefab = Host.MakePlaceholder("TeamEventDialog_Get");

		GameObject audio_GO = Child("AudioController", root.transform);
		AudioController audio = Add<AudioController>(audio_GO);
		audio.sfx_audioSource = Add<AudioSource>(Child("SFX", audio_GO.transform));
		// Three BGM sources, each on its own child named BGM0, BGM1 and BGM2; the sound-effect
		// source has a separate child.
		audio.bgm_audioSources = new AudioSource[3];
		for (int i = 0; i < audio.bgm_audioSources.Length; i++)
		{
			audio.bgm_audioSources[i] = Add<AudioSource>(Child("BGM" + i, audio_GO.transform));
		}

		GameObject background_GO = Child("BackgroundController", root.transform);
		// The background sprite lives on a child object and is assigned in the same statement that
		// adds the controller.
		Add<BackgroundController>(background_GO).sprite = Add<tk2dSprite>(Child("Background", background_GO.transform));

		Add<PlayerPrefController>(Child("PlayerPrefController", root.transform));

		TouchDetector touch = Add<TouchDetector>(Child("TouchDetector", root.transform));
		// The touch detector is forced to the target screen size instead of the device screen.
		touch.useForceScreenSize = true;
		touch.targetScreenSize = Config.GameTargetScreenSize;
		touch.matchWidthHeightRatio = 0.5f;

		GameObject model_GO = Child("ModelController", root.transform);
		ModelController model = Add<ModelController>(model_GO);
		model.camera = Add<Camera>(Child("ModelCamera", model_GO.transform));
		// ModelController is given the same Camera3Dto2D that GameBase holds, not a second one,
		// plus its own camera on a child.
		model.camera3D = camera3D;

		Add<CourseBuilder>(Child("CourseBuilder", root.transform));
		Add<BootLoader>(Child("BootLoader", root.transform));

		// Activating root wakes every component beneath it in one step, each with its fields
		// already filled; the main camera was active from the start.
		root.SetActive(true);
	}
}
