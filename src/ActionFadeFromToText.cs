using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Blends a text's color in a straight line. is_tm_pro is taken along; both kinds are a
/// MaskableGraphic here.
/// </summary>
public class ActionFadeFromToText : ActionFadeFromTo
{
	private bool is_tm_pro;

	public void setInfo(MaskableGraphic t_target, float t_due_time, Color t_from, Color t_to, Action<float> t_end_action, bool t_is_tm_pro = false)
	{
		is_tm_pro = t_is_tm_pro;
		setFadeInfo((Color tColor) => { t_target.color = tColor; }, t_due_time, t_from, t_to, t_end_action, TimeFuncType.kDefault);
	}
}
