/*
 * Encodes a request holding only a level ID as a binary message with an optional leading message
 * ID. Save writes and Load reads the ID header only while the sub-message flag is false, and
 * GetLength counts it under the same condition. The flag must therefore have the same value on
 * both ends.
 */
using System.IO;
using System.Net;
using RENVIVIA;
using RENVIVIA.Translator;

public sealed class REQ_PlayAdvanceLevelMain : IMessage
{
    public const int nMsgID = 10360;

    private bool bSubMessageFlag;
    public short levelID;

    public REQ_PlayAdvanceLevelMain()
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

        nTotalSize += Serializer.GetShortLength(this.levelID);

        return nTotalSize;
    }

    public override void Save(BinaryWriter stream)
    {
        if (!this.bSubMessageFlag)
        {
            // HostToNetworkOrder converts the ID to big-endian before BinaryWriter writes its four
            // bytes.
            stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
        }

        Serializer.SaveShort(stream, this.levelID);

    }

    public override void Load(BinaryReader stream)
    {
        if (!this.bSubMessageFlag)
        {
            int messageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (messageID != nMsgID)
            {
                throw new RENVIVIAException("REQ_PlayAdvanceLevelMain.Load() - Invalid message identifier");
            }
        }

        this.levelID = Serializer.LoadShort(stream);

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
