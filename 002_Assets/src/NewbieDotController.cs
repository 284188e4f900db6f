/*
 * Builds and sends tutorial tracking events: it normalizes the position from the scene name, packs
 * the four action words into one lowercase list-style string, and passes the request to
 * NetworkController's HttpAsyncCall.
 */
using System;
using System.Text;

public class NewbieDotController
{
	public const string BASE_TYPE_TUR = "tur";
	public const string BASE_TYPE_POPUP = "popup";
	public const string BASE_TYPE_SCENE = "scene";

	public const string ACT_TYPE_SHOW = "show";
    public const string ACT_TYPE_HIDE = "hide";
    public const string ACT_TYPE_TOUCH = "touch";
    public const string ACT_TYPE_CHANGE = "change";
    public const string ACT_TYPE_STAMP = "stamp";

	public static void Send(string action1, string action2, string action3, string action4)
	{
		if(NetworkProxy.isNetWorkReachable())
		{
			string position = LPCommon._curScene;
			Send(position, action1, action2, action3, action4);
		}
	}

	public static void Send(string position, string action1, string action2, string action3, string action4)
	{
		// Nothing is sent when the user number is zero or below or when the network is
		// unreachable.
		if(LPCommon.instance.user._number <= 0L || NetworkProxy.isNetWorkReachable() == false)
		{
			return;
		}

		// For example, position Stage with map ID 12 becomes Stage12 and is lowercased to stage12
		// below; NewLobby becomes lobby.
		if("Stage" == position)
		{
			position += LPCommon.instance.startGameInfo.mapID;
		}
		else if("NewLobby" == position)
		{
			position = "lobby";
		}

		// The same renaming is applied to the target scene in action3, but only for scene-change
		// events.
		if(ACT_TYPE_CHANGE == action2 && BASE_TYPE_SCENE == action1)
		{
			if("NewLobby" == action3)
			{
				action3 = "lobby";
			}
			else if("Stage" == action3)
			{
				action3 += LPCommon.instance.startGameInfo.mapID;
			}
		}

		REQ_NoviceGuide sendMsg = new REQ_NoviceGuide();
		sendMsg.userNo = LPCommon.instance.user._number;
		sendMsg.position = position.ToLowerInvariant();
		StringBuilder sbAction = new StringBuilder();
		// This produces text such as ['scene','change','lobby',''] when action4 is empty.
		sbAction.Append("['");
		sbAction.Append(action1);
		sbAction.Append("','");
		sbAction.Append(action2);
		sbAction.Append("','");
		sbAction.Append(action3);
		sbAction.Append("','");
		sbAction.Append(action4);
		sbAction.Append("']");
		sendMsg.action = sbAction.ToString().ToLowerInvariant();

		Logger.Log("SendNewbieDot ^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^ position: " + sendMsg.position + " action: " + sendMsg.action);

		NetworkController.instance.HttpAsyncCall(sendMsg, false, true, -1L, "rest/");
	}
}
