/*
 * Exercises the booted game end to end through the shared World helper: each test starts from
 * World.Fresh or World.Play, which wipe the saved user data, apply the test's own saves, reload
 * the "Test" scene and return its TestScene. The tests call button and trigger handlers directly,
 * move simulated time forward with World.Run, and read results from scene objects and from
 * UserData, which World re-reads from the save file on every access. All tests share one engine,
 * one save folder and static state such as the ad counter, the Play Games sign-in and Application
 * flags, so any test that changes a static switch restores it in a finally block.
 */
using System;
using System.IO;
using System.Linq;
using admob;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The jobs that start in the scenes, run through player/'s "Title" and "Test".
/// </summary>
public class SceneJobsTests
{
	[Fact]
	public void J1_TitleSavesTheAdsViewTimeEncryptedAndLoadsTest()
	{
		// Fresh stamps kAdsViewTime with the current ticks before this line runs, so that stamp is
		// earlier than tBefore until the Title object writes a new one.
		TestScene tOld = World.Fresh();
		long tBefore = DateTime.Now.Ticks;
		new GameObject("Title").AddComponent<TitleScene>();
		// 2.9 s of simulated time is just short of the moment the Title object saves and switches
		// scenes, so the old stamp must still be in place.
		World.Run(2.9f);
		Assert.True(World.UserData[CET.kAdsViewTime].ToLong < tBefore);

		// Another 0.2 s, 3.1 s in total, crosses that moment: the new stamp is at least tBefore
		// and the scene switch has happened.
		World.Run(0.2f);
		Assert.True(World.UserData[CET.kAdsViewTime].ToLong >= tBefore);
		string tFile = File.ReadAllText(Path.Combine(Application.persistentDataPath, "UserData"));
		// The save file on disk must not contain a JSON brace, so it is not written as plain JSON
		// text; decrypt must turn it back into data that parses.
		Assert.DoesNotContain("{", tFile);
		// Numbers read back go through double, so the ticks keep about 16 digits.
		Assert.Equal(World.UserData[CET.kAdsViewTime].ToLong, CVJson.Parse(DataController.decrypt(tFile))[CET.kAdsViewTime].ToLong, 1000.0);
		// Title loads "Test" again, so a TestScene must exist and be a different instance from the
		// one Fresh returned.
		TestScene tNew = UnityEngine.Object.FindObjectOfType<TestScene>();
		Assert.NotNull(tNew);
		Assert.NotSame(tOld, tNew);
	}

	[Fact]
	public void J2_StageListShowsOpenLockedAndSavedStarsAndReusesCells()
	{
		TestScene tScene = World.Fresh(s =>
		{
			s["7"][CET.kIsOpen].ToBool = true;
			s["7"][CET.kStarCount].ToInt = 2;
		});
		// 70 stages at five per row give 14 rows; row 14 holds stages 066 to 070.
		Assert.Equal(14, tScene.uStageTable.GetNumberOfRowsForTableView(tScene.uStageTable.uTableView));
		// Only ten active cell objects exist for the 14 rows, which is why the list must reuse
		// cells as it scrolls.
		Assert.Equal(10, World.Cells(tScene).Count);

		// Each row is found by the number on its first button, because cell order under the table
		// view need not follow row order.
		StageCell tRow0 = World.Cells(tScene).First(c => c.uStageButton[0].uStageNo.text == "001");
		StageCellInCell tStage1 = tRow0.uStageButton[0];
		StageCellInCell tStage2 = tRow0.uStageButton[1];
		Assert.True(tStage1.uButton.interactable);
		Assert.False(tStage2.uButton.interactable);
		// Stage 2 is locked after Fresh, so its button is not interactable, drawn at alpha 0.25
		// and shows the "stageClose" sprite.
		Assert.Equal(0.25f, tStage2.uButton.image.color.a);
		Assert.Equal("stageClose", tStage2.uButton.image.sprite.name);

		// Stage 7 lives in row "006" at button index 1, which is the same row and index
		// World.ClickStage works out for stage 7.
		StageCellInCell tStage7 = World.Cells(tScene).First(c => c.uStageButton[0].uStageNo.text == "006").uStageButton[1];
		Assert.True(tStage7.uButton.interactable);
		// A saved star count of 2 fills the first two of the three star images and leaves the
		// third empty; all three stay visible.
		Assert.Equal(new[] { "inGameStarFull", "inGameStarFull", "inGameStarEmpty" }, tStage7.uStars.Select(i => i.sprite.name));
		Assert.All(tStage7.uStars, i => Assert.True(i.gameObject.activeSelf));

		int tChildren = tScene.uStageTable.uTableView.transform.childCount;
		// Scrolling to the full scrollable distance must not add children, which proves the cells
		// are reused, and the last row must then show "070" in its fifth button.
		tScene.uStageTable.uTableView.scrollDistance = tScene.uStageTable.uTableView.scrollableDistance;
		Assert.Equal(tChildren, tScene.uStageTable.uTableView.transform.childCount);
		Assert.Contains(World.Cells(tScene), c => c.uStageButton[4].uStageNo.text == "070");
	}

