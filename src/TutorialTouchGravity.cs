/*
 * Tutorial overlay with two looping pulses: startAnimation shows a start hint and touchAnimation
 * swaps it for a tap hint. TestScene calls the first when stage 3's level is shown and the second
 * when play starts there. Each pulse grows a circle from zero to full size, fades it, waits 0.5 s
 * and repeats.
 */
using UnityEngine;

public class TutorialTouchGravity : MonoBehaviour
{
	public ActionManager uActionManager;
	public SpriteRenderer uCircle;
	public SpriteRenderer uTouchHand;
	public SpriteRenderer uTouchText;

	public SpriteRenderer uStartCircle;
	public SpriteRenderer uStartHand;

	/// <summary>
	/// Both entry points switch which sprites are visible and activate the object before looping,
	/// so calling one replaces the other's hint.
	/// </summary>
	public void startAnimation()
	{
		uStartCircle.gameObject.SetActive(true);
		uStartHand.gameObject.SetActive(true);
		uCircle.gameObject.SetActive(false);
		uTouchHand.gameObject.SetActive(false);
		uTouchText.gameObject.SetActive(false);

		gameObject.SetActive(true);
		animatingStart();
	}

	/// <summary>
	/// clearAllAction keeps only one loop alive on uActionManager, which is how animatingTouch's
	/// loop ends this one when touchAnimation runs.
	/// </summary>
	private void animatingStart()
	{
		uStartCircle.color = Color.white;
		uStartCircle.transform.localScale = new Vector3(0f, 0f, 1f);
		uActionManager.clearAllAction();

		var action = uActionManager.addAction();
		action.addScaleFromTo(uStartCircle.gameObject, 0.3f, new Vector3(0f, 0f, 1f), new Vector3(1f, 1f, 1f), ActionBase.TimeFuncType.kDefault);
		action.addFadeFromToSpriteRenderer(uStartCircle, 0.3f, Color.white, new Color(1f, 1f, 1f, 0f));
		action.addDelayTime(0.5f);
		action.addCallFunc(() => { animatingStart(); });
		action.onAction();
	}

	public void touchAnimation()
	{
		uStartCircle.gameObject.SetActive(false);
		uStartHand.gameObject.SetActive(false);
		uCircle.gameObject.SetActive(true);
		uTouchHand.gameObject.SetActive(true);
		uTouchText.gameObject.SetActive(true);

		gameObject.SetActive(true);
		animatingTouch();
	}

	/// <summary>
	/// Same pulse as animatingStart, applied to uCircle.
	/// </summary>
	private void animatingTouch()
	{
		uCircle.color = Color.white;
		uCircle.transform.localScale = new Vector3(0f, 0f, 1f);
		uActionManager.clearAllAction();

		var action = uActionManager.addAction();
		action.addScaleFromTo(uCircle.gameObject, 0.3f, new Vector3(0f, 0f, 1f), new Vector3(1f, 1f, 1f), ActionBase.TimeFuncType.kDefault);
		action.addFadeFromToSpriteRenderer(uCircle, 0.3f, Color.white, new Color(1f, 1f, 1f, 0f));
		action.addDelayTime(0.5f);
		action.addCallFunc(() => { animatingTouch(); });
		action.onAction();
	}
}
