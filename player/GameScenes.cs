/*
 * Builds, in code, the prefabs and the two scene trees that the game scripts expect, with every
 * component field assigned before anything is activated. Program.Main calls Setup once and then
 * loads "Title". Setup sets the screen size, fills Resources with named sprites and clips, stores
 * the Star, LineLength and StageCell prefabs, and registers buildTitle and buildTest under their
 * scene names. Each builder creates its objects through root, make, button, sprite and starEffect,
 * assigns the script fields, and activates its root or roots only as the last step. buildTest
 * loads the StageCell prefab back from Resources, so Setup must have run before the "Test" scene
 * is built.
 */
using System;
using System.Collections.Generic;
using BrateLin;
using Spine.Unity;
using Tacticsoft;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part of the engine: the assets in Resources and the scenes "Title" and "Test", built
/// in code with every field wired as the scripts use it. No game logic lives here.
/// </summary>
public static class GameScenes
{
	/// <summary>
	/// Each name becomes a Sprite stored in Resources under that same name as its key.
	/// </summary>
	static readonly string[] _spriteNames = { "stageOpen", "stageClose", "inGameStarFull", "inGameStarEmpty", "endStarFull", "endStarEmpty", "buttonStart", "replay" };
	/// <summary>
	/// Each name becomes an AudioClip stored under the same key; AudioOnly.play asks ResourcesCache
	/// for a clip by such a name.
	/// </summary>
	static readonly string[] _clipNames = { "BGM", "Button", "Birth" };

	/// <summary>
	/// Registers the scenes, puts the assets into Resources and sets a phone's screen size.
	/// </summary>
	public static void Setup()
	{
		// A portrait screen: height larger than width.
		Screen.width = 1080;
		Screen.height = 1920;

		foreach (string tName in _spriteNames) Resources.Add(tName, new Sprite(tName, 100f, 100f));
		foreach (string tName in _clipNames) Resources.Add(tName, new AudioClip(tName));

		// The Star script's uSkeleton and uActionManager fields point to components on the same
		// object, and the object also gets a Collider2D. The root stays inactive until asset has
		// stored it.
		GameObject tStar = root("Star");
		Star tStarScript = tStar.AddComponent<Star>();
		tStarScript.uSkeleton = tStar.AddComponent<SkeletonAnimation>();
		tStarScript.uActionManager = tStar.AddComponent<ActionManager>();
		tStar.AddComponent<Collider2D>();
		asset("Prefabs/Star", tStar);

		// This prefab has no fields to assign; it is only a LineLength script and a SpriteRenderer
		// on one object.
		GameObject tLine = root("LineLength");
		tLine.AddComponent<LineLength>();
		tLine.AddComponent<SpriteRenderer>();
		asset("Prefabs/LineLength", tLine);

		GameObject tCell = root("StageCell");
		StageCell tCellScript = tCell.AddComponent<StageCell>();
		tCellScript.uStageButton = new List<StageCellInCell>();
		// StageCell holds five slots, and each slot has a button, two texts and three star images.
		for (int i = 0; i < 5; ++i)
		{
			GameObject tSlot = make("Stage" + i, tCell);
			// The slots are 120 apart and centred on 0: i = 0 gives -240, i = 2 gives 0 and i = 4
			// gives 240.
			tSlot.transform.localPosition = new Vector3(-240f + 120f * i, 0f);
			StageCellInCell tInCell = tSlot.AddComponent<StageCellInCell>();
			tInCell.uButton = button("Button", tSlot);
			tInCell.uStageNo = make("StageNo", tSlot).AddComponent<Text>();
			tInCell.uStageText = make("StageText", tSlot).AddComponent<Text>();
			tInCell.uStars = new List<Image>();
			// uStars keeps the order Star0, Star1, Star2.
			for (int s = 0; s < 3; ++s) tInCell.uStars.Add(make("Star" + s, tSlot).AddComponent<Image>());
			// uStageButton gets the slots in order, Stage0 to Stage4, so list index i is slot i.
			tCellScript.uStageButton.Add(tInCell);
		}
		asset("Prefabs/StageCell", tCell);

		// This only registers the builders by name and builds nothing yet. buildTest depends on
		// the StageCell prefab stored above.
		SceneManager.RegisterScene("Title", buildTitle);
		SceneManager.RegisterScene("Test", buildTest);
	}

