/*
 * Forwards analytics events to Android. The first SendEvent binds a Java class through the Unity
 * bridge, and each call passes the event name plus the data dictionary serialized by MiniJSON, or
 * an empty string when data is null. EventName holds the event-name strings and the parameter keys
 * that callers put in that dictionary.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;


	public class EventManager
	{
		public static AndroidJavaObject jc;

		public static void SendEvent(string evtName, Dictionary<string, object> data)
		{
            if (jc == null)
            {
                // The field is typed AndroidJavaObject but holds an AndroidJavaClass, which
                // derives from it and is what CallStatic needs here.
                jc = new AndroidJavaClass("com.milemex.haoyun.UMEventManager");
            }
            jc.CallStatic("SendEvent", evtName, data == null ? string.Empty : MiniJSON.Json.Serialize(data));
        }
	}

	public class EventName
	{
		public static readonly string Evt_Lev_Enter = "enter_lv";
		public static readonly string Evt_Lev_Pass = "enter_lv_pass";
	    public static readonly string Evt_Get_Packet = "red_packet_show";
		public static readonly string Evt_Open_Packet = "red_packet_open";
		public static readonly string Evt_Get_Money = "withdraw_record_start";
		public static readonly string Evt_Get_Money_End = "withdraw_record_result";
		public static readonly string Evt_Play_ADVedio = "Play_ADVedio_Packet";
		public static readonly string Evt_End_AdVedio = "End_AdVedio_Packet";

		public static readonly string LevelID = "LevelID";
		public static readonly string Value = "value";
		public static readonly string CurPacket = "curRPValue";
		public static readonly string Status = "Status";
		public static readonly string Type = "type";
		public static readonly string Result = "Result";
	}
