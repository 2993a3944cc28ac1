/*
 * Tweens a RectTransform's sizeDelta as one ActionData step, eased by time_func and set to to_size
 * when time runs out.
 */
using System;
using UnityEngine;

public class ActionSizeFromTo : ActionBase
{
	private bool is_moving;

	private Vector2 from_size;

	private Vector2 to_size;
	
	private GameObject target_obj;
	
	private RectTransform target_trans;

	public override void Update(float tDeltaTime)
	{
		if (!is_moving)
		{
			return;
		}
		this.time_value += tDeltaTime;
		float eased_time = this.time_func(this.time_value);
		if (this.time_value >= this.end_time)
		{
			this.target_trans.sizeDelta = this.to_size;
			if (this.end_action != null)
			{
				this.end_action(this.time_value - this.end_time);
			}
			this.is_moving = false;
		}
		else
		{
			// Example: from (100,50) to (200,50) with rate 0.25 gives sizeDelta (125,50).
			float rate = eased_time / this.end_time;
			Vector2 variance = this.to_size - this.from_size;
			variance.x *= rate;
			variance.y *= rate;
			target_trans.sizeDelta = from_size + variance;
		}
	}

	public void setInfo(GameObject t_target, float t_due_time, Vector2 t_from, Vector2 t_to, Action<float> t_end_action, TimeFuncType t_time_type = TimeFuncType.kDefault)
	{
		target_obj = t_target;
		// The RectTransform is looked up once here, so the target must carry one; target_obj
		// serves only as the source of this lookup.
		target_trans = target_obj.GetComponent<RectTransform>();
		end_time = t_due_time;
		from_size = t_from;
		to_size = t_to;
		end_action = t_end_action;
		setTimeType(t_time_type);
	}

	public void startSize(float t_start_time)
	{
		// A zero duration, or carried time past end_time, sets the final size and ends the step at
		// once.
		if (end_time <= 0f)
		{
			target_trans.sizeDelta = to_size;
			if (end_action != null)
			{
				end_action(t_start_time);
			}
			is_moving = false;
			return;
		}
		if (t_start_time >= end_time)
		{
			this.target_trans.sizeDelta = this.to_size;
			if (this.end_action != null)
			{
				this.end_action(t_start_time - this.end_time);
			}
			this.is_moving = false;
			return;
		}
		
		time_value = t_start_time;
		is_moving = true;
	}
}
