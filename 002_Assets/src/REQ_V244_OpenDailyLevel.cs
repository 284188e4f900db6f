//自动生成的代码，不要修改

using System.IO;
using System.Net;
using RENVIVIA;
using RENVIVIA.Translator;

/// <summary>
/// Encodes and decodes the request for message ID 10940, whose payload is nUserNo alone. Save
/// writes the optional ID header in network byte order and then the long. Load validates that
/// header and reads the long. GetLength adds the same two parts.
/// </summary>
public sealed class REQ_V244_OpenDailyLevel : IMessage
{
    public const int nMsgID = 10940;
    private bool bSubMessageFlag = false;

    public long nUserNo;

    public REQ_V244_OpenDailyLevel()
    {
        bSubMessageFlag = false;
    }

    public override int GetID()
    {
        return REQ_V244_OpenDailyLevel.nMsgID;
    }

    public override int GetLength()
    {
        int nLen = 0;
        // Counted only when the header is written, which happens when the instance is not a
        // sub-message.
        if (false == bSubMessageFlag)
            nLen+=Serializer.GetIntLength(REQ_V244_OpenDailyLevel.nMsgID);
        nLen+=Serializer.GetLongLength(nUserNo);
        return nLen;
    }

    public override void Save(BinaryWriter stream)
    {
        //写入协议ID
        if (false == bSubMessageFlag)
            stream.Write(IPAddress.HostToNetworkOrder(REQ_V244_OpenDailyLevel.nMsgID));
        Serializer.SaveLong(stream, nUserNo);
        return;
    }

    public override void Load(BinaryReader stream)
    {
        //解析协议数据
        if (false == bSubMessageFlag)
        {
            // The ID is compared after conversion to host order, so 10940 must match exactly or
            // Load throws.
            int nMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (nMsgID != REQ_V244_OpenDailyLevel.nMsgID)
                throw new RENVIVIAException("REQ_V244_OpenDailyLevel.Load() - Invalid message identifier");
        }
        nUserNo=Serializer.LoadLong(stream);
        return;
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