	static void buildTitle()
	{
		// A console marker showing that this builder ran.
		Console.WriteLine("Scene: Title");

		GameObject tCET = root("CET");
		tCET.AddComponent<CET>();

		GameObject tCache = root("ResourcesCache");
		tCache.AddComponent<ActionManager>();
		tCache.AddComponent<AudioSource>();
		tCache.AddComponent<ResourcesCache>();

		GameObject tAds = root("AdsManager");
		// The AdsManager's uActionManager is the ActionManager on its own object, assigned before
		// the object is activated.
		tAds.AddComponent<AdsManager>().uActionManager = tAds.AddComponent<ActionManager>();

		GameObject tServerTime = root("ServerTime");
		tServerTime.AddComponent<ServerTime>();

		GameObject tTitle = root("Title");
		tTitle.AddComponent<TitleScene>();

		// The five roots are activated in this order: CET, ResourcesCache, AdsManager, ServerTime,
		// Title. Each root's fields are already set by then.
		foreach (GameObject tRoot in new[] { tCET, tCache, tAds, tServerTime, tTitle }) tRoot.SetActive(true);
	}

	static void buildTest()
	{
		Console.WriteLine("Scene: Test");

		// Everything in this scene hangs under this one root. Children keep their own active flags
		// from make, but nothing in the tree is live until the root is activated at the end.
		GameObject tScene = root("Test");
		TestScene tTestScene = tScene.AddComponent<TestScene>();

		GameObject tCamera = make("Main Camera", tScene);
		tCamera.AddComponent<Camera>();
		GameObject tCanvas = make("Canvas", tScene);
		ScreenSizeSetting tFit = make("ScreenSizeSetting", tScene).AddComponent<ScreenSizeSetting>();
		// ScreenSizeSetting gets one camera, one canvas and one base position, with z at -10.
		tFit.uCameras = new List<GameObject> { tCamera };
		tFit.uCanvases = new List<GameObject> { tCanvas };
		tFit.uBasePositions = new List<Vector3> { new Vector3(0f, 0f, -10f) };

		GameObject tSound = make("Sound", tScene);
		tSound.AddComponent<SoundManager>();
		AudioOnly tAudioOnly = tSound.AddComponent<AudioOnly>();
		// Two separate AudioSource components sit on the same object, so the BGM and other sounds
		// play on different sources.
		tAudioOnly.uBGMSource = tSound.AddComponent<AudioSource>();
		tAudioOnly.uSoundSource = tSound.AddComponent<AudioSource>();

		GameObject tTouch = make("Touch", tCanvas);
		tTouch.AddComponent<EventTrigger>();
		// The touch surface is a child of the canvas. It has an EventTrigger next to the
		// OnTouchEvent, and all three of its event flags are switched on.
		tTestScene.uTouch = tTouch.AddComponent<OnTouchEvent>();
		tTestScene.uTouch.isOnPointerDown = true;
		tTestScene.uTouch.isOnDrag = true;
		tTestScene.uTouch.isOnPointerUp = true;

		// In game: the maps, then the ball, the goal, the strokes and the stars above them.
		tTestScene.uInGame = make("InGame", tScene, false);
		// The maps are a child of InGame, which starts inactive.
		tTestScene.uMaps = make("Maps", tTestScene.uInGame);
		// This makes 70 maps with stage numbers 1 to 70, and buildMap creates each one inactive.
		for (int i = 1; i <= 70; ++i) buildMap(tTestScene.uMaps, i);
		tTestScene.uObjectsContainer = make("Objects", tTestScene.uInGame);

		// The ball and the goal both start inactive.
		GameObject tBall = make("Ball", tTestScene.uObjectsContainer, false);
		tTestScene.uBall = tBall.AddComponent<Ball>();
		tTestScene.uBall.uRigidbody = tBall.AddComponent<Rigidbody2D>();
		tTestScene.uBall.uActionManager = tBall.AddComponent<ActionManager>();
		tBall.AddComponent<SpriteRenderer>();
		tBall.AddComponent<Collider2D>();

		GameObject tGoal = make("Goal", tTestScene.uObjectsContainer, false);
		tTestScene.uGoal = tGoal.AddComponent<Goal>();
		// This back reference lets Goal.OnTriggerEnter2D call TestScene.goal.
		tTestScene.uGoal.uTestScene = tTestScene;
		tTestScene.uGoal.uActionManager = tGoal.AddComponent<ActionManager>();
		tGoal.AddComponent<SpriteRenderer>();
		tGoal.AddComponent<Collider2D>();

		GameObject tInGameUI = make("InGameUI", tCanvas, false);
		tTestScene.uInGameUI = tInGameUI;
		tTestScene.uStartButton = button("StartButton", tInGameUI);
		tTestScene.uEditButton = button("EditButton", tInGameUI);
		// Unlike the start, reset and back-step buttons, the edit button starts hidden.
		tTestScene.uEditButton.gameObject.SetActive(false);
		tTestScene.uResetButton = button("ResetButton", tInGameUI);
		tTestScene.uBackStepButton = button("BackStepButton", tInGameUI);
		tTestScene.uGravity = make("Gravity", tInGameUI).AddComponent<Gravity>();
		tTestScene.uStageNo = make("StageNo", tInGameUI).AddComponent<Text>();

		GameObject tStageStars = make("StageStars", tInGameUI);
		tStageStars.transform.localPosition = new Vector3(0f, 500f);
		tTestScene.uStageStars = new List<SpriteRenderer>();
		for (int i = 0; i < 3; ++i)
		{
			SpriteRenderer tStageStar = make("StageStar" + i, tStageStars).AddComponent<SpriteRenderer>();
			// The three stage stars are 60 apart: -60, 0 and 60.
			tStageStar.transform.localPosition = new Vector3(-60f + 60f * i, 0f);
			tTestScene.uStageStars.Add(tStageStar);
		}

		// The ads countdown text and its ActionManager share one object that starts inactive.
		GameObject tAdsRest = make("AdsRestTime", tInGameUI, false);
		tTestScene.uAdsRestTime = tAdsRest.AddComponent<Text>();
		tTestScene.uAdsRestActionManager = tAdsRest.AddComponent<ActionManager>();

		GameObject tDrawLine = make("TutorialDrawLine", tInGameUI, false);
		tTestScene.uTutorialDrawLine = tDrawLine.AddComponent<TutorialDrawLine>();
		tTestScene.uTutorialDrawLine.uActionManager = tDrawLine.AddComponent<ActionManager>();
		tTestScene.uTutorialDrawLine.uHand1 = sprite("Hand1", tDrawLine);
		tTestScene.uTutorialDrawLine.uHand1Text = sprite("Hand1Text", tDrawLine);
		tTestScene.uTutorialDrawLine.uHand2 = sprite("Hand2", tDrawLine);
		tTestScene.uTutorialDrawLine.uCircle = sprite("Circle", tDrawLine);

		GameObject tTouchGravity = make("TutorialTouchGravity", tInGameUI, false);
		tTestScene.uTutorialTouchGravity = tTouchGravity.AddComponent<TutorialTouchGravity>();
		tTestScene.uTutorialTouchGravity.uActionManager = tTouchGravity.AddComponent<ActionManager>();
		tTestScene.uTutorialTouchGravity.uCircle = sprite("Circle", tTouchGravity);
		tTestScene.uTutorialTouchGravity.uTouchHand = sprite("TouchHand", tTouchGravity);
		tTestScene.uTutorialTouchGravity.uTouchText = sprite("TouchText", tTouchGravity);
		tTestScene.uTutorialTouchGravity.uStartCircle = sprite("StartCircle", tTouchGravity);
		tTestScene.uTutorialTouchGravity.uStartHand = sprite("StartHand", tTouchGravity);

		// Out of game: the stage list.
		tTestScene.uOutGameUI = make("OutGameUI", tCanvas);
		GameObject tTable = make("StageTable", tTestScene.uOutGameUI);
		tTestScene.uStageTable = tTable.AddComponent<StageTable>();
		tTestScene.uStageTable.uTestScene = tTestScene;
		// The cell prefab is the StageCell object stored by Setup. If Setup has not run, Load
		// gives nothing to call GetComponent on, and this line fails.
		tTestScene.uStageTable.uStageCellPrefab = Resources.Load<GameObject>("Prefabs/StageCell").GetComponent<StageCell>();
		GameObject tTableView = make("TableView", tTable);
		((RectTransform)tTableView.transform).sizeDelta = new Vector2(640f, 960f);
		tTestScene.uStageTable.uTableView = tTableView.AddComponent<TableView>();

		// The tutorial popup is only handed to the result popup; TestScene gets no field for it.
		PopUpOk tTutorialMenu = make("PopUpTutorial", tCanvas, false).AddComponent<PopUpOk>();
		tTestScene.uPopUpResult = buildPopUpResult(tCanvas, tTestScene, tTutorialMenu);
		tTestScene.uPopUpExit = make("PopUpExit", tCanvas, false).AddComponent<PopUpExit>();
		GameObject tOption = make("PopUpOption", tCanvas, false);
		tTestScene.uPopUpOption = tOption.AddComponent<PopUpOption>();
		tTestScene.uPopUpOption.uSoundText = make("Sound", tOption).AddComponent<Text>();
		tTestScene.uPopUpOption.uBGMText = make("BGM", tOption).AddComponent<Text>();

		// Activating the root is the last step, after every field in the tree is set.
		tScene.SetActive(true);
	}

