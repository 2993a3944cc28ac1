/*
 * Runs the goal's scale animations and its trigger hook. show grows the goal from zero, goal
 * pulses it, and any Collider2D entering the trigger calls TestScene.goal on the scene that
 * buildTest assigned.
 */
using UnityEngine;

public class Goal : MonoBehaviour
{
	public TestScene uTestScene;
	public ActionManager uActionManager;

	public void show()
	{
		uActionManager.clearAllAction();
		var action = uActionManager.addAction();
		action.addScaleFromTo(gameObject, 0.3f, new Vector3(0f, 0f, 1f), new Vector3(1f, 1f, 1f), ActionBase.TimeFuncType.kEaseOutCubic);
		action.onAction();
	}

	/// <summary>
	/// The goal's answer to the ball: one pulse.
	/// </summary>
	public void goal()
	{
		uActionManager.clearAllAction();
		var action = uActionManager.addAction();
		// The scale goes from 1 up to 1.3 and back to 1, with each half taking 0.15 seconds.
		action.addScaleFromTo(gameObject, 0.15f, new Vector3(1f, 1f, 1f), new Vector3(1.3f, 1.3f, 1f));
		action.addScaleFromTo(gameObject, 0.15f, new Vector3(1.3f, 1.3f, 1f), new Vector3(1f, 1f, 1f));
		action.onAction();
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		// There is no check on other, so any collider entering the trigger calls this.
		uTestScene.goal();
	}
}
