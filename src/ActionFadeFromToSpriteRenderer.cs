using System;
using UnityEngine;

/// <summary>
/// Blends a SpriteRenderer's color in a straight line.
/// </summary>
public class ActionFadeFromToSpriteRenderer : ActionFadeFromTo
{
	public void setInfo(SpriteRenderer t_target, float t_due_time, Color t_from, Color t_to, Action<float> t_end_action)
	{
		setFadeInfo((Color tColor) => { t_target.color = tColor; }, t_due_time, t_from, t_to, t_end_action, TimeFuncType.kDefault);
	}
}
