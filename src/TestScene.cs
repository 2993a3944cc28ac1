/*
 * Runs the in-game scene. It picks a stage map and lets the player draw lines by touch while
 * editing. It then plays the ball under physics, where taps flip gravity, until goal() records
 * progress. Awake gathers the stage maps from uMaps and keys them by stage number; _ingStage marks
 * the current one (-1 on the home screen) and most methods index _maps with it. Line segments and
 * stars come from pools (using/unusing lists) so they are reused rather than re-instantiated.
 * Progress, ad timing and login state live in the shared _userData JSON, which is saved to the
 * UserData file after changes, and Play Games handles login and leaderboard reporting.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class TestScene : MonoBehaviour, OnTouchCallBack
{
	public OnTouchEvent uTouch;

	public Ball uBall;
	public Goal uGoal;

	public GameObject uMaps;

	public Button uStartButton;
	public Button uEditButton;
	public Button uResetButton;
	public Button uBackStepButton;

	public GameObject uObjectsContainer;

	public Gravity uGravity;

	public StageTable uStageTable;
	public Text uStageNo;

	/// <summary>
	/// Stage maps keyed by Map.uStageNo, filled once in Awake.
	/// </summary>
	private Dictionary<int, Map> _maps = new Dictionary<int, Map>();
	/// <summary>
	/// Current stage number, or -1 when no stage is shown. usingMapOff and initMap compare it with
	/// the next stage to pick the transition direction, so it must still hold the old stage when
	/// they run.
	/// </summary>
	private int _ingStage = -1;

	public TutorialDrawLine uTutorialDrawLine;
	public TutorialTouchGravity uTutorialTouchGravity;

	private CVJson _userData;

	public Text uAdsRestTime;
	public ActionManager uAdsRestActionManager;

	public GameObject uInGame;

	public GameObject uInGameUI;

	public GameObject uOutGameUI;

	public PopUpResult uPopUpResult;
	private string _stageNoString;

	public List<SpriteRenderer> uStageStars;

	private int _takeStarCount = 0;
	/// <summary>
	/// Position indices that currently have a spawned, untaken star. getStar adds them and takeStar
	/// removes them, so showBallGoalStars respawns only the indices missing here.
	/// </summary>
	private List<int> _settedStarsIndex = new List<int>();
	/// <summary>
	/// Stars whose take animation is still running; they stay in _usingStars until the animation
	/// callback returns them to the pool.
	/// </summary>
	private List<Star> _takingStars = new List<Star>();

	private bool _isPlaying = false;
	private float _playTime = 0.0f;

	/// <summary>
	/// Undo history with one entry per touch stroke, each holding the segments drawn during that
	/// stroke, so back-step removes a whole stroke at once.
	/// </summary>
	private List<List<LineLength>> _lastLines = new List<List<LineLength>>(); 
	private List<LineLength> _usingLineLengths = new List<LineLength>();
	private List<LineLength> _unusingLineLengths = new List<LineLength>();
	private List<Star> _usingStars = new List<Star>();
	private List<Star> _unusingStars = new List<Star>();

	public PopUpExit uPopUpExit;

	public PopUpOption uPopUpOption;

	/// <summary>
	/// Segment currently following the finger; it is null between strokes, which makes onDrag
	/// ignore input.
	/// </summary>
	private LineLength _ingLine;

	/// <summary>
	/// Set when the leaderboard should open once login or score reporting finishes; googleLogin's
	/// callback reads it.
	/// </summary>
	private bool _isCalledLeaderboard = false;

	/// <summary>
	/// Shows the countdown until another interstitial may play. DateTime ticks are 100 ns, so
	/// adding 1200000000 ticks means 120 s after the stored view time, and 0.0000001 converts ticks
	/// to seconds; a view 30 s ago makes the label read 00:90. While time remains it queues a 0.5 s
	/// pulse plus a 0.5 s delay that calls itself, refreshing about once a second, and isPlay()
	/// stops a second chain from starting.
	/// </summary>
	public void checkAdsRestTime()
	{
		Debug.Log("광고보기까지 남은 시간 : " + (((int)((_userData[CET.kAdsViewTime].ToLong + 1200000000L) - System.DateTime.Now.Ticks) * 0.0000001f).ToString("0.00")) + "초"); 

		// Once the 120 s window has passed, the label is hidden and the refresh chain is stopped.
		if (_userData[CET.kAdsViewTime].ToLong + 1200000000L <= System.DateTime.Now.Ticks)
		{
			uAdsRestTime.gameObject.SetActive(false);
			uAdsRestActionManager.clearAllAction();
		}
		else
		{
			uAdsRestTime.gameObject.SetActive(true);
			uAdsRestTime.text = ("00:" +(((int)((_userData[CET.kAdsViewTime].ToLong + 1200000000L) - System.DateTime.Now.Ticks) * 0.0000001f)).ToString("00"));
			if (!uAdsRestActionManager.isPlay())
			{
				var action = uAdsRestActionManager.addAction();
				action.addScaleFromTo(uAdsRestTime.gameObject, 0.5f, new UnityEngine.Vector3(1.25f, 1.25f, 1f), new UnityEngine.Vector3(1f, 1f, 1f), ActionBase.TimeFuncType.kDefault);
				action.addDelayTime(0.5f);
				action.addCallFunc(() => { checkAdsRestTime(); });
				action.onAction();
			}
		}
	}

	private void Awake()
	{
		// LoadScene does not return early from Awake, so the lines below still run in this call.
		if (!BrateLin.ResourcesCache.isReady())
		{
			SceneManager.LoadScene("Title");
		}

		_userData = DataController.loadFileToJson("UserData", true, true, true);
		
		// Every child of uMaps must carry a Map component; when two share a stage number, the
		// first child wins.
		foreach (Transform child in uMaps.transform)
		{
			Map map = child.GetComponent<Map>();
			if (!_maps.ContainsKey(map.uStageNo))
			{
				_maps.Add(map.uStageNo, map);
			}
		}			
	}

	/// <summary>
	/// Throws KeyNotFoundException for a stage that has no map under uMaps.
	/// </summary>
	public int getMaxStarForStage(int tStageNo)
	{
		return _maps[tStageNo].uStarPositions.Count;
	}

	// Start is called before the first frame update
	void Start()
	{
		AudioOnly.play("BGM", true);

		// Makes this scene the touch receiver, so onPointerDown, onDrag and onPointerUp get input.
		uTouch.uOnTouchCallBackObject = this;
		uTouch.touchOn();

		PlayGamesPlatform.DebugLogEnabled = true;

		// Installs Play Games as Social.Active, which the PlayGamesPlatform casts in the
		// leaderboard and logout code rely on.
		PlayGamesPlatform.Activate();

		// A login saved by googleLogin triggers a new login on launch.
		if (_userData[CET.kIsGoogleLogined].ToBool)
		{
			googleLogin();
		}
	}

	/// <summary>
	/// Used after a clear: pooled lines and stars are returned and the ball, goal and stars hidden
	/// before the map transition, so the next stage starts empty.
	/// </summary>
	public void afterClearChangeStage(int tStageNo)
	{
		clearLineLengths();
		clearStars();

		hideBallGoalStars();

		changeStage(tStageNo);	
	}

	/// <summary>
	/// Animates the current map out based on the next stage. -1 (going home) fades it; a higher
	/// number slides it left to x=-1200; a lower or equal one slides it right to x=1200. initMap
	/// slides the incoming map in from the opposite side. Nothing happens when no stage is shown.
	/// </summary>
	private void usingMapOff(int tAfterStageNo)
	{
		if (_ingStage > 0)
		{
			Map beforeMap = _maps[_ingStage];
			beforeMap.uActionManager.clearAllAction();
			if (tAfterStageNo == -1)
			{
				var action = beforeMap.uActionManager.addAction();
				action.addFadeFromToSpriteRenderer(beforeMap.uImage, 0.3f, Color.white, new Color(1f, 1f, 1f, 0f));
				action.addCallFunc(() => 
				{ 
					beforeMap.gameObject.SetActive(false); 
					// Restores full opacity so a later slide-in, which does not touch the colour,
					// shows the map opaque.
					beforeMap.uImage.color = Color.white; 
				});
				action.onAction();
			}
			else if (tAfterStageNo > _ingStage)
			{
				var action = beforeMap.uActionManager.addAction();
				action.addMoveFromTo(beforeMap.gameObject, 0.3f, beforeMap.transform.localPosition, new Vector3(-1200f, 0f), ActionBase.TimeFuncType.kEaseOutCubic);
				action.addCallFunc(() =>
				{
					beforeMap.gameObject.SetActive(false);	
				});
				action.onAction();
			}
			else
			{
				var action = beforeMap.uActionManager.addAction();
				action.addMoveFromTo(beforeMap.gameObject, 0.3f, beforeMap.transform.localPosition, new Vector3(1200f, 0f), ActionBase.TimeFuncType.kEaseOutCubic);
				action.addCallFunc(() =>
				{
					beforeMap.gameObject.SetActive(false);
				});
				action.onAction();
			}
		}
	}

	/// <summary>
	/// usingMapOff must run before enterStage because initMap overwrites _ingStage. Re-entering the
	/// same stage takes both else branches: initMap clears that map's actions, cancelling the
	/// slide-out, and slides it in from the left.
	/// </summary>
	public void changeStage(int tStageNo)
	{
		usingMapOff(tStageNo);

		enterStage(tStageNo);
	}

	public void enterStage(int tStageNo)
	{
		initMap(tStageNo);

		// Produces labels like "STAGE 007"; Update and playToEdit append the timer part.
		_stageNoString = "STAGE " + _ingStage.ToString("000");
		uStageNo.text = _stageNoString + " | 0.00";

		uInGame.SetActive(true);
		uInGameUI.SetActive(true);
		uOutGameUI.SetActive(false);

		uPopUpResult.show(PopUpResult.ResultType.Enter, _ingStage, 0.0f);
	}

	/// <summary>
	/// playToEdit and the map lookup need _ingStage, so it is reset to -1 only after them. The next
	/// enterStage then fades the map in instead of sliding it.
	/// </summary>
	private void toHome()
	{
		uTutorialDrawLine.gameObject.SetActive(false);
		uTutorialTouchGravity.gameObject.SetActive(false);
		playToEdit();
		clearLineLengths();
		_maps[_ingStage].gameObject.SetActive(false);
		hideBallGoalStars();
		_ingStage = -1;

		uOutGameUI.SetActive(true);
		uInGame.SetActive(false);
		uInGameUI.SetActive(false);
		uStageTable.reloadTable(false);
	}

	/// <summary>
	/// Resets the level for another attempt. It shows the tutorials for stages 1 and 3 and places
	/// the goal and a kinematic ball at the map's markers. Stars still mid-take go back to the
	/// pool, then one star is spawned for each position index not in _settedStarsIndex, so untaken
	/// stars stay and taken ones reappear.
	/// </summary>
	public void showBallGoalStars()
	{
		AudioOnly.play("Birth");

		if (_ingStage == 1)
		{
			uTutorialDrawLine.gameObject.SetActive(true);
		}
		else if (_ingStage == 3)
		{
			uTutorialTouchGravity.startAnimation();
		}

		uGoal.transform.localPosition = _maps[_ingStage].uGoalPosition.localPosition;
		uGoal.show();
		uGoal.gameObject.SetActive(true);

		uBall.reset();
		uBall.setKinematic(true);
		uBall.transform.localPosition = _maps[_ingStage].uBallPosition.localPosition;
		uBall.transform.localEulerAngles = new Vector3(0, 0, 0);
		uBall.startBallAnimation();
		uBall.gameObject.SetActive(true);

		foreach (Star star in _takingStars)
		{
			star.gameObject.SetActive(false);
			_usingStars.Remove(star);
			_unusingStars.Add(star);
		}
		_takingStars.Clear();

		for (int i = 0; i < _maps[_ingStage].uStarPositions.Count; ++i)
		{
			if (!_settedStarsIndex.Contains(i))
			{
				var star = getStar(i);
				star.transform.localPosition = _maps[_ingStage].uStarPositions[i].localPosition;
				star.show();
				star.gameObject.SetActive(true);
			}
		}
	}

	private void hideBallGoalStars()
	{
		uBall.setKinematic(true);
		uBall.gameObject.SetActive(false);
		uGoal.gameObject.SetActive(false);

		clearStars();
	}

	/// <summary>
	/// Resets the HUD star slots: all are hidden, then the first N are shown empty, where N is the
	/// map's star count, so uStageStars needs at least N entries. It also restores the map's base
	/// gravity and the gravity indicator.
	/// </summary>
	public void initStageStars()
	{
		foreach (var s in uStageStars	)
		{
			s.gameObject.SetActive(false);
		}

		for (int i = 0; i < _maps[_ingStage].uStarPositions.Count; ++i)
		{
			uStageStars[i].sprite = BrateLin.ResourcesCache.Sprite.loadSprite("inGameStarEmpty");
			uStageStars[i].gameObject.SetActive(true);
		}

		uBall.resetGravityScale(_maps[_ingStage].uBaseGravity);
		uGravity.showGravity(uBall.getGravityDirection());
	}

	/// <summary>
	/// From the home screen the map fades in at the origin. Otherwise it slides in from x=1200 for
	/// a higher stage, or from x=-1200 for a lower or equal one. _ingStage is updated only after
	/// this comparison and before initStageStars, which reads it.
	/// </summary>
	private void initMap(int tStageNo)
	{
		var ingMap = _maps[tStageNo];
		ingMap.uActionManager.clearAllAction();

		
		if (_ingStage == -1)
		{
			ingMap.transform.localPosition = new Vector3();
			ingMap.uImage.color = new Color(1f, 1f, 1f, 0f);
			ingMap.gameObject.SetActive(true);
			var action = ingMap.uActionManager.addAction();
			action.addFadeFromToSpriteRenderer(ingMap.uImage, 0.3f, new Color(1f, 1f, 1f, 0f), Color.white);
			action.onAction();
		}
		else if (tStageNo > _ingStage)
		{
			ingMap.transform.localPosition = new Vector3(1200f, 0f);
			ingMap.gameObject.SetActive(true);

			var action = ingMap.uActionManager.addAction();
			action.addMoveFromTo(ingMap.gameObject, 0.3f, ingMap.transform.localPosition, new Vector3(0f, 0f), ActionBase.TimeFuncType.kEaseOutCubic);
			action.onAction();
		}
		else
		{
			ingMap.transform.localPosition = new Vector3(-1200f, 0f);
			ingMap.gameObject.SetActive(true);

			var action = ingMap.uActionManager.addAction();
			action.addMoveFromTo(ingMap.gameObject, 0.3f, ingMap.transform.localPosition, new Vector3(0f, 0f), ActionBase.TimeFuncType.kEaseOutCubic);
			action.onAction();
		}

		_ingStage = tStageNo;
		
		initStageStars();
	}

	/// <summary>
	/// Counts a pickup and flies the star to the next HUD slot: the first pickup goes to slot 0,
	/// the second to slot 1, and so on. The star's index is freed so a later reset respawns it.
	/// </summary>
	public void takeStar(Star tStar)
	{
		++_takeStarCount;
		_settedStarsIndex.Remove(tStar.getIndex());
		_takingStars.Add(tStar);

		AudioOnly.play("Birth");
		
		Vector3 localPosition = uStageStars[_takeStarCount - 1].transform.localPosition + uStageStars[_takeStarCount - 1].transform.parent.localPosition;
		// The slot index is copied to a local so the completion callback fills the slot chosen
		// now, even if more stars are taken before it runs.
		int takeStarIndex = _takeStarCount - 1;
		tStar.take(localPosition, () =>
		{
			_takingStars.Remove(tStar);
			tStar.gameObject.SetActive(false);
			uStageStars[takeStarIndex].sprite = BrateLin.ResourcesCache.Sprite.loadSprite("inGameStarFull");
			_unusingStars.Add(tStar);
			_usingStars.Remove(tStar);
		});
	}

	/// <summary>
	/// Switches from editing to play: physics turns on for the ball, and the timer and pickup count
	/// restart.
	/// </summary>
	public void onClickedStartButton()
	{
		AudioOnly.play("Button");

		if (uTutorialDrawLine.gameObject.activeSelf)
		{
			uTutorialDrawLine.gameObject.SetActive(false);
		}

		if (_ingStage == 3)
		{
			uTutorialTouchGravity.touchAnimation();
		}

		uStartButton.gameObject.SetActive(false);
		uEditButton.gameObject.SetActive(true);

		uBall.setKinematic(false);
		uBall.startPlayAnimation();

		_playTime = 0.0f;
		_takeStarCount = 0;
		_isPlaying = true;
	}

	private void Update()
	{
		if (_isPlaying)
		{
			// Unscaled time keeps the timer independent of Time.timeScale.
			_playTime += Time.unscaledDeltaTime;
			uStageNo.text = _stageNoString + " | " + _playTime.ToString("0.00");
		}

		// GetKey is true every frame while the key is held; the activeSelf check stops the popup
		// from being shown again each frame.
		if (Input.GetKey(KeyCode.Escape))
		{
			if (!uPopUpExit.gameObject.activeSelf)
			{
				AudioOnly.play("Button");
				uPopUpExit.show();		
			}
		}
	}

	public void onClickedOptionButton()
	{
		AudioOnly.play("Button");

		uPopUpOption.show();
	}

	public void onClickedHomeButton()
	{
		AudioOnly.play("Button");

		toHome();
	}

	/// <summary>
	/// Aborts a run: HUD stars reset, the ball and stars respawn and play mode ends, while drawn
	/// lines stay.
	/// </summary>
	public void onClickedEditButton()
	{
		AudioOnly.play("Button");

		initStageStars();

		dieGame();

		if (_ingStage == 1)
		{
			uTutorialDrawLine.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Stops a run if needed, then returns the most recent stroke's segments to the pool and drops
	/// that stroke from the history.
	/// </summary>
	public void onClickedBackStepButton()
	{
		AudioOnly.play("Button");
		if (_isPlaying)
		{
			onClickedEditButton();
		}

		if (_ingStage == 1)
		{
			uTutorialDrawLine.gameObject.SetActive(true);
		}

		if (_lastLines.Count <= 0)
		{
			return;
		}

		List<LineLength> lastLine = _lastLines[_lastLines.Count - 1];
		foreach (var c in lastLine)
		{
			c.gameObject.SetActive(false);
			_usingLineLengths.Remove(c);
			_unusingLineLengths.Add(c);
		}

		_lastLines.RemoveAt(_lastLines.Count - 1);
	}

	/// <summary>
	/// Stops a run if needed and removes all drawn lines.
	/// </summary>
	public void onClickedResetButton()
	{
		AudioOnly.play("Button");
		if (_isPlaying)
		{
			onClickedEditButton();
		}

		clearLineLengths();

		if (_ingStage == 1)
		{
			uTutorialDrawLine.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Ignores calls outside play, so only the first goal of a run counts. It unlocks the next
	/// stage, keeps the higher star count and saves before the ball's goal animation. The editing
	/// buttons stay disabled until that animation's callback.
	/// </summary>
	public void goal()
	{
		if (!_isPlaying)
		{
			return;
		}

		_isPlaying = false;

		uEditButton.interactable = false;
		uResetButton.interactable = false;
		uBackStepButton.interactable = false;

		// Progress is stored per stage under its number as a string; for example, clearing stage 4
		// sets kIsOpen under key "5".
		_userData[(_ingStage + 1).ToString("0")][CET.kIsOpen].ToBool = true;
		
		if (_userData[_ingStage.ToString("0")][CET.kStarCount].ToInt < _takeStarCount)
		{
			_userData[_ingStage.ToString("0")][CET.kStarCount].ToInt = _takeStarCount;
		}

		DataController.saveJsonToFile(_userData, "UserData", false);

		uBall.goal(uGoal.transform.localPosition,
			() =>
			{
				uGoal.goal();
				uEditButton.interactable = true;
				uResetButton.interactable = true;
				uBackStepButton.interactable = true;

				uStartButton.gameObject.SetActive(true);
				uEditButton.gameObject.SetActive(false);

				checkAdsRestTime();

				// An interstitial plays only without ad removal, when one is ready, and 120 s
				// after the last recorded view; the new time is saved before showing. TitleScene
				// stamps this time at launch, so no ad appears in the first 120 s.
				if (!_userData[CET.kAdsDelete].ToBool && AdsManager.isReadyInterstitial())
				{					if (_userData[CET.kAdsViewTime].ToLong + 1200000000L <= System.DateTime.Now.Ticks)
					{
						_userData[CET.kAdsViewTime].ToLong = System.DateTime.Now.Ticks;
						DataController.saveJsonToFile(_userData, "UserData", false);
						AdsManager.showInterstitial();
					}
				}

				uTutorialTouchGravity.gameObject.SetActive(false);

				uPopUpResult.show(PopUpResult.ResultType.Clear, _ingStage, _playTime, _takeStarCount);
			});
	}

	/// <summary>
	/// Respawns the level first, then returns to edit mode.
	/// </summary>
	private void dieGame()
	{
		showBallGoalStars();
		playToEdit();
	}

	/// <summary>
	/// Restores the map's base gravity, resets the timer label, swaps Edit back to Start and leaves
	/// play mode.
	/// </summary>
	private void playToEdit()
	{
		uBall.resetGravityScale(_maps[_ingStage].uBaseGravity);
		uGravity.showGravity(uBall.getGravityDirection());
		uStageNo.text = _stageNoString + " | 0.00";
		uStartButton.gameObject.SetActive(true);
		uEditButton.gameObject.SetActive(false);
		_isPlaying = false;
	}

	/// <summary>
	/// During play a touch flips gravity. In edit mode it opens a new stroke in _lastLines whose
	/// first segment starts at the touch point.
	/// </summary>
	public void onPointerDown(Vector2 tPosition)
	{
		if (_isPlaying)
		{
			uBall.reverseGravity();
			uGravity.showGravity(uBall.getGravityDirection());
		}
		else
		{
			if (uTutorialDrawLine.gameObject.activeSelf)
			{
				uTutorialDrawLine.gameObject.SetActive(false);
			}
			_lastLines.Add(new List<LineLength>());

			_ingLine = getLineLength();
			_ingLine.setStart(new Vector3(tPosition.x, tPosition.y));
			_lastLines[_lastLines.Count - 1].Add(_ingLine);
		}
	}

	/// <summary>
	/// Each drag event ends the current segment at the finger and starts a new one there, so a
	/// stroke becomes a chain of short segments. Does nothing when no stroke is in progress, such
	/// as a drag that began during play.
	/// </summary>
	public void onDrag(Vector2 tPosition)
	{
		if (_isPlaying)
		{

		}
		else
		{
			if (_lastLines.Count <= 0 || _ingLine == null)
			{
				return;
			}
			
			if (_ingLine != null)
			{
				_ingLine.setEnd(new Vector3(tPosition.x, tPosition.y));
			}

			_ingLine = getLineLength();
			_ingLine.setStart(new Vector3(tPosition.x, tPosition.y));
			_lastLines[_lastLines.Count - 1].Add(_ingLine);
		}
	}

	/// <summary>
	/// Closes the last segment at release and clears _ingLine in both modes, so drags after release
	/// are ignored until the next press.
	/// </summary>
	public void onPointerUp(Vector2 tPosition)
	{
		if (_isPlaying)
		{

		}
		else
		{
			if (_ingStage == 1)
			{
				uTutorialDrawLine.gameObject.SetActive(true);
            }

			if (_ingLine != null)
			{
				_ingLine.setEnd(new Vector3(tPosition.x, tPosition.y));
			}
		}
		_ingLine = null;
	}

	/// <summary>
	/// Takes the last pooled segment, or instantiates the LineLength prefab under uObjectsContainer
	/// when the pool is empty; either way it is tracked as in use.
	/// </summary>
	private LineLength getLineLength()
	{
		LineLength lineLength;
		if (_unusingLineLengths.Count > 0)
		{
			lineLength = _unusingLineLengths[_unusingLineLengths.Count - 1];
			_unusingLineLengths.Remove(lineLength);
		}
		else
		{
			lineLength = GameObject.Instantiate(BrateLin.ResourcesCache.GameObject.loadGameObject("Prefabs/LineLength")).GetComponent<LineLength>();
			lineLength.transform.SetParent(uObjectsContainer.transform, false);
		}
		_usingLineLengths.Add(lineLength);

		return lineLength;
	}

	/// <summary>
	/// Returns every in-use segment to the pool and drops all undo history.
	/// </summary>
	private void clearLineLengths()
	{
		foreach (var c in _usingLineLengths)
		{
			c.gameObject.SetActive(false);
			_unusingLineLengths.Add(c);
		}
		_usingLineLengths.Clear();
		_lastLines.Clear();
	}

	/// <summary>
	/// Pooled like getLineLength; new stars get uTestScene set to this scene. reset() runs on every
	/// star, reused or new, and its index is recorded as set.
	/// </summary>
	private Star getStar(int tIndex)
	{
		Star star;
		if (_unusingStars.Count > 0)
		{
			star = _unusingStars[_unusingStars.Count - 1];
			_unusingStars.Remove(star);
		}
		else
		{
			star = GameObject.Instantiate(BrateLin.ResourcesCache.GameObject.loadGameObject("Prefabs/Star")).GetComponent<Star>();
			star.transform.SetParent(uObjectsContainer.transform, false);
			star.uTestScene = this;
		}

		star.reset();
		star.setIndex(tIndex);
		_settedStarsIndex.Add(tIndex);
		_usingStars.Add(star);

		return star;
	}

	/// <summary>
	/// Stars mid-take are still in _usingStars, so they are returned here too.
	/// </summary>
	private void clearStars()
	{
		foreach (var c in _usingStars)
		{
			c.gameObject.SetActive(false);
			_unusingStars.Add(c);
		}
		_usingStars.Clear();
		_settedStarsIndex.Clear();
		_takingStars.Clear();
	}

	/// <summary>
	/// If the local total exceeds the last reported total, it reports first; the report callback
	/// calls back here, the totals now match and the UI opens. Without login it sets
	/// _isCalledLeaderboard and logs in, and the login callback re-enters here.
	/// </summary>
	public void showGoogleLeaderboard()
	{
		AudioOnly.play("Button");
		if (Social.localUser.authenticated)
		{
			long totalScore = getTotalScore();
			if (_userData[CET.kTotalSavedScore].ToLong < totalScore)
			{
				_isCalledLeaderboard = true;
				addScoreToLeaderBoard();
			}
			else
			{
				((PlayGamesPlatform)Social.Active).ShowLeaderboardUI("YOUR_LEADERBOARD_ID"); 
				_isCalledLeaderboard = false;
			}
		}
		else
		{
			_isCalledLeaderboard = true;
			googleLogin();
		}
	}

	/// <summary>
	/// Sums best scores of stages 1 to kClearedStageNo. For example, bests of 100, 250 and 80 for
	/// three cleared stages give 430; none cleared gives 0.
	/// </summary>
	private long getTotalScore()
	{
		int clearedStageNo = _userData[CET.kClearedStageNo].ToInt;
		long totalScore = 0;
		for (int i = 1; i <= clearedStageNo; ++i)
		{
			totalScore += _userData[i.ToString("0")][CET.kBestScore].ToLong;
		}

		return totalScore;
	}

	/// <summary>
	/// The flag is cleared as soon as the report is sent, before its callback runs. Only a
	/// successful report saves the total and reopens the leaderboard.
	/// </summary>
	private void addScoreToLeaderBoard()
	{
		if (Social.localUser.authenticated)
		{
			long totalScore = getTotalScore();
			Social.ReportScore(totalScore, "YOUR_LEADERBOARD_ID", (bool isSuccess) =>
			{
				if (isSuccess)
				{
					_userData[CET.kTotalSavedScore].ToLong = totalScore;
					DataController.saveJsonToFile(_userData, "UserData", false);

					showGoogleLeaderboard();
				}
			});

			_isCalledLeaderboard = false;
		}
		else
		{
			googleLogin();
		}
	}

	/// <summary>
	/// Saves the login result so Start logs in again on the next launch. Success with
	/// _isCalledLeaderboard set continues to the leaderboard; failure cancels that request.
	/// </summary>
	private void googleLogin()
	{
		Social.localUser.Authenticate((bool tIsSuccess) => 
		{
			if (tIsSuccess)
			{
				_userData[CET.kIsGoogleLogined].ToBool = true;
				if (_isCalledLeaderboard)
				{
					showGoogleLeaderboard();
				}
			}
			else
			{
				_userData[CET.kIsGoogleLogined].ToBool = false;
				_isCalledLeaderboard = false;
			}

			DataController.saveJsonToFile(_userData, "UserData", false);
		});
	}

	/// <summary>
	/// Signs out through Play Games; the kIsGoogleLogined flag in _userData is left as it is.
	/// </summary>
	private void googleLogout()
	{
		((PlayGamesPlatform)Social.Active).SignOut();
	}
}
