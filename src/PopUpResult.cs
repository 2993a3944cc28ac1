/*
 * Drives a stage popup in two modes: before play (Enter) it shows the stage number, the stage's
 * saved stars and best score, and after a clear (Clear) it computes a score from the clear time
 * and stars taken, stores a new best, and shows time, score and stars. show fills and lays out the
 * widgets, and on the first call after the popup was hidden (marked by _stageNo being -1) it
 * queues staggered slide-and-fade actions on the ActionManager. The button handlers read the
 * _stageNo and _type left by show to start or replay, switch stages or go home. The ranking button
 * runs a chain of login, score report and leaderboard display, with callbacks re-entering
 * showGoogleLeaderboard until the saved and best scores match or a step fails. Every method shares
 * one user-data JSON object, loaded once and written back to the "UserData" file after each
 * change.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopUpResult : MonoBehaviour
{
    /// <summary>
    /// Scene controller that supplies each stage's maximum star count and performs stage changes,
    /// replays and the return home.
    /// </summary>
    public TestScene uTestScene;
    public GameObject uResult;
    public Text uResultTitle;
    public Text uResultTime;
    public Text uResultScore;
    public Text uStageNo;
    public GameObject uStars;
    public Image uStar1;
    public Image uStar2;
    public Image uStar3;
    public StarEffect uEffect1;
    public StarEffect uEffect2;
    public StarEffect uEffect3;
    public Text uBestScore;
    public GameObject uButtons;
    public GameObject uTopButtons;
    public GameObject uBottomButtons;
    public Button uStartButton;
    public Button uPrevButton;
    public Button uNextButton;
    public Button uRankingButton;
    public Button uHomeButton;
    public Button uGoogleLinkButton;
    /// <summary>
    /// Backdrop image that fades from clear to 40% black the first time the popup opens.
    /// </summary>
    public Image uDimmed;
    public ActionManager uActionManager;

    /// <summary>
    /// -1 means the popup is hidden; show stores the current stage here, and onClickedStart and
    /// onClickedHome reset it so the next show replays the opening animations.
    /// </summary>
    private int _stageNo = -1;
    /// <summary>
    /// User-data JSON loaded lazily by show and reused by every handler, so show must run before
    /// any click handler reads it.
    /// </summary>
    private CVJson _userData;
    /// <summary>
    /// Mode of the last show call; the start, prev and next handlers branch on it.
    /// </summary>
    private ResultType _type;

    public PopUpOk uTutorialMenu; 

    /// <summary>
    /// Enter opens the popup before playing a stage; Clear opens it after the stage is finished.
    /// </summary>
    public enum ResultType
    {
        Enter,
        Clear
    }

    /// <summary>
    /// Set when a leaderboard display is still owed after a login or score report finishes; the
    /// login callback reads it to resume the chain.
    /// </summary>
    bool _isCalledLeaderboard = false;

    /// <summary>
    /// tClearTime and tTakeStarCount are used only in Clear mode; Enter calls can leave them at 0.
    /// </summary>
    public void show(ResultType tType, int tStageNo, float tClearTime = 0, int tTakeStarCount = 0)
    {
        // Load once and keep the same object, so later edits and saves all act on one copy.
        if (_userData == null)
        {
            _userData = DataController.loadFileToJson("UserData");
        }

        _type = tType;

        // The previous value tells whether this is a fresh opening (-1) or a refresh while the
        // popup is already up, in which case no animations are queued.
        int tOldStageNo = _stageNo;
        _stageNo = tStageNo;

        if (tOldStageNo == -1)
        {
            // Drops any actions left from an earlier opening before the dim fade and the entry
            // animations are queued.
            uActionManager.clearAllAction();
            ActionData tAction1 = uActionManager.addAction();
            tAction1.addFadeFromTo(uDimmed, 0.2f, Color.clear, new Color(0, 0, 0, 0.4f));
            tAction1.onAction();
        }

        // A stage with zero maximum stars gets the layout without the star row in both modes.
        int tMaxStarCount = uTestScene.getMaxStarForStage(_stageNo);

        if (tType == ResultType.Clear)
        {
            // 50 minus the clear time, times 25, floored and clamped at zero, plus 2500 per star;
            // e.g. 12.3 s and 2 stars gives floor(37.7 × 25) = 942, plus 5000, for 5942, and any
            // time of 50 s or more adds nothing from time.
            long tScore = Mathf.Max(0, Mathf.FloorToInt((50.0f - tClearTime) * 25.0f));
            tScore += (tTakeStarCount * 2500);

            // A new score is stored when no positive best exists yet or the new score beats it; an
            // equal score changes nothing and skips the save.
            if (_userData[_stageNo.ToString("0")][CET.kBestScore].ToLong <= 0 || _userData[_stageNo.ToString("0")][CET.kBestScore].ToLong < tScore)
            {
                _userData[_stageNo.ToString("0")][CET.kBestScore].ToLong = tScore;

                // The cleared-stage number only moves forward, and only while a new best is being
                // recorded.
                if (_userData[CET.kClearedStageNo].ToInt < _stageNo)
                {
                    _userData[CET.kClearedStageNo].ToInt = _stageNo;
                }

                DataController.saveJsonToFile(_userData, "UserData");
            }
        }

        // Read after the possible update above, so a Clear call with a new record shows that
        // record at once.
        if (_userData[_stageNo.ToString("0")][CET.kBestScore].ToLong > 0)
        {
            uBestScore.text = "BEST SCORE : " + _userData[_stageNo.ToString("0")][CET.kBestScore].ToLong.ToString("0");
            uBestScore.gameObject.SetActive(true);
        }
        else
        {
            uBestScore.gameObject.SetActive(false);
        }

        // Prev exists for every stage but the first.
        uPrevButton.gameObject.SetActive((_stageNo > 1));
        // Next needs the following stage marked open in user data and that stage to be at most 70.
        uNextButton.gameObject.SetActive(_userData[(_stageNo + 1).ToString("0")][CET.kIsOpen].ToBool && !((_stageNo + 1) > 70));

        // Enter mode: start button, stage number and saved stars; the result panel stays hidden.
        if (tType == ResultType.Enter)
        {
            uStartButton.image.sprite = BrateLin.ResourcesCache.Sprite.loadSprite("buttonStart");
            uStageNo.text = "STAGE - " + _stageNo.ToString("000");
            uResult.SetActive(false);

            // The three stars are filled from the stage's saved star count, so the count shown is
            // the best stored, not any live run.
            if (tMaxStarCount > 0)
            {
                int tStarCount = _userData[tStageNo.ToString("0")][CET.kStarCount].ToInt;

                if (tStarCount >= 1)
                {
                    uStar1.sprite = BrateLin.ResourcesCache.Sprite.loadSprite("endStarFull");
                }
                else
                {
                    uStar1.sprite = BrateLin.ResourcesCache.Sprite.loadSprite("endStarEmpty");
                }

                if (tStarCount >= 2)
                {
                    uStar2.sprite = BrateLin.ResourcesCache.Sprite.loadSprite("endStarFull");
                }
                else
                {
                    uStar2.sprite = BrateLin.ResourcesCache.Sprite.loadSprite("endStarEmpty");
                }

                if (tStarCount >= 3)
                {
                    uStar3.sprite = BrateLin.ResourcesCache.Sprite.loadSprite("endStarFull");
                }
                else
                {
                    uStar3.sprite = BrateLin.ResourcesCache.Sprite.loadSprite("endStarEmpty");
                }

                uStar1.gameObject.SetActive(true);
                uStar2.gameObject.SetActive(true);
                uStar3.gameObject.SetActive(true);

                // Layout shifts up when the best-score line is present: stage number at 180, stars
                // at 93, best score at 8; without it the stage number sits at 130 and the stars at
                // 43.
                uButtons.transform.localPosition = new Vector3(0, 0);

                if (uBestScore.gameObject.activeSelf)
                {
                    uStageNo.transform.localPosition = new Vector3(0, 180);
                    uStars.transform.localPosition = new Vector3(0, 93);
                    uBestScore.transform.localPosition = new Vector3(0, 8);
                }
                else
                {
                    uStageNo.transform.localPosition = new Vector3(0, 130);
                    uStars.transform.localPosition = new Vector3(0, 43);
                }

                // Each group starts 0.1 s after the one before; with stars and a best score that
                // gives stage number 0, stars 0.1, best score 0.2, top buttons 0.3 and bottom
                // buttons 0.4 seconds.
                if (tOldStageNo == -1)
                {
                    float tDelay = 0.0f;
                    moveAnimation(uStageNo.gameObject, tDelay, uStageNo.transform.localPosition);
                    fadeInAnimation(uStageNo, tDelay);
                    tDelay += 0.1f;

                    moveAnimation(uStars, tDelay, uStars.transform.localPosition);
                    fadeInAnimation(uStar1, tDelay);
                    fadeInAnimation(uStar2, tDelay);
                    fadeInAnimation(uStar3, tDelay);
                    tDelay += 0.1f;


                    if (uBestScore.gameObject.activeSelf)
                    {
                        moveAnimation(uBestScore.gameObject, tDelay, uBestScore.transform.localPosition);
                        fadeInAnimation(uBestScore, tDelay);
                        tDelay += 0.1f;
                    }

                    // The position set here is read back on the next line as the animation's end
                    // point.
                    uTopButtons.transform.localPosition = new Vector3(0, 0);
                    moveAnimation(uTopButtons, tDelay, uTopButtons.transform.localPosition);
                    // Only visible stage buttons are faded, so hidden ones keep their alpha
                    // untouched.
                    if (uPrevButton.gameObject.activeSelf) fadeInAnimation(uPrevButton.image, tDelay);
                    if (uNextButton.gameObject.activeSelf) fadeInAnimation(uNextButton.image, tDelay);
                    fadeInAnimation(uStartButton.image, tDelay);
                    tDelay += 0.1f;


                    uBottomButtons.transform.localPosition = new Vector3(0, 0);
                    moveAnimation(uBottomButtons, tDelay, uBottomButtons.transform.localPosition);
                    fadeInAnimation(uRankingButton.image, tDelay);
                    fadeInAnimation(uHomeButton.image, tDelay);
                    fadeInAnimation(uGoogleLinkButton.image, tDelay);
                }
            }
            else
            {
                // No stars on this stage, so the star row is hidden and the remaining lines move
                // to fill its place.
                uStar1.gameObject.SetActive(false);
                uStar2.gameObject.SetActive(false);
                uStar3.gameObject.SetActive(false);

                uButtons.transform.localPosition = new Vector3(0, 0);
                
                uStageNo.transform.localPosition = new Vector3(0, 130);

                if (uBestScore.gameObject.activeSelf)
                {
                    // Left in place when there is no best score, since the line is inactive then.
                    uBestScore.transform.localPosition = new Vector3(0, 35);
                }

                // Same stagger as the star layout, minus the star step, so every later group
                // starts 0.1 s earlier.
                if (tOldStageNo == -1)
                {
                    float tDelay = 0.0f;
                    moveAnimation(uStageNo.gameObject, tDelay, uStageNo.transform.localPosition);
                    fadeInAnimation(uStageNo, tDelay);
                    tDelay += 0.1f;

                    if (uBestScore.gameObject.activeSelf)
                    {
                        moveAnimation(uBestScore.gameObject, tDelay, uBestScore.transform.localPosition);
                        fadeInAnimation(uBestScore, tDelay);
                        tDelay += 0.1f;
                    }

                    uTopButtons.transform.localPosition = new Vector3(0, 0);
                    moveAnimation(uTopButtons, tDelay, uTopButtons.transform.localPosition);
                    if (uPrevButton.gameObject.activeSelf) fadeInAnimation(uPrevButton.image, tDelay);
                    if (uNextButton.gameObject.activeSelf) fadeInAnimation(uNextButton.image, tDelay);
                    fadeInAnimation(uStartButton.image, tDelay);
                    tDelay += 0.1f;

                    uBottomButtons.transform.localPosition = new Vector3(0, 0);
                    moveAnimation(uBottomButtons, tDelay, uTopButtons.transform.localPosition);
                    fadeInAnimation(uRankingButton.image, tDelay);
                    fadeInAnimation(uHomeButton.image, tDelay);
                    fadeInAnimation(uGoogleLinkButton.image, tDelay);
                }
            }

            // Activated after its position and animations are set up.
            uStageNo.gameObject.SetActive(true);
        }
        else
        {
            // Clear mode: the start button becomes a replay button and the stage number is
            // replaced by the result panel.
            uStartButton.image.sprite = BrateLin.ResourcesCache.Sprite.loadSprite("replay");
            uStageNo.gameObject.SetActive(false);

            uResultTitle.text = "STAGE CLEAR";
            // Time is truncated, not rounded, to two decimals; 12.348 s becomes floor(1234.8) /
            // 100 = 12.34, shown as "12.34 sec".
            uResultTime.text = "TIME : " + (Mathf.Floor(tClearTime * 100.0f) / 100.0f).ToString("0.00") + " sec";

            // Same formula as the one used for the best score above, so the score shown equals the
            // score saved; both must change together.
            long tScore = Mathf.Max(0, Mathf.FloorToInt((50.0f - tClearTime) * 25.0f));
            tScore += (tTakeStarCount * 2500);
            uResultScore.text = "SCORE : " + tScore.ToString("0");

            if (tMaxStarCount > 0)
            {
                // Stars here come from this run's tTakeStarCount rather than from saved data.
                if (tTakeStarCount >= 1)
                {
                    uStar1.sprite = BrateLin.ResourcesCache.Sprite.loadSprite("endStarFull");
                }
                else
                {
                    uStar1.sprite = BrateLin.ResourcesCache.Sprite.loadSprite("endStarEmpty");
                }

                if (tTakeStarCount >= 2)
                {
                    uStar2.sprite = BrateLin.ResourcesCache.Sprite.loadSprite("endStarFull");
                }
                else
                {
                    uStar2.sprite = BrateLin.ResourcesCache.Sprite.loadSprite("endStarEmpty");
                }

                if (tTakeStarCount >= 3)
                {
                    uStar3.sprite = BrateLin.ResourcesCache.Sprite.loadSprite("endStarFull");
                }
                else
                {
                    uStar3.sprite = BrateLin.ResourcesCache.Sprite.loadSprite("endStarEmpty");
                }

                uStar1.gameObject.SetActive(true);
                uStar2.gameObject.SetActive(true);
                uStar3.gameObject.SetActive(true);

                // Star layout from the top: title 224, stars 142, time 66, score 24, best score
                // -18, with the button block moved down 24 to make room.
                uResultTitle.transform.localPosition = new Vector3(0, 224);
                uStars.transform.localPosition = new Vector3(0, 142);
                uResultTime.transform.localPosition = new Vector3(0, 66);
                uResultScore.transform.localPosition = new Vector3(0, 24);
                uBestScore.transform.localPosition = new Vector3(0, -18);

                uButtons.transform.localPosition = new Vector3(0, -24);

                if (tOldStageNo == -1)
                {
                    float tDelay = 0.0f;

                    moveAnimation(uResultTitle.gameObject, tDelay, uResultTitle.transform.localPosition);
                    fadeInAnimation(uResultTitle, tDelay);
                    tDelay += 0.1f;

                    moveAnimation(uStars, tDelay, uStars.transform.localPosition);
                    // Each star's sparkle effect runs at the end of that star's fade, and only for
                    // stars earned in this run; e.g. with 2 stars the first two effects play and
                    // the third star only fades in.
                    fadeInAnimation(uStar1, tDelay, () =>
                    {
                        if (tTakeStarCount >= 1) uEffect1.show();
                    });
                    fadeInAnimation(uStar2, tDelay, () =>
                    {
                        if (tTakeStarCount >= 2) uEffect2.show();
                    });
                    fadeInAnimation(uStar3, tDelay, () =>
                    {
                        if (tTakeStarCount >= 3) uEffect3.show();
                    });
                    tDelay += 0.1f;

                    moveAnimation(uResultTime.gameObject, tDelay, uResultTime.transform.localPosition);
                    fadeInAnimation(uResultTime, tDelay);
                    tDelay += 0.1f;

                    moveAnimation(uResultScore.gameObject, tDelay, uResultScore.transform.localPosition);
                    fadeInAnimation(uResultScore, tDelay);
                    tDelay += 0.1f;

                    // Animated whatever the best-score state; when no positive best exists the
                    // line is inactive and the fade has no visible effect.
                    moveAnimation(uBestScore.gameObject, tDelay, uBestScore.transform.localPosition);
                    fadeInAnimation(uBestScore, tDelay);
                    tDelay += 0.1f;

                    uTopButtons.transform.localPosition = new Vector3(0, 0);
                    moveAnimation(uTopButtons, tDelay, uTopButtons.transform.localPosition);
                    if (uPrevButton.gameObject.activeSelf) fadeInAnimation(uPrevButton.image, tDelay);
                    if (uNextButton.gameObject.activeSelf) fadeInAnimation(uNextButton.image, tDelay);
                    fadeInAnimation(uStartButton.image, tDelay);
                    tDelay += 0.1f;


                    uBottomButtons.transform.localPosition = new Vector3(0, 0);
                    moveAnimation(uBottomButtons, tDelay, uBottomButtons.transform.localPosition);
                    fadeInAnimation(uRankingButton.image, tDelay);
                    fadeInAnimation(uHomeButton.image, tDelay);
                    fadeInAnimation(uGoogleLinkButton.image, tDelay);
                }
            }
            else
            {
                uStar1.gameObject.SetActive(false);
                uStar2.gameObject.SetActive(false);
                uStar3.gameObject.SetActive(false);

                // Without stars the lines move down to fill the row's space: title 160, time 92,
                // score 50, best score 8, with buttons at 0.
                uResultTitle.transform.localPosition = new Vector3(0, 160);
                uResultTime.transform.localPosition = new Vector3(0, 92);
                uResultScore.transform.localPosition = new Vector3(0, 50);
                uBestScore.transform.localPosition = new Vector3(0, 8);

                uButtons.transform.localPosition = new Vector3(0, 0);

                if (tOldStageNo == -1)
                {
                    float tDelay = 0.0f;

                    moveAnimation(uResultTitle.gameObject, tDelay, uResultTitle.transform.localPosition);
                    fadeInAnimation(uResultTitle, tDelay);
                    tDelay += 0.1f;

                    moveAnimation(uResultTime.gameObject, tDelay, uResultTime.transform.localPosition);
                    fadeInAnimation(uResultTime, tDelay);
                    tDelay += 0.1f;

                    moveAnimation(uResultScore.gameObject, tDelay, uResultScore.transform.localPosition);
                    fadeInAnimation(uResultScore, tDelay);
                    tDelay += 0.1f;

                    moveAnimation(uBestScore.gameObject, tDelay, uBestScore.transform.localPosition);
                    fadeInAnimation(uBestScore, tDelay);
                    tDelay += 0.1f;

                    uTopButtons.transform.localPosition = new Vector3(0, 0);
                    moveAnimation(uTopButtons, tDelay, uTopButtons.transform.localPosition);
                    if (uPrevButton.gameObject.activeSelf) fadeInAnimation(uPrevButton.image, tDelay);
                    if (uNextButton.gameObject.activeSelf) fadeInAnimation(uNextButton.image, tDelay);
                    fadeInAnimation(uStartButton.image, tDelay);
                    tDelay += 0.1f;

                    uBottomButtons.transform.localPosition = new Vector3(0, 0);
                    moveAnimation(uBottomButtons, tDelay, uBottomButtons.transform.localPosition);
                    fadeInAnimation(uRankingButton.image, tDelay);
                    fadeInAnimation(uHomeButton.image, tDelay);
                    fadeInAnimation(uGoogleLinkButton.image, tDelay);
                }

            }

            // The result panel becomes visible only after its texts and positions are filled.
            uResult.SetActive(true);
        }

        // The start button's sprite was just swapped between start and replay images, so its size
        // is reset to match the new sprite.
        uStartButton.image.SetNativeSize();

        this.gameObject.SetActive(true);
    }

    /// <summary>
    /// Slides the target up from 30 units below tAfterPosition to tAfterPosition over 0.3 s after
    /// the given delay.
    /// </summary>
    private void moveAnimation(GameObject tTarget, float tDelayedTime, Vector3 tAfterPosition)
    {
        ActionData tAction = uActionManager.addAction();
        tAction.addDelayTime(tDelayedTime);
        tAction.addMoveFromTo(tTarget, 0.3f, tAfterPosition + new Vector3(0, -30.0f), tAfterPosition);
        tAction.onAction();
    }

    /// <summary>
    /// Fades an image from transparent white to opaque white over 0.3 s after the delay, then runs
    /// tEndAction if one is given.
    /// </summary>
    private void fadeInAnimation(Image tTarget, float tDelayedTime, System.Action tEndAction = null)
    {
        // Alpha is zeroed at once so the element stays invisible during the delay rather than
        // showing at full opacity until its fade begins.
        tTarget.color = new Color(1, 1, 1, 0);

        ActionData tAction = uActionManager.addAction();
        tAction.addDelayTime(tDelayedTime);
        tAction.addFadeFromTo(tTarget, 0.3f, new Color(1, 1, 1, 0), Color.white);

        if (tEndAction != null)
        {
            // Added after the fade step, so the callback fires only when the fade has ended.
            tAction.addCallFunc(tEndAction);
        }

        tAction.onAction();
    }

    /// <summary>
    /// Text version of the same fade; it takes no end callback.
    /// </summary>
    private void fadeInAnimation(Text tTarget, float tDelayedTime)
    {
        tTarget.color = new Color(1, 1, 1, 0);

        ActionData tAction = uActionManager.addAction();
        tAction.addDelayTime(tDelayedTime);
        tAction.addFadeFromToText(tTarget, 0.3f, new Color(1, 1, 1, 0), Color.white);
        tAction.onAction();
    }

    /// <summary>
    /// Closes the popup and starts the stage, showing the tutorial menu the first time and possibly
    /// an interstitial ad.
    /// </summary>
    public void onClickedStart()
    {
        AudioOnly.play("Button");

        // After a clear the stage's stars are reset so the replay begins like a fresh attempt.
        if (_type == ResultType.Clear)
        {
            uTestScene.initStageStars();
        }

        // On the first start, ball, goal and stars are shown and the ad check runs only in the
        // tutorial menu's callback rather than at once.
        if (_userData[CET.kTutorialMenu].ToBool == false)
        {
            uTutorialMenu.show(() =>
            {
                uTestScene.showBallGoalStars();
                uTestScene.checkAdsRestTime();
			    
			    if (_userData[CET.kAdsDelete].ToBool == false)
                {
                    if (AdsManager.isReadyInterstitial() == true)
				    {
                        // DateTime ticks are 100 ns, so 3000000000 ticks is 300 seconds; an ad is
                        // shown at most once every five minutes.
                        if (_userData[CET.kAdsViewTime].ToLong + 3000000000L <= System.DateTime.Now.Ticks)
					    {
						    // The view time is stored and saved before the ad is shown, so the
						    // five-minute gap counts from this moment.
						    _userData[CET.kAdsViewTime].ToLong = System.DateTime.Now.Ticks;
						    DataController.saveJsonToFile(_userData, "UserData");
						    
						    AdsManager.showInterstitial();
					    }
				    }
                }
            });

            // The flag is stored when the menu is requested, so every later start takes the direct
            // branch below.
            _userData[CET.kTutorialMenu].ToBool = true;
            DataController.saveJsonToFile(_userData, "UserData");
        }
        else
        {
            // Same start sequence and ad check as the tutorial callback, run at once.
            uTestScene.showBallGoalStars();
            uTestScene.checkAdsRestTime();

		    if (_userData[CET.kAdsDelete].ToBool == false)
            {
                if (AdsManager.isReadyInterstitial() == true)
			    {
                    if (_userData[CET.kAdsViewTime].ToLong + 3000000000L <= System.DateTime.Now.Ticks)
				    {
					    _userData[CET.kAdsViewTime].ToLong = System.DateTime.Now.Ticks;
					    DataController.saveJsonToFile(_userData, "UserData");
					
					    AdsManager.showInterstitial();
				    }
			    }
            }
        }

        // Hides the popup and resets the stage marker so the next show plays the opening
        // animations again.
        this.gameObject.SetActive(false);
        _stageNo = -1;
    }

    /// <summary>
    /// Enter mode goes straight to the previous stage; Clear mode goes through the scene's
    /// after-clear stage change.
    /// </summary>
    public void onClickedPrev()
    {
        AudioOnly.play("Button");

        if (_type == ResultType.Enter)
        {
            uTestScene.changeStage(_stageNo - 1);
        }
        else
        {
            uTestScene.afterClearChangeStage(_stageNo - 1);
        }
    }

    /// <summary>
    /// Mirror of onClickedPrev for the following stage; the button is only active when that stage
    /// is open and within 70.
    /// </summary>
    public void onClickedNext()
    {
        AudioOnly.play("Button");

        if (_type == ResultType.Enter)
        {
            uTestScene.changeStage(_stageNo + 1);
        }
        else
        {
            uTestScene.afterClearChangeStage(_stageNo + 1);
        }
    }

    /// <summary>
    /// Opens the game's store page: through the store app's own link on Android, and through the
    /// web page in the Windows editor; other platforms do nothing.
    /// </summary>
    public void onClickedGoogleLink()
    {
        AudioOnly.play("Button");

        if (Application.platform == RuntimePlatform.Android)
        {
            Application.OpenURL("market://details?id=com.ObmeRen.LineCosmo");
        }
        else if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.ObmeRen.LineCosmo");
        }
    }
	

    /// <summary>
    /// The leaderboard shown is the one for the stage currently in _stageNo.
    /// </summary>
    public void onClickedRanking()
    {
        AudioOnly.play("Button");

        // Show google Leaderboard
        showGoogleLeaderboard();
    }

    /// <summary>
    /// Hides the popup and resets the stage marker before handing control back to the scene's home
    /// handling.
    /// </summary>
    public void onClickedHome()
    {
        this.gameObject.SetActive(false);
        _stageNo = -1;

        uTestScene.onClickedHomeButton();
    }

    /// <summary>
    /// Shows the stage leaderboard, first logging in or reporting the best score when needed; the
    /// report and login callbacks call back here to finish the display.
    /// </summary>
    private void showGoogleLeaderboard()
    {
        if (Social.localUser.authenticated == true)
        {
            // The local best score is compared with the last score the leaderboard accepted for
            // this stage.
            long tNewScore = _userData[_stageNo.ToString("0")][CET.kBestScore].ToLong;

            // A best score newer than the reported one is sent first; the report callback comes
            // back here, where the two now match and the board opens.
            if (_userData[_stageNo.ToString("0")][CET.kSavedScore].ToLong < tNewScore)
            {
                // Go to leaderboard after add new score
                _isCalledLeaderboard = true;
                addScoreToLeaderBoard();
            }
            else
            {
                ((GooglePlayGames.PlayGamesPlatform)Social.Active).ShowLeaderboardUI(getLeaderboardId());
                // Nothing is pending once the board is shown.
                _isCalledLeaderboard = false;
            }
        }
        else
        {
            // The flag makes the login callback resume this method after a successful sign-in.
            _isCalledLeaderboard = true;
            googleLogin();
        }
    }

    /// <summary>
    /// Reports the stage's best score and, when the report succeeds, records it as saved and opens
    /// the leaderboard.
    /// </summary>
    private void addScoreToLeaderBoard()
    {
        if (Social.localUser.authenticated == true)
        {
            // The key is captured now, so the callback writes to the stage that was reported even
            // if _stageNo changes before it runs.
            string tStageKey = _stageNo.ToString("0");
            long tNewScore = _userData[tStageKey][CET.kBestScore].ToLong;

            Social.ReportScore(tNewScore, getLeaderboardId(), (bool tIsSuccess) =>
            {
                if (tIsSuccess == true)
                {
                    // Storing the reported score is what lets the next showGoogleLeaderboard call
                    // take the direct display branch instead of reporting again.
                    _userData[tStageKey][CET.kSavedScore].ToLong = tNewScore;

                    DataController.saveJsonToFile(_userData, "UserData");
                    showGoogleLeaderboard();
                }
            });
            // Cleared right after the report is started; a failed report leaves no display pending
            // and the board stays closed.
            _isCalledLeaderboard = false;
        }
        else
        {
            // Without authentication the score cannot be sent, so a login is started instead.
            googleLogin();
        }
    }

    /// <summary>
    /// Signs in and stores the result as the login flag; on success it resumes a pending
    /// leaderboard request.
    /// </summary>
    private void googleLogin()
    {
        Social.localUser.Authenticate((bool tIsSuccess) =>
       {
           if (tIsSuccess == true)
           {
               _userData[CET.kIsGoogleLogined].ToBool = true;

               // Only a sign-in started through showGoogleLeaderboard opens the board afterwards.
               if (_isCalledLeaderboard == true)
               {
                   showGoogleLeaderboard();
               }
           }
           else
           {
               // A failed sign-in also drops any pending leaderboard request so it cannot fire on
               // a later login.
               _userData[CET.kIsGoogleLogined].ToBool = false;
               _isCalledLeaderboard = false;
           }

           // Saved for both outcomes, so the stored login flag matches the last attempt.
           DataController.saveJsonToFile(_userData, "UserData");
       });
    }

    private void googleLogout()
    {
        ((GooglePlayGames.PlayGamesPlatform)Social.Active).SignOut();
    }

    /// <summary>
    /// Maps stages 1 through 70 to one leaderboard id each.
    /// </summary>
    private string getLeaderboardId()
    {
        if (_stageNo == 1)
        {
            return "YOUR_LEADERBOARD_ID_1";
        }
        else if (_stageNo == 2)
        {
            return "YOUR_LEADERBOARD_ID_2";
        }
        else if (_stageNo == 3)
        {
            return "YOUR_LEADERBOARD_ID_3";
        }
        else if (_stageNo == 4)
        {
            return "YOUR_LEADERBOARD_ID_4";
        }
        else if (_stageNo == 5)
        {
            return "YOUR_LEADERBOARD_ID_5";
        }
        else if (_stageNo == 6)
        {
            return "YOUR_LEADERBOARD_ID_6";
        }
        else if (_stageNo == 7)
        {
            return "YOUR_LEADERBOARD_ID_7";
        }
        else if (_stageNo == 8)
        {
            return "YOUR_LEADERBOARD_ID_8";
        }
        else if (_stageNo == 9)
        {
            return "YOUR_LEADERBOARD_ID_9";
        }
        else if (_stageNo == 10)
        {
            return "YOUR_LEADERBOARD_ID_10";
        }
        else if (_stageNo == 11)
        {
            return "YOUR_LEADERBOARD_ID_11";
        }
        else if (_stageNo == 12)
        {
            return "YOUR_LEADERBOARD_ID_12";
        }
        else if (_stageNo == 13)
        {
            return "YOUR_LEADERBOARD_ID_13";
        }
        else if (_stageNo == 14)
        {
            return "YOUR_LEADERBOARD_ID_14";
        }
        else if (_stageNo == 15)
        {
            return "YOUR_LEADERBOARD_ID_15";
        }
        else if (_stageNo == 16)
        {
            return "YOUR_LEADERBOARD_ID_16";
        }
        else if (_stageNo == 17)
        {
            return "YOUR_LEADERBOARD_ID_17";
        }
        else if (_stageNo == 18)
        {
            return "YOUR_LEADERBOARD_ID_18";
        }
        else if (_stageNo == 19)
        {
            return "YOUR_LEADERBOARD_ID_19";
        }
        else if (_stageNo == 20)
        {
            return "YOUR_LEADERBOARD_ID_20";
        }
        else if (_stageNo == 21)
        {
            return "YOUR_LEADERBOARD_ID_21";
        }
        else if (_stageNo == 22)
        {
            return "YOUR_LEADERBOARD_ID_22";
        }
        else if (_stageNo == 23)
        {
            return "YOUR_LEADERBOARD_ID_23";
        }
        else if (_stageNo == 24)
        {
            return "YOUR_LEADERBOARD_ID_24";
        }
        else if (_stageNo == 25)
        {
            return "YOUR_LEADERBOARD_ID_25";
        }
        else if (_stageNo == 26)
        {
            return "YOUR_LEADERBOARD_ID_26";
        }
        else if (_stageNo == 27)
        {
            return "YOUR_LEADERBOARD_ID_27";
        }
        else if (_stageNo == 28)
        {
            return "YOUR_LEADERBOARD_ID_28";
        }
        else if (_stageNo == 29)
        {
            return "YOUR_LEADERBOARD_ID_29";
        }
        else if (_stageNo == 30)
        {
            return "YOUR_LEADERBOARD_ID_30";
        }
        else if (_stageNo == 31)
        {
            return "YOUR_LEADERBOARD_ID_31";
        }
        else if (_stageNo == 32)
        {
            return "YOUR_LEADERBOARD_ID_32";
        }
        else if (_stageNo == 33)
        {
            return "YOUR_LEADERBOARD_ID_33";
        }
        else if (_stageNo == 34)
        {
            return "YOUR_LEADERBOARD_ID_34";
        }
        else if (_stageNo == 35)
        {
            return "YOUR_LEADERBOARD_ID_35";
        }
        else if (_stageNo == 36)
        {
            return "YOUR_LEADERBOARD_ID_36";
        }
        else if (_stageNo == 37)
        {
            return "YOUR_LEADERBOARD_ID_37";
        }
        else if (_stageNo == 38)
        {
            return "YOUR_LEADERBOARD_ID_38";
        }
        else if (_stageNo == 39)
        {
            return "YOUR_LEADERBOARD_ID_39";
        }
        else if (_stageNo == 40)
        {
            return "YOUR_LEADERBOARD_ID_40";
        }
        else if (_stageNo == 41)
        {
            return "YOUR_LEADERBOARD_ID_41";
        }
        else if (_stageNo == 42)
        {
            return "YOUR_LEADERBOARD_ID_42";
        }
        else if (_stageNo == 43)
        {
            return "YOUR_LEADERBOARD_ID_43";
        }
        else if (_stageNo == 44)
        {
            return "YOUR_LEADERBOARD_ID_44";
        }
        else if (_stageNo == 45)
        {
            return "YOUR_LEADERBOARD_ID_45";
        }
        else if (_stageNo == 46)
        {
            return "YOUR_LEADERBOARD_ID_46";
        }
        else if (_stageNo == 47)
        {
            return "YOUR_LEADERBOARD_ID_47";
        }
        else if (_stageNo == 48)
        {
            return "YOUR_LEADERBOARD_ID_48";
        }
        else if (_stageNo == 49)
        {
            return "YOUR_LEADERBOARD_ID_49";
        }
        else if (_stageNo == 50)
        {
            return "YOUR_LEADERBOARD_ID_50";
        }
        else if (_stageNo == 51)
        {
            return "YOUR_LEADERBOARD_ID_51";
        }
        else if (_stageNo == 52)
        {
            return "YOUR_LEADERBOARD_ID_52";
        }
        else if (_stageNo == 53)
        {
            return "YOUR_LEADERBOARD_ID_53";
        }
        else if (_stageNo == 54)
        {
            return "YOUR_LEADERBOARD_ID_54";
        }
        else if (_stageNo == 55)
        {
            return "YOUR_LEADERBOARD_ID_55";
        }
        else if (_stageNo == 56)
        {
            return "YOUR_LEADERBOARD_ID_56";
        }
        else if (_stageNo == 57)
        {
            return "YOUR_LEADERBOARD_ID_57";
        }
        else if (_stageNo == 58)
        {
            return "YOUR_LEADERBOARD_ID_58";
        }
        else if (_stageNo == 59)
        {
            return "YOUR_LEADERBOARD_ID_59";
        }
        else if (_stageNo == 60)
        {
            return "YOUR_LEADERBOARD_ID_60";
        }
        else if (_stageNo == 61)
        {
            return "YOUR_LEADERBOARD_ID_61";
        }
        else if (_stageNo == 62)
        {
            return "YOUR_LEADERBOARD_ID_62";
        }
        else if (_stageNo == 63)
        {
            return "YOUR_LEADERBOARD_ID_63";
        }
        else if (_stageNo == 64)
        {
            return "YOUR_LEADERBOARD_ID_64";
        }
        else if (_stageNo == 65)
        {
            return "YOUR_LEADERBOARD_ID_65";
        }
        else if (_stageNo == 66)
        {
            return "YOUR_LEADERBOARD_ID_66";
        }
        else if (_stageNo == 67)
        {
            return "YOUR_LEADERBOARD_ID_67";
        }
        else if (_stageNo == 68)
        {
            return "YOUR_LEADERBOARD_ID_68";
        }
        else if (_stageNo == 69)
        {
            return "YOUR_LEADERBOARD_ID_69";
        }
        else if (_stageNo == 70)
        {
            return "YOUR_LEADERBOARD_ID_70";
        }

        // Any stage outside 1 to 70, including the -1 hidden marker, falls back to the stage 1 id.
        return "YOUR_LEADERBOARD_ID_1";
    }
}
