/*
 * Moves a Transform between two points over end_time seconds as one ActionData step. In absolute
 * mode it sets the local or world position from the eased time. In relative mode it applies
 * per-frame deltas with Transform.Translate, so other motion on the object is kept.
 */
using System;
using UnityEngine;

public class ActionMoveFromTo : ActionBase
{
	private bool is_moving;

	private Vector3 from_vec;

	private Vector3 to_vec;

	/// <summary>
	/// The displacement still to apply in relative mode; it starts at to - from and shrinks each
	/// frame, so the last frame translates exactly the remainder.
	/// </summary>
	private Vector3 mid_vec;
	
	private Transform target_obj;
	
	private bool isAbsoluteValue = true;
	
	private bool isLocalPosition = true;

	public override void Update(float tDeltaTime)
	{
		if (!is_moving)
		{
			return;
		}
		// Eased time before this frame's advance; relative mode translates by the difference
		// between the two eased values.
		float before_eased_time = this.time_func(this.time_value);
		this.time_value += tDeltaTime;
		float eased_time = this.time_func(this.time_value);
		if (this.time_value >= this.end_time)
		{
			if (isAbsoluteValue)
			{
				if (isLocalPosition)
				{
					target_obj.localPosition = to_vec;
				}
				else
				{
					target_obj.position = to_vec;
				}
			}
			else
			{
				// Translate with no space argument moves along the object's own axes, so relative
				// mode never reads isLocalPosition.
				target_obj.Translate(mid_vec);
			}
			if (this.end_action != null)
			{
				// Passes on the overshoot: with end_time 0.5 and time_value 0.52, the next step
				// receives 0.02.
				this.end_action(this.time_value - this.end_time);
			}
			this.is_moving = false;
			return;
		}
		if (isAbsoluteValue)
		{
			// rate reaches 1 when time_func returns end_time; if time_func returns 1 with end_time
			// 2, the object sits halfway between from_vec and to_vec.
			float rate = eased_time / this.end_time;
			Vector3 variance = this.to_vec - this.from_vec;
			variance *= rate;
			if (isLocalPosition)
			{
				target_obj.localPosition = from_vec + variance;
			}
			else
			{
				target_obj.position = from_vec + variance;
			}
		}
		else
		{
			float rate = (eased_time - before_eased_time) / this.end_time;
			Vector3 variance = (this.to_vec - this.from_vec) * rate;
			mid_vec -= variance;
			target_obj.Translate(variance);
		}
	}

	/// <summary>
	/// tIsLocalPosition이 false일 경우 tFrom, tTo, tBy값은 최상위 부모 입장에서 계산된다.
	/// </summary>
	public void setInfo(Transform t_target, float t_due_time, Vector3 t_from, Vector3 t_to, Action<float> t_end_action, TimeFuncType t_time_type = TimeFuncType.kDefault, bool tIsAbsoluteValue = true, bool tIsLocalPosition = true)
	{
		target_obj = t_target;
		end_time = t_due_time;
		from_vec = t_from;
		to_vec = t_to;
		mid_vec = t_to - t_from;
		end_action = t_end_action;
		setTimeType(t_time_type);
		isAbsoluteValue = tIsAbsoluteValue;
		isLocalPosition = tIsLocalPosition;
	}

	public void startMove(float t_start_time)
	{
		// A zero or negative duration jumps to the end and passes on the whole carried time.
		if (end_time <= 0f)
		{
			if (isAbsoluteValue)
			{
				if (isLocalPosition)
				{
					target_obj.localPosition = to_vec;
				}
				else
				{
					target_obj.position = to_vec;
				}
			}
			else
			{
				target_obj.Translate(to_vec - from_vec);
			}
			if (end_action != null)
			{
				end_action(t_start_time);
			}
			is_moving = false;
			return;
		}
		// The carried time already covers this step, so it finishes now and passes on the
		// remainder.
		if (t_start_time >= end_time)
		{
			if (isAbsoluteValue)
			{
				if (isLocalPosition)
				{
					target_obj.localPosition = to_vec;
				}
				else
				{
					target_obj.position = to_vec;
				}
			}
			else
			{
				target_obj.Translate(to_vec - from_vec);
			}
			if (end_action != null)
			{
				end_action(t_start_time - end_time);
			}
			is_moving = false;
			return;
		}
		
		// The step resumes from the carried time, so the previous step's overshoot is kept.
		time_value = t_start_time;
		is_moving = true;
	}
}
