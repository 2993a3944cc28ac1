using System;

/// <summary>
/// Hands callAction the eased value from startValue to endValue every tick, the end value last.
/// </summary>
public class ActionGradationValue : ActionBase
{
	private float startValue;

	private float endValue;

	private Action<float> callAction;

	public override void Update(float tDeltaTime)
	{
		tick(tDeltaTime);
	}

	protected override void apply(float tRate)
	{
		if (callAction != null)
		{
			callAction(startValue + (endValue - startValue) * tRate);
		}
	}

	public void setInfo(float t_due_time, float tStartValue, float tEndValue, Action<float> tCallAction, Action<float> t_end_action, TimeFuncType tTimeType = TimeFuncType.kDefault)
	{
		end_time = t_due_time;
		startValue = tStartValue;
		endValue = tEndValue;
		callAction = tCallAction;
		end_action = t_end_action;
		setTimeType(tTimeType);
	}

	public void startAction(float tStartTime)
	{
		startAt(tStartTime);
	}
}
