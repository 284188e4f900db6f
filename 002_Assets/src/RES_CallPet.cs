//自动生成的代码，不要修改

using System.IO;
using System.Net;
using RENVIVIA;
using RENVIVIA.Translator;

/// <summary>
/// Carries the reply to message ID 10841: an int error code and, on success, five shorts about
/// pets. nErrCode gates the body in GetLength, Save and Load alike. A reply with a nonzero code
/// therefore consists of the optional ID header and the code alone. In that case Load leaves the
/// five pet fields as they were.
/// </summary>
public sealed class RES_CallPet : IMessage
{
    public const int nMsgID = 10841;
    private bool bSubMessageFlag = false;

    /// <summary>
    /// Zero is the only value for which the five shorts follow; any other value, negative or
    /// positive, ends the payload.
    /// </summary>
    public int nErrCode;

    public short from_pet_id;

    public short select_pet_id;

    public short select_pet_hp;

    public short select_pet_max_exp;

    public short select_pet_skin_id;

    public RES_CallPet()
    {
        bSubMessageFlag = false;
    }

    public override int GetID()
    {
        return RES_CallPet.nMsgID;
    }

    public override int GetLength()
    {
        int nLen = 0;
        if (false == bSubMessageFlag)
            nLen+=Serializer.GetIntLength(RES_CallPet.nMsgID);
        nLen+=Serializer.GetIntLength(nErrCode);
        // Mirrors Save's branch; for example, with nErrCode 3 only the header and the code are
        // counted.
        if( this.nErrCode == 0 )
        {
        nLen+=Serializer.GetShortLength(from_pet_id);
        nLen+=Serializer.GetShortLength(select_pet_id);
        nLen+=Serializer.GetShortLength(select_pet_hp);
        nLen+=Serializer.GetShortLength(select_pet_max_exp);
        nLen+=Serializer.GetShortLength(select_pet_skin_id);
        }
        return nLen;
    }

    public override void Save(BinaryWriter stream)
    {
        //写入协议ID
        if (false == bSubMessageFlag)
            stream.Write(IPAddress.HostToNetworkOrder(RES_CallPet.nMsgID));
        Serializer.SaveInt(stream, nErrCode);
        // The five shorts are written in the same order Load reads them.
        if( this.nErrCode == 0)
        {
        Serializer.SaveShort(stream, from_pet_id);
        Serializer.SaveShort(stream, select_pet_id);
        Serializer.SaveShort(stream, select_pet_hp);
        Serializer.SaveShort(stream, select_pet_max_exp);
        Serializer.SaveShort(stream, select_pet_skin_id);
        } // end if is ok
        return;
    }

    public override void Load(BinaryReader stream)
    {
        //解析协议数据
        if (false == bSubMessageFlag)
        {
            int nMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (nMsgID != RES_CallPet.nMsgID)
                throw new RENVIVIAException("RES_CallPet.Load() - Invalid message identifier");
        }
        nErrCode=Serializer.LoadInt(stream);
        // Tests the code just read from the stream, so the sender's value decides whether the body
        // is present.
        if( nErrCode == 0)
        {
        from_pet_id=Serializer.LoadShort(stream);
        select_pet_id=Serializer.LoadShort(stream);
        select_pet_hp=Serializer.LoadShort(stream);
        select_pet_max_exp=Serializer.LoadShort(stream);
        select_pet_skin_id=Serializer.LoadShort(stream);
        } // end if is ok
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
