using System;

/// <summary>
/// Base of every step runner that ActionData starts. time_func maps the elapsed time to eased time
/// on the same scale, so its value divided by end_time is the progress.
/// </summary>
public abstract class ActionBase
{
	public enum TimeFuncType
	{
		kDefault,
		kEaseInCubic,
		kEaseOutCubic
	}

	public float time_value;

	public float end_time;

	public Action<float> end_action;

	public Func<float, float> time_func = (float t) => t;

	/// <summary>
	/// Read by ActionData.Update: true ticks this step with unscaled time.
	/// </summary>
	public bool isUnscaledDeltaTime = false;

	private bool _isActing;

	public abstract void Update(float tDeltaTime);

	/// <summary>
	/// Sets the target at the given progress, 0 to 1; the runners written on these helpers have it.
	/// </summary>
	protected virtual void apply(float tRate)
	{
	}

	/// <summary>
	/// Starts at a carried-over time. A zero duration, or one already passed, finishes at once and
	/// hands on the leftover.
	/// </summary>
	protected void startAt(float tStartTime)
	{
		if (end_time <= 0f || tStartTime >= end_time)
		{
			finish(end_time <= 0f ? tStartTime : tStartTime - end_time);
			return;
		}
		time_value = tStartTime;
		_isActing = true;
	}

	protected void tick(float tDeltaTime)
	{
		if (!_isActing)
		{
			return;
		}
		time_value += tDeltaTime;
		if (time_value >= end_time)
		{
			finish(time_value - end_time);
		}
		else
		{
			apply(time_func(time_value) / end_time);
		}
	}

	private void finish(float tLeftTime)
	{
		_isActing = false;
		apply(1f);
		if (end_action != null)
		{
			end_action(tLeftTime);
		}
	}

	public void setTimeType(TimeFuncType tTimeType)
	{
		if (tTimeType == TimeFuncType.kEaseInCubic)
		{
			time_func = (float t) => end_time * (t / end_time) * (t / end_time) * (t / end_time);
		}
		else if (tTimeType == TimeFuncType.kEaseOutCubic)
		{
			time_func = (float t) => end_time * (1f - (1f - t / end_time) * (1f - t / end_time) * (1f - t / end_time));
		}
		else
		{
			time_func = (float t) => t;
		}
	}
}
