/*
 * Reads the local time from TimeManager once a second, and calls the overridable OnDailyRefresh
 * whenever the day-of-month differs from the stored start time.
 */
using System;
using UnityEngine;

public class LPDailyRefresh : MonoBehaviour
{
	private DateTime _startCheckTime;

	public void StartDailyRefresh()
	{
		_startCheckTime = TimeManager.instance.GetLocalDateTime();
		InvokeRepeating("CheckDailyRefresh", 0f, 1f);
	}

	public void StopDailyRefresh()
	{
		CancelInvoke("CheckDailyRefresh");
	}

	private void CheckDailyRefresh()
	{
		DateTime localDateTime = TimeManager.instance.GetLocalDateTime();
		// Compares only the Day number; any change to it, forward or back, fires once and resets
		// the baseline.
		if (localDateTime.Day != _startCheckTime.Day)
		{
			_startCheckTime = localDateTime;
			OnDailyRefresh();
		}
	}

	public virtual void OnDailyRefresh()
	{
	}
}