	[Fact]
	public void J3_EnteringAStageShowsItsMapHudAndEnterPopup()
	{
		TestScene tScene = World.Fresh(s =>
		{
			s["2"][CET.kIsOpen].ToBool = true;
			s["2"][CET.kBestScore].ToLong = 1234;
			s["3"][CET.kIsOpen].ToBool = true;
		});
		// Button index 3 of row "001" is stage 4, which is still locked even though stages 2 and 3
		// are open.
		Assert.False(World.Cells(tScene).First(c => c.uStageButton[0].uStageNo.text == "001").uStageButton[3].uButton.interactable);

		// ClickStage(2) calls the row "001" cell's handler with index 1; the 0.5 s run lets the
		// map and popup finish appearing.
		World.ClickStage(tScene, 2);
		World.Run(0.5f);

		Assert.Equal("Button", World.SoundSource.clip.name);
		// Map children are indexed by stage number minus one, so stage 2 shows child 1.
		Assert.True(tScene.uMaps.transform.GetChild(1).gameObject.activeSelf);
		// Stage 2 has two stars, and none are taken yet, so both HUD slots are active and empty.
		Assert.Equal(2, tScene.uStageStars.Count(s => s.gameObject.activeSelf));
		Assert.Equal("inGameStarEmpty", tScene.uStageStars[0].sprite.name);
		// The HUD shows the stage number and a play time of 0.00 before play starts.
		Assert.Equal("STAGE 002 | 0.00", tScene.uStageNo.text);
		Assert.True(tScene.uPopUpResult.gameObject.activeSelf);
		Assert.Equal("STAGE - 002", tScene.uPopUpResult.uStageNo.text);
		// The Enter popup reads the saved best score of 1234 for stage 2.
		Assert.Equal("BEST SCORE : 1234", tScene.uPopUpResult.uBestScore.text);
		Assert.True(tScene.uPopUpResult.uPrevButton.gameObject.activeSelf);
		Assert.True(tScene.uPopUpResult.uNextButton.gameObject.activeSelf);
	}

	[Fact]
	public void J3_NextIsHiddenAfterTheLastStageAndPrevOnTheFirst()
	{
		TestScene tScene = World.Fresh(s => s["71"][CET.kIsOpen].ToBool = true);
		// Stage 70 is the last stage, so Next stays hidden even though stage 71 is flagged open in
		// the saves.
		tScene.enterStage(70);
		Assert.False(tScene.uPopUpResult.uNextButton.gameObject.activeSelf);
		tScene.uPopUpResult.onClickedHome();
		// Stage 1 is the first stage, so Prev is hidden, and with no best score saved for it the
		// best-score label is hidden too.
		tScene.enterStage(1);
		Assert.False(tScene.uPopUpResult.uPrevButton.gameObject.activeSelf);
		Assert.False(tScene.uPopUpResult.uBestScore.gameObject.activeSelf);
	}

