//自动生成的代码，不要修改

using System.IO;
using System.Net;
using RENVIVIA;
using RENVIVIA.Translator;

/// <summary>
/// Encodes and decodes a request with nUserNo, pet_id and select_pet_id under message ID 10840.
/// GetLength, Save and Load walk the same fields in the same order, so the size GetLength reports
/// matches what Save writes and what Load consumes. All three consult bSubMessageFlag, set through
/// SetSubMessageFlag, to decide whether the leading message ID header is present.
/// </summary>
public sealed class REQ_CallPet : IMessage
{
    public const int nMsgID = 10840;
    /// <summary>
    /// When true, the ID header is neither counted, written nor read, so sender and receiver must
    /// use the same setting or every field after it shifts.
    /// </summary>
    private bool bSubMessageFlag = false;

    public long nUserNo;

    public short pet_id;

    public short select_pet_id;

    public REQ_CallPet()
    {
        bSubMessageFlag = false;
    }

    public override int GetID()
    {
        return REQ_CallPet.nMsgID;
    }

    public override int GetLength()
    {
        int nLen = 0;
        if (false == bSubMessageFlag)
            nLen+=Serializer.GetIntLength(REQ_CallPet.nMsgID);
        nLen+=Serializer.GetLongLength(nUserNo);
        nLen+=Serializer.GetShortLength(pet_id);
        nLen+=Serializer.GetShortLength(select_pet_id);
        return nLen;
    }

    public override void Save(BinaryWriter stream)
    {
        //写入协议ID
        if (false == bSubMessageFlag)
            stream.Write(IPAddress.HostToNetworkOrder(REQ_CallPet.nMsgID));
        // Written in the order Load reads them: long first, then the two shorts.
        Serializer.SaveLong(stream, nUserNo);
        Serializer.SaveShort(stream, pet_id);
        Serializer.SaveShort(stream, select_pet_id);
        return;
    }

    public override void Load(BinaryReader stream)
    {
        //解析协议数据
        if (false == bSubMessageFlag)
        {
            int nMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            // A wrong ID throws before any field is read, so the three fields keep their previous
            // values.
            if (nMsgID != REQ_CallPet.nMsgID)
                throw new RENVIVIAException("REQ_CallPet.Load() - Invalid message identifier");
        }
        nUserNo=Serializer.LoadLong(stream);
        pet_id=Serializer.LoadShort(stream);
        select_pet_id=Serializer.LoadShort(stream);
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