	/// <summary>
	/// A placeholder layout: ball top left, goal bottom right, stage % 4 stars across the middle.
	/// </summary>
	static void buildMap(GameObject tMaps, int tStageNo)
	{
		// The name is padded to three digits: stage 7 gives "Map007" and stage 70 gives "Map070".
		GameObject tMapObject = make("Map" + tStageNo.ToString("000"), tMaps, false);
		Map tMap = tMapObject.AddComponent<Map>();
		tMap.uStageNo = tStageNo;
		tMap.uImage = tMapObject.AddComponent<SpriteRenderer>();
		tMap.uActionManager = tMapObject.AddComponent<ActionManager>();
		tMap.uBallPosition = make("BallPosition", tMapObject).transform;
		tMap.uBallPosition.localPosition = new Vector3(-200f, 300f);
		tMap.uGoalPosition = make("GoalPosition", tMapObject).transform;
		tMap.uGoalPosition.localPosition = new Vector3(200f, -300f);
		tMap.uStarPositions = new List<Transform>();
		// Stage 4 gets no stars. Stage 7 gets 7 % 4 = 3 stars, at x = -150, 0 and 150.
		for (int i = 0; i < tStageNo % 4; ++i)
		{
			Transform tStarPosition = make("StarPosition" + i, tMapObject).transform;
			tStarPosition.localPosition = new Vector3(-150f + 150f * i, 0f);
			tMap.uStarPositions.Add(tStarPosition);
		}
		// Every map gets the same base gravity of 1.
		tMap.uBaseGravity = 1f;
	}

