/*
 * Loops a hint showing how to draw a line. A first hand slides across the screen and fades, then a
 * second hand moves to a circle that pops and fades, and the whole sequence restarts.
 */
using UnityEngine;

public class TutorialDrawLine : MonoBehaviour
{
	public ActionManager uActionManager;
	public SpriteRenderer uHand1;
	public SpriteRenderer uHand1Text;
	
	public SpriteRenderer uHand2;
	public SpriteRenderer uCircle;
	// Start is called before the first frame update
	void Start()
	{
		animating();
	}

	/// <summary>
	/// Resets every sprite to its start state and clears old actions before building the sequence,
	/// since its own final callback re-enters it.
	/// </summary>
	private void animating()
	{
		uActionManager.clearAllAction();
		uHand1.color = Color.white;
		uHand1.transform.localPosition = new Vector3(-332, 67f);
		uHand1Text.color = Color.white;
		uCircle.color = Color.white;
		uCircle.transform.localScale = new Vector3(0f, 0f, 1f);
		uHand2.transform.localPosition = new Vector3(401.1f, -171.5f);
		uHand2.color = new Color(1f, 1f, 1f, 0f);

		var action = uActionManager.addAction();
		action.addDelayTime(0.5f);
		action.addMoveFromTo(uHand1.gameObject, 1.5f, new Vector3(-332f, 67f), new Vector3(367f, -151f), ActionBase.TimeFuncType.kDefault);
		// Starts a separate action so the text fade runs alongside the main sequence instead of
		// delaying it.
		action.addCallFunc(() =>
		{
			uHand2.color = Color.white;
			var a2 = uActionManager.addAction();
			a2.addFadeFromToSpriteRenderer(uHand1Text, 0.5f, Color.white, new Color(1f, 1f, 1f, 0f));
			a2.onAction();
		});
		action.addFadeFromToSpriteRenderer(uHand1, 0.5f, Color.white, new Color(1f, 1f, 1f, 0f));

		
		// The circle pops only after this hand arrives; the pop's last callback restarts
		// animating.
		action.addMoveFromTo(uHand2.gameObject, 1.5f, new Vector3(401.1f, -171.5f), uCircle.transform.localPosition + new Vector3(20f, -50f), ActionBase.TimeFuncType.kDefault);
		action.addCallFunc(() =>
		{
			var a2 = uActionManager.addAction();
			a2.addScaleFromTo(uCircle.gameObject, 0.3f, new Vector3(0f, 0f, 1f), new Vector3(1f,1f,1f), ActionBase.TimeFuncType.kDefault);
			a2.addFadeFromToSpriteRenderer(uCircle, 0.3f, Color.white, new Color(1f, 1f, 1f, 0f));
			a2.addDelayTime(0.2f);
			a2.addCallFunc(() => { animating(); });
			a2.onAction();
		});
		action.addFadeFromToSpriteRenderer(uHand2, 0.5f, Color.white, new Color(1f, 1f, 1f, 0f));
		action.onAction();
	}
}
