using System;

/// <summary>
/// Waits due time, then hands the overshoot to end_action.
/// </summary>
public class ActionDelayTime : ActionBase
{
	public override void Update(float tDeltaTime)
	{
		tick(tDeltaTime);
	}

	public void setInfo(float t_due_time, Action<float> t_end_action)
	{
		end_time = t_due_time;
		end_action = t_end_action;
	}

	public void startDelay(float t_start_time)
	{
		startAt(t_start_time);
	}
}
