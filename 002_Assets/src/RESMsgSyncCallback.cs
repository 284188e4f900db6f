/// <summary>
/// Wraps one received message; Exec hides the loading indicator, then passes the message as a
/// one-element array to NetworkController's OnRelayLobby event.
/// </summary>
public class RESMsgSyncCallback : IMessageSyncCallback
{
    public RESMsgSyncCallback(RENVIVIA.IMessage msg)
    {
        this.msg = msg;
    }

    #region interface IMessageSyncCallback
    public RENVIVIA.IMessage msg { get; private set; }

    public void Exec()
    {
        LPLoading.HideLoading();

        NetworkController.instance.OnRelayLobby.Invoke(new RENVIVIA.IMessage[] { msg });
    }
    #endregion
}