	[Fact]
	public void J4_FirstStartOpensTheTutorialMenuOnce()
	{
		TestScene tScene = World.Fresh();
		World.ClickStage(tScene, 1);
		World.Run(0.5f);
		// On the very first start the tutorial menu opens in place of the ball.
		tScene.uPopUpResult.onClickedStart();
		PopUpOk tMenu = tScene.uPopUpResult.uTutorialMenu;
		Assert.True(tMenu.gameObject.activeSelf);
		Assert.False(tScene.uBall.gameObject.activeSelf);
		// The "menu seen" flag is saved as soon as the menu opens, before Ok is pressed.
		Assert.True(World.UserData[CET.kTutorialMenu].ToBool);

		// Ok closes the menu and, after the 0.5 s run, lays out stage 1 with its ball, its goal
		// and one star.
		tMenu.onClickedOk();
		World.Run(0.5f);
		Assert.False(tMenu.gameObject.activeSelf);
		Assert.True(tScene.uBall.gameObject.activeSelf);
		Assert.Equal(new Vector3(-200f, 300f), tScene.uBall.transform.localPosition);
		Assert.Equal(new Vector3(200f, -300f), tScene.uGoal.transform.localPosition);
		Assert.Single(World.Active<Star>(tScene.uObjectsContainer));

		// A second entry into stage 1 must not show the menu again, because the flag is already
		// saved.
		tScene.uPopUpResult.onClickedHome();
		World.ClickStage(tScene, 1);
		World.Run(0.5f);
		tScene.uPopUpResult.onClickedStart();
		Assert.False(tMenu.gameObject.activeSelf);
		Assert.True(tScene.uBall.gameObject.activeSelf);
	}

	[Fact]
	public void J5_TouchesDrawStrokesThatBackStepAndResetRemove()
	{
		TestScene tScene = World.Fresh(s => s[CET.kTutorialMenu].ToBool = true);
		tScene.enterStage(2);
		tScene.uPopUpResult.onClickedStart();

		// A drag and an up with no down before them must draw nothing.
		World.Touch(tScene, "drag", 100f, 100f);
		World.Touch(tScene, "up", 100f, 100f);
		Assert.Empty(World.Active<LineLength>(tScene.uObjectsContainer));

		// A down, a drag and an up give two segments, one per move. Screen (540,960) maps to local
		// (0,0), so 540 px across becomes 320 units and the 960 px climb becomes ScreenSize.y / 2,
		// drawn at 90 degrees.
		World.Touch(tScene, "down", 540f, 960f);
		World.Touch(tScene, "drag", 1080f, 960f);
		World.Touch(tScene, "up", 1080f, 1920f);
		var tLines = World.Active<LineLength>(tScene.uObjectsContainer);
		Assert.Equal(2, tLines.Count);
		Assert.Equal(new Vector3(0f, 0f), tLines[0].transform.localPosition);
		Assert.Equal(320f, tLines[0].transform.localScale.x, 3);
		Assert.Equal(new Vector3(320f, 0f), tLines[1].transform.localPosition);
		Assert.Equal(90f, tLines[1].transform.localEulerAngles.z, 3);
		Assert.Equal(ScreenSizeSetting.ScreenSize.y / 2, tLines[1].transform.localScale.x, 3);

		// Down, two drags and an up form one stroke of three segments, bringing the count to 5.
		World.Touch(tScene, "down", 0f, 0f);
		World.Touch(tScene, "drag", 10f, 10f);
		World.Touch(tScene, "drag", 20f, 10f);
		World.Touch(tScene, "up", 30f, 10f);
		Assert.Equal(5, World.Active<LineLength>(tScene.uObjectsContainer).Count);

		// Back-step removes the whole last stroke, going from 5 to 2, and Reset removes every
		// segment.
		tScene.onClickedBackStepButton();
		Assert.Equal(2, World.Active<LineLength>(tScene.uObjectsContainer).Count);
		tScene.onClickedResetButton();
		Assert.Empty(World.Active<LineLength>(tScene.uObjectsContainer));
	}

	[Fact]
	public void J5_ASecondFingerIsIgnoredWhileOneIsHeld()
	{
		TestScene tScene = World.Fresh(s => s[CET.kTutorialMenu].ToBool = true);
		tScene.enterStage(2);
		tScene.uPopUpResult.onClickedStart();
		World.Touch(tScene, "down", 0f, 0f);
		// Pointer 1 goes down while pointer 0 is held, so every event from pointer 1 must be
		// ignored.
		World.Touch(tScene, "down", 500f, 500f, 1);
		World.Touch(tScene, "drag", 600f, 500f, 1);
		World.Touch(tScene, "up", 610f, 500f, 1);
		// Pointer 0 moves to 10, 20 and 30, giving three segments; the second up at 40 comes after
		// the release and adds nothing, so the total is 3.
		World.Touch(tScene, "drag", 10f, 0f);
		World.Touch(tScene, "drag", 20f, 0f);
		World.Touch(tScene, "up", 30f, 0f);
		World.Touch(tScene, "up", 40f, 0f);
		Assert.Equal(3, World.Active<LineLength>(tScene.uObjectsContainer).Count);
	}

