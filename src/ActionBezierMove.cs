/*
 * Runs one cubic Bezier move with ActionBase's timing. setInfo stores the target, the four points
 * and the options, and startMove starts through startAt. After that, each Update moves time
 * forward, and apply turns the eased progress into a point that is written to localPosition or to
 * position.
 */
using System;
using UnityEngine;

/// <summary>
/// Moves along the cubic Bezier curve through from_vec, mid_vec1, mid_vec2 and to_vec; auto
/// rotation turns z along the path.
/// </summary>
public class ActionBezierMove : ActionBase
{
	private Vector3 from_vec;

	private Vector3 mid_vec1;

	private Vector3 mid_vec2;

	private Vector3 to_vec;

	private Transform target_obj;

	private bool auto_rotation;

	private bool isLocalPosition = true;

	public override void Update(float tDeltaTime)
	{
		tick(tDeltaTime);
	}

	protected override void apply(float tRate)
	{
		float u = 1f - tRate;
		// These are the Bernstein weights. At tRate 0.5, u is 0.5 and the weights are 0.125,
		// 0.375, 0.375 and 0.125, which add up to 1.
		Vector3 tPosition = from_vec * (u * u * u) + mid_vec1 * (3f * u * u * tRate) + mid_vec2 * (3f * u * tRate * tRate) + to_vec * (tRate * tRate * tRate);
		if (isLocalPosition)
		{
			target_obj.localPosition = tPosition;
		}
		else
		{
			target_obj.position = tPosition;
		}
		if (auto_rotation)
		{
			// The curve's direction at this point: its derivative.
			Vector3 tDirection = (mid_vec1 - from_vec) * (3f * u * u) + (mid_vec2 - mid_vec1) * (6f * u * tRate) + (to_vec - mid_vec2) * (3f * tRate * tRate);
			// Only z is derived from the path; x and y are set to 0 each time.
			target_obj.localEulerAngles = new Vector3(0f, 0f, BrateLin.MathUtil.getAngleDeg(tDirection));
		}
	}

	public void setInfo(Transform t_target, float t_due_time, Vector3 t_from, Vector3 t_mid1, Vector3 t_mid2, Vector3 t_to, Action<float> t_end_action, TimeFuncType t_time_type = TimeFuncType.kDefault, bool t_auto_rotation = false, bool tIsLocalPosition = true)
	{
		target_obj = t_target;
		end_time = t_due_time;
		from_vec = t_from;
		mid_vec1 = t_mid1;
		mid_vec2 = t_mid2;
		to_vec = t_to;
		end_action = t_end_action;
		setTimeType(t_time_type);
		auto_rotation = t_auto_rotation;
		isLocalPosition = tIsLocalPosition;
	}

	public void startMove(float t_start_time)
	{
		startAt(t_start_time);
	}
}
