/*
 * Queues animation steps for one sequence and plays them one after another. Each add method
 * records a parameter object in action_list, tagged with a numeric m_type. onAction turns that
 * list into a chain of delegates and starts the first step. ActionManager then ticks the running
 * step object through Update. Each step's end callback receives the time left over past its end
 * and hands it to the next step's start, so overshoot carries down the chain. After the last step,
 * the chain unregisters this ActionData from its manager. Call order is: get an instance from
 * ActionManager.addAction, add steps, then call onAction.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ActionData
{
	/// <summary>
	/// Set by ActionManager.addAction; onAction uses it to restart the manager's loop, and the
	/// terminal link uses it to unregister this sequence.
	/// </summary>
	public ActionManager a_manager;

	/// <summary>
	/// Steps in play order; onAction consumes and clears it, so steps added after onAction wait for
	/// the next onAction.
	/// </summary>
	private List<ActionInfo> action_list = new List<ActionInfo>();

	/// <summary>
	/// Built by onAction in reverse: index 0 unregisters the sequence and each higher index holds
	/// an earlier step, so the step at index n continues by calling index n - 1.
	/// </summary>
	private List<Action<float>> action_stack = new List<Action<float>>();

	/// <summary>
	/// A step enters this list when it starts and leaves in its end callback before the next step
	/// starts, so during one run it holds one entry or none.
	/// </summary>
	private List<ActionBase> acting_objs = new List<ActionBase>();

	/// <summary>
	/// Both the start and the target are computed from the local position read now, at queue time,
	/// not when the step starts. For example, at local (1,0,0) with t_by (0,2,0), the step runs
	/// from (1,0,0) to (1,2,0) even if an earlier step has moved the object by then.
	/// </summary>
	public void addMoveBy(GameObject t_target, float t_due_time, Vector3 t_by, ActionBase.TimeFuncType t_time_type = ActionBase.TimeFuncType.kDefault, bool t_is_absolute = true)
	{
		Vector3 localPosition = t_target.transform.localPosition;
		Vector3 t_to = localPosition + t_by;
		addMoveFromTo(t_target, t_due_time, localPosition, t_to, t_time_type, t_is_absolute, true);
	}

	/// <summary>
	/// As in addMoveBy, the start point is the local position at queue time, and the move always
	/// uses local coordinates.
	/// </summary>
	public void addMoveTo(GameObject t_target, float t_due_time, Vector3 t_to, ActionBase.TimeFuncType t_time_type = ActionBase.TimeFuncType.kDefault, bool t_is_absolute = true)
	{
		Vector3 localPosition = t_target.transform.localPosition;
		addMoveFromTo(t_target, t_due_time, localPosition, t_to, t_time_type, t_is_absolute, true);
	}

	/// <summary>
	/// tIsLocalPosition이 false일 경우 tFrom, tTo, tBy값은 최상위 부모 입장에서 계산된다.
	/// </summary>
	public void addMoveFromTo(GameObject t_target, float t_due_time, Vector3 t_from, Vector3 t_to, ActionBase.TimeFuncType t_time_type = ActionBase.TimeFuncType.kDefault, bool t_is_absolute = true, bool tIsLocalPosition = true)
	{
		ActionInfoMoveFromTo actionInfoMoveFromTo = new ActionInfoMoveFromTo();
		actionInfoMoveFromTo.target_obj = t_target.transform;
		actionInfoMoveFromTo.due_time = t_due_time;
		actionInfoMoveFromTo.from_vec = t_from;
		actionInfoMoveFromTo.to_vec = t_to;
		// m_type selects the branch in onAction, which casts the info back to a fixed class, so
		// each add method must pair its info class with the value that onAction expects.
		actionInfoMoveFromTo.m_type = 1;
		actionInfoMoveFromTo.time_type = t_time_type;
		actionInfoMoveFromTo.is_absolute = t_is_absolute;
		actionInfoMoveFromTo.isLocalPosition = tIsLocalPosition;
		action_list.Add(actionInfoMoveFromTo);
	}

	/// <summary>
	/// The call runs synchronously when its turn comes; a null t_func is skipped and the chain
	/// continues.
	/// </summary>
	public void addCallFunc(Action t_func)
	{
		ActionInfoCallFunc actionInfoCallFunc = new ActionInfoCallFunc();
		actionInfoCallFunc.call_func = t_func;
		actionInfoCallFunc.m_type = 2;
		action_list.Add(actionInfoCallFunc);
	}

	/// <summary>
	/// The optional t_func runs when the wait ends, before the next step starts.
	/// </summary>
	public void addDelayTime(float t_due_time, Action t_func = null)
	{
		ActionInfoDelayTime actionInfoDelayTime = new ActionInfoDelayTime();
		actionInfoDelayTime.due_time = t_due_time;
		actionInfoDelayTime.call_func = t_func;
		actionInfoDelayTime.m_type = 3;
		action_list.Add(actionInfoDelayTime);
	}

	public void addSwapFromTo(GameObject t_target, float t_due_time, Vector3 t_from, Vector3 t_to, Vector3 t_origin_scale)
	{
		ActionInfoSwapFromTo actionInfoSwapFromTo = new ActionInfoSwapFromTo();
		actionInfoSwapFromTo.target_obj = t_target.transform;
		actionInfoSwapFromTo.due_time = t_due_time;
		actionInfoSwapFromTo.from_vec = t_from;
		actionInfoSwapFromTo.to_vec = t_to;
		actionInfoSwapFromTo.origin_scale = t_origin_scale;
		actionInfoSwapFromTo.m_type = 4;
		action_list.Add(actionInfoSwapFromTo);
	}

	/// <summary>
	/// No due time is taken here; the return value is what ActionVecFallFromTo.checkEndTime gives
	/// for the same endpoints.
	/// </summary>
	public float addFallFromTo(GameObject t_target, Vector3 t_from, Vector3 t_to)
	{
		ActionInfoFallFromTo actionInfoFallFromTo = new ActionInfoFallFromTo();
		actionInfoFallFromTo.target_obj = t_target.transform;
		actionInfoFallFromTo.from_vec = t_from;
		actionInfoFallFromTo.to_vec = t_to;
		actionInfoFallFromTo.m_type = 5;
		action_list.Add(actionInfoFallFromTo);
		return ActionVecFallFromTo.checkEndTime(actionInfoFallFromTo.from_vec, actionInfoFallFromTo.to_vec);
	}

	public void addFadeFromTo(Image t_target, float t_due_time, Color t_from, Color t_to, ActionBase.TimeFuncType t_time_type = ActionBase.TimeFuncType.kDefault)
	{
		ActionInfoFadeFromTo actionInfoFadeFromTo = new ActionInfoFadeFromTo();
		actionInfoFadeFromTo.target_img = t_target;
		actionInfoFadeFromTo.due_time = t_due_time;
		actionInfoFadeFromTo.from_color = t_from;
		actionInfoFadeFromTo.to_color = t_to;
		actionInfoFadeFromTo.m_type = 6;
		actionInfoFadeFromTo.time_type = t_time_type;
		action_list.Add(actionInfoFadeFromTo);
	}

	/// <summary>
	/// The start scale is the local scale read at queue time, and the easing is always kDefault.
	/// </summary>
	public void addScaleTo(GameObject t_target, float t_due_time, Vector3 t_to)
	{
		Vector3 localScale = t_target.transform.localScale;
		addScaleFromTo(t_target, t_due_time, localScale, t_to, ActionBase.TimeFuncType.kDefault);
	}

	public void addScaleFromTo(GameObject t_target, float t_due_time, Vector3 t_from, Vector3 t_to, ActionBase.TimeFuncType t_time_type = ActionBase.TimeFuncType.kDefault)
	{
		// Scale steps reuse the move info class; m_type 7 makes onAction build an
		// ActionScaleFromTo from it, and the move-only flags keep their defaults without being
		// read.
		ActionInfoMoveFromTo actionInfoMoveFromTo = new ActionInfoMoveFromTo();
		actionInfoMoveFromTo.target_obj = t_target.transform;
		actionInfoMoveFromTo.due_time = t_due_time;
		actionInfoMoveFromTo.from_vec = t_from;
		actionInfoMoveFromTo.to_vec = t_to;
		actionInfoMoveFromTo.m_type = 7;
		actionInfoMoveFromTo.time_type = t_time_type;
		action_list.Add(actionInfoMoveFromTo);
	}

	public void addRotateFromTo(GameObject t_target, float t_due_time, Vector3 t_from, Vector3 t_to, ActionBase.TimeFuncType t_time_type = ActionBase.TimeFuncType.kDefault)
	{
		ActionInfoRotateFromTo actionInfoRotateFromTo = new ActionInfoRotateFromTo();
		actionInfoRotateFromTo.target_obj = t_target.transform;
		actionInfoRotateFromTo.due_time = t_due_time;
		actionInfoRotateFromTo.from_angle = t_from;
		actionInfoRotateFromTo.to_angle = t_to;
		actionInfoRotateFromTo.m_type = 8;
		actionInfoRotateFromTo.time_type = t_time_type;
		action_list.Add(actionInfoRotateFromTo);
	}

	/// <summary>
	/// The step looks up a RectTransform on t_target when it starts, so the target needs one.
	/// </summary>
	public void addSizeFromTo(GameObject t_target, float t_due_time, Vector2 t_from, Vector2 t_to, ActionBase.TimeFuncType t_time_type = ActionBase.TimeFuncType.kDefault)
	{
		ActionInfoSizeFromTo actionInfoSizeFromTo = new ActionInfoSizeFromTo();
		actionInfoSizeFromTo.target_obj = t_target;
		actionInfoSizeFromTo.due_time = t_due_time;
		actionInfoSizeFromTo.from_size = t_from;
		actionInfoSizeFromTo.to_size = t_to;
		actionInfoSizeFromTo.m_type = 9;
		actionInfoSizeFromTo.time_type = t_time_type;
		action_list.Add(actionInfoSizeFromTo);
	}

	/// <summary>
	/// t_mid1 and t_mid2 are the curve's inner points; tAutoRotation and tIsLocalPosition are
	/// passed to ActionBezierMove unchanged.
	/// </summary>
	public void addBezierMove(GameObject t_target, float t_due_time, Vector3 t_from, Vector3 t_mid1, Vector3 t_mid2, Vector3 t_to, ActionBase.TimeFuncType t_time_type = ActionBase.TimeFuncType.kDefault, bool tAutoRotation = false, bool tIsLocalPosition = true)
	{
		ActionInfoBezierMove actionInfoBezierMove = new ActionInfoBezierMove();
		actionInfoBezierMove.target_obj = t_target.transform;
		actionInfoBezierMove.due_time = t_due_time;
		actionInfoBezierMove.from_vec = t_from;
		actionInfoBezierMove.mid_vec1 = t_mid1;
		actionInfoBezierMove.mid_vec2 = t_mid2;
		actionInfoBezierMove.to_vec = t_to;
		actionInfoBezierMove.m_type = 10;
		actionInfoBezierMove.time_type = t_time_type;
		actionInfoBezierMove.auto_rotation = tAutoRotation;
		actionInfoBezierMove.isLocalPosition = tIsLocalPosition;
		action_list.Add(actionInfoBezierMove);
	}

	/// <summary>
	/// Only v0.x and v0.y reach checkEndTime and the step; v0.z is stored but never passed on.
	/// </summary>
	public float addVecFallFromTo(GameObject t_target, Vector3 t_from, Vector3 t_to, Vector3 t_v0, float t_gravity_value)
	{
		ActionInfoVecFallFromTo actionInfoVecFallFromTo = new ActionInfoVecFallFromTo();
		actionInfoVecFallFromTo.target_obj = t_target.transform;
		actionInfoVecFallFromTo.from_vec = t_from;
		actionInfoVecFallFromTo.to_vec = t_to;
		actionInfoVecFallFromTo.v0 = t_v0;
		actionInfoVecFallFromTo.gravity_value = t_gravity_value;
		actionInfoVecFallFromTo.m_type = 11;
		action_list.Add(actionInfoVecFallFromTo);
		return ActionVecFallFromTo.checkEndTime(actionInfoVecFallFromTo.from_vec, actionInfoVecFallFromTo.to_vec, actionInfoVecFallFromTo.v0.x, actionInfoVecFallFromTo.v0.y, actionInfoVecFallFromTo.gravity_value);
	}

	public void addFadeFromToSpriteRenderer(SpriteRenderer t_target, float t_due_time, Color t_from, Color t_to)
	{
		ActionInfoFadeFromToSpriteRenderer actionInfoFadeFromToSpriteRenderer = new ActionInfoFadeFromToSpriteRenderer();
		actionInfoFadeFromToSpriteRenderer.target_img = t_target;
		actionInfoFadeFromToSpriteRenderer.due_time = t_due_time;
		actionInfoFadeFromToSpriteRenderer.from_color = t_from;
		actionInfoFadeFromToSpriteRenderer.to_color = t_to;
		actionInfoFadeFromToSpriteRenderer.m_type = 12;
		action_list.Add(actionInfoFadeFromToSpriteRenderer);
	}

	public void addFadeFromToText(MaskableGraphic t_target, float t_due_time, Color t_from, Color t_to, bool t_is_tm_pro = false)
	{
		ActionInfoFadeFromToText actionInfoFadeFromToText = new ActionInfoFadeFromToText();
		actionInfoFadeFromToText.target_img = t_target;
		actionInfoFadeFromToText.due_time = t_due_time;
		actionInfoFadeFromToText.from_color = t_from;
		actionInfoFadeFromToText.to_color = t_to;
		actionInfoFadeFromToText.is_tm_pro = t_is_tm_pro;
		actionInfoFadeFromToText.m_type = 13;
		action_list.Add(actionInfoFadeFromToText);
	}

	/// <summary>
	/// Animates no object: tCallAction goes to ActionGradationValue with the start and end values,
	/// and that class decides what tCallAction receives on each tick.
	/// </summary>
	public void addGradationValue(float t_due_time, float tStartValue, float tEndValue, Action<float> tCallAction, ActionBase.TimeFuncType tTimeType = ActionBase.TimeFuncType.kDefault)
	{
		ActionInfoGradationValue actionInfoGradationValue = new ActionInfoGradationValue();
		actionInfoGradationValue.due_time = t_due_time;
		actionInfoGradationValue.startValue = tStartValue;
		actionInfoGradationValue.endValue = tEndValue;
		actionInfoGradationValue.callAction = tCallAction;
		actionInfoGradationValue.timeType = tTimeType;
		actionInfoGradationValue.m_type = 14;
		action_list.Add(actionInfoGradationValue);
	}

	/// <summary>
	/// Consumes action_list: it builds the delegate chain, starts the first link at once and wakes
	/// the manager's loop. Step objects are created only when their link runs, so each setInfo and
	/// start happens when that step is reached.
	/// </summary>
	public void onAction()
	{
		// Steps still running from an earlier start would call indices of the rebuilt stack.
		acting_objs.Clear();
		action_stack.Clear();
		// The terminal link at index 0. The last queued step continues into it, so the sequence
		// removes itself from the manager once everything has played.
		action_stack.Add(delegate(float t_start_time)
		{
			a_manager.removeActionData(this);
		});
		// Walking backwards pushes each step after the one that follows it. With queued [A, B],
		// the stack becomes [remove, B, A]: B captured count 1 and continues to index 0, while A
		// captured count 2 and continues to index 1, which is B.
		for (int i = action_list.Count - 1; i >= 0; i--)
		{
			// Once this step is added, this value equals the step's own index; it is declared
			// inside the loop, so each closure keeps its own value.
			int action_stack_count = action_stack.Count;
			if (action_list[i].m_type == 1)
			{
				ActionInfoMoveFromTo t_info = (ActionInfoMoveFromTo)action_list[i];
				Action<float> action_move = delegate(float t_start_time)
				{
					ActionMoveFromTo actionMoveFromTo = new ActionMoveFromTo();
					// The step registers before it starts because startMove can finish at once and
					// run the end callback, which removes it again.
					acting_objs.Add(actionMoveFromTo);
					actionMoveFromTo.setInfo(t_info.target_obj, t_info.due_time, t_info.from_vec, t_info.to_vec, delegate(float tt_start_time)
					{
						acting_objs.Remove(actionMoveFromTo);
						// tt_start_time is the overshoot past this step's end, so the next step
						// starts that far into its own time.
						action_stack[action_stack_count - 1](tt_start_time);
					}, t_info.time_type, t_info.is_absolute, t_info.isLocalPosition);
					actionMoveFromTo.startMove(t_start_time);
				};
				action_stack.Add(action_move);
			}
			else if (action_list[i].m_type == 2)
			{
				ActionInfoCallFunc t_info = (ActionInfoCallFunc)action_list[i];
				// Call steps finish in the same call and never enter acting_objs, so the next step
				// starts at once with the same carried time.
				Action<float> action_call_func = delegate(float t_start_time)
				{
					if (t_info.call_func != null)
					{
						t_info.call_func();
					}
					action_stack[action_stack_count - 1](t_start_time);
				};
				action_stack.Add(action_call_func);
			}
			else if (action_list[i].m_type == 3)
			{
				ActionInfoDelayTime t_info = (ActionInfoDelayTime)action_list[i];
				Action<float> action_delay_time = delegate(float t_start_time)
				{
					ActionDelayTime actionDelayTime = new ActionDelayTime();
					acting_objs.Add(actionDelayTime);
					actionDelayTime.setInfo(t_info.due_time, delegate(float tt_start_time)
					{
						if (t_info.call_func != null)
						{
							t_info.call_func();
						}
						acting_objs.Remove(actionDelayTime);
						action_stack[action_stack_count - 1](tt_start_time);
					});
					actionDelayTime.startDelay(t_start_time);
				};
				action_stack.Add(action_delay_time);
			}
			else if (action_list[i].m_type == 4)
			{
				ActionInfoSwapFromTo t_info = (ActionInfoSwapFromTo)action_list[i];
				Action<float> action_move = delegate(float t_start_time)
				{
					ActionSwapFromTo actionSwapFromTo = new ActionSwapFromTo();
					acting_objs.Add(actionSwapFromTo);
					actionSwapFromTo.setInfo(t_info.target_obj, t_info.due_time, t_info.from_vec, t_info.to_vec, t_info.origin_scale, delegate(float tt_start_time)
					{
						acting_objs.Remove(actionSwapFromTo);
						action_stack[action_stack_count - 1](tt_start_time);
					});
					actionSwapFromTo.startSwap(t_start_time);
				};
				action_stack.Add(action_move);
			}
			else if (action_list[i].m_type == 5)
			{
				ActionInfoFallFromTo t_info = (ActionInfoFallFromTo)action_list[i];
				Action<float> action_move = delegate(float t_start_time)
				{
					// Fall steps use ActionVecFallFromTo without velocity or gravity arguments,
					// unlike m_type 11.
					ActionVecFallFromTo actionFallFromTo = new ActionVecFallFromTo();
					acting_objs.Add(actionFallFromTo);
					actionFallFromTo.setInfo(t_info.target_obj, t_info.from_vec, t_info.to_vec, delegate(float tt_start_time)
					{
						acting_objs.Remove(actionFallFromTo);
						action_stack[action_stack_count - 1](tt_start_time);
					});
					actionFallFromTo.startFall(t_start_time);
				};
				action_stack.Add(action_move);
			}
			else if (action_list[i].m_type == 6)
			{
				ActionInfoFadeFromTo t_info = (ActionInfoFadeFromTo)action_list[i];
				Action<float> action_fade = delegate(float t_start_time)
				{
					ActionFadeFromTo actionFadeFromTo = new ActionFadeFromTo();
					acting_objs.Add(actionFadeFromTo);
					actionFadeFromTo.setInfo(t_info.target_img, t_info.due_time, t_info.from_color, t_info.to_color, delegate(float tt_start_time)
					{
						acting_objs.Remove(actionFadeFromTo);
						action_stack[action_stack_count - 1](tt_start_time);
					}, t_info.time_type);
					actionFadeFromTo.startFade(t_start_time);
				};
				action_stack.Add(action_fade);
			}
			else if (action_list[i].m_type == 7)
			{
				ActionInfoMoveFromTo t_info = (ActionInfoMoveFromTo)action_list[i];
				Action<float> action_move = delegate(float t_start_time)
				{
					ActionScaleFromTo actionScaleFromTo = new ActionScaleFromTo();
					acting_objs.Add(actionScaleFromTo);
					actionScaleFromTo.setInfo(t_info.target_obj, t_info.due_time, t_info.from_vec, t_info.to_vec, delegate(float tt_start_time)
					{
						acting_objs.Remove(actionScaleFromTo);
						action_stack[action_stack_count - 1](tt_start_time);
					}, t_info.time_type);
					actionScaleFromTo.startScale(t_start_time);
				};
				action_stack.Add(action_move);
			}
			else if (action_list[i].m_type == 8)
			{
				ActionInfoRotateFromTo t_info = (ActionInfoRotateFromTo)action_list[i];
				Action<float> action_move = delegate(float t_start_time)
				{
					ActionRotateFromTo actionRotateFromTo = new ActionRotateFromTo();
					acting_objs.Add(actionRotateFromTo);
					actionRotateFromTo.setInfo(t_info.target_obj, t_info.due_time, t_info.from_angle, t_info.to_angle, delegate(float tt_start_time)
					{
						acting_objs.Remove(actionRotateFromTo);
						action_stack[action_stack_count - 1](tt_start_time);
					}, t_info.time_type);
					actionRotateFromTo.startRotate(t_start_time);
				};
				action_stack.Add(action_move);
			}
			else if (action_list[i].m_type == 9)
			{
				ActionInfoSizeFromTo t_info = (ActionInfoSizeFromTo)action_list[i];
				Action<float> action_move = delegate(float t_start_time)
				{
					ActionSizeFromTo actionSizeFromTo = new ActionSizeFromTo();
					acting_objs.Add(actionSizeFromTo);
					actionSizeFromTo.setInfo(t_info.target_obj, t_info.due_time, t_info.from_size, t_info.to_size, delegate(float tt_start_time)
					{
						acting_objs.Remove(actionSizeFromTo);
						action_stack[action_stack_count - 1](tt_start_time);
					}, t_info.time_type);
					actionSizeFromTo.startSize(t_start_time);
				};
				action_stack.Add(action_move);
			}
			else if (action_list[i].m_type == 10)
			{
				ActionInfoBezierMove t_info = (ActionInfoBezierMove)action_list[i];
				Action<float> action_move = delegate(float t_start_time)
				{
					ActionBezierMove actionBezierMove = new ActionBezierMove();
					acting_objs.Add(actionBezierMove);
					actionBezierMove.setInfo(t_info.target_obj, t_info.due_time, t_info.from_vec, t_info.mid_vec1, t_info.mid_vec2, t_info.to_vec, delegate(float tt_start_time)
					{
						acting_objs.Remove(actionBezierMove);
						action_stack[action_stack_count - 1](tt_start_time);
					}, t_info.time_type, t_info.auto_rotation, t_info.isLocalPosition);
					actionBezierMove.startMove(t_start_time);
				};
				action_stack.Add(action_move);
			}
			else if (action_list[i].m_type == 11)
			{
				ActionInfoVecFallFromTo t_info = (ActionInfoVecFallFromTo)action_list[i];
				Action<float> action_move = delegate(float t_start_time)
				{
					ActionVecFallFromTo actionVecFallFromTo = new ActionVecFallFromTo();
					acting_objs.Add(actionVecFallFromTo);
					actionVecFallFromTo.setInfo(t_info.target_obj, t_info.from_vec, t_info.to_vec, delegate(float tt_start_time)
					{
						acting_objs.Remove(actionVecFallFromTo);
						action_stack[action_stack_count - 1](tt_start_time);
					}, t_info.v0.x, t_info.v0.y, t_info.gravity_value);
					actionVecFallFromTo.startFall(t_start_time);
				};
				action_stack.Add(action_move);
			}
			else if (action_list[i].m_type == 12)
			{
				ActionInfoFadeFromToSpriteRenderer t_info = (ActionInfoFadeFromToSpriteRenderer)action_list[i];
				Action<float> action_fade = delegate(float t_start_time)
				{
					ActionFadeFromToSpriteRenderer actionFadeFromToSpriteRenderer = new ActionFadeFromToSpriteRenderer();
					acting_objs.Add(actionFadeFromToSpriteRenderer);
					actionFadeFromToSpriteRenderer.setInfo(t_info.target_img, t_info.due_time, t_info.from_color, t_info.to_color, delegate(float tt_start_time)
					{
						acting_objs.Remove(actionFadeFromToSpriteRenderer);
						action_stack[action_stack_count - 1](tt_start_time);
					});
					actionFadeFromToSpriteRenderer.startFade(t_start_time);
				};
				action_stack.Add(action_fade);
			}
			else if (action_list[i].m_type == 13)
			{
				ActionInfoFadeFromToText t_info = (ActionInfoFadeFromToText)action_list[i];
				Action<float> action_fade = delegate(float t_start_time)
				{
					ActionFadeFromToText actionFadeFromToText = new ActionFadeFromToText();
					acting_objs.Add(actionFadeFromToText);
					actionFadeFromToText.setInfo(t_info.target_img, t_info.due_time, t_info.from_color, t_info.to_color, delegate(float tt_start_time)
					{
						acting_objs.Remove(actionFadeFromToText);
						action_stack[action_stack_count - 1](tt_start_time);
					}, t_info.is_tm_pro);
					actionFadeFromToText.startFade(t_start_time);
				};
				action_stack.Add(action_fade);
			}
			else if (action_list[i].m_type == 14)
			{
				ActionInfoGradationValue tInfo = (ActionInfoGradationValue)action_list[i];
				Action<float> action_fade = delegate(float tStartTime)
				{
					ActionGradationValue tActionGradationValue = new ActionGradationValue();
					acting_objs.Add(tActionGradationValue);
					// tInfo.callAction becomes the step's per-tick callback; the delegate that
					// follows is the end callback that continues the chain.
					tActionGradationValue.setInfo(tInfo.due_time, tInfo.startValue, tInfo.endValue, tInfo.callAction, delegate(float ttStartTime)
					{
						acting_objs.Remove(tActionGradationValue);
						action_stack[action_stack_count - 1](ttStartTime);
					}, tInfo.timeType);
					tActionGradationValue.startAction(tStartTime);
				};
				action_stack.Add(action_fade);
			}
		}
		// The closures already hold their info objects, so clearing does not affect this run; it
		// only empties the list for a later onAction.
		action_list.Clear();
		// The condition is always true once the terminal link is added; with no queued steps, the
		// terminal runs at once and the sequence unregisters immediately.
		if (action_stack.Count > 0)
		{
			// Starts the first queued step with zero carried time; instant steps such as calls or
			// zero-length moves cascade inside this call.
			action_stack[action_stack.Count - 1](0f);
		}
		// Restarts the manager's loop, which may be parked in its long idle wait, so new steps are
		// ticked from the next frame.
		a_manager.onCoroutine();
	}

	public bool isPlay()
	{
		return acting_objs.Count > 0;
	}

	/// <summary>
	/// Ticks only the newest running step; before onAction, or between chains, the list is empty
	/// and nothing happens.
	/// </summary>
	public void Update(float tDeltaTime, float tUnscaledDeltaTime)
	{
		int count = acting_objs.Count;
		if (count > 0)
		{
			// A step that asks for unscaled time gets unscaledDeltaTime and so ignores
			// Time.timeScale.
			if (acting_objs[count - 1].isUnscaledDeltaTime)
			{
				acting_objs[count - 1].Update(tUnscaledDeltaTime);
			}
			else
			{
				acting_objs[count - 1].Update(tDeltaTime);
			}
		}
	}
}