	[Fact]
	public void J6_StartPlaysCountsTimeAndATapFlipsGravity()
	{
		// Play(2) has already pressed Start, so the ball is non-kinematic under normal gravity.
		TestScene tScene = World.Play(2);
		Assert.False(tScene.uBall.uRigidbody.isKinematic);
		Assert.Equal(1f, tScene.uBall.uRigidbody.gravityScale);
		World.Run(1f);
		Assert.StartsWith("STAGE 002 | 1.0", tScene.uStageNo.text);

		// During play a touch flips gravity to -1 and turns the gravity indicator 180 degrees
		// instead of drawing a line.
		World.Touch(tScene, "down", 0f, 0f);
		Assert.Equal(-1f, tScene.uBall.uRigidbody.gravityScale);
		Assert.Equal(180f, tScene.uGravity.transform.localEulerAngles.z);
		Assert.Empty(World.Active<LineLength>(tScene.uObjectsContainer));

		World.Touch(tScene, "up", 0f, 0f);
		// Edit resets the play time and the gravity indicator, makes the ball kinematic again and
		// brings back both stage 2 stars.
		tScene.onClickedEditButton();
		Assert.Equal("STAGE 002 | 0.00", tScene.uStageNo.text);
		Assert.Equal(0f, tScene.uGravity.transform.localEulerAngles.z);
		Assert.True(tScene.uBall.uRigidbody.isKinematic);
		Assert.Equal(2, World.Active<Star>(tScene.uObjectsContainer).Count);
	}

	[Fact]
	public void J7_ATakenStarFliesToItsHudSlotOnce()
	{
		TestScene tScene = World.Play(2);
		Star tStar = World.Active<Star>(tScene.uObjectsContainer)[0];
		// The trigger fires twice on the same star to check that it is collected only once.
		tStar.gameObject.SendMessage("OnTriggerEnter2D", new Collider2D());
		tStar.gameObject.SendMessage("OnTriggerEnter2D", new Collider2D());
		// At 0.6 s the star is still in flight; after 2 s more it is hidden and only the first HUD
		// slot is full.
		World.Run(0.6f);
		Assert.NotEqual(new Vector3(-150f, 0f), tStar.transform.localPosition);
		World.Run(2f);

		Assert.False(tStar.gameObject.activeSelf);
		Assert.Equal("inGameStarFull", tScene.uStageStars[0].sprite.name);
		Assert.Equal("inGameStarEmpty", tScene.uStageStars[1].sprite.name);
		// _takeStarCount is read by reflection and must be 1, not 2.
		Assert.Equal(1, World.Get<int>(tScene, "_takeStarCount"));
	}

	[Fact]
	public void J8_GoalOpensTheNextStageAndShowsTheClearPopupOnce()
	{
		// The saved star count starts at 0, so taking one star during play must raise it.
		TestScene tScene = World.Play(2, s => s["2"][CET.kStarCount].ToInt = 0);
		World.Active<Star>(tScene.uObjectsContainer)[0].gameObject.SendMessage("OnTriggerEnter2D", new Collider2D());
		World.Run(2f);
		float tTime = World.Get<float>(tScene, "_playTime");

		// Reaching the goal saves its results straight away, opening stage 3 and storing one star,
		// and disables Edit while the ball animates into the goal.
		tScene.uGoal.gameObject.SendMessage("OnTriggerEnter2D", new Collider2D());
		Assert.True(World.UserData["3"][CET.kIsOpen].ToBool);
		Assert.Equal(1, World.UserData["2"][CET.kStarCount].ToInt);
		Assert.False(tScene.uEditButton.interactable);
		World.Run(1f);
		Assert.Equal(tScene.uGoal.transform.localPosition, tScene.uBall.transform.localPosition);
		Assert.Equal(0f, tScene.uBall.transform.localScale.x);

		// The expected score is max(0, floor((50 - time) * 25)) + 2500 with one star taken. For a
		// play time of 2.0 s: floor(48 * 25) = 1200, plus 2500, gives 3700.
		long tScore = Math.Max(0, (int)Math.Floor((50f - tTime) * 25f)) + 2500;
		PopUpResult tPopUp = tScene.uPopUpResult;
		Assert.Equal("STAGE CLEAR", tPopUp.uResultTitle.text);
		Assert.Equal("TIME : " + (Mathf.Floor(tTime * 100f) / 100f).ToString("0.00") + " sec", tPopUp.uResultTime.text);
		Assert.Equal("SCORE : " + tScore, tPopUp.uResultScore.text);
		// No best score was saved for stage 2, so the new score is also the best.
		Assert.Equal("BEST SCORE : " + tScore, tPopUp.uBestScore.text);
		Assert.True(tPopUp.uEffect1.gameObject.activeSelf);
		Assert.False(tPopUp.uEffect2.gameObject.activeSelf);

		// The test only checks that Edit is enabled again after this second goal trigger.
		tScene.uGoal.gameObject.SendMessage("OnTriggerEnter2D", new Collider2D());
		Assert.True(tScene.uEditButton.interactable);
	}

