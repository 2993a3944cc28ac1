/*
 * Owns every registered ActionData and ticks them once per frame from a coroutine. addAction
 * registers a sequence; the sequence calls onCoroutine when it starts and removeActionData when
 * its last step ends. While nothing is registered, each pass waits 999 seconds, which is why
 * onCoroutine restarts the loop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ActionManager : MonoBehaviour
{
	/// <summary>
	/// Keeps onCoroutine from starting a coroutine while disabled; OnEnable starts a fresh loop
	/// anyway.
	/// </summary>
	private bool isEnable;
	
	private Coroutine _coMFixedUpdate;
	private List<ActionData> action_data_list = new List<ActionData>();

	private void OnEnable()
	{
		isEnable = true;
		_coMFixedUpdate = this.StartCoroutine(mFixedUpdate());
	}

	private void OnDisable()
	{
		isEnable = false;
		if (_coMFixedUpdate != null)
		{
			this.StopCoroutine(_coMFixedUpdate);
			_coMFixedUpdate = null;
		}
	}

	public void onCoroutine()
	{
		if (!isEnable) return;
		if (_coMFixedUpdate != null)
		{
			StopCoroutine(_coMFixedUpdate);
			_coMFixedUpdate = null;
		}
		_coMFixedUpdate = StartCoroutine(mFixedUpdate());
	}
	
	/// <summary>
	/// 내가 정의한 Update()이며, 수동으로 Update()를 호출하는 것이기에, 실제로 중복 호출되는 일이 없다. 
	/// </summary>
	private IEnumerator mFixedUpdate()
	{
		while (true)
		{
			yield return null;
			if (action_data_list.Count > 0)
			{
				float tDeltaTime = Time.deltaTime;
				float tUnscaledDeltaTime = Time.unscaledDeltaTime;
				// Iterates a copy because a sequence's final link calls removeActionData during
				// Update, which changes the live list.
				List<ActionData> tCopy = new List<ActionData>(action_data_list);
				int tActionDataListCount = tCopy.Count;
				for (int i = 0; i < tActionDataListCount; ++i)
				{
					tCopy[i].Update(tDeltaTime, tUnscaledDeltaTime);
				}
			}
			else
			{
				// An idle wait that a newly started sequence cuts short through onCoroutine.
				yield return new WaitForSeconds(999f);
			}
		}
	}

	public void clearAllAction()
	{
		action_data_list.Clear();
	}

	public bool isActing()
	{
		return action_data_list.Count > 0;
	}

	/// <summary>
	/// True while a sequence has a timed step running; false inside a sequence's closing call step,
	/// where isActing is still true.
	/// </summary>
	public bool isPlay()
	{
		return action_data_list.Exists(tData => tData.isPlay());
	}

	public int getActingCount()
	{
		return action_data_list.Count;
	}

	public void removeActionData(ActionData t_data)
	{
		action_data_list.Remove(t_data);
	}

	public ActionData addAction()
	{
		ActionData actionData = new ActionData();
		actionData.a_manager = this;
		action_data_list.Add(actionData);
		return actionData;
	}
}
