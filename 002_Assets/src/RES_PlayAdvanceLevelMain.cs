/*
 * Encodes the server's reply to a level start request: an error code, the level ID, currentHeart
 * and replyHeartTime. Unlike RES_GetAdvanceReward, every field is written regardless of errorCode.
 * The layout is fixed: the optional message ID header, one int, then three shorts. GetLength, Save
 * and Load keep that order.
 */
using System.IO;
using System.Net;
using RENVIVIA;
using RENVIVIA.Translator;

public sealed class RES_PlayAdvanceLevelMain : IMessage
{
    public const int nMsgID = 10361;

    private bool bSubMessageFlag;
    public int errorCode;
    public short levelID;
    /// <summary>
    /// Both of these fields are shorts, limited to -32768 through 32767.
    /// </summary>
    public short currentHeart;
    public short replyHeartTime;

    public RES_PlayAdvanceLevelMain()
    {
        this.bSubMessageFlag = false;
    }

    public override int GetID()
    {
        return nMsgID;
    }

    public override int GetLength()
    {
        int nTotalSize = 0;

        if (!this.bSubMessageFlag)
        {
            nTotalSize += Serializer.GetIntLength(nMsgID);
        }

        nTotalSize += Serializer.GetIntLength(this.errorCode);

        nTotalSize += Serializer.GetShortLength(this.levelID);

        nTotalSize += Serializer.GetShortLength(this.currentHeart);

        nTotalSize += Serializer.GetShortLength(this.replyHeartTime);

        return nTotalSize;
    }

    public override void Save(BinaryWriter stream)
    {
        if (!this.bSubMessageFlag)
        {
            stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
        }

        Serializer.SaveInt(stream, this.errorCode);

        Serializer.SaveShort(stream, this.levelID);

        Serializer.SaveShort(stream, this.currentHeart);

        Serializer.SaveShort(stream, this.replyHeartTime);
    }

    public override void Load(BinaryReader stream)
    {
        if (!this.bSubMessageFlag)
        {
            int messageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (messageID != nMsgID)
            {
                throw new RENVIVIAException("RES_PlayAdvanceLevelMain.Load() - Invalid message identifier");
            }
        }

        // errorCode is read first, and the fields after it are read whether or not it is zero.
        this.errorCode = Serializer.LoadInt(stream);

        this.levelID = Serializer.LoadShort(stream);

        this.currentHeart = Serializer.LoadShort(stream);

        this.replyHeartTime = Serializer.LoadShort(stream);
    }

    public override void SetSubMessageFlag(bool bSubMessageFlag)
    {
        this.bSubMessageFlag = bSubMessageFlag;
    }

    public override bool GetSubMessageFlag()
    {
        return bSubMessageFlag;
    }
}
