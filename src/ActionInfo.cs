/*
 * Plain data records, one subclass per kind of queued step. Each one holds the arguments that its
 * runner's setInfo takes, plus the shared m_type and due_time. ActionInfoBezierMove, for example,
 * carries the same target, points, time type, auto-rotation and local-position flag that
 * ActionBezierMove.setInfo receives.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One queued step of an ActionData; m_type picks the runner that onAction starts.
/// </summary>
public class ActionInfo
{
	public int m_type;
	/// <summary>
	/// The runners take a due time that becomes their end_time. startAt finishes a step at once
	/// when that value is zero or less.
	/// </summary>
	public float due_time;
}

public class ActionInfoMoveFromTo : ActionInfo
{
	public Transform target_obj;
	public Vector3 from_vec;
	public Vector3 to_vec;
	public ActionBase.TimeFuncType time_type;
	public bool is_absolute;
	public bool isLocalPosition;
}

public class ActionInfoCallFunc : ActionInfo
{
	public Action call_func;
}

/// <summary>
/// Unlike ActionDelayTime's end action, this call_func takes no argument.
/// </summary>
public class ActionInfoDelayTime : ActionInfo
{
	public Action call_func;
}

public class ActionInfoSwapFromTo : ActionInfo
{
	public Transform target_obj;
	public Vector3 from_vec;
	public Vector3 to_vec;
	public Vector3 origin_scale;
}

public class ActionInfoFallFromTo : ActionInfo
{
	public Transform target_obj;
	public Vector3 from_vec;
	public Vector3 to_vec;
}

public class ActionInfoFadeFromTo : ActionInfo
{
	public Image target_img;
	public Color from_color;
	public Color to_color;
	public ActionBase.TimeFuncType time_type;
}

public class ActionInfoRotateFromTo : ActionInfo
{
	public Transform target_obj;
	public Vector3 from_angle;
	public Vector3 to_angle;
	public ActionBase.TimeFuncType time_type;
}

public class ActionInfoSizeFromTo : ActionInfo
{
	/// <summary>
	/// This record holds a GameObject rather than the Transform the other records hold.
	/// </summary>
	public GameObject target_obj;
	public Vector2 from_size;
	public Vector2 to_size;
	public ActionBase.TimeFuncType time_type;
}

public class ActionInfoBezierMove : ActionInfo
{
	public Transform target_obj;
	public Vector3 from_vec;
	public Vector3 mid_vec1;
	public Vector3 mid_vec2;
	public Vector3 to_vec;
	public ActionBase.TimeFuncType time_type;
	public bool auto_rotation;
	public bool isLocalPosition;
}

public class ActionInfoVecFallFromTo : ActionInfo
{
	public Transform target_obj;
	public Vector3 from_vec;
	public Vector3 to_vec;
	public Vector3 v0;
	public float gravity_value;
}

/// <summary>
/// There is no time type here, matching ActionFadeFromToSpriteRenderer, which always blends
/// linearly.
/// </summary>
public class ActionInfoFadeFromToSpriteRenderer : ActionInfo
{
	public SpriteRenderer target_img;
	public Color from_color;
	public Color to_color;
}

/// <summary>
/// This matches the arguments of ActionFadeFromToText.setInfo, including is_tm_pro.
/// </summary>
public class ActionInfoFadeFromToText : ActionInfo
{
	public MaskableGraphic target_img;
	public Color from_color;
	public Color to_color;
	public bool is_tm_pro;
}

/// <summary>
/// The fields mirror ActionGradationValue.setInfo: start and end values, the per-tick callback and
/// the time type.
/// </summary>
public class ActionInfoGradationValue : ActionInfo
{
	public float startValue;
	public float endValue;
	public Action<float> callAction;
	public ActionBase.TimeFuncType timeType;
}
