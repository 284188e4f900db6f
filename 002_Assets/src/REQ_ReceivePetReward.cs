//自动生成的代码，不要修改

using System.IO;
using System.Net;
using RENVIVIA;
using RENVIVIA.Translator;

/// <summary>
/// Serializes the request for message ID 10838: nUserNo followed by pet_id. The header comes first
/// and is optional: it is the message ID in network byte order, and it is left out when
/// bSubMessageFlag is set. GetLength counts exactly what Save emits, and Load reads it back in the
/// same order.
/// </summary>
public sealed class REQ_ReceivePetReward : IMessage
{
    public const int nMsgID = 10838;
    private bool bSubMessageFlag = false;

    public long nUserNo;

    public short pet_id;

    public REQ_ReceivePetReward()
    {
        bSubMessageFlag = false;
    }

    public override int GetID()
    {
        return REQ_ReceivePetReward.nMsgID;
    }

    public override int GetLength()
    {
        int nLen = 0;
        // Skipped for sub-messages so the length agrees with Save, which omits the header under
        // the same flag.
        if (false == bSubMessageFlag)
            nLen+=Serializer.GetIntLength(REQ_ReceivePetReward.nMsgID);
        nLen+=Serializer.GetLongLength(nUserNo);
        nLen+=Serializer.GetShortLength(pet_id);
        return nLen;
    }

    public override void Save(BinaryWriter stream)
    {
        //写入协议ID
        if (false == bSubMessageFlag)
            stream.Write(IPAddress.HostToNetworkOrder(REQ_ReceivePetReward.nMsgID));
        Serializer.SaveLong(stream, nUserNo);
        Serializer.SaveShort(stream, pet_id);
        return;
    }

    public override void Load(BinaryReader stream)
    {
        //解析协议数据
        if (false == bSubMessageFlag)
        {
            int nMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            // A mismatched ID throws RENVIVIAException before the payload is touched, so nUserNo
            // and pet_id keep their earlier values.
            if (nMsgID != REQ_ReceivePetReward.nMsgID)
                throw new RENVIVIAException("REQ_ReceivePetReward.Load() - Invalid message identifier");
        }
        nUserNo=Serializer.LoadLong(stream);
        pet_id=Serializer.LoadShort(stream);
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
