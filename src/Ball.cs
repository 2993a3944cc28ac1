/*
 * Wraps the ball's Rigidbody2D and its ActionManager. Physics state is changed directly on the
 * rigidbody. Every animation method first clears all actions on the ball's manager, so a new
 * animation replaces a running one instead of stacking on it.
 */
using System;
using UnityEngine;

/// <summary>
/// The ball over its Rigidbody2D; the gravity scale's sign tells the direction.
/// </summary>
public class Ball : MonoBehaviour
{
	public Rigidbody2D uRigidbody;
	public ActionManager uActionManager;

	public void reset()
	{
		// Clearing first means no running animation keeps writing to the scale after it is reset
		// to 1.
		uActionManager.clearAllAction();
		transform.localScale = new Vector3(1f, 1f, 1f);
		uRigidbody.velocity = Vector2.zero;
		uRigidbody.angularVelocity = 0f;
	}

	/// <summary>
	/// Kinematic also stops the ball.
	/// </summary>
	public void setKinematic(bool tIsKinematic)
	{
		uRigidbody.isKinematic = tIsKinematic;
		if (tIsKinematic)
		{
			uRigidbody.velocity = Vector2.zero;
			uRigidbody.angularVelocity = 0f;
		}
	}

	public void resetGravityScale(float tGravityScale)
	{
		uRigidbody.gravityScale = tGravityScale;
	}

	public void reverseGravity()
	{
		uRigidbody.gravityScale = -uRigidbody.gravityScale;
	}

	public UpDown getGravityDirection()
	{
		// A gravity scale of exactly 0 counts as Down.
		return uRigidbody.gravityScale >= 0f ? UpDown.Down : UpDown.Up;
	}

	public void startBallAnimation()
	{
		uActionManager.clearAllAction();
		var action = uActionManager.addAction();
		action.addScaleFromTo(gameObject, 0.3f, new Vector3(0f, 0f, 1f), new Vector3(1f, 1f, 1f), ActionBase.TimeFuncType.kEaseOutCubic);
		action.onAction();
	}

	public void startPlayAnimation()
	{
		uActionManager.clearAllAction();
		var action = uActionManager.addAction();
		// Turns from the current angle to 360 degrees less about z, over 1 second.
		action.addRotateFromTo(gameObject, 1f, transform.localEulerAngles, transform.localEulerAngles + new Vector3(0f, 0f, -360f));
		action.onAction();
	}

	/// <summary>
	/// Stops, moves into the goal and shrinks, then calls tEndAction once.
	/// </summary>
	public void goal(Vector3 tGoalLocalPosition, Action tEndAction)
	{
		// Going kinematic first zeroes the velocity, so the physics no longer moves the ball
		// during the move into the goal.
		setKinematic(true);
		uActionManager.clearAllAction();
		var action = uActionManager.addAction();
		action.addMoveFromTo(gameObject, 0.3f, transform.localPosition, tGoalLocalPosition, ActionBase.TimeFuncType.kEaseOutCubic);
		action.addScaleFromTo(gameObject, 0.3f, transform.localScale, new Vector3(0f, 0f, 1f));
		// The end callback is queued after the move and the scale steps on the same action.
		action.addCallFunc(tEndAction);
		action.onAction();
	}
}