	[Fact]
	public void J8_ABetterStarCountIsKeptAndAWorseOneDoesNotLowerIt()
	{
		TestScene tScene = World.Play(2, s => s["2"][CET.kStarCount].ToInt = 2);
		World.Run(0.5f);
		// The goal is reached with no stars taken, which is 0, below the saved 2, so the saved
		// count must stay at 2.
		tScene.goal();
		Assert.Equal(2, World.UserData["2"][CET.kStarCount].ToInt);
	}

	[Fact]
	public void J9_PrevNextSlideTheMapsAndHomeReturnsToTheList()
	{
		TestScene tScene = World.Fresh(s =>
		{
			s["2"][CET.kIsOpen].ToBool = true;
			s["3"][CET.kIsOpen].ToBool = true;
		});
		tScene.enterStage(2);
		World.Run(0.5f);
		// Next slides in map child 2 at the origin and hides child 1; Prev does the reverse.
		tScene.uPopUpResult.onClickedNext();
		World.Run(0.5f);
		Assert.Equal("STAGE - 003", tScene.uPopUpResult.uStageNo.text);
		Assert.Equal(Vector3.zero, tScene.uMaps.transform.GetChild(2).localPosition);
		Assert.False(tScene.uMaps.transform.GetChild(1).gameObject.activeSelf);

		tScene.uPopUpResult.onClickedPrev();
		World.Run(0.5f);
		Assert.Equal("STAGE - 002", tScene.uPopUpResult.uStageNo.text);
		Assert.False(tScene.uMaps.transform.GetChild(2).gameObject.activeSelf);

		// Home hides the game and the popup and shows the list again with its ten reused cells.
		tScene.uPopUpResult.onClickedHome();
		Assert.True(tScene.uOutGameUI.activeSelf);
		Assert.False(tScene.uInGame.activeSelf);
		Assert.False(tScene.uPopUpResult.gameObject.activeSelf);
		Assert.Equal(10, World.Cells(tScene).Count);
	}

	[Fact]
	public void J10_RankingSignsInReportsTheBestAndShowsTheBoard()
	{
		TestScene tScene = World.Fresh(s =>
		{
			s["1"][CET.kBestScore].ToLong = 1000;
			s["2"][CET.kIsOpen].ToBool = true;
			s["2"][CET.kBestScore].ToLong = 3000;
			s[CET.kClearedStageNo].ToInt = 2;
		});
		// Signing out first makes the Ranking button go through sign-in.
		PlayGamesPlatform.Instance.SignOut();
		tScene.enterStage(2);
		tScene.uPopUpResult.onClickedRanking();
		Assert.True(World.UserData[CET.kIsGoogleLogined].ToBool);
		// After sign-in the stage 2 best score of 3000 is reported to that stage's board and
		// stored as kSavedScore.
		Assert.Equal(3000, PlayGamesPlatform.Instance.bestScores["YOUR_LEADERBOARD_ID_2"]);
		Assert.Equal(3000, World.UserData["2"][CET.kSavedScore].ToLong);

		// The total board receives the sum of the saved best scores: 1000 for stage 1 plus 3000
		// for stage 2 gives 4000.
		tScene.showGoogleLeaderboard();
		Assert.Equal(4000, PlayGamesPlatform.Instance.bestScores["YOUR_LEADERBOARD_ID"]);
		Assert.Equal(4000, World.UserData[CET.kTotalSavedScore].ToLong);
	}