	/// <summary>
	/// Builds the inactive result popup, links it to the scene and to the tutorial popup, and
	/// returns its script for TestScene.uPopUpResult.
	/// </summary>
	static PopUpResult buildPopUpResult(GameObject tCanvas, TestScene tTestScene, PopUpOk tTutorialMenu)
	{
		GameObject tPopUp = make("PopUpResult", tCanvas, false);
		PopUpResult tResult = tPopUp.AddComponent<PopUpResult>();
		tResult.uTestScene = tTestScene;
		tResult.uTutorialMenu = tTutorialMenu;
		tResult.uActionManager = tPopUp.AddComponent<ActionManager>();
		tResult.uDimmed = make("Dimmed", tPopUp).AddComponent<Image>();

		// The title, time and score texts sit under the Result group, while StageNo and BestScore
		// hang directly under the popup.
		tResult.uResult = make("Result", tPopUp);
		tResult.uResultTitle = make("ResultTitle", tResult.uResult).AddComponent<Text>();
		tResult.uResultTime = make("ResultTime", tResult.uResult).AddComponent<Text>();
		tResult.uResultScore = make("ResultScore", tResult.uResult).AddComponent<Text>();
		tResult.uStageNo = make("StageNo", tPopUp).AddComponent<Text>();
		tResult.uBestScore = make("BestScore", tPopUp).AddComponent<Text>();

		tResult.uStars = make("Stars", tPopUp);
		tResult.uStar1 = make("Star1", tResult.uStars).AddComponent<Image>();
		tResult.uStar2 = make("Star2", tResult.uStars).AddComponent<Image>();
		tResult.uStar3 = make("Star3", tResult.uStars).AddComponent<Image>();
		// The three star effects start inactive, while the star images beside them start active.
		tResult.uEffect1 = starEffect("Effect1", tResult.uStars);
		tResult.uEffect2 = starEffect("Effect2", tResult.uStars);
		tResult.uEffect3 = starEffect("Effect3", tResult.uStars);

		tResult.uButtons = make("Buttons", tPopUp);
		// The buttons are split into a top row and a bottom row under one Buttons group.
		tResult.uTopButtons = make("TopButtons", tResult.uButtons);
		tResult.uBottomButtons = make("BottomButtons", tResult.uButtons);
		tResult.uStartButton = button("StartButton", tResult.uTopButtons);
		tResult.uPrevButton = button("PrevButton", tResult.uTopButtons);
		tResult.uNextButton = button("NextButton", tResult.uTopButtons);
		tResult.uRankingButton = button("RankingButton", tResult.uBottomButtons);
		tResult.uHomeButton = button("HomeButton", tResult.uBottomButtons);
		tResult.uGoogleLinkButton = button("GoogleLinkButton", tResult.uBottomButtons);
		return tResult;
	}

