/*
 * Counts whole seconds from the Unix epoch, shifted into local time, up to the given time.
 */
using UnityEngine;
using System;

public class TimeUtils
{
    public static long DateTimeToStamp(DateTime time){
		DateTime a = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
		long lrc = (long)(time - a).TotalSeconds;
		return lrc;
	}
	public static int gzHour = 8;//格子时间区域
}
