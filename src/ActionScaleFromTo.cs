/*
 * Tweens a Transform's localScale from from_scale to to_scale as one ActionData step, eased by
 * time_func and set to to_scale at the end.
 */
using System;
using UnityEngine;

public class ActionScaleFromTo : ActionBase
{
	private bool is_ing;

	private Vector3 from_scale;

	private Vector3 to_scale;

	private Transform target_obj;

	public override void Update(float tDeltaTime)
	{
		if (!is_ing)
		{
			return;
		}
		// Time advances before easing, so the first tick already includes this frame's delta plus
		// any carried time.
		time_value += tDeltaTime;
		float eased_time = time_func(time_value);
		if (time_value >= end_time)
		{
			target_obj.localScale = to_scale;
			if (end_action != null)
			{
				end_action(time_value - end_time);
			}
			is_ing = false;
		}
		else
		{
			// Scaling each component equals variance * rate; with from (1,1,1), to (2,2,2) and
			// rate 0.5, the scale becomes (1.5,1.5,1.5).
			float rate = eased_time / end_time;
			Vector3 variance = to_scale - from_scale;
			variance.x *= rate;
			variance.y *= rate;
			variance.z *= rate;
			target_obj.localScale = from_scale + variance;
		}
	}

	public void setInfo(Transform t_target, float t_due_time, Vector3 t_from, Vector3 t_to, Action<float> t_end_action, TimeFuncType t_time_type = TimeFuncType.kDefault)
	{
		target_obj = t_target;
		end_time = t_due_time;
		from_scale = t_from;
		to_scale = t_to;
		end_action = t_end_action;
		setTimeType(t_time_type);
	}

	public void startScale(float t_start_time)
	{
		// A zero duration, or carried time past end_time, finishes here without ever ticking.
		if (end_time <= 0f)
		{
			target_obj.localScale = to_scale;
			if (end_action != null)
			{
				end_action(t_start_time);
			}
			is_ing = false;
			return;
		}
		if (t_start_time >= end_time)
		{
			target_obj.localScale = to_scale;
			if (end_action != null)
			{
				end_action(t_start_time - end_time);
			}
			is_ing = false;
			return;
		}
		time_value = t_start_time;
		is_ing = true;
	}
}
