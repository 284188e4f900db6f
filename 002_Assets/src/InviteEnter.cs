/*
 * Entry button for the friend invitation feature: a click sends an open request over HTTP, and
 * setEffect shows or hides the _eff object.
 */
using UnityEngine;

public class InviteEnter : MonoBehaviour {
	public GameObject _eff;
	void Start () {
	}
	
	void Update () {
	
	}
	public void onClick()
	{
		REQ_FriendInvitationOpen getGanEnMsg = new REQ_FriendInvitationOpen();
		NetworkController.instance.HttpAsyncCall(getGanEnMsg, true, false, -1, "rest/");
	}

	public void setEffect(bool val)
	{
		_eff.SetActive(val);
	}
}