	/// <summary>
	/// Creates an inactive object whose StarEffect has uSkeleton set to the SkeletonAnimation on
	/// the same object.
	/// </summary>
	static StarEffect starEffect(string tName, GameObject tParent)
	{
		GameObject tEffect = make(tName, tParent, false);
		StarEffect tStarEffect = tEffect.AddComponent<StarEffect>();
		tStarEffect.uSkeleton = tEffect.AddComponent<SkeletonAnimation>();
		return tStarEffect;
	}

	/// <summary>
	/// Creates an active object with an Image added first and then the Button, which is returned.
	/// </summary>
	static Button button(string tName, GameObject tParent)
	{
		GameObject tButton = make(tName, tParent);
		tButton.AddComponent<Image>();
		return tButton.AddComponent<Button>();
	}

	/// <summary>
	/// Creates an active child and returns the SpriteRenderer added to it.
	/// </summary>
	static SpriteRenderer sprite(string tName, GameObject tParent)
	{
		return make(tName, tParent).AddComponent<SpriteRenderer>();
	}

	/// <summary>
	/// A root built inactive, so that its fields are set before Awake.
	/// </summary>
	static GameObject root(string tName)
	{
		var tRoot = new GameObject(tName);
		tRoot.SetActive(false);
		return tRoot;
	}

	/// <summary>
	/// Passing false to SetParent keeps the new object's local values, so positions set afterwards
	/// are relative to the parent. Objects are active unless tIsActive is false.
	/// </summary>
	static GameObject make(string tName, GameObject tParent, bool tIsActive = true)
	{
		var tObject = new GameObject(tName);
		tObject.transform.SetParent(tParent.transform, false);
		tObject.SetActive(tIsActive);
		return tObject;
	}

	/// <summary>
	/// Stores the object under tPath and only then activates it. buildTest later loads the
	/// StageCell entry by its path.
	/// </summary>
	static void asset(string tPath, GameObject tPrefab)
	{
		Resources.Add(tPath, tPrefab);
		tPrefab.SetActive(true);
	}
}
