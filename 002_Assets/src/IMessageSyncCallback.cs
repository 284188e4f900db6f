/// <summary>
/// A step that waits for the offline data to be synchronised before it runs
/// (a request to send: REQMsgSyncCallback, a response to hand on: RESMsgSyncCallback).
/// </summary>
public interface IMessageSyncCallback
{
    void Exec();
}
