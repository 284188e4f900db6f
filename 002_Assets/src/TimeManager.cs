/*
 * Keeps a running clock based on server time. StartTimeRunning stores the server timestamp and its
 * offset from the device clock. While bTimeRunning is set, FixedUpdate advances serverTime by 1000
 * each game-time second and stores device time plus that offset in LocalTimeStorage. It asks the
 * server for time again when the clock reaches midnight or after a deferred request. The static
 * getters turn a millisecond timestamp into calendar fields by adding the fixed Difference and
 * counting from the 1970-01-01 epoch.
 */
using UnityEngine;
using System;


public class TimeManager : MonoBehaviour
{   
    private static TimeManager _instance;

    public bool bTimeRunning = false;
    private long serverTime = 0;
    private float lastTime = 0f;
    private long serverSubtractLocalTS = 0;
    
    private bool needGetServerTime;
    
    private static long Difference = 28800000;

    /// <summary>
    /// Returns the component from an existing GameObject named TimeManager, creating one when none
    /// exists; Awake then marks it to survive scene loads.
    /// </summary>
    public static TimeManager instance
    {
        get {
            if (!_instance) {
                GameObject obj = GameObject.Find ("TimeManager");
                if (!obj) {
                    obj = new GameObject ();
                    obj.name = "TimeManager";
                    obj.AddComponent<TimeManager>();
                }
                _instance = obj.GetComponent<TimeManager>();
            }
            return _instance;
        }
    }


    private LocalTimeStorage _localTimeStorage;

	void Awake () {
        DontDestroyOnLoad(this.gameObject);
        _instance = this;
	}

    void FixedUpdate()
    {
        if (!bTimeRunning)
            return;

        // Time.time is scaled game time, so serverTime counts game seconds. The stored local time
        // comes from the device clock plus the offset and is unaffected by time scale.
        if (Time.time >= lastTime + 1f){
            lastTime = Time.time;
            serverTime += 1000;
            long now = NetworkProxy.getUnixTimeStamp() + serverSubtractLocalTS;
            localTimeStorage.setLocalTime(now);

            // At 00:00:00 of the shifted clock, a reachable network triggers a request and stops
            // the clock until StartTimeRunning runs again. When the network is unreachable and
            // this is not an offline login, needGetServerTime defers the request to the first
            // reachable second.
            if (GetHours(serverTime) == 0 && GetMinuts(serverTime) == 0 && GetSeconds(serverTime) == 0) {
                if (NetworkProxy.isNetWorkReachable()) {
                    Logger.Log("time zero");
                    ReqServerTime();
                    bTimeRunning = false;
                }
                else if (!LPCommon.IsOfflineLogin) {
                    needGetServerTime = true;
                }
            }
            else {
                if (NetworkProxy.isNetWorkReachable() && needGetServerTime) {
                    ReqServerTime();
                    bTimeRunning = false;
                    needGetServerTime = false;
                }
            }
        }
    }

    private void ReqServerTime()
    {
        var reqMsg = new REQ_ServerTime();
        reqMsg.userNo = LPCommon.instance.user._number;
        NetworkController.instance.HttpAsyncCall(reqMsg, true, false, -1, "rest/");
    }

    public void StartTimeRunning(long serverTime)
    {
        bTimeRunning = true;
        this.serverTime = serverTime;
	    // The offset is server time minus device time, e.g. server 1000500 and device 1000000 give
	    // 500, which is added to every later device reading; both stamps must use the same unit.
	    serverSubtractLocalTS = serverTime - NetworkProxy.getUnixTimeStamp();
        long now = NetworkProxy.getUnixTimeStamp() + serverSubtractLocalTS;
        localTimeStorage.setLocalTime (now);
        localTimeStorage.saveLocalTime();
    }
    private LocalTimeStorage localTimeStorage 
    {
        get {
            if (_localTimeStorage == null) {
                _localTimeStorage = new LocalTimeStorage();
            }
            return _localTimeStorage ;
        }
    }
    /// <summary>
    /// Recomputes the current time from the device clock and offset and persists it; unlike
    /// FixedUpdate, it does not check bTimeRunning.
    /// </summary>
    public void SaveLocalTime()
    {
        long now = NetworkProxy.getUnixTimeStamp() + serverSubtractLocalTS;
        localTimeStorage.setLocalTime (now);
        localTimeStorage.saveLocalTime();
    }
    
    public long getServerSubtractLocalTS()
    {
        return serverSubtractLocalTS;
    }

    public long getLocalTime()
    {
        return localTimeStorage.getLocalTime();
    }
    public DateTime GetLocalDateTime()
    {
        return GetDateTime(getLocalTime());
    }
    //年
    public static int GetYears(long time)
    {
        // Each getter rebuilds the DateTime from the 1970-01-01 epoch plus time and Difference in
        // milliseconds, then returns one field of it.
        long datetime1 = time + Difference;
        DateTime strday = DateTime.Parse("1970-01-01");
        DateTime nowTime = strday.AddMilliseconds(datetime1);
        int tods = nowTime.Year;
        return tods;
    }
    //月
    public static int GetMonth(long time)
    {
        long datetime1 = time + Difference;
        DateTime strday = DateTime.Parse("1970-01-01");
        DateTime nowTime = strday.AddMilliseconds(datetime1);
        int tods = nowTime.Month;
        return tods;
    }
    //天
    public static int GetDays(long time)
    {
        long datetime1 = time + Difference;
        DateTime strday = DateTime.Parse("1970-01-01");
        DateTime nowTime = strday.AddMilliseconds(datetime1);
        int tods = nowTime.Day;
        Logger.Log("nowTime~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~:" + nowTime);
        return tods;
    }
    //小时
    public static int GetHours(long time)
    {
        long datetime1 = time + Difference;
        DateTime strday = DateTime.Parse("1970-01-01");
        DateTime nowTime = strday.AddMilliseconds(datetime1);
        int tods = nowTime.Hour;
        return tods;
    }
    //分
    public static int GetMinuts(long time)
    {
        long datetime1 = time + Difference;
        DateTime strday = DateTime.Parse("1970-01-01");
        DateTime nowTime = strday.AddMilliseconds(datetime1);
        int tods = nowTime.Minute;
        return tods;
    }
    //秒
    public static int GetSeconds(long time)
    {
        long datetime1 = time + Difference;
        DateTime strday = DateTime.Parse("1970-01-01");
        DateTime nowTime = strday.AddMilliseconds(datetime1);
        int tods = nowTime.Second;
        return tods;
    }

    public DateTime GetDateTime( long time )
    {
        long datetime1 = time + Difference;
        DateTime strday = DateTime.Parse("1970-01-01");
        DateTime nowTime = strday.AddMilliseconds(datetime1);
        return nowTime;
    }
    DateTime appPauseTime;
    /// <summary>
    /// Compares the calendar day of the stored local time at pause with the day at resume. A day
    /// change sets needGetServerTime, so a running clock requests fresh server time once the
    /// network is reachable.
    /// </summary>
    void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            appPauseTime = this.GetLocalDateTime();
        }
        else
        {
            DateTime currTime = this.GetLocalDateTime();
            if (appPauseTime.Day != currTime.Day)
            {
                //不可以用NetworkProxy.isNetWorkReachable(),切换回来时判断不正确
                needGetServerTime = true;
            }
        }
    }
}
