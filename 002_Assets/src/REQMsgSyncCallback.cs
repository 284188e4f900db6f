/*
 * Captures one outgoing request and its send options, then replays them through
 * NetworkController.SendRequest when Exec is called. The values are fixed at construction; by
 * default hideLoading is false, txid is -1 and input is blocked.
 */
using RENVIVIA;

public class REQMsgSyncCallback : IMessageSyncCallback
{
    public REQMsgSyncCallback(IMessage msg, bool ignoreFailure, bool forcedRequest, bool gotoLogin, string type, bool hideLoading = false, long txid = -1, bool blockInput = true)
    {
        this.msg = msg;
        this.ignoreFailure = ignoreFailure;
        this.forcedRequest = forcedRequest;
        this.gotoLogin = gotoLogin;
        this.type = type;
        this.hideLoading = hideLoading;
        this.txid = txid;
        this.blockInput = blockInput;
    }

    #region interface IMessageSyncCallback
    public IMessage msg { get; private set; }
    public bool ignoreFailure { get; private set; }
    public bool forcedRequest { get; private set; }
    public bool gotoLogin { get; private set; }
    public string type { get; private set; }
    public bool hideLoading { get; private set; }
    public long txid { get; private set; }
    public bool blockInput { get; private set; }

    public void Exec()
    {
        NetworkController instance = NetworkController.instance;

        // The type string is passed last here, not in its constructor position.
        instance.SendRequest(msg, ignoreFailure, forcedRequest, gotoLogin, hideLoading, txid, blockInput, type);
    }
    #endregion
}