	[Fact]
	public void J10_AFailedSignInDropsTheRequestAndASavedOneSignsInAtStart()
	{
		TestScene tScene = World.Fresh(s => s["2"][CET.kBestScore].ToLong = 5000);
		PlayGamesPlatform.Instance.SignOut();
		tScene.enterStage(2);
		try
		{
			// failSignIn makes the next sign-in fail; it is reset in finally so later tests can
			// sign in.
			PlayGamesLocalUser.failSignIn = true;
			tScene.uPopUpResult.onClickedRanking();
		}
		finally
		{
			PlayGamesLocalUser.failSignIn = false;
		}
		Assert.False(World.UserData[CET.kIsGoogleLogined].ToBool);
		Assert.Equal(0, World.UserData["2"][CET.kSavedScore].ToLong);
		// After a failed sign-in the flag stays false, no score is stored and the pending
		// leaderboard request is dropped.
		Assert.False(World.Get<bool>(tScene.uPopUpResult, "_isCalledLeaderboard"));

		// A saved kIsGoogleLogined flag makes the newly loaded scene sign in at start.
		World.Fresh(s => s[CET.kIsGoogleLogined].ToBool = true);
		Assert.True(Social.localUser.authenticated);
	}

	[Fact]
	public void J11_StoreLinkDependsOnThePlatform()
	{
		TestScene tScene = World.Fresh();
		try
		{
			tScene.uPopUpResult.onClickedGoogleLink();
			Assert.StartsWith("market://details", Application.lastOpenedURL);
			Application.platform = RuntimePlatform.WindowsEditor;
			tScene.uPopUpResult.onClickedGoogleLink();
			Assert.StartsWith("https://", Application.lastOpenedURL);
			Application.platform = RuntimePlatform.LinuxPlayer;
			tScene.uPopUpResult.onClickedGoogleLink();
			Assert.StartsWith("https://", Application.lastOpenedURL);
		}
		finally
		{
			// Boot sets Android as the platform for the shared world, so it is put back here.
			Application.platform = RuntimePlatform.Android;
		}
	}

	[Fact]
	public void J12_OptionsSwitchSoundAndBgmAndSaveThem()
	{
		TestScene tScene = World.Fresh();
		AudioOnly tAudio = UnityEngine.Object.FindObjectOfType<AudioOnly>();
		var tLoop = new GameObject("Loop").AddComponent<AudioSource>();
		// The looping source checks that switching sound off stops sounds already playing and
		// switching it back on resumes them.
		SoundManager.play(new AudioClip("Loop"), tLoop, true);

		tScene.onClickedOptionButton();
		Assert.True(tScene.uPopUpOption.gameObject.activeSelf);
		Assert.Equal("SOUND : ON", tScene.uPopUpOption.uSoundText.text);
		// Each option press closes the popup and saves its flag, so the popup is reopened before
		// every toggle.
		tScene.uPopUpOption.onClickedSound();
		Assert.False(tScene.uPopUpOption.gameObject.activeSelf);
		Assert.True(World.UserData[CET.kIsOffSound].ToBool);
		Assert.False(tLoop.isPlaying);
		tScene.onClickedOptionButton();
		Assert.Equal("SOUND : OFF", tScene.uPopUpOption.uSoundText.text);
		tScene.uPopUpOption.onClickedSound();
		Assert.True(tLoop.isPlaying);

		Assert.True(tAudio.uBGMSource.isPlaying);
		tScene.onClickedOptionButton();
		tScene.uPopUpOption.onClickedBGM();
		Assert.False(tAudio.uBGMSource.isPlaying);
		Assert.True(World.UserData[CET.kIsOffBGM].ToBool);
		tScene.onClickedOptionButton();
		tScene.uPopUpOption.onClickedBGM();
		Assert.True(tAudio.uBGMSource.isPlaying);
		// The loop is stopped so it does not carry over into later tests.
		SoundManager.stop(tLoop);
	}

