using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Blends an Image's color from from_color to to_color with the chosen time curve; the sprite and
/// text fades hand their own color setter to the same blend.
/// </summary>
public class ActionFadeFromTo : ActionBase
{
	private Color from_color;

	private Color to_color;

	private Action<Color> set_color;

	public override void Update(float tDeltaTime)
	{
		tick(tDeltaTime);
	}

	protected override void apply(float tRate)
	{
		set_color(new Color(from_color.r + (to_color.r - from_color.r) * tRate, from_color.g + (to_color.g - from_color.g) * tRate, from_color.b + (to_color.b - from_color.b) * tRate, from_color.a + (to_color.a - from_color.a) * tRate));
	}

	public void setInfo(Image t_target, float t_due_time, Color t_from, Color t_to, Action<float> t_end_action, TimeFuncType t_time_type = TimeFuncType.kDefault)
	{
		setFadeInfo((Color tColor) => { t_target.color = tColor; }, t_due_time, t_from, t_to, t_end_action, t_time_type);
	}

	protected void setFadeInfo(Action<Color> t_set_color, float t_due_time, Color t_from, Color t_to, Action<float> t_end_action, TimeFuncType t_time_type)
	{
		set_color = t_set_color;
		end_time = t_due_time;
		from_color = t_from;
		to_color = t_to;
		end_action = t_end_action;
		setTimeType(t_time_type);
	}

	public void startFade(float t_start_time)
	{
		startAt(t_start_time);
	}
}
