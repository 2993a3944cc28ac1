/*
 * Tweens a Transform's localEulerAngles as one ActionData step, finishing exactly on to_angle and
 * passing the overshoot to end_action.
 */
using System;
using UnityEngine;

public class ActionRotateFromTo : ActionBase
{
	private bool is_moving;

	private Vector3 from_angle;

	private Vector3 to_angle;
	
	private Transform target_obj;

	public override void Update(float tDeltaTime)
	{
		if (!is_moving)
		{
			return;
		}
		this.time_value += tDeltaTime;
		if (this.time_value >= this.end_time)
		{
			target_obj.localEulerAngles = to_angle;
			if (this.end_action != null)
			{
				this.end_action(this.time_value - this.end_time);
			}
			this.is_moving = false;
		}
		else
		{
			// rate is raw time_value / end_time, so the time type set in setInfo does not shape
			// this motion. Angles interpolate per component: z from 350 to 10 sweeps back through
			// 180 rather than turning 20 degrees.
			float rate = this.time_value / this.end_time;
			Vector3 variance = this.to_angle - from_angle;
			variance *= rate;
			target_obj.localEulerAngles = from_angle + variance;
		}
	}

	public void setInfo(Transform t_target, float t_due_time, Vector3 t_from, Vector3 t_to, Action<float> t_end_action, TimeFuncType t_time_type = TimeFuncType.kDefault)
	{
		target_obj = t_target;
		end_time = t_due_time;
		from_angle = t_from;
		to_angle = t_to;
		end_action = t_end_action;
		setTimeType(t_time_type);
	}

	public void startRotate(float t_start_time)
	{
		// Same start rules as the move step: a zero duration, or carried time past end_time, ends
		// the step at once.
		if (end_time <= 0f)
		{
			target_obj.localEulerAngles = to_angle;
			if (end_action != null)
			{
				end_action(t_start_time);
			}
			is_moving = false;
			return;
		}
		if (t_start_time >= end_time)
		{
			target_obj.localEulerAngles = to_angle;
			if (end_action != null)
			{
				end_action(t_start_time - end_time);
			}
			is_moving = false;
			return;
		}
		time_value = t_start_time;
		is_moving = true;
	}
}