	[Fact]
	public void J13_EscapeOpensTheExitPopupOnceOkQuitsCancelCloses()
	{
		TestScene tScene = World.Fresh();
		try
		{
			// Escape is held for two frames; the second frame must not reopen the popup or play
			// its sound again.
			Input.SetKey(KeyCode.Escape, true);
			World.Run(World.Frame);
			Assert.True(tScene.uPopUpExit.gameObject.activeSelf);
			World.SoundSource.Stop();
			World.Run(World.Frame);
			Assert.False(World.SoundSource.isPlaying);
		}
		finally
		{
			Input.SetKey(KeyCode.Escape, false);
		}
		// Cancel only closes the popup, while Ok sets isQuitting, which is cleared again for the
		// other tests.
		tScene.uPopUpExit.onClickedCancel();
		Assert.False(tScene.uPopUpExit.gameObject.activeSelf);
		tScene.uPopUpExit.onClickedOk();
		Assert.True(Application.isQuitting);
		Application.isQuitting = false;
	}

	[Fact]
	public void J14_SoundsPlayByNameOnTheirSourcesUnlessSwitchedOff()
	{
		World.Fresh();
		AudioOnly tAudio = UnityEngine.Object.FindObjectOfType<AudioOnly>();
		Assert.Equal("BGM", tAudio.uBGMSource.clip.name);
		Assert.True(tAudio.uBGMSource.loop);
		// Sounds are loaded by name from Resources and played on the scene's sound source.
		AudioOnly.play("Birth");
		Assert.Same(Resources.Load<AudioClip>("Birth"), tAudio.uSoundSource.clip);
		Assert.True(tAudio.uSoundSource.isPlaying);

		// With sound disabled the clip is still assigned but does not play; sound is switched back
		// on for later tests.
		SoundManager.setEnableSound(false);
		tAudio.uSoundSource.Stop();
		AudioOnly.play("Button");
		Assert.Equal("Button", tAudio.uSoundSource.clip.name);
		Assert.False(tAudio.uSoundSource.isPlaying);
		SoundManager.setEnableSound(true);
	}

	[Fact]
	public void J15_InterstitialsFollowTheCooldownsAndAdsDelete()
	{
		Assert.True(Admob.Instance().isInterstitialReady());
		// With the last ad shown 3 minutes ago, Start does not show an interstitial, but the goal
		// does after 1 s, and the stamp is refreshed to now.
		TestScene tScene = World.Play(2, s => s[CET.kAdsViewTime].ToLong = DateTime.Now.AddMinutes(-3).Ticks);
		int tShown = Admob.Instance().shownCount;
		tScene.goal();
		World.Run(1f);
		Assert.Equal(tShown + 1, Admob.Instance().shownCount);
		Assert.True(Admob.Instance().isInterstitialReady());
		Assert.True(World.UserData[CET.kAdsViewTime].ToLong > DateTime.Now.AddSeconds(-5).Ticks);

		// At 4 minutes the popup's Start still shows nothing, which fits the five-minute rule for
		// Start.
		World.UserData[CET.kAdsViewTime].ToLong = DateTime.Now.AddMinutes(-4).Ticks;
		tScene.uPopUpResult.onClickedStart();
		Assert.Equal(tShown + 1, Admob.Instance().shownCount);

		// kAdsDelete stops every interstitial, even the one Start would show after 6 minutes.
		tScene = World.Play(2, s =>
		{
			s[CET.kAdsViewTime].ToLong = DateTime.Now.AddMinutes(-6).Ticks;
			s[CET.kAdsDelete].ToBool = true;
		});
		tScene.goal();
		World.Run(1f);
		Assert.Equal(tShown + 1, Admob.Instance().shownCount);
	}

	[Fact]
	public void J15_TheCountdownLabelShowsTheSecondsLeftAndTicks()
	{
		// 90 s after the last ad, the label shows the 29 or 30 seconds left of a two-minute wait.
		TestScene tScene = World.Play(2, s => s[CET.kAdsViewTime].ToLong = DateTime.Now.AddSeconds(-90).Ticks);
		tScene.checkAdsRestTime();
		Assert.True(tScene.uAdsRestTime.gameObject.activeSelf);
		Assert.Matches("^00:(29|30)$", tScene.uAdsRestTime.text);
		// The countdown reads the clock: two seconds of it pass before each tick, made by one chain.
		for (int tTick = 1; tTick <= 3; tTick++)
		{
			// 20000000 ticks are 2 s, so each pass should lower the label by 2: after the first
			// pass it shows 27 or 28.
			World.UserData[CET.kAdsViewTime].ToLong -= 20000000L;
			// The first step is 1.1 s so that the one-second countdown step has certainly fired.
			World.Run(tTick == 1 ? 1.1f : 1f);
			Assert.Matches("^00:(" + (29 - 2 * tTick) + "|" + (30 - 2 * tTick) + ")$", tScene.uAdsRestTime.text);
			// Exactly one action must be running on each tick, so the countdown does not pile up
			// chains.
			Assert.Equal(1, tScene.uAdsRestActionManager.getActingCount());
		}
		// Once the wait has passed, the label hides and the action manager stops.
		World.UserData[CET.kAdsViewTime].ToLong = DateTime.Now.AddMinutes(-3).Ticks;
		World.Run(1f);
		Assert.False(tScene.uAdsRestTime.gameObject.activeSelf);
		Assert.False(tScene.uAdsRestActionManager.isActing());
	}

	[Fact]
	public void J15_PopupStartShowsAnInterstitialAfterFiveMinutes()
	{
		int tShown = Admob.Instance().shownCount;
		// Play presses the popup's Start, and 6 minutes since the last ad is enough for it to show
		// one interstitial.
		World.Play(2, s => s[CET.kAdsViewTime].ToLong = DateTime.Now.AddMinutes(-6).Ticks);
		Assert.Equal(tShown + 1, Admob.Instance().shownCount);
	}

	[Fact]
	public void J15_RewardVideoCallsItsActionOnceWhenFinished()
	{
		World.Boot();
		int tCalls = 0;
		try
		{
			// A skipped video must not call the reward; a finished one calls it exactly once. The
			// result is reset to Finished afterwards.
			Advertisement.nextResult = ShowResult.Skipped;
			AdsManager.showRewardVideo(() => ++tCalls);
			Assert.Equal(0, tCalls);
			Advertisement.nextResult = ShowResult.Finished;
			AdsManager.showRewardVideo(() => ++tCalls);
			Assert.Equal(1, tCalls);
		}
		finally
		{
			Advertisement.nextResult = ShowResult.Finished;
		}
	}

	[Fact]
	public void J19_TutorialsLoopTheHandAndPulseBeforeAndAfterStart()
	{
		TestScene tScene = World.Fresh(s =>
		{
			s[CET.kTutorialMenu].ToBool = true;
			s["3"][CET.kIsOpen].ToBool = true;
		});
		tScene.enterStage(1);
		tScene.uPopUpResult.onClickedStart();
		SpriteRenderer tHand = tScene.uTutorialDrawLine.uHand1;
		int tRestarts = 0;
		bool tMoved = false;
		// 60 frames per second times 12 gives 720 frames, about 12 s.
		for (int i = 0; i < 60 * 12; ++i)
		{
			World.Run(World.Frame);
			// A loop of the hand is counted each time it comes back to its start position (-332,
			// 67) after moving away; at least two are required.
			if (tHand.transform.localPosition != new Vector3(-332f, 67f)) tMoved = true;
			else if (tMoved) { ++tRestarts; tMoved = false; }
		}
		Assert.True(tRestarts >= 2);

		tScene.uPopUpResult.onClickedHome();
		tScene.enterStage(3);
		tScene.uPopUpResult.onClickedStart();
		TutorialTouchGravity tGravity = tScene.uTutorialTouchGravity;
		Assert.True(tGravity.uStartCircle.gameObject.activeSelf);
		// Before Start the start circle pulses, so after 1.2 s its scale is below 1 and its action
		// is still running.
		World.Run(1.2f);
		Assert.True(tGravity.uStartCircle.transform.localScale.x < 1f);
		Assert.True(tGravity.uActionManager.isActing());

		// After Start the start circle is replaced by the other circle, whose animation keeps
		// running.
		tScene.onClickedStartButton();
		Assert.False(tGravity.uStartCircle.gameObject.activeSelf);
		Assert.True(tGravity.uCircle.gameObject.activeSelf);
		World.Run(1.2f);
		Assert.True(tGravity.uActionManager.isActing());
	}
}
